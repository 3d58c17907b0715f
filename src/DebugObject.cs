using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An entry of the debug panel. Its Update runs while the panel shows it (inside OnGUI, so it
/// may draw); the objects added to it are drawn below it as buttons.
/// </summary>
public abstract class DebugObject
{
	public string m_strName;

	protected List<DebugObject> m_listChild = new List<DebugObject>();
	protected List<DebugObject> m_listParam = new List<DebugObject>();

	public DebugObject(string p_Name)
	{
		m_strName = p_Name;
	}

	public virtual void Init()
	{
	}

	public virtual void Update()
	{
	}

	/// <summary>
	/// Runs when the entry's button is pressed.
	/// </summary>
	public virtual void Click()
	{
	}

	public void AddChildObject(DebugObject p_Child)
	{
		m_listChild.Add(p_Child);
	}

	/// <summary>
	/// Adds a parameter entry (a cheat button).
	/// </summary>
	public void AddParambject(DebugObject p_Param)
	{
		m_listParam.Add(p_Param);
	}

	/// <summary>
	/// Draws a button for each child and parameter entry; a pressed one runs its Click.
	/// </summary>
	public void DrawEntries(GUIStyle p_Style)
	{
		DrawButtons(m_listChild, p_Style);
		DrawButtons(m_listParam, p_Style);
	}

	private static void DrawButtons(List<DebugObject> p_List, GUIStyle p_Style)
	{
		for (int i = 0; i < p_List.Count; i++)
		{
			if (GUILayout.Button(p_List[i].m_strName, p_Style))
			{
				p_List[i].Click();
			}
		}
	}
}
