/*
 * Shows the list of top PvP rankers. SetInfo stores the list, then adds a KSTableUtil to the
 * "UI_Table" child with the row count. The table calls InitTableContents for each row object,
 * which fills it from the stored list. Closing deletes this component through SceneManager.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteVex;
using blame_messages;

public class UI_PvpHighRankers : BaseUIComponent 
{
	private  KSTableUtil m_table_rankers;
    private List<PvpUserLobbyInfo> m_RankersInfo;
    private List<UI_PvpHighRankerInfo> m_Content = new List<UI_PvpHighRankerInfo>();
    
	private	Transform m_PhrObj;

	void Awake()
	{
        m_PhrObj = transform;

        UIButton close_btn = transform.FindChild("Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(close_btn.onClick, () => { ClickClose(); });
	}


	void InitTableContents(GameObject go, int nWrapIndex, int nRealIndex)
	{
        // A row object gets a UI_PvpHighRankerInfo the first time it is seen and is tracked in
        // m_Content; later calls reuse it. nRealIndex selects the data entry.
        UI_PvpHighRankerInfo itemInfo = go.GetComponent<UI_PvpHighRankerInfo>();
        if (itemInfo == null)
        {
			itemInfo = go.AddComponent<UI_PvpHighRankerInfo>();
			m_Content.Add(itemInfo);
        }
        if (nRealIndex < m_RankersInfo.Count)
            itemInfo.Init(m_RankersInfo[nRealIndex], nRealIndex);
        else
            itemInfo.Init(null, nRealIndex);
    }

	/// <summary>
	/// 닫기 버튼 클릭
	/// </summary>
	void ClickClose()
	{
		SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.PvpHighRankers );
	}

    public void SetInfo(List<PvpUserLobbyInfo> usersInfo)
    {
        // Must be stored before SetInit, because the table callback reads m_RankersInfo.
        m_RankersInfo = usersInfo;

		m_table_rankers = transform.FindChild( "UI_Table" ).gameObject.AddComponent<KSTableUtil>();
		m_table_rankers.SetInit(InitTableContents, usersInfo.Count);
    }

}
