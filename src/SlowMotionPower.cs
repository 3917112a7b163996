using UnityEngine;

/// <summary>
/// Slow-motion pickup (tag "SlowMotion"): the game runs at half speed for its duration.
/// </summary>
public class SlowMotionPower : MonoBehaviour
{
	public PowerUpProperties slowmotion = new PowerUpProperties("SlowMotion", 10f, 0f);
}
