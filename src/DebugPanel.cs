using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On-screen debug panel: a button per registered entry down the right side; the chosen entry
/// runs its Update and shows its own buttons.
/// </summary>
public class DebugPanel : MonoBehaviour
{
	private static DebugPanel m_Instance;

	public GUIStyle m_style;

	private List<DebugObject> m_listPanel = new List<DebugObject>();
	private DebugObject m_SelectedPanel;

	/// <summary>
	/// The panel of the scene, made when there is none.
	/// </summary>
	public static DebugPanel instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(DebugPanel)) as DebugPanel;
			}

			if (m_Instance == null)
			{
				m_Instance = new GameObject("DebugPanel").AddComponent<DebugPanel>();
			}

			return m_Instance;
		}
	}

	void Awake()
	{
		m_style = new GUIStyle();
		// The text height follows the screen: 1/40 of its height.
		m_style.fontSize = Screen.height / 40;
	}

	/// <summary>
	/// Turns a rectangle given in fractions of the screen (0 to 1) into pixels.
	/// </summary>
	public static Rect GetResizedRect(Rect p_Rect)
	{
		return new Rect(p_Rect.x * Screen.width, p_Rect.y * Screen.height,
			p_Rect.width * Screen.width, p_Rect.height * Screen.height);
	}

	public void AddPanel(DebugObject p_Panel)
	{
		m_listPanel.Add(p_Panel);
		p_Panel.Init();
	}

	void OnGUI()
	{
		GUILayout.BeginArea(GetResizedRect(new Rect(0.75f, 0.0f, 0.25f, 1.0f)));
		for (int i = 0; i < m_listPanel.Count; i++)
		{
			if (GUILayout.Button(m_listPanel[i].m_strName, m_style))
			{
				// Pressing the open entry again closes it.
				m_SelectedPanel = m_SelectedPanel == m_listPanel[i] ? null : m_listPanel[i];
			}
		}

		if (m_SelectedPanel != null)
		{
			m_SelectedPanel.DrawEntries(m_style);
		}
		GUILayout.EndArea();

		if (m_SelectedPanel != null)
		{
			m_SelectedPanel.Update();
		}
	}
}
