using System;
using System.IO;
using ObsaRel;
using TelvirixLib;
using UnityEngine;
using Xunit;

public class ScoreUploadTests : GameTest, IDisposable
{
	const string SessionKey = "session-key-from-the-server-0042";
	readonly string board = Path.Combine(Path.GetTempPath(), "game-test-board-" + Guid.NewGuid() + ".txt");

	/// <summary>A saved Facebook profile (p8, Hal) and the server's board, where Hal is second.</summary>
	public ScoreUploadTests()
	{
		Settings.sesKey = "";
		Server.ScoreReply = "";
		File.WriteAllText(board, "p1\t-\tAnn\t-\t9000\np8\t-\tHal\t-\t4200\np3\t-\tCid\t-\t800\n");
		Server.LeaderboardFile = board;
		Load(3);
		SetData("tutorial", 2);
		InventorySaveLoad.SaveFB(InventorySaveLoad.Inventory.FBUser,
			new FacebookMeResult { id = "p8", first_name = "Hal", last_name = "Smith", email = "hal@mail.test" });
	}

	void IDisposable.Dispose()
	{
		Settings.sesKey = "";
		Server.ScoreReply = "";
		File.Delete(board);
		Dispose();
	}

	/// <summary>Level 3 with the given best score, run until the perk screen closes.</summary>
	CharacterManager StartRun(int best)
	{
		InventorySaveLoad.Saving(InventorySaveLoad.Inventory.Score, best);
		Load(3);
		Run(2f);
		Find("Perks").SendMessage("Close");
		Run(0.1f);
		return EngineHost.FindComponent<CharacterManager>();
	}

	/// <summary>Bob's death clip ends the run with the given score and kills; the player turns
	/// the extra life down.</summary>
	static void GameOver(int score, int kills)
	{
		SetData("score", score);
		SetData("enemykills", kills);
		Find("Bob").SendMessage("GameOverDude");
		Run(0.1f);
		Tap("CancelExtraLife");
		Run(0.2f);
	}

	/// <summary>A received message: the outer layer (InitKey) holds the id and the inner layer,
	/// which opens with the given key.</summary>
	static string Open(string msg, string initKey, string key)
	{
		string[] outer = Crypt.RijnDec(initKey, msg).Split('|');
		Assert.Equal("p8", outer[0]);
		return Crypt.RijnDec(key, outer[1]);
	}

	[Fact]
	public void J30_GameOverWithANewBestPostsTheEncryptedScoreAndTakesTheSessionKey()
	{
		// The reply is a new session key, encrypted with the session key the game holds (none yet).
		Server.ScoreReply = Crypt.RijnEnc("", SessionKey);
		CharacterManager hero = StartRun(1000);
		GameOver(4200, 12);
		string msg;
		lock (Server.Messages) msg = Assert.Single(Server.Messages);
		Assert.Matches(@"^MSG\|p8\|Hal\|Smith\|4200\|hal@mail\.test\|nul\|12\|1\|[0-9]+$", Open(msg, hero.InitKey, hero.InitKey));
		Assert.Equal(SessionKey, Settings.sesKey);
		Assert.True(Find("Ranking").activeSelf);
		Assert.Equal("World Ranking: #2", Find("WorldRank").GetComponent<UILabel>().text);
		NoErrors();
	}

	[Fact]
	public void J30_TheNextRunsMessageUsesTheSessionKey_AShortReplyKeepsIt_NoNewBestNoRank()
	{
		Server.ScoreReply = Crypt.RijnEnc("", SessionKey);
		StartRun(1000);
		GameOver(4200, 0);
		Server.ScoreReply = "short";
		CharacterManager hero = StartRun(4200);
		GameOver(3000, 0);
		string msg;
		lock (Server.Messages) msg = Server.Messages[1];
		Assert.Matches(@"^MSG\|p8\|Hal\|Smith\|3000\|", Open(msg, hero.InitKey, SessionKey));
		Assert.Equal(SessionKey, Settings.sesKey);
		Assert.False(hero.rivalScore.enabled);
		Assert.False(Find("Ranking").activeSelf);
		NoErrors();
	}

	[Fact]
	public void J30_OfflineTheScoreIsLostQuietlyAndTheResultsSayTheRankCouldNotBeFetched()
	{
		CharacterManager hero = StartRun(1000);
		Application.internetReachability = NetworkReachability.NotReachable;
		hero.Url = "http://127.0.0.1:1/score";
		GameOver(4200, 0);
		Assert.Empty(Server.Messages);
		Assert.Equal("", Settings.sesKey);
		Assert.Equal(4200, InventorySaveLoad.LoadingInt(InventorySaveLoad.Inventory.Score));
		Assert.False(Find("Ranking").activeSelf);
		Assert.False(Find("ShareFacebook").activeSelf);
		// Nothing in the code shows the notice: the host puts it in place of the results, and its
		// ok brings them back.
		Find("Results").SetActive(false);
		Find("NoInternet").SetActive(true);
		Run(0.1f);
		Tap("Ok");
		Assert.False(Find("NoInternet").activeSelf);
		Assert.True(Find("Results").activeSelf);
		Assert.Equal("Could not fetch Rank", Find("RankMessage").GetComponent<UILabel>().text);
		Assert.True(Find("RankMessage").activeInHierarchy);
		NoErrors();
	}
}
