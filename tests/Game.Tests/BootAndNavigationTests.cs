/*
 * Boots the game through the engine host and checks the menu flow: the logo movie and the timed
 * switch to the menu, the play buttons choosing a level from the tutorial state, the results
 * panel's Replay and Menu buttons raising the rateUs count, and pause stopping time until it is
 * resumed. Each load requested by a button only lands after a further frame step.
 */
using UnityEngine;
using Xunit;

public class BootAndNavigationTests : GameTest
{
	[Fact]
	public void J1_BootPlaysTheLogoAndLoadsTheMenuAfterThreeSeconds()
	{
		Load(0);
		Assert.Contains("logo.mp4", Handheld.Movies);
		// After 2.8 s the boot wait is still running; the next 0.3 s takes it past three seconds,
		// so the menu (level 1) must be loaded by then.
		Run(2.8f);
		Assert.Equal(0, Application.loadedLevel);
		Run(0.3f);
		Assert.Equal(1, Application.loadedLevel);
		NoErrors();
	}

	[Fact]
	public void J1_BootWaitsInScaledTime()
	{
		Load(0);
		Time.timeScale = 0f;
		// With timeScale 0 each step adds no scaled time, so a scaled-time wait never ends and the
		// level stays at 0.
		Run(5f);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Theory]
	[InlineData(0, 2)]
	[InlineData(2, 3)]
	public void J2_PlayShowsTheOverlayAndLoadsTheLevelForTheTutorialState(int tutorial, int level)
	{
		SetData("tutorial", tutorial);
		Load(1);
		Tap("PlayButton");
		Assert.True(Find("LoadingOverlay").activeSelf);
		Assert.StartsWith("loading_0", Find("LoadingPicture").GetComponent<UISprite>().spriteName);
		// After 1.9 s the overlay is still up on the menu; by 2.1 s the chosen level is loaded, 2
		// before the tutorial is done and 3 after it.
		Run(1.9f);
		Assert.Equal(1, Application.loadedLevel);
		Run(0.2f);
		Assert.Equal(level, Application.loadedLevel);
		NoErrors();
	}

	[Fact]
	public void J2_StartGameButtonLoadsOnRelease()
	{
		SetData("tutorial", 1);
		Load(1);
		EngineHost.Press(Find("StartGameButton"));
		// A press alone loads nothing; the level changes only on the frame after the release.
		EngineHost.Step(Frame);
		Assert.Equal(1, Application.loadedLevel);
		EngineHost.Release(Find("StartGameButton"));
		EngineHost.Step(Frame);
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void J3_ReplayAndMenuCountTowardsTheRating()
	{
		Load(3);
		ShowResults();
		Tap("Replay");
		// A level requested by a button loads at the end of a frame, so one step is needed before
		// the check.
		EngineHost.Step(Frame);
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(1, Data("rateUs"));
		// This step lets the replayed level run its first frame before the results panel is shown
		// again.
		EngineHost.Step(Frame);
		ShowResults();
		Tap("Menu");
		EngineHost.Step(Frame);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(2, Data("rateUs"));
		NoErrors();
	}

	/// <summary>The results panel, as the game over shows it; its buttons join on its first frame.</summary>
	static void ShowResults()
	{
		EngineHost.FindComponent<GameOverManager>().OnGameOver(0, 0, 0);
		EngineHost.Step(Frame);
	}

	[Fact]
	public void J4_PauseHidesTheGameUiAndStopsTimeUntilResumed()
	{
		Load(3);
		Tap("Pause");
		Assert.False(Find("GameUI").activeSelf);
		Assert.Equal(0f, Time.timeScale);
		// While paused, tapping Pause again is not taken.
		Assert.False(EngineHost.Tap(Find("Pause")));
		EngineHost.FindComponent<PauseButton>().ResumeGame();
		Assert.True(Find("GameUI").activeSelf);
		Assert.Equal(1f, Time.timeScale);
		NoErrors();
	}
}
