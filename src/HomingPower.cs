using UnityEngine;

/// <summary>
/// Homing-missile pickup (tag "Homing"): while it lasts, a missile is fired beside the gun every
/// extra seconds. isHoming marks the special pickup whose missiles keep seeking a new target
/// when theirs is gone.
/// </summary>
public class HomingPower : MonoBehaviour
{
	public PowerUpProperties homing = new PowerUpProperties("Homing", 10f, 1f);
	public bool isHoming;
}
