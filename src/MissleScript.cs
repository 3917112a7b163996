using UnityEngine;

/// <summary>
/// The hero's missile, in two uses. Fired by the Rocket gun (isGun), it takes the gun's aim as a
/// bullet does and flies straight along its local right axis at speed, whose sign comes from the
/// aim stick. Fired by the homing power-up, it locks on the nearest enemy under SpawnParent and
/// flies at it; once that enemy is gone it flies straight on, unless HomingSpecial (the special
/// homing pickup) makes it seek the next nearest. An enemy it hits takes missle.damage, calls
/// Explosion and destroys it; the explosion hurts every enemy it touches (Misslegun). The missile
/// is removed after lifeTime seconds if it hits nothing.
/// </summary>
public class MissleScript : MonoBehaviour
{
	public BulletProperties missle;
	public float speed = 2f;
	public bool isGun;
	public bool isSpecial;
	public bool HomingSpecial;

	/// <summary>Inactive template of the blast, tagged "missleExplosion", with a Misslegun.</summary>
	public GameObject explosion;
	/// <summary>The gun's muzzle; rockets copy its rotation, as bullets do.</summary>
	public Transform bulletPos;
	/// <summary>The spawner's SpawnParent, under which every enemy and boss lives.</summary>
	public GameObject SpawnParent;
	public float lifeTime = 3f;

	private Transform target;
	private bool locked;
	private bool exploded;
	private Vector3 direction = Vector3.right;

	void Awake()
	{
		missle = new BulletProperties(2, speed);
	}

	void Start()
	{
		missle.speed = speed;

		if (isGun && bulletPos != null)
		{
			transform.eulerAngles = bulletPos.eulerAngles;
		}

		Destroy(gameObject, lifeTime);
	}

	void Update()
	{
		if (isGun)
		{
			transform.Translate(Vector3.right * speed * Time.deltaTime);
			return;
		}

		// A destroyed target compares equal to null.
		if (target == null && (!locked || HomingSpecial))
		{
			target = NearestEnemy(SpawnParent, transform.position);
			if (target != null)
			{
				locked = true;
			}
		}

		if (target != null)
		{
			Vector3 toTarget = target.position - transform.position;
			toTarget.z = 0f;
			if (toTarget.magnitude > 0.001f)
			{
				direction = toTarget.normalized;
				transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
			}
		}

		transform.position = transform.position + direction * Mathf.Abs(speed) * Time.deltaTime;
	}

	/// <summary>
	/// Leaves the blast at pos (the missile's own transform, as the enemies pass it); the enemy then
	/// destroys the missile. A missile touching two enemies at once explodes only once. A special
	/// rocket's blast is twice as wide.
	/// </summary>
	public void Explosion(Transform pos)
	{
		if (exploded || explosion == null)
		{
			return;
		}
		exploded = true;

		GameObject clone = Instantiate(explosion, pos.position, Quaternion.identity) as GameObject;
		if (isSpecial)
		{
			clone.transform.localScale = clone.transform.localScale * 2f;
		}
		clone.SetActive(true);
	}

	/// <summary>
	/// The active enemy (tag "Enemy") under enemyParent closest to from, or null when there is none.
	/// </summary>
	public static Transform NearestEnemy(GameObject enemyParent, Vector3 from)
	{
		Transform nearest = null;
		if (enemyParent == null)
		{
			return nearest;
		}

		float best = float.MaxValue;
		foreach (Transform enemy in enemyParent.transform)
		{
			if (!enemy.gameObject.activeInHierarchy || enemy.tag != "Enemy")
			{
				continue;
			}

			Vector3 offset = enemy.position - from;
			offset.z = 0f;
			if (offset.magnitude < best)
			{
				best = offset.magnitude;
				nearest = enemy;
			}
		}
		return nearest;
	}
}
