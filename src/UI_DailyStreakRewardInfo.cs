/*
 * Shows a list of streak rewards. It picks the PvP streak table in the PvpManagement scene and the
 * free-fight table otherwise. It gives a KSTableUtil one row per table entry, and InitContent
 * fills each row when asked. The close button removes the component.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_DailyStreakRewardInfo : BaseUIComponent 
{
	List<UI_DayilyStreak_Contents> m_Contents;
	Dictionary<int,ArenaManager.PvpDataInfo> m_PvpInfo;

	void Awake()
	{
		InitDailyStreakRewardInfo();
		m_Contents	= new List<UI_DayilyStreak_Contents>();
	}

	public void InitDailyStreakRewardInfo()
	{
		Transform trPanel = transform;

		if( SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.PvpManagement)
		{
			m_PvpInfo 		= CDataManager.pvp_StreakRewardInfo;
		}
		else
		{
			m_PvpInfo		= CDataManager.freeFightRewardInfo;
		}

		ObteVex.KSTableUtil kSTable = trPanel.Find("UI_List").gameObject.AddComponent<ObteVex.KSTableUtil>();
		kSTable.SetInit(InitContent, m_PvpInfo.Count);

		UIButton btClose = trPanel.Find("Btn_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, () => SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.DailyStreakRewardInfo ));
	}

	#region callbacks
	/// <summary>
	/// Adds a row component to each game object the first time it is seen. It then looks up the
	/// table entry whose key equals the real index; indexes past the count get null, which the
	/// row's Init ignores.
	/// </summary>
	void InitContent(GameObject go, int nWrapIndex, int nRealIndex)
	{
		UI_DayilyStreak_Contents content = go.GetComponent<UI_DayilyStreak_Contents>();
		if( content == null )
		{
			content = go.AddComponent< UI_DayilyStreak_Contents >();
			m_Contents.Add( content );
		}

		if( nRealIndex < m_PvpInfo.Count )
		{
			content.Init( m_PvpInfo[nRealIndex], nRealIndex );
		}
		else
		{
			content.Init( null , nRealIndex );
		}
	}
	#endregion
}
