using System;

/// <summary>
/// The hero's run state. CharacterManager builds it in Start; the enemies, bosses and spawner add
/// kills, score and combo to it. Fuel, superFuel and combo run from 0 to 100; powerUp is the time
/// left of the current power-up in seconds.
/// </summary>
[Serializable]
public class BobProperties
{
	public BobProperties(int Life, float Fuel, float Combo, float SuperFuel, float PowerUp, int Score, int Coins, int Diamonds,
		int Shield, int Magnet, int DoubleCoins, int DryStart, int AnimFinished, int FloatingScore, int ComboMultiplyer)
	{
		life = Life;
		fuel = Fuel;
		combo = Combo;
		superFuel = SuperFuel;
		powerUp = PowerUp;
		score = Score;
		coins = Coins;
		diamonds = Diamonds;
		shield = Shield;
		magnet = Magnet;
		doubleCoins = DoubleCoins;
		dryStart = DryStart;
		animFinished = AnimFinished;
		floatingScore = FloatingScore;
		comboMultiplyer = ComboMultiplyer;
	}

	public int life;
	public float fuel;
	public float combo;
	public float superFuel;
	public float powerUp;
	public int score;
	public int coins;
	public int diamonds;
	public int shield;
	public int magnet;
	public int doubleCoins;
	public int dryStart;
	public int animFinished;
	public int floatingScore;
	public int comboMultiplyer;

	// Counted by the enemies: all kills (the spawner's small-fuel drop reads and resets it), kills
	// towards the meteor and dog perks, kills of the current wave; waves is the wave reached.
	public int kills;
	public int meteorKills;
	public int waveKills;
	public int waves;
}
