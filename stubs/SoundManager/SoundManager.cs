// Stand-in for Sound Manager Pro's SoundManager: the audio device. Nothing is heard; it keeps the
// name of the last sound played (a sound effect's name or a song's clip name), the song playing,
// and the function a song runs when it ends, which the host calls with EndSong (clips have no
// length here).
using UnityEngine;

public enum SoundDuckingSetting { DoNotDuck }

public static class SoundManager
{
	public delegate void SongCallBack();

	/// <summary>The name of the last sound or song played.</summary>
	public static string LastSound;
	/// <summary>The name of the song playing; null when the music is stopped.</summary>
	public static string Music;
	static SongCallBack songEnd;
	static bool songPlaying, songLoops;

	/// <summary>Forgets what was played.</summary>
	public static void Reset()
	{
		LastSound = null;
		Music = null;
		songEnd = null;
		songPlaying = songLoops = false;
	}

	public static void PlaySFX(string clipName, bool looping = false, float delay = 0f, float volume = float.MaxValue, float pitch = float.MaxValue, Vector3 location = default(Vector3), SongCallBack runOnEndFunction = null, SoundDuckingSetting duckingSetting = SoundDuckingSetting.DoNotDuck, float duckVolume = 0f, float duckPitch = 1f)
	{
		LastSound = clipName;
	}

	public static void StopSFX() { }

	public static void Play(AudioClip song, bool loop, SongCallBack runOnEndFunction = null)
	{
		Music = song == null ? null : song.name;
		LastSound = Music;
		songPlaying = song != null;
		songLoops = loop;
		songEnd = runOnEndFunction;
	}

	public static void StopMusic()
	{
		Music = null;
		songEnd = null;
		songPlaying = false;
	}

	/// <summary>For the host: the song playing comes to its end; a song that does not loop stops
	/// and its end function runs.</summary>
	public static void EndSong()
	{
		if (!songPlaying || songLoops) return;
		SongCallBack end = songEnd;
		songEnd = null;
		songPlaying = false;
		Music = null;
		if (end != null) end();
	}
}
