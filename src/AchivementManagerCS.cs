/*
 * Tracks the player's missions: designer-authored lists per category, working "Undone" lists
 * loaded through InventorySaveLoad, and methods that hand missions out and record progress on
 * them. On Start it writes the authored lists to storage when the "tutorial" player value is 0,
 * then fills the Undone lists from storage and publishes itself in achiveMan. GetUndoneMissions
 * uses random rolls to pick at most one regular mission for a category group, marks it used and
 * saves its list. GetSpecialMissions returns the first unachieved mission for a chosen gun.
 * MissionCheck advances one mission's counters, and once a target is reached it marks the mission
 * achieved, may grant a gold weapon, drops it from the matching Undone list and saves that list.
 * Start should run before the other methods, because it replaces the Undone lists with what
 * storage holds.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Unity serializes the public lists on this component, so the authored missions and any inspector
/// values of the Undone lists are set per scene object.
/// </summary>
[Serializable]
public class AchivementManagerCS: MonoBehaviour
{
    /// <summary>
    /// Listener signature for onMissionComplete: a texture name and description, the coin and
    /// diamond amounts, and whether a gold weapon is part of the reward.
    /// </summary>
    public delegate void OnMissionComplete(string missionTexture, string missionDescription, int coin_Reward, int diamond_Reward, bool gold_Weapon );
    public static event OnMissionComplete onMissionComplete;
    /// <summary>
    /// When ticked in the inspector, Start deletes every PlayerPrefs key before it reads the
    /// tutorial value, and does so on every start, not just once.
    /// </summary>
    public bool RESET = false;
    /// <summary>
    /// Static handle to the component, assigned at the end of Start. It is null until an instance's
    /// Start has run, and a later instance's Start replaces it.
    /// </summary>
    public static AchivementManagerCS achiveMan;

    /// <summary>
    /// Authored source lists, one per category. Start only writes them to storage on a fresh
    /// install; every other method works from the Undone lists instead.
    /// </summary>
    [SerializeField]
    public List<AchievementProperties> TotalEnemyKills = new List<AchievementProperties>();
    public List<AchievementProperties> ScoreMissions = new List<AchievementProperties>();
    public List<AchievementProperties> CoinMissions = new List<AchievementProperties>();
    public List<AchievementProperties> RockMissions = new List<AchievementProperties>();
    public List<AchievementProperties> WaveMissions = new List<AchievementProperties>();
    public List<AchievementProperties> EnemySpreadKills = new List<AchievementProperties>();
    public List<AchievementProperties> EnemyFireBlasterKills = new List<AchievementProperties>();
    public List<AchievementProperties> EnemyPiercerKills = new List<AchievementProperties>();
    public List<AchievementProperties> EnemyRocketKills = new List<AchievementProperties>();
    public List<AchievementProperties> EnemyShotGunKills = new List<AchievementProperties>();
    public List<AchievementProperties> EnemyTrigunKills = new List<AchievementProperties>();
    public List<AchievementProperties> EnemyFreezeKills = new List<AchievementProperties>();
    public List<AchievementProperties> EnemyRainbowKills = new List<AchievementProperties>();
    public List<AchievementProperties> EnemyLawnKills = new List<AchievementProperties>();
    public List<AchievementProperties> EnemyMakeItRain = new List<AchievementProperties>();
    public List<AchievementProperties> EnemyTestBoss = new List<AchievementProperties>();

    /// <summary>
    /// Working lists that Start fills from storage. GetUndoneMissions and GetSpecialMissions pick
    /// from them, and MissionCheck removes a mission from the matching one when it is achieved and
    /// then saves that list, so these lists shrink as missions are finished.
    /// </summary>
    public List<AchievementProperties> UndoneTotalEnemyKills = new List<AchievementProperties>();
    public List<AchievementProperties> UndoneScoreMissions = new List<AchievementProperties>();
    public List<AchievementProperties> UndoneCoinMissions = new List<AchievementProperties>();
    public List<AchievementProperties> UndoneRockMissions = new List<AchievementProperties>();
    public List<AchievementProperties> UndoneWaveMissions = new List<AchievementProperties>();
    public List<AchievementProperties> UndoneEnemySpreadKills = new List<AchievementProperties>();
    public List<AchievementProperties> UndoneEnemyFireBlasterKills = new List<AchievementProperties>();
    public List<AchievementProperties> UndoneEnemyPiercerKills = new List<AchievementProperties>();
    public List<AchievementProperties> UndoneEnemyRocketKills = new List<AchievementProperties>();
    public List<AchievementProperties> UndoneEnemyShotGunKills = new List<AchievementProperties>();
    public List<AchievementProperties> UndoneEnemyTrigunKills = new List<AchievementProperties>();
    public List<AchievementProperties> UndoneEnemyFreezeKills = new List<AchievementProperties>();
    public List<AchievementProperties> UndoneEnemyRainbowKills = new List<AchievementProperties>();
    public List<AchievementProperties> UndoneEnemyLawnKills = new List<AchievementProperties>();
    public List<AchievementProperties> UndoneEnemyMakeItRain = new List<AchievementProperties>();
    public List<AchievementProperties> UndoneTestBoss = new List<AchievementProperties>();
    

    /// <summary>
    /// One flag per regular category, set when GetUndoneMissions hands out a mission from that
    /// category by a roll. Nothing in this class clears them, so for the life of this component
    /// each category hands out at most one mission by a roll. After that, only the single-mission
    /// fallback can still return a mission from it.
    /// </summary>
    bool hasEnemyTotal = false;
    bool hasScoreMission = false;
    bool hasWaveMission = false;
    bool hasCoinMission = false;
    bool hasRockMission = false;

    static Dictionary<string, int> rp = null;

    // Use this for initialization


    void Start()
    {
        if (RESET)
            PlayerPrefs.DeleteAll();

        // The "tutorial" player value picks the branch. A value of 0 counts as a fresh install and
        // seeds storage from the authored lists; 1 or more only loads. A negative value takes
        // neither branch, so the Undone lists keep their serialized contents.
        var tutorialState = SIS.DBManager.GetPlayerData("tutorial");

        int tutTestVar = tutorialState.AsInt;

        //First run - Fresh install
        if (tutTestVar == 0)
        {

                //Sets Enemy Total Kills
           

            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyTotal, TotalEnemyKills);

            //Sets Score Missions
            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.Score, ScoreMissions);

            //Sets Coin Missions
            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.Coins, CoinMissions);

            //Sets Rock Missions
            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.Rocks, RockMissions);

            //Sets Wave Missions
   
            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.Waves, WaveMissions);
            
            //Enemy Defeat with specific weapon
            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunSpread, EnemySpreadKills);

            // The weapon-specific lists are seeded like the regular ones. Each goes to its own
            // MissionCat slot, and the matching load below must name the same slot to read it
            // back.
            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunFireBlaster, EnemyFireBlasterKills);

            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunPiercer, EnemyPiercerKills);

            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunRocket, EnemyRocketKills);

            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunShotgun, EnemyShotGunKills);

            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunTrigun, EnemyTrigunKills);

            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunFreeze, EnemyFreezeKills);

            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunRainbow, EnemyRainbowKills);

            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunLawn, EnemyLawnKills);

            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunMakeItRain, EnemyMakeItRain);


            // Reads back what was just saved, so on a fresh install the Undone lists come from
            // storage by the same path as on later runs. The test-boss lists are neither saved nor
            // loaded in either branch.
            UndoneTotalEnemyKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyTotal);
            UndoneScoreMissions = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.Score);
            UndoneCoinMissions = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.Coins);
            UndoneRockMissions = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.Rocks);
            UndoneWaveMissions = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.Waves);
            UndoneEnemySpreadKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunSpread);
            UndoneEnemyFireBlasterKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunFireBlaster);
            UndoneEnemyPiercerKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunPiercer);
            UndoneEnemyRocketKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunRocket);
            UndoneEnemyShotGunKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunShotgun);
            UndoneEnemyTrigunKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunTrigun);
            UndoneEnemyFreezeKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunFreeze);
            UndoneEnemyRainbowKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunRainbow);
            UndoneEnemyLawnKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunLawn);
            UndoneEnemyMakeItRain = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunMakeItRain);
           
        }
        else if (tutTestVar >= 1)
        {

            // Later runs skip seeding, so what earlier sessions saved is loaded as it is rather
            // than replaced by the authored lists.
            UndoneTotalEnemyKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyTotal);
            UndoneScoreMissions = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.Score);
            UndoneCoinMissions = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.Coins);
            UndoneRockMissions = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.Rocks);
            UndoneWaveMissions = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.Waves);
            UndoneEnemySpreadKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunSpread);
            UndoneEnemyFireBlasterKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunFireBlaster);
            UndoneEnemyPiercerKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunPiercer);
            UndoneEnemyRocketKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunRocket);
            UndoneEnemyShotGunKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunShotgun);
            UndoneEnemyTrigunKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunTrigun);
            UndoneEnemyFreezeKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunFreeze);
            UndoneEnemyRainbowKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunRainbow);
            UndoneEnemyLawnKills = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunLawn);
            UndoneEnemyMakeItRain = InventorySaveLoad.LoadMissionList(InventorySaveLoad.MissionCat.EnemyGunMakeItRain);
        }

        // Assigned only after the loads, so code that reaches the manager through achiveMan finds
        // the Undone lists already filled.
        achiveMan = this;

    }

    /// <summary>
    /// Returns a list holding at most one mission. The First group draws from enemy-total, wave and
    /// rock missions; the Second group draws from score and coin missions. A mission picked by a
    /// roll is marked used and its list is saved at once, while a fallback mission is returned
    /// untouched. The result holds the same objects that sit in the Undone lists, so progress
    /// written to them through MissionCheck shows up in both places.
    /// </summary>
    public List<AchievementProperties> GetUndoneMissions(CharacterManager.MissionCategoryChoice missCat)
    {

        // Built fresh on each call; the while loop ends as soon as it holds one mission.
        var undoneMissions = new List<AchievementProperties>();

        // Repeats the random rolls until something is picked or a fallback below ends the loop.
        // Each pass, every eligible category in the group has a 25% chance. With all three First
        // categories eligible, at least one roll succeeds in a pass with probability 1 - 0.75^3,
        // about 0.58.
        while (undoneMissions.Count == 0)
        {

            // First-group rolls run in a fixed order each pass: enemy total, then wave, then rock.
            // A list with exactly one mission left is never rolled, so its mission can only come
            // out of the fallback.
            if (missCat == CharacterManager.MissionCategoryChoice.First)
            {
                // Because && stops early, Random.Range is only called when the list holds more
                // than one mission, so an ineligible list uses no random draw.
                if (UndoneTotalEnemyKills.Count > 1 && UnityEngine.Random.Range(0f, 1.00f) <= 0.25f)
                {
                    if (undoneMissions.Count == 1)
                    {

                        break;

                    }
                    else
                    {
                        // Scans in list order and takes the first mission that is neither achieved
                        // nor used, so the authored order decides which mission comes out first.
                        // If nothing qualifies, nothing is added and the while loop rolls again.
                        for (int i = 0; i < UndoneTotalEnemyKills.Count; i++)
                        {
                            // The hasEnemyTotal test sits inside the loop, so once this category
                            // has handed out a mission, every later scan falls through without
                            // adding anything.
                            if (!UndoneTotalEnemyKills[i].achieved && hasEnemyTotal == false && !UndoneTotalEnemyKills[i].used)
                            {
                                // The used mark keeps later rolls from picking this mission again,
                                // and the save below stores the list with the mark set.
                                UndoneTotalEnemyKills[i].used = true;

                                // Adds the same object held in the Undone list, not a copy of it.
                                undoneMissions.Add(UndoneTotalEnemyKills[i]);

                                hasEnemyTotal = true;

                                InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyTotal, UndoneTotalEnemyKills);

                                // Leaves only the for loop. The rest of this pass still runs, and
                                // the while condition then stops the loop because the result is no
                                // longer empty.
                                break;
                            }

                        }
                    }


                }

            }

            // Second group: score is rolled before coin, and each needs a list of more than one
            // mission. With both eligible, a pass adds a mission with probability 1 - 0.75^2,
            // about 0.44.
            if (missCat == CharacterManager.MissionCategoryChoice.Second && UndoneScoreMissions.Count > 1 && UnityEngine.Random.Range(0f, 1.00f) <= 0.25f)
            {

                // Score is the first Second-group check in a pass, and each pass starts with an
                // empty result, so this test does not hold here.
                if (undoneMissions.Count == 1)
                {

                    break;

                }

                else
                {
                    // Same first-eligible scan as for enemy total, guarded by hasScoreMission.
                    for (int i = 0; i < UndoneScoreMissions.Count; i++)
                    {
                        if (!UndoneScoreMissions[i].achieved && hasScoreMission == false && !UndoneScoreMissions[i].used)
                        {
                            UndoneScoreMissions[i].used = true;

                            undoneMissions.Add(UndoneScoreMissions[i]);

                            hasScoreMission = true;

                            // Only the score list is saved, since only one of its entries changed.
                            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.Score, UndoneScoreMissions);

                            break;
                        }

                    }
                }

            }

            // Wave roll. If the enemy-total roll already added a mission in this pass, the count
            // check below ends the loop instead of adding a second one.
            if (missCat == CharacterManager.MissionCategoryChoice.First && UndoneWaveMissions.Count > 1 && UnityEngine.Random.Range(0f, 1.00f) <= 0.25f)
            {
                if (undoneMissions.Count == 1)
                {

                    // Leaves the while loop itself, not just this if, so the rock roll and the
                    // fallbacks are skipped and the one mission already found is returned.
                    break;

                }

                else
                {
                    for (int i = 0; i < UndoneWaveMissions.Count; i++)
                    {
                        if (!UndoneWaveMissions[i].achieved && hasWaveMission == false && !UndoneWaveMissions[i].used)
                        {
                            UndoneWaveMissions[i].used = true;

                            undoneMissions.Add(UndoneWaveMissions[i]);

                            hasWaveMission = true;

                            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.Waves, UndoneWaveMissions);

                            break;
                        }

                    }
                }

            }

            // Coin roll. If score already added a mission in this pass, the count check below ends
            // the loop.
            if (missCat == CharacterManager.MissionCategoryChoice.Second && UndoneCoinMissions.Count > 1 && UnityEngine.Random.Range(0f, 1.00f) <= 0.25f)
            {

                if (undoneMissions.Count == 1)
                {

                    break;

                }

                else
                {
                    for (int i = 0; i < UndoneCoinMissions.Count; i++)
                    {
                        if (!UndoneCoinMissions[i].achieved && hasCoinMission == false && !UndoneCoinMissions[i].used)
                        {
                            UndoneCoinMissions[i].used = true;

                            undoneMissions.Add(UndoneCoinMissions[i]);

                            hasCoinMission = true;

                            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.Coins, UndoneCoinMissions);

                            break;
                        }

                    }
                }


            }

            // Rock is the last First-group roll. A success after an earlier category has added a
            // mission only ends the loop.
            if (missCat == CharacterManager.MissionCategoryChoice.First && UndoneRockMissions.Count > 1 && UnityEngine.Random.Range(0f, 1.00f) <= 0.25f)
            {
                if (undoneMissions.Count == 1)
                {

                    break;

                }

                else
                {
                    for (int i = 0; i < UndoneRockMissions.Count; i++)
                    {
                        if (!UndoneRockMissions[i].achieved && hasRockMission == false && !UndoneRockMissions[i].used)
                        {
                            UndoneRockMissions[i].used = true;

                            undoneMissions.Add(UndoneRockMissions[i]);

                            hasRockMission = true;

                            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.Rocks, UndoneRockMissions);

                            break;
                        }

                    }
                }

            }

            // Fallback used once no First-group list can roll: each is down to one mission or none,
            // or has nothing left to hand out. It returns the single enemy-total mission, else the
            // wave one, else the rock one, without marking it used or checking whether it is
            // achieved; with none left it returns nothing.
            if (missCat == CharacterManager.MissionCategoryChoice.First && undoneMissions.Count == 0 && !CanRoll(UndoneTotalEnemyKills, hasEnemyTotal) && !CanRoll(UndoneRockMissions, hasRockMission) && !CanRoll(UndoneWaveMissions, hasWaveMission))
            {
                // Checks enemy total first, then wave, then rock. Example: enemy total still holds
                // five missions but has already handed one out, and wave is down to one: the wave
                // mission is returned. AddRange copies that single element into the result, not
                // the list object.
                undoneMissions.AddRange(UndoneTotalEnemyKills.Count == 1 ? UndoneTotalEnemyKills : UndoneWaveMissions.Count == 1 ? UndoneWaveMissions : UndoneRockMissions.Count == 1 ? UndoneRockMissions : new List<AchievementProperties>());
                break;
            }

            // Fallback for the Second group once neither the coin nor the score list can roll. The
            // single coin mission is returned as is, else the score one; with none left, nothing.
            if (missCat == CharacterManager.MissionCategoryChoice.Second && undoneMissions.Count == 0 && !CanRoll(UndoneCoinMissions, hasCoinMission) && !CanRoll(UndoneScoreMissions, hasScoreMission))
            {
                // Here coin takes precedence over score, the reverse of the roll order above.
                undoneMissions.AddRange(UndoneCoinMissions.Count == 1 ? UndoneCoinMissions : UndoneScoreMissions.Count == 1 ? UndoneScoreMissions : new List<AchievementProperties>());
                break;
            }

        }

       
        // A count of 0 here means the fallback found no list down to exactly one mission.
        Debug.Log("EndListCount: " + undoneMissions.Count);

        return undoneMissions;

    }

    /// <summary>
    /// Whether a roll on the list can still hand out a mission: it holds more than one, one of
    /// them neither achieved nor used, and its category has handed none out yet.
    /// </summary>
    static bool CanRoll(List<AchievementProperties> list, bool handedOut)
    {
        // Example: a list of three where one is achieved and two are used returns false. So does
        // any list of one, even if that mission is unused. Exists stops at the first mission that
        // passes the test.
        return list.Count > 1 && !handedOut && list.Exists(m => !m.achieved && !m.used);
    }

    /// <summary>
    /// Unlike GetUndoneMissions, this uses no randomness, marks nothing used and saves nothing. It
    /// returns the first unachieved mission in the selected gun's Undone list, so the same mission
    /// comes back on every call until MissionCheck achieves and removes it. An empty list, or a
    /// selection with no case here, gives an empty result.
    /// </summary>
    public List<AchievementProperties> GetSpecialMissions(CharacterManager.GunSelection _gunSelection)
    {
        var specialMissions = new List<AchievementProperties>();
        switch (_gunSelection)
        {
           
            // Every case follows the same pattern on its own gun's list. Adding a gun takes a new
            // case here plus matching branches in both gun sections of MissionCheck.
            case CharacterManager.GunSelection.Spreadgun:
                if (UndoneEnemySpreadKills.Count > 0)
                {
                    for (int i = 0; i < UndoneEnemySpreadKills.Count; i++)
                    {
                        // Entries already marked achieved are skipped, and the break keeps the
                        // result to one mission, the earliest in list order.
                        if (!UndoneEnemySpreadKills[i].achieved)
                        {
                            specialMissions.Add(UndoneEnemySpreadKills[i]);
                            break;
                        }
                    }
                }


                break;
            case CharacterManager.GunSelection.Fireblaster:
                if (UndoneEnemyFireBlasterKills.Count > 0)
                {
                    for (int i = 0; i < UndoneEnemyFireBlasterKills.Count; i++)
                    {
                        if (!UndoneEnemyFireBlasterKills[i].achieved)
                        {
                            specialMissions.Add(UndoneEnemyFireBlasterKills[i]);
                            break;
                        }
                    }
                }
                break;
            case CharacterManager.GunSelection.Piercer:
                if (UndoneEnemyPiercerKills.Count > 0)
                {
                    for (int i = 0; i < UndoneEnemyPiercerKills.Count; i++)
                    {
                        if (!UndoneEnemyPiercerKills[i].achieved)
                        {
                            specialMissions.Add(UndoneEnemyPiercerKills[i]);
                            break;
                        }
                    }
                }
                break;
            case CharacterManager.GunSelection.Rocket:
                if (UndoneEnemyRocketKills.Count > 0)
                {
                    for (int i = 0; i < UndoneEnemyRocketKills.Count; i++)
                    {
                        if (!UndoneEnemyRocketKills[i].achieved)
                        {
                            specialMissions.Add(UndoneEnemyRocketKills[i]);
                            break;
                        }
                    }
                }
                break;
            // Same lookup on the shotgun list.
            case CharacterManager.GunSelection.ShotGun:
                if (UndoneEnemyShotGunKills.Count > 0)
                {
                    for (int i = 0; i < UndoneEnemyShotGunKills.Count; i++)
                    {
                        if (!UndoneEnemyShotGunKills[i].achieved)
                        {
                            specialMissions.Add(UndoneEnemyShotGunKills[i]);
                            break;
                        }
                    }
                }

                       


                break;
            case CharacterManager.GunSelection.Trigun:
                if (UndoneEnemyTrigunKills.Count > 0)
                {
                    for (int i = 0; i < UndoneEnemyTrigunKills.Count; i++)
                    {
                        if (!UndoneEnemyTrigunKills[i].achieved)
                        {
                            specialMissions.Add(UndoneEnemyTrigunKills[i]);
                            break;
                        }
                    }
                }
                break;
            // Same lookup on the freeze list.
            case CharacterManager.GunSelection.Freeze:
                if (UndoneEnemyFreezeKills.Count > 0)
                {
                    for (int i = 0; i < UndoneEnemyFreezeKills.Count; i++)
                    {
                        if (!UndoneEnemyFreezeKills[i].achieved)
                        {
                            specialMissions.Add(UndoneEnemyFreezeKills[i]);
                            break;
                        }
                    }
                    


                }
                break;
            case CharacterManager.GunSelection.Rainbow:
                if (UndoneEnemyRainbowKills.Count > 0)
                {
                    for (int i = 0; i < UndoneEnemyRainbowKills.Count; i++)
                    {
                        if (!UndoneEnemyRainbowKills[i].achieved)
                        {
                            specialMissions.Add(UndoneEnemyRainbowKills[i]);
                            break;
                        }
                    }
                }
                break;
            case CharacterManager.GunSelection.Lawn:
                if (UndoneEnemyLawnKills.Count > 0)
                {
                    for (int i = 0; i < UndoneEnemyLawnKills.Count; i++)
                    {
                        if (!UndoneEnemyLawnKills[i].achieved)
                        {
                            specialMissions.Add(UndoneEnemyLawnKills[i]);
                            break;
                        }
                    }
                }
                break;
            // Last case. A gun value without a case skips the switch and returns the empty list.
            case CharacterManager.GunSelection.MakeItRain:
                if (UndoneEnemyMakeItRain.Count > 0)
                {
                    for (int i = 0; i < UndoneEnemyMakeItRain.Count; i++)
                    {
                        if (!UndoneEnemyMakeItRain[i].achieved)
                        {
                            specialMissions.Add(UndoneEnemyMakeItRain[i]);
                            break;
                        }
                    }
                }
                break;
        }
        return specialMissions;
    }


    

    /// <summary>
    /// Applies one gameplay update to the mission at checkList[checkInt], chosen by its missionType
    /// string; checkInt must be a valid index or the list indexer throws. Only the arguments that
    /// fit the type are read: _kills for EnemyTotal and EnemyGun, _waves, _score, _coins and _rocks
    /// for their own types, and _bossType with _gun for BossGun. When a target is reached, the
    /// mission is marked achieved, removed by counter from the Undone list of its category, and
    /// that list is saved.
    /// </summary>
    public void MissionCheck(List<AchievementProperties> checkList, int checkInt, int _id, CharacterManager.GunSelection _gun, int _kills = 1, int _waves = 0, int _coins = 0, int _rocks = 0, int _score = 0, string _bossType = null )
    {
        

        // The strings are compared exactly, case included, and a missionType with no matching case
        // leaves the mission untouched.
        switch (checkList[checkInt].missionType)
        {
            case "EnemyTotal":

                // Each case tests achieved first, so a call on a finished mission changes no
                // counter and saves nothing.
                if (checkList[checkInt].achieved)
                    break;
                else if (!checkList[checkInt].achieved)
                {
                    // Kills add up across calls, and _kills defaults to 1 so a caller can report
                    // one kill per call. Example: killsToAchieve 10 and curKills 8; a call with
                    // _kills 2 gives 10 and completes the mission.
                    checkList[checkInt].curKills += _kills;
                    if (checkList[checkInt].curKills >= checkList[checkInt].killsToAchieve)
                    {
                        checkList[checkInt].achieved = true;
                        // Removal matches by counter, so every entry in the Undone list sharing
                        // this counter goes. This works even when checkList is another list
                        // holding the same mission, such as one returned by GetUndoneMissions. The
                        // lambda reads checkList[checkInt] again for each entry it tests.
                        UndoneTotalEnemyKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                        // Saved straight after removal, so the stored list no longer holds the
                        // achieved mission.
                        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyTotal, UndoneTotalEnemyKills); 
                     
                    }
                }
                break;

            case "EnemyGun":

                // EnemyGun also needs the mission's weaponType to equal the enum name of _gun, for
                // example "Rocket" for GunSelection.Rocket; otherwise the kills are not counted.
                if (checkList[checkInt].achieved)
                    break;
                else if (!checkList[checkInt].achieved && checkList[checkInt].weaponType == _gun.ToString())
                {

                    // Only one of the following branches can match, since _gun holds a single
                    // value. Each one does the same steps with its own player-data key, unlock
                    // index and Undone list. A gun outside these ten gets no progress, even when
                    // weaponType matches.
                    if (_gun == CharacterManager.GunSelection.Spreadgun)
                    {
                        checkList[checkInt].curKills += _kills;
                        if (checkList[checkInt].curKills >= checkList[checkInt].killsToAchieve)
                        {
                            checkList[checkInt].achieved = true;
                            // The gold-weapon reward is paid only on the call that completes the
                            // mission, since later calls stop at the achieved check at the top of
                            // this case.
                            if (checkList[checkInt].goldWeaponReward)
                            {
                                // Raises the player-data value by 1, then passes UnlockItems the
                                // index of the item that became available; each gun uses its own
                                // index.
                                SIS.DBManager.IncrementPlayerData("gold_spread", 1);
                                UnlockItems.unlockItems.ItemUnlocked(15);
                            }

                            // Removed from the spread list only. The same list is also where
                            // BossGun completions for this gun are removed.
                            UndoneEnemySpreadKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunSpread, UndoneEnemySpreadKills);
                           
                        }
                    }

                    // Fire blaster branch, with its own key, unlock index and list.
                    if (_gun == CharacterManager.GunSelection.Fireblaster)
                    {
                        checkList[checkInt].curKills += _kills;
                        if (checkList[checkInt].curKills >= checkList[checkInt].killsToAchieve)
                        {
                            checkList[checkInt].achieved = true;
                            if (checkList[checkInt].goldWeaponReward)
                            {
                                SIS.DBManager.IncrementPlayerData("gold_fire", 1);
                                UnlockItems.unlockItems.ItemUnlocked(22);
                            }

                            UndoneEnemyFireBlasterKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunFireBlaster, UndoneEnemyFireBlasterKills);
                            
                        }
                    }

                    if (_gun == CharacterManager.GunSelection.Piercer)
                    {
                        checkList[checkInt].curKills += _kills;
                        if (checkList[checkInt].curKills >= checkList[checkInt].killsToAchieve)
                        {
                            checkList[checkInt].achieved = true;
                            if (checkList[checkInt].goldWeaponReward)
                            {
                                SIS.DBManager.IncrementPlayerData("gold_piercer", 1);
                                UnlockItems.unlockItems.ItemUnlocked(17);
                            }

                            UndoneEnemyPiercerKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunPiercer, UndoneEnemyPiercerKills);
                            
                        }
                    }

                    // Rocket branch, with its own key, unlock index and list.
                    if (_gun == CharacterManager.GunSelection.Rocket)
                    {
                        checkList[checkInt].curKills += _kills;
                        if (checkList[checkInt].curKills >= checkList[checkInt].killsToAchieve)
                        {
                            checkList[checkInt].achieved = true;
                            if (checkList[checkInt].goldWeaponReward)
                            {
                                SIS.DBManager.IncrementPlayerData("gold_rocket", 1);
                                UnlockItems.unlockItems.ItemUnlocked(18);
                            }

                            UndoneEnemyRocketKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunRocket, UndoneEnemyRocketKills);
                            
                        }
                    }

                    if (_gun == CharacterManager.GunSelection.ShotGun)
                    {
                        checkList[checkInt].curKills += _kills;
                        if (checkList[checkInt].curKills >= checkList[checkInt].killsToAchieve)
                        {
                            checkList[checkInt].achieved = true;
                            if (checkList[checkInt].goldWeaponReward)
                            {
                                SIS.DBManager.IncrementPlayerData("gold_shotgun", 1);
                                UnlockItems.unlockItems.ItemUnlocked(19);
                            }

                            UndoneEnemyShotGunKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunShotgun, UndoneEnemyShotGunKills);
                            
                        }
                    }

                    // Trigun branch, with its own key, unlock index and list.
                    if (_gun == CharacterManager.GunSelection.Trigun)
                    {
                        checkList[checkInt].curKills += _kills;
                        if (checkList[checkInt].curKills >= checkList[checkInt].killsToAchieve)
                        {
                            checkList[checkInt].achieved = true;
                            if (checkList[checkInt].goldWeaponReward)
                            {
                                SIS.DBManager.IncrementPlayerData("gold_trigun", 1);
                                UnlockItems.unlockItems.ItemUnlocked(20);
                            }

                            UndoneEnemyTrigunKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunTrigun, UndoneEnemyTrigunKills);
                            
                        }
                    }

                    if (_gun == CharacterManager.GunSelection.Freeze)
                    {
                        checkList[checkInt].curKills += _kills;
                        if (checkList[checkInt].curKills >= checkList[checkInt].killsToAchieve)
                        {
                            checkList[checkInt].achieved = true;
                            if (checkList[checkInt].goldWeaponReward)
                            {
                                SIS.DBManager.IncrementPlayerData("gold_freeze", 1);
                                UnlockItems.unlockItems.ItemUnlocked(21);
                            }

                            UndoneEnemyFreezeKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunFreeze, UndoneEnemyFreezeKills);
                            
                        }
                    }

                    if (_gun == CharacterManager.GunSelection.Rainbow)
                    {
                        checkList[checkInt].curKills += _kills;
                        if (checkList[checkInt].curKills >= checkList[checkInt].killsToAchieve)
                        {
                            checkList[checkInt].achieved = true;
                            if (checkList[checkInt].goldWeaponReward)
                            {
                                // Rainbow writes a "platinum_" key rather than a "gold_" one, but
                                // it is still gated by goldWeaponReward.
                                SIS.DBManager.IncrementPlayerData("platinum_rainbow", 1);
                                UnlockItems.unlockItems.ItemUnlocked(24);
                            }

                            UndoneEnemyRainbowKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunRainbow, UndoneEnemyRainbowKills);
                            
                        }
                    }

                    if (_gun == CharacterManager.GunSelection.Lawn)
                    {
                        checkList[checkInt].curKills += _kills;
                        if (checkList[checkInt].curKills >= checkList[checkInt].killsToAchieve)
                        {
                            checkList[checkInt].achieved = true;
                            if (checkList[checkInt].goldWeaponReward)
                            {
                                SIS.DBManager.IncrementPlayerData("gold_lawn", 1);
                                UnlockItems.unlockItems.ItemUnlocked(16);
                            }

                            UndoneEnemyLawnKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunLawn, UndoneEnemyLawnKills);
                            
                        }
                    }
                    // MakeItRain branch. Like Rainbow, it writes a "platinum_" key when
                    // goldWeaponReward is set.
                    if (_gun == CharacterManager.GunSelection.MakeItRain)
                    {
                        checkList[checkInt].curKills += _kills;
                        if (checkList[checkInt].curKills >= checkList[checkInt].killsToAchieve)
                        {
                            checkList[checkInt].achieved = true;
                            if (checkList[checkInt].goldWeaponReward)
                            {
                                SIS.DBManager.IncrementPlayerData("platinum_make", 1);
                                UnlockItems.unlockItems.ItemUnlocked(23);
                            }

                            UndoneEnemyMakeItRain.RemoveAll(n => n.counter == checkList[checkInt].counter);
                            InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunMakeItRain, UndoneEnemyMakeItRain);
                            
                        }
                    }

                }
                break;
            case "Waves":

                if (checkList[checkInt].achieved)
                    break;
                else if (!checkList[checkInt].achieved)
                {
                    // Waves are assigned, not added, so the caller passes the total reached so
                    // far. Example: wavesToAchieve 5; calls with 3 and then 5 complete it on the
                    // second call, while a call that leaves _waves at its default of 0 sets
                    // progress back to 0.
                    checkList[checkInt].curWaves = _waves;
                    if (checkList[checkInt].curWaves >= checkList[checkInt].wavesToAchieve)
                    {
                        checkList[checkInt].achieved = true;
                        UndoneWaveMissions.RemoveAll(n => n.counter == checkList[checkInt].counter);
                        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.Waves, UndoneWaveMissions);
                       
                    }
                }
                break;
            case "Score":

                if (checkList[checkInt].achieved)
                    break;
                else if (!checkList[checkInt].achieved)
                {
                    // Score is also assigned rather than added, so curScore holds the last value
                    // passed, and a lower score in a later call replaces a higher one.
                    checkList[checkInt].curScore = _score;
                    if (checkList[checkInt].curScore >= checkList[checkInt].scoreToAchieve)
                    {
                        checkList[checkInt].achieved = true;
                        UndoneScoreMissions.RemoveAll(n => n.counter == checkList[checkInt].counter);
                        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.Score, UndoneScoreMissions);
                        
                    }
                }
                break;
            case "Coins":

                if (checkList[checkInt].achieved)
                    break;
                else if (!checkList[checkInt].achieved)
                {
                    // Coins add up like kills. Example: coinsToAchieve 100 with calls of 40, 40
                    // and 30 completes on the third call, leaving curCoins at 110.
                    checkList[checkInt].curCoins += _coins;
                    if (checkList[checkInt].curCoins >= checkList[checkInt].coinsToAchieve)
                    {
                        checkList[checkInt].achieved = true;
                        UndoneCoinMissions.RemoveAll(n => n.counter == checkList[checkInt].counter);
                        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.Coins, UndoneCoinMissions);
                        
                    }
                }
                break;
            case "Rocks":

                if (checkList[checkInt].achieved)
                    break;
                else if (!checkList[checkInt].achieved)
                {
                    // Rocks add up the same way as coins and complete once curRocks reaches
                    // rocksToAchieve.
                    checkList[checkInt].curRocks += _rocks;
                    if (checkList[checkInt].curRocks >= checkList[checkInt].rocksToAchieve)
                    {
                        checkList[checkInt].achieved = true;
                        UndoneRockMissions.RemoveAll(n => n.counter == checkList[checkInt].counter);
                        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.Rocks, UndoneRockMissions);
                        
                    }
                }
                break;

            // BossGun completes in a single call with no counter. The mission's bossType must
            // equal _bossType, so a null _bossType never matches, and its weaponType must equal
            // the enum name of _gun.
            case "BossGun":

                if (checkList[checkInt].achieved)
                    break;
                else if (!checkList[checkInt].achieved && _bossType != null && checkList[checkInt].bossType == _bossType && checkList[checkInt].weaponType == _gun.ToString())
                {

                    // No gold-weapon reward is paid here. The mission is removed from the same
                    // per-gun Undone list that EnemyGun uses, so this expects a gun's boss
                    // missions to sit in that gun's list.
                    if (_gun == CharacterManager.GunSelection.Spreadgun)
                    {

                        checkList[checkInt].achieved = true;
                        UndoneEnemySpreadKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunSpread, UndoneEnemySpreadKills);


                    }

                    if (_gun == CharacterManager.GunSelection.Fireblaster)
                    {

                        checkList[checkInt].achieved = true;
                        UndoneEnemyFireBlasterKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunFireBlaster, UndoneEnemyFireBlasterKills);


                    }

                    if (_gun == CharacterManager.GunSelection.Piercer)
                    {

                        checkList[checkInt].achieved = true;
                        UndoneEnemyPiercerKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunPiercer, UndoneEnemyPiercerKills);

                    }

                    if (_gun == CharacterManager.GunSelection.Rocket)
                    {

                        checkList[checkInt].achieved = true;
                        UndoneEnemyRocketKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunRocket, UndoneEnemyRocketKills);


                    }

                    if (_gun == CharacterManager.GunSelection.ShotGun)
                    {

                        checkList[checkInt].achieved = true;
                        UndoneEnemyShotGunKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunShotgun, UndoneEnemyShotGunKills);


                    }

                    if (_gun == CharacterManager.GunSelection.Trigun)
                    {

                        checkList[checkInt].achieved = true;
                        UndoneEnemyTrigunKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunTrigun, UndoneEnemyTrigunKills);


                    }

                    if (_gun == CharacterManager.GunSelection.Freeze)
                    {

                        checkList[checkInt].achieved = true;
                        UndoneEnemyFreezeKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunFreeze, UndoneEnemyFreezeKills);


                    }

                    if (_gun == CharacterManager.GunSelection.Rainbow)
                    {

                        checkList[checkInt].achieved = true;
                        UndoneEnemyRainbowKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunRainbow, UndoneEnemyRainbowKills);


                    }

                    if (_gun == CharacterManager.GunSelection.Lawn)
                    {

                        checkList[checkInt].achieved = true;
                        UndoneEnemyLawnKills.RemoveAll(n => n.counter == checkList[checkInt].counter);
                        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunLawn, UndoneEnemyLawnKills);


                    }
                    // Last gun branch. Any other gun value leaves the mission unachieved, even
                    // though both type checks passed.
                    if (_gun == CharacterManager.GunSelection.MakeItRain)
                    {

                        checkList[checkInt].achieved = true;
                        UndoneEnemyMakeItRain.RemoveAll(n => n.counter == checkList[checkInt].counter);
                        InventorySaveLoad.SaveMissionList(InventorySaveLoad.MissionCat.EnemyGunMakeItRain, UndoneEnemyMakeItRain);


                    }

                    
                }
                break;
        }

    }
}
