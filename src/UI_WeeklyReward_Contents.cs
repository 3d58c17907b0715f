/*
 * Fills one row of the weekly reward list. Awake caches the subject label and the medal icon. Each
 * Init call then sets the rank text, the icon and up to three reward slots from one reward entry.
 * Init rebuilds its slot arrays on every call, since the same row object can be passed to Init
 * again with a different entry. SetReward then fills a single slot according to its reward type.
 */
using UnityEngine;

public class UI_WeeklyReward_Contents : MonoBehaviour
{
    /// <summary>
    /// Entry and list index from the last Init call with non-null data; a null call leaves both as
    /// they were.
    /// </summary>
    public ArenaManager.PvPWeeklyRewardInfo m_Pvpdata;
    public int m_nContentIndex;

    private UILabel m_LbSubject;
    private UISprite[] m_SpReward;
    private UILabel[] m_LbReward;
    private UISprite m_Icon;

    /// <summary>
    /// Caches the subject label and medal icon, which Init writes on every non-null call; the icon
    /// sits under UI_BG.
    /// </summary>
    private void Awake()
    {
        m_LbSubject = transform.Find("Lb_Subject").GetComponent<UILabel>();
        m_Icon = (transform.FindChild("UI_BG/Sp_Icon")).GetComponent<UISprite>();
    }

    /// <summary>
    /// 컨텐츠 초기화.
    /// </summary>
    /// <param name="pvpData"></param>
    /// <param name="nIdx"></param>
    public void Init(ArenaManager.PvPWeeklyRewardInfo pvpData, int nIdx)
    {
        // A null entry, passed for an index past the data, changes nothing, so the row keeps
        // whatever it showed before.
        if (pvpData != null)
        {
            m_Pvpdata = pvpData;
            m_nContentIndex = nIdx;

            // RankType 0 shows rank numbers and RankType 1 shows a top percentage; any other value
            // leaves the icon and subject untouched.
            if (pvpData.RankType == 0)
            {
                // Max 1 to 3 gets a gold, silver or bronze medal and a single rank, so Max 2 shows
                // silver and "2등"; a Max below 1 keeps the old sprite. Max 4 or more shows a
                // range, so Min 4 and Max 10 give "4~10등".
                if(pvpData.RewardRank_Max < 4)
                {
                    switch (pvpData.RewardRank_Max)
                    {
                        case 1: { m_Icon.spriteName = "img_medal_gold"; } break;
                        case 2: { m_Icon.spriteName = "img_medal_silver"; } break;
                        case 3: { m_Icon.spriteName = "img_medal_bronze"; } break;
                    }
                    m_LbSubject.text = string.Format("{0}등", pvpData.RewardRank_Max);
                }
                else
                {
                    m_Icon.spriteName = "img_medal_etc";
                    m_LbSubject.text = string.Format("{0}~{1}등", pvpData.RewardRank_Min, pvpData.RewardRank_Max);
                }
            }
            else if (pvpData.RankType == 1)
            {
                m_Icon.spriteName = "img_medal_etc";
                // Max is read as a percentage here, so 5 gives "상위 5%이내".
                m_LbSubject.text = string.Format("상위 {0}%이내", pvpData.RewardRank_Max);
            }
            // Both arrays are sized to this entry's reward count, and slot i is found under the
            // child "UI_Reward_" + i.
            m_LbReward = new UILabel[pvpData.RewardType.Count];
            m_SpReward = new UISprite[pvpData.RewardType.Count];

            for (int i = 0; i < pvpData.RewardType.Count; ++i)
            {
                m_SpReward[i] = transform.Find("UI_Reward_" + i + "/Sp_Reward").GetComponent<UISprite>();
                m_LbReward[i] = transform.Find("UI_Reward_" + i + "/Lb_Reward").GetComponent<UILabel>();
                SetReward(pvpData, i);
            }
            // Slots past this entry's reward count are hidden.
            for (int i = pvpData.RewardType.Count; i < 3; ++i)
            {
                transform.Find("UI_Reward_" + i + "/Sp_Reward").gameObject.SetActive(false);
                transform.Find("UI_Reward_" + i + "/Lb_Reward").gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// 컨텐츠 세팅.
    /// </summary>
    /// <param name="pvpData"></param>
    /// <param name="idx"></param>
    private void SetReward(ArenaManager.PvPWeeklyRewardInfo pvpData, int idx)
    {

        // Every case reads the parallel lists at the same index, so RewardAtlas, RewardSprite and
        // RewardAmount need an item for each RewardType. Types not listed here leave the slot as
        // it was.
        switch (pvpData.RewardType[idx])
        {
            // 캐쉬, 골드.
            case ePVP_REWARD_TYPE.eCASH:
            case ePVP_REWARD_TYPE.eGOLD:
                {
                    // Both objects are activated again because an earlier Init on this row may
                    // have hidden them.
                    m_SpReward[idx].atlas = ResourceManager.instance.GetAtlas(pvpData.RewardAtlas[idx]);
                    m_SpReward[idx].spriteName = pvpData.RewardSprite[idx];
                    m_SpReward[idx].gameObject.SetActive(true);
                    m_LbReward[idx].gameObject.SetActive(true);
                    m_LbReward[idx].text = string.Format("x{0}", pvpData.RewardAmount[idx]);
                }
                break;

            // 아이템.
            case ePVP_REWARD_TYPE.eITEM:
                {
                    // For items RewardAmount is the id of the one item given.
                    ItemData item = ItemManager.instance.GenerateItem((uint)pvpData.RewardAmount[idx]);

                    m_SpReward[idx].atlas = ResourceManager.instance.GetAtlas(pvpData.RewardAtlas[idx]);
                    m_SpReward[idx].spriteName = pvpData.RewardSprite[idx];
                    // The label shows the generated item's ItemNameId, always with a count of 1.
                    m_LbReward[idx].text = string.Format("{0} x1",item.ItemNameId);
                    m_SpReward[idx].gameObject.SetActive(true);
                    m_LbReward[idx].gameObject.SetActive(true);
                }
                break;

			// 뽑기권.
			case ePVP_REWARD_TYPE.eGACHA:
				{
					m_SpReward[idx].atlas = ResourceManager.instance.GetAtlas(pvpData.RewardAtlas[idx]);
					m_SpReward[idx].spriteName = pvpData.RewardSprite[idx];
					// Summon tickets show a fixed prefix before the amount, so an amount of 3
					// gives "소환권 x3".
					m_LbReward[idx].text = string.Format("소환권 x{0}", pvpData.RewardAmount[idx]);
					m_SpReward[idx].gameObject.SetActive(true);
					m_LbReward[idx].gameObject.SetActive(true);
				}
				break;

            // 보상 없을때.
            case ePVP_REWARD_TYPE.eNONE:
                // eNONE hides the slot even though the slot falls inside the entry's reward count.
                m_SpReward[idx].gameObject.SetActive(false);
                m_LbReward[idx].gameObject.SetActive(false);
                break;
        }
    }
}
