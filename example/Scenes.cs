// The example's scenes, built in code as the engine would load them from the game's scene files
// (which are not part of the game's scripts). Art is blank. The tests build the same scenes.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The game's server (the stand-in on this machine) that the scenes' addresses point
	/// at: "http://127.0.0.1:PORT/".</summary>
	public static string ServerAddress = "http://127.0.0.1:1/";

	/// <summary>Registers the levels that Application.LoadLevel loads.</summary>
	public static void Register()
	{
		EngineHost.Levels[0] = Boot;
		EngineHost.Levels[1] = Menu;
		EngineHost.Levels[2] = Tutorial;
		EngineHost.Levels[3] = Run;
	}

	/// <summary>A new object, under a parent when one is given.</summary>
	public static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform);
		return go;
	}

	/// <summary>A widget the player can tap: NGUI needs a collider on it.</summary>
	public static GameObject Button(string name, GameObject parent = null)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<BoxCollider>();
		return go;
	}

	public static GameObject Hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static Sprite Picture(string name)
	{
		return new Sprite { name = name };
	}

	// Level 0: the boot scene.
	static void Boot()
	{
		Make("SecurityScene").AddComponent<SecurityScene>();
		Make("LogoVideo").AddComponent<LogoVideo>().whiteBG = Make("WhiteBG");
		Make("GameCenterManager").AddComponent<GameCenterManager>();
		Make("GarbageCollectManager").AddComponent<GarbageCollectManager>();
	}

	// Level 1: the menu. Its parts are built in the files beside this one.
	static partial void MenuMain(GameObject ui);
	static partial void MenuShop(GameObject ui);
	static partial void MenuOnline(GameObject ui);

	static void Menu()
	{
		GameObject ui = Make("UI Root");
		MenuMain(ui);
		MenuShop(ui);
		MenuOnline(ui);
		LoadingScreen loading = Make("LoadingScreen", ui).AddComponent<LoadingScreen>();
		loading.PlayButton = Button("PlayButton", ui);
		loading.mScreen = Hidden(Make("LoadingOverlay", ui));
		LoadingTextures pictures = Make("LoadingPicture", loading.mScreen).AddComponent<LoadingTextures>();
		pictures.sprite = pictures.gameObject.AddComponent<UISprite>();
		pictures.spriteCollection = new[] { Picture("loading_01"), Picture("loading_02"), Picture("loading_03") };
		Button("StartGameButton", ui).AddComponent<StartGameButton>();
		Make("AchievementButton", ui).AddComponent<AchievementButton>().Achievment_button = Button("Achievements", ui);
	}

	// Level 2: the tutorial; none of its scripts is in the game's code.
	static void Tutorial()
	{
	}

	// Level 3: the run.
	static void Run() { RunScene(); }
}
