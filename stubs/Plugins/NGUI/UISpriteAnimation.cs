// Stand-in for NGUI's UISpriteAnimation: flips its UISprite through the atlas sprites whose names start
// with namePrefix (in name order), framesPerSecond, one step per engine frame; loops when loop is set.
using System.Collections.Generic;
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public string namePrefix = "";
	public bool loop = true;

	bool m_playing = true;
	float m_time;
	int m_frame;

	public void Play() { m_playing = true; }

	public void ResetToBeginning()
	{
		m_playing = true;
		m_time = 0f;
		m_frame = 0;
		List<string> frames = Frames(out UISprite sprite);
		if (frames.Count > 0) sprite.spriteName = frames[0];
	}

	void Update()
	{
		if (!m_playing || framesPerSecond <= 0) return;
		List<string> frames = Frames(out UISprite sprite);
		if (frames.Count < 2) return;
		m_time += Time.deltaTime;
		float step = 1f / framesPerSecond;
		while (m_time >= step)
		{
			m_time -= step;
			if (m_frame + 1 >= frames.Count && !loop)
			{
				m_playing = false;
				break;
			}
			m_frame = (m_frame + 1) % frames.Count;
		}
		sprite.spriteName = frames[m_frame];
	}

	List<string> Frames(out UISprite sprite)
	{
		List<string> names = new List<string>();
		sprite = NGUITools.Find<UISprite>(gameObject);
		if (sprite == null || sprite.atlas == null) return names;
		foreach (UISpriteData data in sprite.atlas.spriteList)
			if (data != null && data.name != null && data.name.StartsWith(namePrefix ?? "")) names.Add(data.name);
		names.Sort(System.StringComparer.Ordinal);
		return names;
	}
}
