using System;

/// <summary>
/// The data a power-up pickup hands to CharacterManager on contact: name is the sprite shown in
/// the HUD's power-up slot, duration the seconds the power-up lasts, and extra a value of its own
/// (the explosion's radius, the seconds between homing missiles, 1 for the upgraded ally).
/// </summary>
[Serializable]
public class PowerUpProperties
{
	public PowerUpProperties()
	{}

	public PowerUpProperties(string Name, float Duration, float Extra)
	{
		name = Name;
		duration = Duration;
		extra = Extra;
	}

	public string name;
	public float duration;
	public float extra;
}
