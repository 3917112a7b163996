using UnityEngine;

/// <summary>
/// Timed-mines pickup (tag "MineTime"): the hero drops a timed mine every 2 seconds for its
/// duration.
/// </summary>
public class MineTime : MonoBehaviour
{
	public PowerUpProperties mineTime = new PowerUpProperties("MineTime", 10f, 0f);
}
