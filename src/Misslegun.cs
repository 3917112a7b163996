using UnityEngine;

/// <summary>
/// A missile's blast (tag "missleExplosion"): every enemy whose collider it touches takes
/// missleExp.damage. It lasts lifeTime seconds.
/// </summary>
public class Misslegun : MonoBehaviour
{
	public BulletProperties missleExp;
	public float lifeTime = 0.5f;

	void Awake()
	{
		missleExp = new BulletProperties(2, 0f);
	}

	void Start()
	{
		Destroy(gameObject, lifeTime);
	}
}
