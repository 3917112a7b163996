// Stand-in for HOTween (Holoville.HOTween): the game plays the tweens its scenes define only by
// id. A scene builder declares each tween with Define(id); playing an id plays its tween and
// returns the count played, as HOTween does (0 for an id no tween has). For each id played,
// the stand-in keeps whether it was last played forward or backwards. Nothing moves.
using System.Collections.Generic;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		static readonly Dictionary<string, int> tweens = new Dictionary<string, int>();
		static readonly Dictionary<string, bool> forward = new Dictionary<string, bool>();

		/// <summary>Declares the tween with this id, as a scene holds it; a scene loaded again
		/// declares the same tween.</summary>
		public static void Define(string id)
		{
			tweens[id] = 1;
		}

		/// <summary>Forgets every tween and direction.</summary>
		public static void Reset()
		{
			tweens.Clear();
			forward.Clear();
		}

		/// <summary>Whether the id's tweens were last played forward.</summary>
		public static bool PlayedForward(string id) { return forward.TryGetValue(id, out bool f) && f; }

		/// <summary>Whether the id's tweens were last played backwards.</summary>
		public static bool PlayedBackwards(string id) { return forward.TryGetValue(id, out bool f) && !f; }

		/// <summary>Plays the id's tweens in the direction they last went (forward at first).</summary>
		public static int Play(string id)
		{
			return Run(id, forward.TryGetValue(id, out bool f) ? f : true);
		}

		public static int PlayForward(string id) { return Run(id, true); }

		public static int PlayBackwards(string id) { return Run(id, false); }

		static int Run(string id, bool isForward)
		{
			if (id == null || !tweens.TryGetValue(id, out int count)) return 0;
			forward[id] = isForward;
			return count;
		}
	}
}

namespace Holoville.HOTween.Plugins
{
	// Imported by the game; nothing of it is used.
	internal class PluginsNamespace { }
}
