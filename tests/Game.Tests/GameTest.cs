// The tests' base: a fresh engine with the example's scenes, its own PlayerPrefs file and the
// stand-ins' state cleared; the frame loop and the player's taps drive the game.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected const float Frame = 1f / 30f;
	/// <summary>The game's server stand-in, shared by the tests; each test starts with no messages
	/// and no leaderboard file.</summary>
	protected static readonly GameServer Server = new GameServer();
	static readonly string serverAddress = Server.Start();
	readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".json");

	protected GameTest()
	{
		EngineHost.Reset();
		PlayGameServices.Reset();
		GoogleIAB.Reset();
		FacebookAndroid.Reset();
		Holoville.HOTween.HOTween.Reset();
		SoundManager.Reset();
		HUDText.Reset();
		EasyJoystick.Reset();
		Thinksquirrel.Utilities.CameraShake.Reset();
		PlayerPrefs.FilePath = prefs;
		lock (Server.Messages) Server.Messages.Clear();
		Server.LeaderboardFile = null;
		Scenes.ServerAddress = WWW.Redirect = serverAddress;
		Scenes.Register();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		File.Delete(prefs);
	}

	/// <summary>Loads a level and runs its first frame, so that its objects have started.</summary>
	protected void Load(int level)
	{
		EngineHost.LoadLevel(level);
		EngineHost.Step(Frame);
	}

	protected static void Run(float seconds) { EngineHost.Run(seconds, Frame); }

	protected static GameObject Find(string name)
	{
		GameObject go = EngineHost.Find(name);
		Assert.True(go != null, name + " is not in the scene");
		return go;
	}

	protected static void Tap(string name) { Assert.True(EngineHost.Tap(Find(name)), name + " cannot be tapped"); }

	protected static void SetData(string key, int value) { SIS.DBManager.SetPlayerData(key, new SimpleJSON.JSONData(value)); }

	protected static int Data(string key) { return SIS.DBManager.GetPlayerData(key).AsInt; }

	/// <summary>No message threw.</summary>
	protected static void NoErrors() { Assert.Empty(Debug.Errors); }
}
