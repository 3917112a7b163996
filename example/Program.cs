// The start: plays the engine's part. It builds the scenes, loads level 0, runs the frame loop and
// acts as the player, printing what happens.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// One step is a thirtieth of a second, so Run(1f, Frame) takes about 30 steps.
	/// </summary>
	const float Frame = 1f / 30f;

	public static void Main(string[] args)
	{
		// The prefs go to a temp file and are wiped first, so each run starts without a saved
		// profile.
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-example-prefs.json");
		PlayerPrefs.DeleteAll();
		GameServer server = new GameServer(Path.Combine(AppContext.BaseDirectory, "leaderboard.txt"));
		// The scenes and WWW's redirect get the same address, so the game's requests reach the
		// server started here.
		Scenes.ServerAddress = WWW.Redirect = server.Start();
		Scenes.Register();
		// A saved profile that has been through the tutorial (level 2's code is not in the game):
		// its first pass through level 3, with "tutorial" still 0, saved the mission lists.
		EngineHost.LoadLevel(3);
		EngineHost.Step(Frame);
		// This is set only after that step, so the level-3 pass above still saw "tutorial" at 0.
		SIS.DBManager.SetPlayerData("tutorial", new SimpleJSON.JSONData(2));
		// The Facebook log-in (a sign-in service) would save the player's profile.
		InventorySaveLoad.SaveFB(InventorySaveLoad.Inventory.FBUser, new FacebookMeResult { id = "p8", first_name = "Hal", last_name = "Smith" });
		// The handler is added after the level-3 load, so only the loads from here on are printed.
		EngineHost.LevelLoaded += level => Say("level " + level + " loaded");
		EngineHost.LoadLevel(0);
		EngineHost.Step(Frame);
		foreach (string movie in Handheld.Movies) Say("movie " + movie);
		RunUntilLevel(1, 10f);
		EngineHost.Run(0.5f, Frame);
		EngineHost.Tap(EngineHost.Find("MapButton"));
		EngineHost.Tap(EngineHost.Find("Galaxy0"));
		// A false result from Tap is printed as galaxy 1 being locked.
		Say("galaxy 0 selected: Level " + InventorySaveLoad.LoadingInt(InventorySaveLoad.Inventory.Level) + ", galaxy 1 locked " + !EngineHost.Tap(EngineHost.Find("Galaxy1")));
		// The player gets 600 coins, so exchanging 500 should leave 100.
		SIS.DBManager.SetFunds("coins", 600);
		EngineHost.Tap(EngineHost.Find("CoinsToCrystal"));
		Say("500 coins exchanged: coins " + SIS.DBManager.GetFunds("coins") + ", crystal " + SIS.DBManager.GetFunds("crystal"));
		ShowLeaderboard();
		ShowShop();
		Say("tap Play");
		EngineHost.Tap(EngineHost.Find("PlayButton"));
		Say("loading picture " + EngineHost.FindComponent<LoadingTextures>().sprite.spriteName);
		RunUntilLevel(3, 5f);
		CharacterManager hero = EngineHost.FindComponent<CharacterManager>();
		EngineHost.Run(2f, Frame);
		Say("CharacterManager enabled " + hero.enabled + ", gun " + hero.gunSelection + ", suit " + hero.suitSelection + ", music " + SoundManager.Music);
		Say("coins " + SIS.DBManager.GetFunds("coins") + ", best score " + hero.gameOver.OldScore + ", run score " + SIS.DBManager.GetPlayerData("score").AsInt);
		for (int i = 1; i <= 3; i++)
			Say("mission " + i + ": " + Text("Mission" + i, "Description") + ", " + Text("Mission" + i, "ToGo"));
		Say("tap Pause");
		EngineHost.Tap(EngineHost.Find("Pause"));
		Say("timeScale " + Time.timeScale);
		EngineHost.FindComponent<PauseButton>().ResumeGame();
		Say("resumed, timeScale " + Time.timeScale);
		SIS.DBManager.SetFunds("coins", 1000);
		EngineHost.Tap(EngineHost.Find("Perk_shield"));
		EngineHost.Tap(EngineHost.Find("Buy"));
		Say("shield perk bought: coins " + SIS.DBManager.GetFunds("coins") + ", shield " + hero.bob.shield);
		// The perk screen's tween ends in Close, which shows the sticks.
		EngineHost.Find("Perks").SendMessage("Close");
		// Thirty frames hold both sticks for one simulated second.
		for (int i = 0; i < 30; i++)
		{
			EasyJoystick.Move("MovingJoystick", new Vector2(-1f, 0f));
			EasyJoystick.Move("RotationJoystick", new Vector2(1f, 0f));
			EngineHost.Step(Frame);
		}
		// The sticks are let go so they do not stay held through the waves below.
		EasyJoystick.Release("MovingJoystick");
		EasyJoystick.Release("RotationJoystick");
		Say("flew and fired: Bob at x " + hero.transform.position.x.ToString("0.0") + ", fuel " + hero.bob.fuel.ToString("0.0") + ", shots " + EngineHost.Find("BulletParent").transform.childCount);
		SpawnerManager spawner = EngineHost.FindComponent<SpawnerManager>();
		// The loop stops after 20 simulated seconds or as soon as Bob's life is 0.
		for (int second = 0; second < 20 && hero.bob.life > 0; second++)
		{
			EngineHost.Run(1f, Frame);
			Say("wave " + spawner.waveCount + " \"" + spawner.wave.text + "\", enemies " + EngineHost.Find("SpawnParent").transform.childCount + ", kills " + hero.bob.kills + ", score " + hero.bob.score + ", Bob's life " + hero.bob.life);
		}
		// Bob's death clip ends in GameOverDude: the extra life is offered; cancelling shows the results.
		hero.GameOverDude();
		EngineHost.Step(Frame);
		Say("extra life for " + EngineHost.FindComponent<ExtraLifeManager>().ExtraLife_Price + " coins; tap CancelExtraLife");
		EngineHost.Tap(EngineHost.Find("CancelExtraLife"));
		EngineHost.Step(Frame);
		Say("results shown " + EngineHost.Find("Results").activeSelf);
		EngineHost.Run(0.2f, Frame);
		lock (server.Messages) Say("score messages posted to the server: " + server.Messages.Count);
		Say("tap Menu");
		EngineHost.Tap(EngineHost.Find("Menu"));
		RunUntilLevel(1, 1f);
		EngineHost.Step(Frame);
		Say("rateUs " + SIS.DBManager.GetPlayerData("rateUs").AsInt);
		foreach (string error in Debug.Errors) Console.WriteLine(error);
		server.Stop();
	}

	static void ShowLeaderboard()
	{
		EngineHost.Tap(EngineHost.Find("LeaderboardButton"));
		Say("leaderboard without log-in: error panel " + EngineHost.Find("LeaderboardError").activeSelf);
		EngineHost.Find("LeaderboardError").SetActive(false);
		// As the Facebook log-in would: its button goes.
		EngineHost.Find("FacebookButton").SetActive(false);
		EngineHost.Tap(EngineHost.Find("LeaderboardButton"));
		EngineHost.Run(0.2f, Frame);
		EngineHost.Tap(EngineHost.Find("TopTab"));
		foreach (UiScoreRow row in EngineHost.Find("TopGrid").GetComponentsInChildren<UiScoreRow>(false))
			Say("top " + row.rankLable.text + " " + row.nameLable.text + " " + row.scoreLable.text);
		EngineHost.Find("Leaderboard").SetActive(false);
	}

	static void ShowShop()
	{
		// The player gets 2,000 coins, so buying the fireblaster at 1,500 should leave 500.
		SIS.DBManager.SetFunds("coins", 2000);
		foreach (string name in new[] { "WeaponsCategory", "fireblaster", "StoreBuy" }) EngineHost.Tap(EngineHost.Find(name));
		EngineHost.Step(Frame);
		EngineHost.Tap(EngineHost.Find("StoreEquip"));
		Say("fireblaster bought (1,500): coins " + SIS.DBManager.GetFunds("coins") + ", weapon " + SIS.DBManager.GetAllSelected()["weapons"][0] + ", \"" + EngineHost.Find("ShopDescription").GetComponent<UILabel>().text + "\"");
		EngineHost.Tap(SIS.ShopManager.GetIAPItem("small").buyButton);
		EngineHost.Step(Frame);
		Say("coin pack pressed: billing " + string.Join(", ", GoogleIAB.Calls) + ", cover " + EngineHost.Find("BlackCover").activeSelf);
		EngineHost.Step(Frame);
		Say("unpaid answer: cover " + EngineHost.Find("BlackCover").activeSelf + ", coins " + SIS.DBManager.GetFunds("coins"));
	}

	/// <summary>
	/// Inactive children are searched too. The result is null when no label has that name.
	/// </summary>
	static string Text(string parent, string label)
	{
		foreach (UILabel l in EngineHost.Find(parent).GetComponentsInChildren<UILabel>(true))
			if (l.name == label) return l.text;
		return null;
	}

	static void RunUntilLevel(int level, float limit)
	{
		// The loop gives up silently once the limit is reached. A limit of 10 seconds is about 300
		// steps.
		for (float t = 0; t < limit && Application.loadedLevel != level; t += Frame) EngineHost.Step(Frame);
	}

	static void Say(string text)
	{
		Console.WriteLine("[{0,6:F2}s] {1}", Time.time, text);
	}
}
