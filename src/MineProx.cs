using UnityEngine;

/// <summary>
/// Proximity-mines pickup (tag "MineProx"): the hero drops a proximity mine every 2 seconds for its
/// duration.
/// </summary>
public class MineProx : MonoBehaviour
{
	public PowerUpProperties mineProx = new PowerUpProperties("MineProx", 10f, 0f);
}
