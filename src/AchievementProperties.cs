using System;

/// <summary>
/// One mission, as set in AchivementManagerCS's inspector lists and saved as JSON by
/// InventorySaveLoad. missionType ("EnemyTotal", "EnemyGun", "Waves", "Score", "Coins", "Rocks",
/// "BossGun") picks which cur/ToAchieve pair counts; weaponType is a GunSelection name and
/// bossType a boss's type. counter is the mission's id within its category.
/// </summary>
[Serializable]
public class AchievementProperties
{
	public int counter;
	public string missionType;
	public string weaponType;
	public string bossType;
	public string missionTextureName;
	public string missionDiscription;

	public bool achieved;
	// Set once the mission has been handed out, so it is not offered twice.
	public bool used;
	// Progress carries over from run to run; otherwise CharacterManager clears it at each start.
	public bool inTotal;

	public int curKills;
	public int killsToAchieve;
	public int curWaves;
	public int wavesToAchieve;
	public int curScore;
	public int scoreToAchieve;
	public int curCoins;
	public int coinsToAchieve;
	public int curRocks;
	public int rocksToAchieve;

	public int coinReward;
	public int diamondReward;
	public bool goldWeaponReward;
}
