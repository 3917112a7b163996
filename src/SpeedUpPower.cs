using UnityEngine;

/// <summary>
/// Speed-up pickup (tag "SpeedUp"): the hero flies faster for its duration.
/// </summary>
public class SpeedUpPower : MonoBehaviour
{
	public PowerUpProperties speedUp = new PowerUpProperties("SpeedUp", 10f, 0f);
}
