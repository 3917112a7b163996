/*
 * Static save layer over two stores. ES2 holds ints, strings and SavingMissions JSON under
 * enum-name keys, optionally with encryption parameters appended. PlayerPrefs holds Facebook,
 * mission and unlock JSON as Base64 text. Loads return 0, an empty string, an empty list or a new
 * object when a key is absent.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
using System.IO;
using System.Text;

public class InventorySaveLoad {

	/// <summary>
	/// Member names serve as storage keys through ToString, so renaming one leaves existing saves
	/// unreachable.
	/// </summary>
	public enum Inventory{
		Bob, BobSuit, Weapons, Score, Wave, Coins, Level, Missions, FullMissions, Achievments, FBUser, FBFriends,
		Joystick, Unlocked, NewUnlocked, BonusCoins, BonusDiamonds
	};
	public enum MissionCat{EnemyTotal, EnemyGunSpread, EnemyGunFireBlaster, EnemyGunPiercer, EnemyGunRocket, 
		EnemyGunShotgun, EnemyGunTrigun, EnemyGunFreeze, EnemyGunRainbow, EnemyGunLawn, EnemyGunMakeItRain, 
		Waves, Score, Coins, Rocks, CurrentMissions, TestBossMis};
	
	//saves;
	public static void Saving(Inventory invent, int valueData, bool encryption =false, string password = null){
		if(!encryption){
			ES2.Save(valueData, invent.ToString());
		}
		else if(encryption){
			ES2.Save(valueData, invent.ToString() + "?encrypt="+encryption.ToString()+"&password="+password);	
		}
	}
	
	public static void Saving(Inventory invent, string valueData, bool encryption =false, string password = null){
		if(!encryption){
			ES2.Save(valueData, invent.ToString());
		}
		else if(encryption){
			ES2.Save(valueData, invent.ToString() + "?encrypt="+encryption.ToString()+"&password="+password);	
		}
	}
	
	public static void SavingMissions(MissionCat mission, List<AchievementProperties> missioList, bool encryption =false, string password = null){
		string json = Prime31.Json.encode(missioList);
		if(!encryption){
			ES2.Save(json, mission.ToString());
		}
		else if(encryption){
			ES2.Save(json, mission.ToString() + "?encrypt="+encryption.ToString()+"&password="+password);	
		}
	}
	
	public static void SaveFB(Inventory invent, FacebookMeResult fbMe, bool encryption =false, string password = null){
		string json = Prime31.Json.encode(fbMe);
		
		PlayerPrefs.SetString(invent.ToString(),ToSaveString(json));
	}
	
	public static void SaveMissionList(MissionCat missionCat, List<AchievementProperties> missioList){
		string json = Prime31.Json.encode(missioList);
		
		PlayerPrefs.SetString(missionCat.ToString(),ToSaveString(json));
		
		
	}
	
	public static void SaveUnlockedList(Inventory unlocked, List<Unlockables> unlockedList){
		string json = Prime31.Json.encode(unlockedList);
		
		PlayerPrefs.SetString(unlocked.ToString(),ToSaveString(json));
	}
	
	/// <summary>
	/// Base64 of the UTF-8 JSON, e.g. "[]" becomes "W10=".
	/// </summary>
	private static string ToSaveString(string json){
		return System.Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
	}
	
	/// <summary>
	/// Undoes ToSaveString. Invalid Base64 makes Convert.FromBase64String throw a FormatException.
	/// </summary>
	private static string FromSaveString(string save){
		byte[] data = System.Convert.FromBase64String(save);
		// older saves: 17-byte stream header, string record marker, object id, length-prefixed text
		if(data.Length > 22 && data[0] == 0 && data[17] == 6){
			using(BinaryReader reader = new BinaryReader(new MemoryStream(data), Encoding.UTF8)){
				// ReadString reads a 7-bit-encoded byte length, then decodes that many UTF-8 bytes
				// as the text.
				reader.BaseStream.Position = 22;
				return reader.ReadString();
			}
		}
		return Encoding.UTF8.GetString(data);
	}
	
	//Loads
	
	public static List<AchievementProperties> LoadMissionList(MissionCat missionCat){
		List<AchievementProperties> missioList = new List<AchievementProperties>();
		
		string save = PlayerPrefs.GetString(missionCat.ToString());
		string json = null;
		// PlayerPrefs.GetString returns "" for a missing key, so absent data yields the empty
		// list.
		if(!string.IsNullOrEmpty(save)){
			json = FromSaveString(save);
			missioList = Json.decode<List<AchievementProperties>>(json);
		}
		
		return missioList;
	}
	
	public static List<Unlockables> LoadUnlockedList(Inventory unlocked){
		List<Unlockables> unlockedList = new List<Unlockables>();;
		
		string save = PlayerPrefs.GetString(unlocked.ToString());
		string json = null;
		if(!string.IsNullOrEmpty(save)){
			json = FromSaveString(save);
			unlockedList = Json.decode<List<Unlockables>>(json);
		}
		
		return unlockedList;
	}
	
	public static FacebookMeResult LoadFB(Inventory invent){
		FacebookMeResult fbMe = new FacebookMeResult();
		
		string save = PlayerPrefs.GetString(invent.ToString());
		string json = null;
		if(!string.IsNullOrEmpty(save)){
			json = FromSaveString(save);
			fbMe = Json.decode<FacebookMeResult>(json);
		}
		
		return fbMe;
	}
									// LOAD WITH INITIALIZATION
	public static int LoadingInt(Inventory invent, bool encryption =false, string password = null){
		int localFile = 0;
		if(!encryption && ES2.Exists(invent.ToString())){
			localFile = ES2.Load<int>(invent.ToString());
		}
		else if(encryption && ES2.Exists(invent.ToString())){
			localFile = ES2.Load<int>(invent.ToString()+ "?encrypt="+encryption.ToString()+"&password="+password);
		}
		
		return localFile;
	}
									// LOAD WITH INITIALIZATION
	public static string LoadingString(Inventory invent, bool encryption =false, string password = null){
		string localFile = string.Empty;
		if(!encryption && ES2.Exists(invent.ToString())){
			localFile = ES2.Load<string>(invent.ToString());
		}
		else if(encryption && ES2.Exists(invent.ToString())){
			localFile = ES2.Load<string>(invent.ToString()+ "?encrypt="+encryption.ToString()+"&password="+password);
		}
		
		return localFile;
	}
	
	/// <summary>
	/// Reads the plain JSON written by SavingMissions through ES2, not the Base64 PlayerPrefs form
	/// read by LoadMissionList, and returns an empty list when nothing is stored.
	/// </summary>
	public static List<AchievementProperties> LoadingMission(MissionCat mission, bool encryption =false, string password = null){
		string saved = null;
		List<AchievementProperties> missionInvent = new List<AchievementProperties>();
		
		if(!encryption && ES2.Exists(mission.ToString())){
			saved = ES2.Load<string>(mission.ToString());
		}
		else if(encryption && ES2.Exists(mission.ToString())){
			saved = ES2.Load<string>(mission.ToString()+ "?encrypt="+encryption.ToString()+"&password="+password);
		}
		if(saved != null)
			missionInvent = Json.decode<List<AchievementProperties>>(saved);
		
		
		return missionInvent;
	}
}
