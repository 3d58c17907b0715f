// Stand-in for NGUI's UISprite: a widget showing one sprite of an atlas by name, with a fill amount.
// Keeps the atlas, sprite name and fill as set; draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
	UIAtlas m_atlas;
	string m_spriteName;
	float m_fillAmount = 1f;

	public UIAtlas atlas
	{
		get { return m_atlas; }
		set { m_atlas = value; }
	}

	public string spriteName
	{
		get { return m_spriteName; }
		set { m_spriteName = value; }
	}

	public float fillAmount
	{
		get { return m_fillAmount; }
		set { m_fillAmount = Mathf.Clamp01(value); }
	}

	// The sprite's own size, when its atlas knows the sprite.
	public override void MakePixelPerfect()
	{
		UISpriteData data = m_atlas != null ? m_atlas.GetSprite(m_spriteName) : null;
		if (data == null) return;
		width = data.width;
		height = data.height;
	}
}
