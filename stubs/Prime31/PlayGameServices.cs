// Stand-in for Prime31's Google Play Game Services plugin, a sign-in service: never signed in
// unless a test's own call sets it; the achievement calls are recorded, not sent.
using System.Collections.Generic;
using UnityEngine;

public static class PlayGameServices
{
	/// <summary>Every call made, as "name" or "name id".</summary>
	public static readonly List<string> Calls = new List<string>();

	public static void showAchievements() { Calls.Add("showAchievements"); }
}
