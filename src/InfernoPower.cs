using UnityEngine;

/// <summary>
/// Inferno pickup (tag "Inferno"): the hero is wrapped in fire and takes no damage for its
/// duration.
/// </summary>
public class InfernoPower : MonoBehaviour
{
	public PowerUpProperties inferno = new PowerUpProperties("Inferno", 10f, 0f);
}
