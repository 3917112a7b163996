using UnityEngine;

/// <summary>
/// Double-damage pickup (tag "DoubleDamage"): bullets deal twice their damage for its duration.
/// </summary>
public class DoubleDamage : MonoBehaviour
{
	public PowerUpProperties doubleDamage = new PowerUpProperties("DoubleDamage", 10f, 0f);
}
