using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Quest panel that shows the current quest in the first content slot.
/// </summary>
public class UI_Quest : BaseUIComponent
{
	/// <summary>
	/// Never assigned in this class, so Reset reaches m_questContents[0] only if the list is set
	/// elsewhere before Awake.
	/// </summary>
	private List<UI_QuestContent>	m_questContents;

	void Awake()
	{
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
