using System;

/// <summary>
/// Damage and speed of one of the hero's shots (bullets, missiles, their explosions and the
/// ally's bullets); the enemies subtract damage from their hits on contact.
/// </summary>
[Serializable]
public class BulletProperties
{
	public BulletProperties(int Damage, float Speed)
	{
		damage = Damage;
		speed = Speed;
	}

	public int damage;
	public float speed;
}
