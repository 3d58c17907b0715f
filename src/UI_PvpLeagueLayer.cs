/*
 * Lists league ranking rows. Awake hides the UI_Content template, and Init clones it for each
 * entry under ScrollView/Table, attaches a Content component that fills the row, then repositions
 * the table. Content is also used by the free-fight and friend layers, so a change to it shows in
 * all three lists.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class UI_PvpLeagueLayer : MonoBehaviour
{
	private GameObject m_goContentOriginal = null;
	
	void Awake( )
	{
		m_goContentOriginal = transform.Find("UI_Content").gameObject;
		m_goContentOriginal.SetActive(false);
	}
	
	public void Init(List<RankingInfo> rankingInfos )
	{
		CreateTable(rankingInfos, m_goContentOriginal);
	}

	private void CreateTable( List<RankingInfo> rankingInfos, GameObject goContent )
	{
		UITable tb = transform.Find("ScrollView/Table").GetComponent<UITable>();
		
		for(int i = 0; i < rankingInfos.Count; i++)
		{
			Content content = Instantiate(goContent).AddComponent<Content>();
			// A clone of the inactive template is inactive, so Content's Awake runs only here;
			// this must precede Init, which uses the medal and rank widgets that Awake finds.
			content.gameObject.SetActive(true);
			content.transform.parent = tb.transform;
			content.transform.localPosition = Vector3.zero;
			content.transform.localScale = Vector3.one;
			content.Init(rankingInfos[i]);
		}
		tb.Reposition();
	}

	/// <summary>
	/// Awake finds only the medal sprite and rank label; the score, name and level labels are
	/// looked up on every Init call.
	/// </summary>
	public class Content : MonoBehaviour
	{
		private UISprite m_spMedal;
		private UILabel m_lbRanking;
		private UILabel m_lbScore;
		private UILabel m_lbName;
		private UILabel m_lbLevel;

		void Awake()
		{
			m_spMedal = transform.FindChild("Sp_Medal").GetComponent<UISprite>();
			m_lbRanking = transform.FindChild("Lb_Ranking").GetComponent<UILabel>();
		}

		public void Init(RankingInfo rankInfo)
		{
			// Ranks 1 to 3 get their own medal and color at font size 30; any other rank,
			// including 0 or negative, gets the gray "etc" style at 26. Example: rank 2 gives the
			// silver medal and white text.
			if (rankInfo.rank == 1)
			{
				m_spMedal.spriteName = "img_medal_gold";
				m_lbRanking.color = new Color(255f / 255f, 215f / 255f, 0f / 255f);
				m_lbRanking.fontSize = 30;
			}
			else if (rankInfo.rank == 2)
			{
				m_spMedal.spriteName = "img_medal_silver";
				m_lbRanking.color = new Color(255f / 255f, 255f / 255f, 255f / 255f);
				m_lbRanking.fontSize = 30;
			}
			else if (rankInfo.rank == 3)
			{
				m_spMedal.spriteName = "img_medal_bronze";
				m_lbRanking.color = new Color(255f / 255f, 141f / 255f, 19f / 255f);
				m_lbRanking.fontSize = 30;
			}
			else
			{
				m_spMedal.spriteName = "img_medal_etc";
				m_lbRanking.color = new Color(140f / 255f, 140f / 255f, 140f / 255f);
				m_lbRanking.fontSize = 26;
			}
			m_lbRanking.text = rankInfo.rank.ToString();

			m_lbScore = transform.FindChild("Lb_Score").GetComponent<UILabel>();
			// "n0" adds group separators and no decimals, e.g. 12345 shows as "12,345" where the
			// culture separates with commas.
			m_lbScore.text = rankInfo.score.ToString("n0") + " 점";
			
			m_lbName = transform.FindChild("Lb_Name").GetComponent<UILabel>();
			m_lbName.text = rankInfo.name;
			
			m_lbLevel = transform.FindChild("Lb_Level").GetComponent<UILabel>();
			m_lbLevel.text = string.Format("LV {0}", UserManager.instance.m_CurPlayingCharInfo.playerInfo.level);
		}
	}
}
