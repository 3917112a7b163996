// Stand-in for Prime31's Facebook plugin (Facebook: the Graph requests; FacebookAndroid: the
// session), a sign-in service: there is no session unless a test's own call sets one. Requests
// are answered at once from data a test gives; without a session they answer with an error.
using System;
using System.Collections.Generic;

public class Facebook
{
	public static readonly Facebook instance = new Facebook();

	/// <summary>The player's friends that a friends request answers with (a test sets it).</summary>
	public FacebookFriendsResult friends = new FacebookFriendsResult();

	public void getFriends(Action<string, FacebookFriendsResult> completionHandler)
	{
		FacebookAndroid.Calls.Add("getFriends");
		if (!FacebookAndroid.SessionValid)
		{
			completionHandler("No active session", null);
			return;
		}
		completionHandler(null, friends);
	}
}

public static class FacebookAndroid
{
	/// <summary>Every call made, by name.</summary>
	public static readonly List<string> Calls = new List<string>();

	/// <summary>Whether a session is open: false unless a test sets it.</summary>
	public static bool SessionValid;

	/// <summary>No session, no friends, no calls recorded.</summary>
	public static void Reset()
	{
		Calls.Clear();
		SessionValid = false;
		Facebook.instance.friends = new FacebookFriendsResult();
	}

	public static void logout()
	{
		Calls.Add("logout");
		SessionValid = false;
	}
}
