// Level 1's online part: the Facebook log-in button, the leaderboard with its three tabs
// (friends, around me, top 10), its error panel and the championship panel. The board's address
// is the game's server (the stand-in on this machine).
using UnityEngine;

public static partial class Scenes
{
	static partial void MenuOnline(GameObject ui)
	{
		// The Facebook log-in (a sign-in service, not in the game's code) hides its button once a
		// session is open; without one it shows.
		GameObject facebook = Button("FacebookButton", ui);
		facebook.SetActive(!FacebookAndroid.SessionValid);

		GameObject board = Hidden(Make("Leaderboard", ui));
		Ranking ranking = board.AddComponent<Ranking>();
		ranking.URL = ServerAddress + "leaderboard";
		ranking.prefab = BoardRow();
		ranking.info = Make("LeaderboardInfo", board).AddComponent<UILabel>();
		ranking.buttonA = BoardTab("FriendsTab", board, out ranking.buttonA_Sprite);
		ranking.buttonB = BoardTab("AroundMeTab", board, out ranking.buttonB_Sprite);
		ranking.buttonC = BoardTab("TopTab", board, out ranking.buttonC_Sprite);
		ranking.spritePressed = "tab_pressed";
		ranking.spriteNotPressed = "tab";
		ranking.highlightColor = new Color(1f, 0.85f, 0.2f);
		ranking.mSortFriends = BoardGrid("FriendsGrid", board);
		ranking.mSortAll = BoardGrid("AroundMeGrid", board);
		ranking.mSortTop = BoardGrid("TopGrid", board);

		GameObject error = Hidden(Make("LeaderboardError", ui));
		NoLeaderBoardButtons errorButtons = error.AddComponent<NoLeaderBoardButtons>();
		errorButtons.log_in = Button("ErrorLogIn", error);
		errorButtons.notNow = Button("ErrorNotNow", error);
		errorButtons.FB_button = facebook;

		LeaderboardCheck check = Make("LeaderboardCheck", ui).AddComponent<LeaderboardCheck>();
		check.Leader_button = Button("LeaderboardButton", ui);
		check.LeaderboardUI = board;
		check.Leaderboard_error = error;
		check.fb_button = facebook;

		GameObject championship = Make("ChampionshipPanel", ui);
		TermsButton terms = championship.AddComponent<TermsButton>();
		terms.termsButton = Button("TermsLink", championship);
		terms.okButton = Button("TermsOk", championship);
		terms.Log_in = Button("TermsLogIn", championship);
		terms.Sign = championship;
	}

	/// <summary>The row template that the board's tabs copy: rank, name, score and a background.</summary>
	static GameObject BoardRow()
	{
		GameObject row = Make("ScoreRow");
		UiScoreRow cells = row.AddComponent<UiScoreRow>();
		cells.BackGround = Make("Background", row).AddComponent<UISprite>();
		cells.rankLable = Make("Rank", row).AddComponent<UILabel>();
		cells.nameLable = Make("Name", row).AddComponent<UILabel>();
		cells.scoreLable = Make("Score", row).AddComponent<UILabel>();
		RivalData rival = row.AddComponent<RivalData>();
		rival.rivalName = cells.nameLable;
		rival.rivalScore = cells.scoreLable;
		return EngineHost.Prefab(row);
	}

	static UIButton BoardTab(string name, GameObject board, out UISprite sprite)
	{
		GameObject tab = Button(name, board);
		sprite = tab.AddComponent<UISprite>();
		return tab.AddComponent<UIButton>();
	}

	static GameObject BoardGrid(string name, GameObject board)
	{
		GameObject grid = Hidden(Make(name, board));
		UIGrid layout = grid.AddComponent<UIGrid>();
		layout.arrangement = UIGrid.Arrangement.Vertical;
		layout.cellHeight = 60f;
		return grid;
	}
}
