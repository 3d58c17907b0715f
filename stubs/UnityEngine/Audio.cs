// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener: no sound; a source counts as
// playing until its clip's length has passed (a looping one until stopped), and keeps its settings.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; set; }
		public int samples => (int)(length * frequency);
		public int channels { get; set; } = 2;
		public int frequency { get; set; } = 44100;
		public bool LoadAudioData() => true;
		public bool UnloadAudioData() => true;
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_Playing, m_Paused;
		float m_StartTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public float spatialBlend { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float panStereo { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool ignoreListenerVolume { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }

		public float time
		{
			get => m_Playing ? Time.unscaledTime - m_StartTime : 0f;
			set => m_StartTime = Time.unscaledTime - value;
		}
		public bool isPlaying => m_Playing && !m_Paused && (loop || (clip != null && time < clip.length / System.Math.Max(pitch, 0.01f)));

		public void Play() { m_Playing = true; m_Paused = false; m_StartTime = Time.unscaledTime; }
		public void Play(ulong delay) => Play();
		/// <summary>
		/// The delay is ignored and playback counts from now; Unity starts after the given seconds.
		/// </summary>
		public void PlayDelayed(float delay) => Play();
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { m_Playing = false; m_Paused = false; }
		public void Pause() => m_Paused = true;
		public void UnPause() => m_Paused = false;
		/// <summary>
		/// Does nothing here; Unity creates a temporary object that plays the clip.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
}
