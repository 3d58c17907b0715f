using UnityEngine;
using ObteVex;

/// <summary>
/// Plays the game's music and sound effects by name through the audio controller. One music
/// plays at a time: a new one replaces the last.
/// </summary>
public sealed class SoundManager : BaseManager
{
	private static SoundManager m_Instance;

	private string m_strCurMusic = string.Empty;

	public static SoundManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(SoundManager).Name).AddComponent<SoundManager>();
				}
				else
				{
					m_Instance = new SoundManager();
				}
			}

			return m_Instance;
		}
	}

	/// <summary>
	/// Plays the named music in place of the one playing.
	/// </summary>
	public void PlayMusic(string strName)
	{
		if (!string.IsNullOrEmpty(m_strCurMusic) && m_strCurMusic != strName)
		{
			AudioController.Stop(m_strCurMusic, 0.0f);
		}

		m_strCurMusic = strName;
		AudioController.Play(strName);
	}

	/// <summary>
	/// Plays the named effect; the effects here are not placed in the world, so v3Position is not
	/// used.
	/// </summary>
	public void PlayFx(string strName, Vector3 v3Position)
	{
		AudioController.Play(strName);
	}

	/// <summary>
	/// Stops the named sound, fading it out over fFadeOut seconds.
	/// </summary>
	public void Stop(string strName, float fFadeOut)
	{
		if (strName == m_strCurMusic)
		{
			m_strCurMusic = string.Empty;
		}
		AudioController.Stop(strName, fFadeOut);
	}
}
