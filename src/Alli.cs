using UnityEngine;

/// <summary>
/// The guard ally of the AlliFuel power-up. CharacterManager shows it (it rides along with the
/// hero) for the power-up's duration; while shown it fires an AlliBullet at the nearest enemy
/// under SpawnParent every fireRate seconds. AlliUpdate upgrades it to fire twice as often until
/// it is hidden again.
/// </summary>
public class Alli : MonoBehaviour
{
	/// <summary>Inactive template of the bullet, tagged "AlliBullet", with an AlliBullet.</summary>
	public GameObject alliBullet;
	/// <summary>The spawner's SpawnParent, under which every enemy and boss lives.</summary>
	public GameObject SpawnParent;
	public float fireRate = 0.6f;

	private bool upgraded;
	private float timer;

	public void AlliUpdate()
	{
		upgraded = true;
	}

	void Update()
	{
		timer += Time.deltaTime;

		float rate = fireRate;
		if (upgraded)
		{
			rate = fireRate / 2f;
		}

		if (timer < rate)
		{
			return;
		}

		// With no enemy in sight the shot waits, and goes off as soon as one appears.
		Transform target = MissleScript.NearestEnemy(SpawnParent, transform.position);
		if (target == null)
		{
			return;
		}
		timer = 0f;

		Vector3 aim = target.position - transform.position;
		GameObject clone = Instantiate(alliBullet, transform.position, Quaternion.Euler(0f, 0f, Mathf.Atan2(aim.y, aim.x) * Mathf.Rad2Deg)) as GameObject;
		clone.SetActive(true);
	}

	void OnDisable()
	{
		// The upgrade belongs to the pickup that brought it; the next plain pickup shows a plain ally.
		upgraded = false;
		timer = 0f;
	}
}
