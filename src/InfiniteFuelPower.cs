using UnityEngine;

/// <summary>
/// Infinite-fuel pickup (tag "InfiniteFuel"): shots cost no fuel for its duration.
/// </summary>
public class InfiniteFuelPower : MonoBehaviour
{
	public PowerUpProperties infiniteFuel = new PowerUpProperties("InfiniteFuel", 10f, 0f);
}
