// Stand-in for NGUI's UIAtlas: a set of sprites looked up by name (the images themselves are not shipped).
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	List<UISpriteData> m_sprites = new List<UISpriteData>();

	public List<UISpriteData> spriteList
	{
		get { return m_sprites; }
		set { m_sprites = value ?? new List<UISpriteData>(); }
	}

	public UISpriteData GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (UISpriteData sprite in m_sprites)
			if (sprite != null && sprite.name == name) return sprite;
		return null;
	}
}
