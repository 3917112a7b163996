// Stand-in for Unity's static services: Time, Debug, Application, Screen, PlayerPrefs (kept in a
// JSON file whose path the host sets), Handheld (a device: it prints the movie's name), Social
// (never authenticated) and Input.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Reset()
		{
			deltaTime = time = 0f;
			frameCount = 0;
			timeScale = 1f;
		}

		internal static void Advance(float seconds)
		{
			deltaTime = seconds * timeScale;
			time += deltaTime;
			frameCount++;
		}
	}

	public static class Debug
	{
		/// <summary>What was logged, for the host to read.</summary>
		public static readonly List<string> Logs = new List<string>();
		/// <summary>The exceptions that messages threw and errors that were logged.</summary>
		public static readonly List<string> Errors = new List<string>();

		public static void Log(object message)
		{
			string text = message == null ? "Null" : message.ToString();
			Logs.Add(text);
		}

		public static void LogError(object message)
		{
			Errors.Add(message == null ? "Null" : message.ToString());
			Log(message);
		}

		public static void LogError(object message, Object context) { LogError(message); }

		public static void LogException(Exception exception)
		{
			LogError(exception.ToString());
		}
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>The addresses that OpenURL was asked to open; nothing is opened.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		public static int loadedLevel { get; internal set; }
		/// <summary>Set by the host: whether the device has a network.</summary>
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		internal static void Reset()
		{
			OpenedUrls.Clear();
			loadedLevel = 0;
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		}

		/// <summary>Loads the level at the end of this frame.</summary>
		public static void LoadLevel(int index) { EngineHost.RequestLevel(index); }

		public static void OpenURL(string url)
		{
			OpenedUrls.Add(url);
			Debug.Log("OpenURL " + url);
		}
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Input
	{
		public static bool multiTouchEnabled;
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	public static class Handheld
	{
		/// <summary>The movies played, by name.</summary>
		public static readonly List<string> Movies = new List<string>();

		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Movies.Add(path);
			Debug.Log("Movie " + path);
		}
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
	}

	public static class Social
	{
		class LocalUser : ILocalUser { public bool authenticated { get { return false; } } }
		static readonly ILocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }
		public static void ShowAchievementsUI() { Debug.Log("Social.ShowAchievementsUI"); }
	}

	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, object> values = new Dictionary<string, object>();

		/// <summary>The JSON file the values are kept in; set by the host, which loads it.</summary>
		public static string FilePath
		{
			get { return path; }
			set
			{
				path = value;
				values = path != null && File.Exists(path)
					? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path))
					: new Dictionary<string, object>();
			}
		}

		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); Save(); }

		public static void SetString(string key, string value) { values[key] = value; Save(); }

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void Save()
		{
			if (path != null) File.WriteAllText(path, JsonConvert.SerializeObject(values, Formatting.Indented));
		}
	}
}
