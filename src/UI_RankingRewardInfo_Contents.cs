/*
 * Fills one row of the reward tier list: a rank range caption and up to three reward slots, each
 * an icon with an amount. Awake caches the caption and the slots UI_Reward_0 to UI_Reward_2, so it
 * must run before Set.
 */
using UnityEngine;
using System;

public class UI_RankingRewardInfo_Contents : MonoBehaviour
{
	UILabel m_lbRankRange;

	UISprite[] 	m_spRewardIcons = new UISprite[3];
	UILabel[] 	m_lbRewardCnts 	= new UILabel[3];	// 보상 아이콘의 갯수
	
	void Awake()
	{
		Transform tf = transform;
		m_lbRankRange 		= tf.FindChild("Lb_Subject").GetComponent<UILabel>();

		for(int i=0; i<3; i++)
		{
			Transform tf_icon = tf.FindChild("UI_Reward_"+i);

			m_spRewardIcons[i] 	= tf_icon.FindChild("Sp_Reward").GetComponent<UISprite>();
			m_lbRewardCnts[i] 	= tf_icon.FindChild("Lb_Reward").GetComponent<UILabel>();
		}		
	}
	
	public void Set(ArenaManager.PvPWeeklyRewardInfo _rinfo)
	{
		// 등수
		if(_rinfo.RewardRank_Min == _rinfo.RewardRank_Max)
		{	
			m_lbRankRange.text = string.Format("{0}{1}", _rinfo.RewardRank_Min, CDataManager.m_LocalText["rank_order"]);
		}
		else if(_rinfo.RewardRank_Max <= 0)
		{	
			m_lbRankRange.text = string.Format("{0}{1} ~ ", _rinfo.RewardRank_Min, CDataManager.m_LocalText["rank_order"]);	// 등수 최대값이 없으면
		}
		else
		{
			m_lbRankRange.text = string.Format("{0}{1} ~ {2}{3}"
												, _rinfo.RewardRank_Min, CDataManager.m_LocalText["rank_order"]
												, _rinfo.RewardRank_Max, CDataManager.m_LocalText["rank_order"]);
		}
		
		// Extra reward types beyond 3 are dropped. Slots past the list's count are hidden.
		int _nCnt = Mathf.Min(m_spRewardIcons.Length, _rinfo.RewardType.Count);
		for(int i=0; i<_nCnt; i++)
		{
			// A slot of type eNONE is hidden, and its atlas, sprite and amount are left as they
			// were.
			if(_rinfo.RewardType[i] == ePVP_REWARD_TYPE.eNONE)
			{
				m_spRewardIcons[i].transform.parent.gameObject.SetActive(false);
				continue;	
			}

			m_spRewardIcons[i].transform.parent.gameObject.SetActive(true);
			// The atlas is looked up by name for each slot, so the slots in one row may draw from
			// different atlases.
			m_spRewardIcons[i].atlas = ResourceManager.instance.GetAtlas(_rinfo.RewardAtlas[i]);
			m_spRewardIcons[i].spriteName = _rinfo.RewardSprite[i];
			m_lbRewardCnts[i].text = string.Format("x{0}", UI_Menu.NumToUnitStr(_rinfo.RewardAmount[i]));
		}
		for(int i=_nCnt; i<m_spRewardIcons.Length; i++)
		{
			m_spRewardIcons[i].transform.parent.gameObject.SetActive(false);
		}
	}
}
