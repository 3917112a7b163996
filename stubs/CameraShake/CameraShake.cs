// Stand-in for Thinksquirrel's CameraShake: shaking moves no camera here (a shake returns the
// camera where it was); each ShakeAll is counted for the host to read.
using UnityEngine;

namespace Thinksquirrel.Utilities
{
	public class CameraShake : MonoBehaviour
	{
		/// <summary>How many times every camera was shaken since the last Reset.</summary>
		public static int Shakes;

		public static void Reset() { Shakes = 0; }

		public static void ShakeAll() { Shakes++; }
	}
}
