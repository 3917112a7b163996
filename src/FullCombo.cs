using UnityEngine;

/// <summary>
/// Full-combo pickup (tag "FullCombo"): fills the combo bar at once.
/// </summary>
public class FullCombo : MonoBehaviour
{
	public PowerUpProperties fullCombo = new PowerUpProperties("FullCombo", 10f, 0f);
}
