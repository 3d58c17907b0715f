/*
 * Lists friend ranking rows. Awake hides the row template, and Init clones it for each entry under
 * the table, fills each clone through UI_PvpLeagueLayer.Content and then repositions the table.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class UI_PvpFriendLayer : MonoBehaviour
{
	private GameObject m_goContentOriginal = null;

	void Awake( )
	{
		m_goContentOriginal = transform.Find("UI_Content").gameObject;
		m_goContentOriginal.SetActive(false);
	}

	public void Init( List<RankingInfo> rankingInfos )
	{
		CreateTable(rankingInfos, m_goContentOriginal);
	}

	private void CreateTable( List<RankingInfo> rankingInfos, GameObject goContent)
	{
		UITable tb = transform.Find("ScrollView/Table").GetComponent<UITable>();

		for(int i = 0; i < rankingInfos.Count; i++)
		{
			UI_PvpLeagueLayer.Content content = Instantiate(goContent).AddComponent<UI_PvpLeagueLayer.Content>();
			// Activating the inactive clone runs Content's Awake, which must happen before Init
			// uses the widgets it finds.
			content.gameObject.SetActive(true);
			content.transform.parent = tb.transform;
			// The position is zeroed after reparenting; Reposition then lays the rows out.
			content.transform.localPosition = Vector3.zero;
			content.transform.localScale = Vector3.one;
			content.Init(rankingInfos[i]);
		}
		tb.Reposition();
	}
}
