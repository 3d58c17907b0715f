using UnityEngine;
using ObteVex;

/// <summary>
/// Plays the game's music and sound effects by name through the audio controller. One music
/// plays at a time: a new one replaces the last.
/// </summary>
public sealed class SoundManager : IxbeTra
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

	public void PlayMusic(string strName)
	{
		m_strCurMusic = strName;
		AudioController.PlayMusic(strName);
	}

	public void PlayFx(string strName, Vector3 v3Position)
	{
		AudioController.Play(strName, v3Position);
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
