// Stand-in for Prime31's Google Play Game Services plugin, a sign-in service: never signed in
// unless a test's own call sets it; the achievement calls are recorded, not sent.
using System.Collections.Generic;
using UnityEngine;

public static class PlayGameServices
{
	/// <summary>Every call made, as "name", "name id" or "name id steps".</summary>
	public static readonly List<string> Calls = new List<string>();

	/// <summary>Signed in: false unless a test sets it.</summary>
	public static bool SignedIn;

	/// <summary>Whether a sign-in asked for (authenticate) succeeds: false unless a test sets it.</summary>
	public static bool AccountAvailable;

	/// <summary>Back to never signed in, with no calls recorded.</summary>
	public static void Reset()
	{
		Calls.Clear();
		SignedIn = false;
		AccountAvailable = false;
	}

	public static bool isSignedIn() { return SignedIn; }

	/// <summary>Asks to sign in; it succeeds only when a test has made an account available, and
	/// then GPGManager.authenticationSucceededEvent is raised.</summary>
	public static void authenticate()
	{
		Calls.Add("authenticate");
		if (!AccountAvailable) return;
		SignedIn = true;
		GPGManager.AuthenticationSucceeded("player");
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		Calls.Add("unlockAchievement " + achievementId);
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		Calls.Add("incrementAchievement " + achievementId + " " + numSteps);
	}

	public static void showAchievements() { Calls.Add("showAchievements"); }
}
