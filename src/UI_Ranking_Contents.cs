/*
 * Shows one row in either ranking table of UI_Ranking. A row is bound to one layout by calling
 * InitMyGradeRank_Contents or InitGradeRank_Contents once, which caches that layout's children and
 * writes placeholder text. After that only the matching SetMyGradeRank or SetGradeRank may be
 * used, because the other layout's fields stay null.
 */
using UnityEngine;
using UnityEngine.UI;
using blame_messages;

public class UI_Ranking_Contents : MonoBehaviour
{
	GameObject m_goBackground;
	GameObject m_goHighlight;

    UILabel m_lbRank;
    UILabel m_lbName;
    UILabel m_lbMyGradeTopfloor;

    UISprite m_spGradeIco;
    UILabel m_lbPeopleNum;
    UILabel m_lbRate;
	UILabel m_lbGradeTopFloor;

	public int Index { get; private set; }

    void Awake()
    {
    }

    public void InitMyGradeRank_Contents()
    {
        Transform _tf = transform;

		m_goBackground = _tf.FindChild("Sp_bg_bar").gameObject;
        m_goHighlight   = _tf.FindChild("Highlight").gameObject;

        m_lbRank    = _tf.FindChild("Lb_rank").GetComponent<UILabel>();
        m_lbRank.text = "-";

        m_lbName     = _tf.FindChild("Lb_name").GetComponent<UILabel>();
        m_lbName.text = "-";

        m_lbMyGradeTopfloor  = _tf.FindChild("Lb_bestfloor").GetComponent<UILabel>();
        m_lbMyGradeTopfloor.text = "-";

    }

    public void InitGradeRank_Contents()
    {
        Transform _tf = transform;

		m_goBackground = _tf.FindChild("Sp_bg_bar").gameObject;
        m_goHighlight   = _tf.FindChild("Highlight").gameObject;

        m_spGradeIco         = _tf.FindChild("Sp_gradeIco").GetComponent<UISprite>();
        // ico_star is a placeholder until SetGradeRank sets the grade sprite.
        m_spGradeIco.spriteName = "ico_star";

        m_lbPeopleNum         = _tf.FindChild("Lb_people_num").GetComponent<UILabel>();
        m_lbPeopleNum.text = "-";

        m_lbRate        = _tf.FindChild("Lb_rate").GetComponent<UILabel>();
        m_lbRate.text = "-";

        m_lbGradeTopFloor        = _tf.FindChild("Lb_bestfloor").GetComponent<UILabel>();
        m_lbGradeTopFloor.text = "-";
    }

    public void SetMyGradeRank(RankerInfo RankInfo, bool _highlight, int Rankindex)
    {
		m_goHighlight.SetActive(_highlight);

        m_lbRank.text = Rankindex.ToString();
        m_lbName.text = RankInfo.name;
        m_lbMyGradeTopfloor.text = string.Format("{0} F", RankInfo.floor);

        // The background bar follows the entry's rank: even ranks hide it and odd ranks show it.
        if (RankInfo.rank % 2 == 0)
        {
            m_goBackground.SetActive(false);
        }
        else
        {
            m_goBackground.SetActive(true);
        }
                
    }
    
	public void SetGradeRank(RankGradeInfo RankGradeInfo, bool _highlight)
	{
		m_goHighlight.SetActive(_highlight);
		
		m_spGradeIco.spriteName = string.Format("f_rank_group_{0}", (int)RankGradeInfo.grade);
		m_lbPeopleNum.text = string.Format("{0} {1}", RankGradeInfo.people_num, CDataManager.m_LocalText["peoples_num"]);

		// rank_rate is multiplied by 100 and shown with three decimals, e.g. 0.0125 gives 1.250%.
		float _fRate = (float)RankGradeInfo.rank_rate;
		_fRate *= 100.0f;
		string _strRate = _fRate.ToString("N3");

		m_lbRate.text = string.Format("{0}%", _strRate);
		// The top floor column shows the grade's floor_area_max.
		m_lbGradeTopFloor.text = string.Format("{0} F", RankGradeInfo.floor_area_max);
		
		// Same striping as the own-group rows, keyed on the grade number instead of the rank.
		if (RankGradeInfo.grade % 2 == 0)
			m_goBackground.SetActive(false);
		else
			m_goBackground.SetActive(true);
	}
}
