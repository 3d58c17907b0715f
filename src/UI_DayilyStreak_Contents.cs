/*
 * Fills one streak-reward row: the subject label shows the streak points, and reward i is drawn
 * into the children "UI_Reward_i". SetReward chooses the icon and text by reward type.
 */
using UnityEngine;

public class UI_DayilyStreak_Contents : MonoBehaviour 
{
	public	ArenaManager.PvpDataInfo m_Pvpdata;
	public	int		m_nContentIndex;

	UILabel		m_LbSubject;
	UISprite[]	m_SpReward;
	UILabel[]	m_LbReward;

	void Awake()
	{
		m_LbSubject		= transform.Find("Lb_Subject").GetComponent<UILabel>();
	}

	/// <summary>
	/// A null entry changes nothing, so the row keeps what it last showed.
	/// </summary>
	public void Init(ArenaManager.PvpDataInfo pvpData, int nIdx)
	{
		if( pvpData != null )
		{
			m_Pvpdata		= pvpData;
			m_nContentIndex = nIdx;

			m_LbSubject.text	= string.Format( "누적점수 {0}점 달성", pvpData.streakPoint );

			// The arrays are rebuilt on every Init with one slot per reward type, and matching
			// UI_Reward_0, UI_Reward_1 and so on children must exist.
			m_LbReward			= new UILabel[pvpData.rewardType.Count];
			m_SpReward			= new UISprite[pvpData.rewardType.Count];

			for( int i = 0; i < pvpData.rewardType.Count; ++i )
			{
				m_SpReward[i]		= transform.Find("UI_Reward_" + i +"/Sp_Reward").GetComponent<UISprite>();
				m_LbReward[i]		= transform.Find("UI_Reward_" + i +"/Lb_Reward").GetComponent<UILabel>();
				SetReward( pvpData, i );
			}
		}
	}

	void SetReward(ArenaManager.PvpDataInfo pvpData, int idx)
	{
		switch( pvpData.rewardType[idx] )
		{
		case ePVP_REWARD_TYPE.eCASH:
		case ePVP_REWARD_TYPE.eGOLD:
			m_SpReward[idx].atlas		= ResourceManager.instance.GetAtlas( pvpData.rewardAtlas[idx] );
			m_SpReward[idx].spriteName	= pvpData.rewardSprite[idx];
			// For cash and gold the label reads "x" plus the amount, so an amount of 500 shows
			// "x500".
			m_LbReward[idx].text		= string.Format( "x{0}" , pvpData.rewardAmount[idx] );
			break;
		case ePVP_REWARD_TYPE.eITEM:
			// For item rewards rewardAmount is the id of the one item given.
			ItemData itemData			= ItemManager.instance.GenerateItem( (uint)pvpData.rewardAmount[idx] );
			m_SpReward[idx].atlas		= ResourceManager.instance.GetAtlas( pvpData.rewardAtlas[idx] );
			m_SpReward[idx].spriteName	= pvpData.rewardSprite[idx];
			m_LbReward[idx].text		= string.Format( "{0} x1" , itemData.ItemNameId );
			break;
		case ePVP_REWARD_TYPE.eGACHA:
			m_SpReward[idx].atlas		= ResourceManager.instance.GetAtlas( pvpData.rewardAtlas[idx] );
			m_SpReward[idx].spriteName	= pvpData.rewardSprite[idx];
			m_LbReward[idx].text		= string.Format( "소환권 x{0}" , pvpData.rewardAmount[idx] );
			break;
		// Nothing reactivates these objects in the other cases, so they stay hidden on a row that
		// is reused.
		case ePVP_REWARD_TYPE.eNONE:
			m_SpReward[idx].gameObject.SetActive(false);
			m_LbReward[idx].gameObject.SetActive(false);
			break;
		}
	}
}
