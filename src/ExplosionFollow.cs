using UnityEngine;

/// <summary>
/// Keeps an explosion (the Explosion power-up's blast, the revive's blast) centred on the hero:
/// FollowExplosion puts it on target at once and it stays there each frame until it is hidden.
/// </summary>
public class ExplosionFollow : MonoBehaviour
{
	public Transform target;

	private bool follow;

	public void FollowExplosion()
	{
		follow = true;
		if (target != null)
		{
			transform.position = target.position;
		}
	}

	void LateUpdate()
	{
		if (follow && target != null)
		{
			transform.position = target.position;
		}
	}

	void OnDisable()
	{
		follow = false;
	}
}
