// Stand-in for NGUI's UILabel: a widget showing a text. Keeps the text, font size and gradient colours
// as set; draws nothing.
using UnityEngine;

public class UILabel : UIWidget
{
	string m_text = "";
	int m_fontSize = 16;

	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

	public string text
	{
		get { return m_text; }
		set { m_text = value ?? ""; }
	}

	public int fontSize
	{
		get { return m_fontSize; }
		set { m_fontSize = value; }
	}
}
