// Stand-in for the Audio Toolkit plug-in's AudioController: plays audio items by name, with a volume per
// category and a global pause. Nothing is heard here; the controller keeps which items are playing,
// which are paused and each category's volume.
using System.Collections.Generic;

public static class AudioController
{
	static readonly Dictionary<string, float> s_categoryVolumes = new Dictionary<string, float>();
	static readonly HashSet<string> s_playing = new HashSet<string>();
	static bool s_paused;

	public static void Play(string audioID)
	{
		if (!string.IsNullOrEmpty(audioID))
			s_playing.Add(audioID);
	}

	public static void Stop(string audioID, float fadeOut)
	{
		if (audioID != null)
			s_playing.Remove(audioID);
	}

	public static void PauseAll(float fadeOut)
	{
		s_paused = true;
	}

	public static void UnpauseAll(float fadeIn)
	{
		s_paused = false;
	}

	public static void SetCategoryVolume(string name, float volume)
	{
		s_categoryVolumes[name] = volume < 0f ? 0f : volume > 1f ? 1f : volume;
	}
}
