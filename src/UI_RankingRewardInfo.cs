/*
 * Shows the weekly PvP reward tiers in a scrolling list. Awake builds the title, wires the close
 * button, adds the table component and hides the object. Each Show rereads the reward dictionary
 * from CDataManager and passes its count to the table with InitContent as the row filler, then
 * scales the panel in.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UI_RankingRewardInfo : BaseUIComponent
{
	TweenScale		m_TweenScale;
	ObteVex.KSTableUtil m_table;
	
	Dictionary<int, ArenaManager.PvPWeeklyRewardInfo> 	m_PvpInfo;
	
	List<UI_RankingRewardInfo_Contents> m_Contents = new List<UI_RankingRewardInfo_Contents>();

	void Awake()
	{
		Transform tf = transform.FindChild("Panel");
		Transform tfW = tf;
		m_TweenScale = UI_Menu.GetTweener<TweenScale>(tf);

		tfW = tf.FindChild("Title");
		UI_MenuTitle Title = tfW.gameObject.AddComponent<UI_MenuTitle>();
		Title.Set(CDataManager.m_LocalText["reward_info_en"], CDataManager.m_LocalText["reward_info"], true, true);

		UIButton btClose;
		btClose = tf.Find("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, ClickClose);
		
		tfW = tf.Find("UI_List");
		m_table = tfW.gameObject.AddComponent<ObteVex.KSTableUtil>();

		gameObject.SetActive(false);
	}

	public void Show()
	{
		if (gameObject.activeSelf)
			return;
		
		gameObject.SetActive(true);

		m_PvpInfo = CDataManager.pvp_WeeklyRewardInfo;
		m_table.SetInit(InitContent, m_PvpInfo.Count);

		m_TweenScale.transform.localScale = Vector3.zero;
		UI_Menu.PlayTweenScale(m_TweenScale, delegate()	
		{
			m_TweenScale.transform.localScale = Vector3.one;
		});
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void ClickClose()
	{
		Hide();
	}
	
	void InitContent(GameObject _go, int _nWrapIndex, int _nRealIndex)
	{
		UI_RankingRewardInfo_Contents oItem = _go.GetComponent<UI_RankingRewardInfo_Contents>();
		if (oItem == null)
		{
			oItem = _go.AddComponent<UI_RankingRewardInfo_Contents>();
			m_Contents.Add(oItem);
		}

		// The row index is used as the dictionary key, so the keys are expected to run from 0 to
		// Count - 1. Indexes at or past Count leave the row unchanged.
		if (_nRealIndex < m_PvpInfo.Count)
			oItem.Set(m_PvpInfo[_nRealIndex]);
	}
}
