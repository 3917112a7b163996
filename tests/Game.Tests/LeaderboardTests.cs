/*
 * Checks the leaderboard panel, its log-in error panel, the championship panel and the results
 * screen's world rank against a board file that the shared server reads. Each test's constructor
 * writes a twelve-row board and saves profile p8 as the player's; SignIn then makes the session
 * valid and adds two friends. A test opens the board from level 1 by taps and runs a few frames so
 * the download can finish. Row reads a tab back as text, and WorldRank builds a RivalScore by hand
 * and returns its label.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class LeaderboardTests : GameTest, IDisposable
{
	/// <summary>
	/// Names and Scores are parallel: index i holds rank i + 1, and the scores fall, so file order
	/// is rank order.
	/// </summary>
	static readonly string[] Names = { "Ann", "Ben", "Cid", "Dan", "Eve", "Fay", "Gus", "Hal", "Ivy", "Jon", "Kim", "Lou" };
	static readonly int[] Scores = { 98000, 91500, 87000, 80250, 76000, 70400, 65000, 60000, 52500, 40000, 31000, 12000 };
	/// <summary>
	/// A fresh Guid per test instance keeps each board file apart; it is deleted on dispose.
	/// </summary>
	readonly string board = Path.Combine(Path.GetTempPath(), "game-test-board-" + Guid.NewGuid() + ".txt");

	/// <summary>The server's board: ids p1..p12 in rank order; the saved Facebook profile is p8
	/// (Hal). SignIn opens a session whose friends are p2 and p11.</summary>
	public LeaderboardTests()
	{
		string text = "";
		// Each line is id, dash, name, dash, score, tab-separated; for i = 7 that is p8 with
		// 60000.
		for (int i = 0; i < Names.Length; i++) text += "p" + (i + 1) + "\t-\t" + Names[i] + "\t-\t" + Scores[i] + "\n";
		File.WriteAllText(board, text);
		// The base constructor has already cleared LeaderboardFile, so this line must come after
		// it.
		Server.LeaderboardFile = board;
		InventorySaveLoad.SaveFB(InventorySaveLoad.Inventory.FBUser, new FacebookMeResult { id = "p8", first_name = "Hal" });
	}

	/// <summary>
	/// IDisposable is named again in the base list, so this explicit method is the one xUnit calls;
	/// it deletes the board, then runs the base Dispose, which resets the engine and deletes the
	/// prefs file.
	/// </summary>
	void IDisposable.Dispose()
	{
		File.Delete(board);
		Dispose();
	}

	static void SignIn()
	{
		// Without a valid session the board button opens LeaderboardError instead of the board, as
		// the no-log-in test shows.
		FacebookAndroid.SessionValid = true;
		// The friend's name replaces the board's own name for that id: rank 2 is shown as
		// "Benjamin", not "Ben".
		Facebook.instance.friends.data.Add(new FacebookFriend { id = "p2", name = "Benjamin" });
		Facebook.instance.friends.data.Add(new FacebookFriend { id = "p11", name = "Kimberly" });
	}

	/// <summary>A row of a tab as "rank name score", with a "*" when it is marked as the player's.</summary>
	static string Row(string grid, int n)
	{
		// Rows are children named by their position, "1" upward; a missing position returns null,
		// which lets a test check that a tab has no more rows.
		foreach (Transform child in Find(grid).transform)
			if (child.name == n.ToString())
			{
				UiScoreRow row = child.GetComponent<UiScoreRow>();
				// A row counts as the player's when its name label has Ranking's highlightColor.
				bool marked = row.nameLable.color == Find("Leaderboard").GetComponent<Ranking>().highlightColor;
				return row.rankLable.text + " " + row.nameLable.text + " " + row.scoreLable.text + (marked ? " *" : "");
			}
		return null;
	}

	/// <summary>RivalScore as the results screen has it, enabled as at game over; its label after
	/// the download.</summary>
	static string WorldRank()
	{
		// The component is added and wired while the object is hidden; it is then enabled after
		// activation, as at game over.
		GameObject go = Scenes.Hidden(Scenes.Make("RivalScore"));
		RivalScore rival = go.AddComponent<RivalScore>();
		// ServerAddress is read here, so a test that points it at a closed port also affects the
		// rank.
		rival.URL = Scenes.ServerAddress + "leaderboard";
		rival.ranking = Scenes.Make("RankLabel", go).AddComponent<UILabel>();
		rival.enabled = false;
		go.SetActive(true);
		rival.enabled = true;
		// At 1/30 s a frame, 0.1 s is three frames, which is given to the download before the
		// label is read.
		Run(0.1f);
		return rival.ranking.text;
	}

	[Fact]
	public void J14_SignedInPlayerSeesTheServersBoardInThreeTabs()
	{
		SignIn();
		Load(1);
		Tap("LeaderboardButton");
		Assert.True(Find("Leaderboard").activeSelf);
		Assert.False(Find("LeaderboardError").activeSelf);
		// The grids fill only after frames have run; before this only the panels' active state is
		// checked.
		Run(0.1f);
		Assert.True(Find("FriendsGrid").activeSelf);
		// Friends lists the player and both friends with their world ranks; the null fourth row
		// shows that no one is listed twice.
		Assert.Equal(new[] { "8 Hal 60,000 *", "2 Benjamin 91,500", "11 Kimberly 31,000", null },
			new[] { Row("FriendsGrid", 1), Row("FriendsGrid", 2), Row("FriendsGrid", 3), Row("FriendsGrid", 4) });
		Tap("AroundMeTab");
		Assert.False(Find("FriendsGrid").activeSelf);
		// Around-me has seven rows, ranks 5 to 11, with the player's rank 8 in row 4, three above
		// and three below.
		Assert.Equal(new[] { "5 Eve 76,000", "8 Hal 60,000 *", "11 Kimberly 31,000" },
			new[] { Row("AroundMeGrid", 1), Row("AroundMeGrid", 4), Row("AroundMeGrid", 7) });
		Tap("TopTab");
		Assert.Equal(new[] { "1 Ann 98,000", "8 Hal 60,000 *", "10 Jon 40,000" },
			new[] { Row("TopGrid", 1), Row("TopGrid", 8), Row("TopGrid", 10) });
		// The grid lays the rows out in rank order, top down.
		Assert.Equal(Enumerable.Range(1, 10).Select(i => i.ToString()),
			Find("TopGrid").transform.Cast<Transform>().OrderByDescending(t => t.localPosition.y).Select(t => t.name));
		Assert.Equal("tab_pressed", Find("TopTab").GetComponent<UISprite>().spriteName);
		Assert.Equal("tab", Find("FriendsTab").GetComponent<UISprite>().spriteName);
		// The saved profile p8 is rank 8 on the board.
		Assert.Equal("World Ranking: #8", WorldRank());
		NoErrors();
	}

	[Fact]
	public void AfterAFailedDownloadTheReopenedBoardListsEachFriendOnce()
	{
		// With no board file the server's reply fails, and the panel shows its error text.
		Server.LeaderboardFile = null;
		SignIn();
		Load(1);
		Tap("LeaderboardButton");
		Run(0.1f);
		Assert.Equal("An error has occured", Find("LeaderboardInfo").GetComponent<UILabel>().text);
		// The panel is closed by deactivating it, not by a tap, before the board is restored and
		// reopened.
		Find("Leaderboard").SetActive(false);
		Server.LeaderboardFile = board;
		Tap("LeaderboardButton");
		Run(0.1f);
		Assert.Equal(new[] { "8 Hal 60,000 *", "2 Benjamin 91,500", "11 Kimberly 31,000", null },
			new[] { Row("FriendsGrid", 1), Row("FriendsGrid", 2), Row("FriendsGrid", 3), Row("FriendsGrid", 4) });
		NoErrors();
	}

	[Fact]
	public void ABoardClosedWhileLoadingLoadsWhenReopened()
	{
		SignIn();
		Load(1);
		Tap("LeaderboardButton");
		Find("Leaderboard").SetActive(false);
		Run(0.1f);
		Tap("LeaderboardButton");
		Run(0.1f);
		Assert.Equal("8 Hal 60,000 *", Row("FriendsGrid", 1));
		NoErrors();
	}

	[Fact]
	public void J14_WithoutLogInTheErrorPanelAndChampionshipButtonsWork()
	{
		Load(1);
		Tap("LeaderboardButton");
		Assert.False(Find("Leaderboard").activeSelf);
		Assert.True(Find("LeaderboardError").activeSelf);
		Run(Frame);
		// No class listens to the log-in events: the taps must not throw.
		Tap("ErrorLogIn");
		Tap("TermsLogIn");
		int logIns = 0;
		// The weights 1 and 10 make the expected 11 mean one call of each handler.
		NoLeaderBoardButtons.OnLogIn board = () => logIns++;
		TermsButton.OnLogIn terms = () => logIns += 10;
		NoLeaderBoardButtons.onLogIn += board;
		TermsButton.onLogIn += terms;
		try
		{
			Tap("ErrorLogIn");
			Tap("TermsLogIn");
		}
		finally
		{
			// The events are static, so the handlers are removed even on failure to keep them out
			// of later tests.
			NoLeaderBoardButtons.onLogIn -= board;
			TermsButton.onLogIn -= terms;
		}
		Assert.Equal(11, logIns);
		Tap("ErrorNotNow");
		Assert.False(Find("LeaderboardError").activeSelf);
		Tap("TermsLink");
		Assert.Equal(new[] { "http://game.example/championship.html" }, Application.OpenedUrls);
		Tap("TermsOk");
		Assert.False(Find("ChampionshipPanel").activeSelf);
		NoErrors();
	}

	[Fact]
	public void TheChampionshipPanelShownAgainOpensItsAddressOnce()
	{
		Load(1);
		Tap("TermsOk");
		Find("ChampionshipPanel").SetActive(true);
		Run(Frame);
		Tap("TermsLink");
		// Showing the panel a second time must not add a second opened address.
		Assert.Single(Application.OpenedUrls);
		NoErrors();
	}

	[Fact]
	public void AFirstPlacePlayerGetsWorldRankOne()
	{
		InventorySaveLoad.SaveFB(InventorySaveLoad.Inventory.FBUser, new FacebookMeResult { id = "p1", first_name = "Ann" });
		Assert.Equal("World Ranking: #1", WorldRank());
		NoErrors();
	}

	[Fact]
	public void ServerUnreachable_BoardShowsAnErrorAndTheRankKeepsLoading()
	{
		// Port 0 takes a free port; stopping the listener leaves that port closed, so requests to
		// it fail.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Scenes.ServerAddress = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		SignIn();
		Load(1);
		Tap("LeaderboardButton");
		Run(0.1f);
		UILabel info = Find("LeaderboardInfo").GetComponent<UILabel>();
		Assert.Equal("An error has occured", info.text);
		Assert.True(info.enabled);
		Assert.Null(Row("FriendsGrid", 1));
		// The failed request leaves the rank label at its loading text.
		Assert.Equal("Loading Rank...", WorldRank());
		NoErrors();
	}
}
