/*
 * Fills one row of the star-mission list. Awake caches the icon, subject label and reward label
 * from fixed child paths, so Init must run after Awake. Init shows the mission's star target and a
 * reward text chosen by reward type; for item and random-box rewards it also swaps the icon using
 * the first player's job. A null mission leaves the row, its stored data and its index unchanged.
 */
using UnityEngine;

public class UI_StageMission_Contents : MonoBehaviour
{
    /// <summary>
    /// Both public fields are written only when Init gets a non-null mission.
    /// </summary>
    public MissionData m_Missiondata;
    public int m_nContentIndex;

    private UISprite m_SpIcon;
    private UILabel m_LbSubject;
    private UILabel m_LbReward;

    private void Awake()
    {
        //--Sp_Icon
        m_SpIcon = transform.Find("Sp_Icon").GetComponent<UISprite>();
        //--Lb_Subject
        m_LbSubject = transform.Find("Lb_Subject").GetComponent<UILabel>();
        //--Lb_Reward
        m_LbReward = transform.Find("Lb_Reward").GetComponent<UILabel>();
    }

    public void Init(MissionData mData, int nIdx)
    {
        if (mData != null)
        {
            m_Missiondata = mData;

            m_nContentIndex = nIdx;

            //--Lb_Subject
            m_LbSubject.text = string.Format("별 {0}개 달성", mData.mission_Value);

            // The gold, AP, cash and friend-point cases change only the reward text, so the icon
            // keeps whatever was last set on this row.
            switch (mData.reward_Type)
            {
                case eMISSION_REWARD_TYPE.eGOLD:
                    m_LbReward.text = string.Format("골드 {0}개", mData.reward_Value);
                    break;
                case eMISSION_REWARD_TYPE.eAP:
                    m_LbReward.text = string.Format("AP {0}개", mData.reward_Value);
                    break;
                case eMISSION_REWARD_TYPE.eCASH:
                    m_LbReward.text = string.Format("캐쉬 {0}개", mData.reward_Value);
                    break;
                case eMISSION_REWARD_TYPE.eFRIENDSPOINT:
                    m_LbReward.text = string.Format("우정포인트 {0}개", mData.reward_Value);
                    break;
                case eMISSION_REWARD_TYPE.eITEM:
                    uint nItemID = 0;

                    // A job with no case here, such as eArcher, leaves nItemID at 0, and that id
                    // is still passed to GenerateItem.
                    switch (PlayerManager.instance.m_PlayerInfo[0].jobType)
                    {
                        case eCharacter.eWarrior:
                            nItemID = mData.reward_Index_Warrior;
                            break;
                        case eCharacter.eWizard:
                            nItemID = mData.reward_Index_Magician;
                            break;
                        case eCharacter.eArcher:
                            break;
                    }

                    ItemData refItemData = ItemManager.instance.GenerateItem(nItemID);
                    // When no item comes back, the icon and reward text keep their previous
                    // values.
                    if (refItemData != null)
                    {
                        m_SpIcon.atlas = ResourceManager.instance.GetAtlas(refItemData.AtlasName);
                        m_SpIcon.spriteName = refItemData.SpriteName;

                        m_LbReward.text = string.Format("{0}", refItemData.ItemNameId);
                    }
                    break;
                case eMISSION_REWARD_TYPE.eGACHA:
                    int nGachaBoxIdx = 0;

                    // There is no eArcher case here; that job and any other unlisted one fall
                    // through with index 0, so random box entry 0 is shown.
                    switch (PlayerManager.instance.m_PlayerInfo[0].jobType)
                    {
                        case eCharacter.eWarrior:
                            nGachaBoxIdx = (int)mData.reward_Index_Warrior;
                            break;
                        case eCharacter.eWizard:
                            nGachaBoxIdx = (int)mData.reward_Index_Magician;
                            break;
                    }

                    m_SpIcon.atlas = ResourceManager.instance.GetAtlas(CDataManager.m_RandomBoxInfo[nGachaBoxIdx].atlasName);
                    m_SpIcon.spriteName = CDataManager.m_RandomBoxInfo[nGachaBoxIdx].spriteName;
                    m_LbReward.text = string.Format("{0}", CDataManager.m_RandomBoxInfo[nGachaBoxIdx].name);

                    break;
            }


        }

    }
}
