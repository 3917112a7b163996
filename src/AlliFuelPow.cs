using UnityEngine;

/// <summary>
/// Ally pickup (tag "AlliFuel"): the guard ally fights beside the hero for its duration; an extra
/// of 1 upgrades it.
/// </summary>
public class AlliFuelPow : MonoBehaviour
{
	public PowerUpProperties alliFuel = new PowerUpProperties("AlliFuel", 10f, 0f);
}
