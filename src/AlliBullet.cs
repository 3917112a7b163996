using UnityEngine;

/// <summary>
/// The ally's bullet (tag "AlliBullet"): flies along its local right axis at alliBullet.speed;
/// the enemy it hits takes alliBullet.damage and destroys it. It is removed after lifeTime seconds
/// if it hits nothing.
/// </summary>
public class AlliBullet : MonoBehaviour
{
	public BulletProperties alliBullet;
	public float lifeTime = 3f;

	void Awake()
	{
		alliBullet = new BulletProperties(1, 3f);
	}

	void Start()
	{
		Destroy(gameObject, lifeTime);
	}

	void Update()
	{
		transform.Translate(Vector3.right * alliBullet.speed * Time.deltaTime);
	}
}
