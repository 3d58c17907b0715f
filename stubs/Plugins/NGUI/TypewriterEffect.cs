// Stand-in for NGUI's TypewriterEffect: on a UILabel, shows the label's text a few characters at a
// time (charsPerSecond, real time, one step per engine frame). isActive while typing; Finish shows the
// whole text at once; a new text set on the label after ResetToBeginning is typed from its start.
using System.Collections.Generic;
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	UILabel m_label;
	string m_fullText;
	string m_shown;
	float m_chars;
	bool m_active = true;

	public bool isActive { get { return m_active; } }

	public void ResetToBeginning()
	{
		m_fullText = null;
		m_chars = 0f;
		m_active = true;
	}

	public void Finish()
	{
		if (!m_active) return;
		Capture();
		if (m_label != null && m_fullText != null) Show(m_fullText);
		Done();
	}

	void Update()
	{
		if (!m_active) return;
		Capture();
		if (m_label == null) return;
		m_chars += charsPerSecond * Time.unscaledDeltaTime;
		int count = Mathf.Min(m_fullText.Length, Mathf.FloorToInt(m_chars));
		Show(m_fullText.Substring(0, count));
		if (count >= m_fullText.Length) Done();
	}

	// Takes the label's text as the text to type when it is new (not the part this effect shows).
	void Capture()
	{
		if (m_label == null) m_label = NGUITools.Find<UILabel>(gameObject);
		if (m_label == null) return;
		if (m_fullText == null || m_label.text != m_shown)
		{
			m_fullText = m_label.text;
			m_chars = 0f;
		}
	}

	void Show(string text)
	{
		m_shown = text;
		m_label.text = text;
	}

	void Done()
	{
		m_active = false;
		EventDelegate.Execute(onFinished);
	}
}
