// Stand-in for Prime31's GPGManager, the events of the Google Play Game Services plugin: raised by
// the PlayGameServices stand-in.
using System;

public static class GPGManager
{
	/// <summary>Raised with the player's id when a sign-in succeeds.</summary>
	public static event Action<string> authenticationSucceededEvent;

	internal static void AuthenticationSucceeded(string playerId)
	{
		if (authenticationSucceededEvent != null)
			authenticationSucceededEvent(playerId);
	}
}
