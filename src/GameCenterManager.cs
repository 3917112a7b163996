/*
 * Keeps one object alive across scene loads that opens the platform's achievements screen whenever
 * the achievement button event fires, if the local user is signed in; Start also resets
 * Time.timeScale to 1.
 */
using System;
using UnityEngine;

public class GameCenterManager : MonoBehaviour
{
	private const string leaderboard = "";

	private static GameCenterManager instance;

	private bool showAchievementBanners = true;

	private void Start()
	{
		Time.timeScale = 1f;
		// Later copies destroy themselves, leaving the first.
		if (instance != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		instance = this;
	}

	private static void Score(string name, int score)
	{
	}

	public static void Achievement(string name, double progress)
	{
	}

	private void OnEnable()
	{
		AchievementButton.showAchievement += HandleshowAchievement;
	}

	private void OnDisable()
	{
		AchievementButton.showAchievement -= HandleshowAchievement;
	}

	private void HandleshowAchievement()
	{
		if (Social.localUser.authenticated)
		{
			Social.ShowAchievementsUI();
		}
	}
}
