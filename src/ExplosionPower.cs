using UnityEngine;

/// <summary>
/// Explosion pickup (tag "Explosion"): a blast grows around the hero up to a radius of extra for
/// its duration.
/// </summary>
public class ExplosionPower : MonoBehaviour
{
	public PowerUpProperties explosion = new PowerUpProperties("Explosion", 10f, 2f);
}
