using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Quest panel that shows the current quest in the first content slot.
/// </summary>
public class UI_Quest : BaseUIComponent
{
	/// <summary>
	/// Filled from the child content slots in Awake unless the list is set elsewhere before Awake.
	/// </summary>
	private List<UI_QuestContent>	m_questContents;

	void Awake()
	{
		if ( m_questContents == null ) {
			m_questContents = new List<UI_QuestContent>( GetComponentsInChildren<UI_QuestContent>( true ) );
		}
		Reset();
	}

	public void Reset()
	{
		ScenarioData scenario = QuestManager.instance.CurrentQuest;

		if ( scenario != null ) {
			m_questContents[0].gameObject.SetActive( true );
			m_questContents[0].Init( scenario );
		}
	}
}
