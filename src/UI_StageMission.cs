/*
 * Drives the stage star-mission panel: on Awake it reads the current mission from MissionManager
 * and the player's total stars, then fills the gauge, the count label and the reward box icon. A
 * detail list over every stage mission is built through KSTableUtil, which calls InitContent for
 * each row it shows. The button handlers set here open and close that list or claim the reward.
 * The mission's clear state decides whether the list button or the reward button is visible.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_StageMission : BaseUIComponent
{
    /// <summary>
    /// Row components gathered by InitContent the first time it meets each row object.
    /// </summary>
    private List<UI_StageMission_Contents> m_Contents;

    //별 개수
    private int m_NumOfStarPoint;

    private MissionData m_CurStageMission;

    private void Awake()
    {
        m_Contents = new List<UI_StageMission_Contents>();

        InitCurrentStageMission();
    }

    public void InitCurrentStageMission()
    {
        int nGachaBoxIdx = 0;

        m_CurStageMission = MissionManager.instance.m_TotalStageMissions[MissionManager.instance.m_CurStageMissionIdx];

        m_NumOfStarPoint = UserManager.instance.m_CurPlayingCharInfo.GetAllStageRankInfo();

        MissionManager.instance.CheckMission_StackUpStar();

        //--UI_SimpleInfo---------
        //--Sp_Gauge
        UISprite spGauge = transform.Find("UI_SimpleInfo/UI_Gauge/Sp_Gauge").GetComponent<UISprite>();
        // Casting the star count first makes this a floating-point division; 6 stars against a
        // target of 10 fills the gauge to 0.6.
        spGauge.fillAmount = (float)m_NumOfStarPoint / m_CurStageMission.mission_Value;

        //--Lb_Value
        UILabel lbValue = transform.Find("UI_SimpleInfo/UI_Gauge/Lb_Value").GetComponent<UILabel>();
        lbValue.text = string.Format("{0}/{1}", m_NumOfStarPoint, m_CurStageMission.mission_Value);

        //--Sp_Icon
        UISprite spIcon = transform.FindChild("UI_SimpleInfo/Sp_Icon").GetComponent<UISprite>();

        // The reward index is picked by the first player's job; eArcher and any job not listed
        // leave nGachaBoxIdx at 0, so random box entry 0 supplies the icon.
        switch (PlayerManager.instance.m_PlayerInfo[0].jobType)
        {
            case eCharacter.eWarrior:
                nGachaBoxIdx = (int)m_CurStageMission.reward_Index_Warrior;
                break;
            case eCharacter.eWizard:
                nGachaBoxIdx = (int)m_CurStageMission.reward_Index_Magician;
                break;
            case eCharacter.eArcher:
                break;
        }


        spIcon.atlas = ResourceManager.instance.GetAtlas(CDataManager.m_RandomBoxInfo[nGachaBoxIdx].atlasName);
        spIcon.spriteName = CDataManager.m_RandomBoxInfo[nGachaBoxIdx].spriteName;
        //-- WrapContents (별, 뽑기 )
        Transform uiDetailInfo = transform.Find("UI_DetailInfo");

        //우선은 잠시 보이게끔
        uiDetailInfo.gameObject.SetActive(true);

        // The detail panel stays active while the list component is added and given its row
        // callback and row count, then it is hidden until Btn_List opens it.
        ObteVex.KSTableUtil ksTableUtil = uiDetailInfo.Find("UI_List").gameObject.AddComponent<ObteVex.KSTableUtil>();
        ksTableUtil.SetInit(InitContent, MissionManager.instance.m_TotalStageMissions.Count);

        uiDetailInfo.gameObject.SetActive(false);

        //--Close
        UIButton btnClose = uiDetailInfo.Find("Btn_Close").GetComponent<UIButton>();

        // EventDelegate.Set replaces any handlers already on the button instead of adding another
        // one.
        EventDelegate.Set(btnClose.onClick, () =>
        {
            uiDetailInfo.gameObject.SetActive(false);
        });

        //--UI_SimpleInfo---------
        Transform simpleInfo = transform.Find("UI_SimpleInfo");
        simpleInfo.gameObject.SetActive(true);

        //--Btn_List
        UIButton btnList = simpleInfo.Find("Btn_List").GetComponent<UIButton>();

        EventDelegate.Set(btnList.onClick, () =>
        {
            uiDetailInfo.gameObject.SetActive(true);
        });

        //--Btn_Reward
        UIButton btnReward = simpleInfo.Find("Btn_Reward").GetComponent<UIButton>();

        EventDelegate.Set(btnReward.onClick, () =>
        {
            ClickReward();
        });

        //보상 버튼은 숨기자
        btnReward.gameObject.SetActive(false);

        // The reward button was hidden above, so eNOT_CLEAR shows only the list button and eCLEAR
        // swaps it for the reward button; any other state leaves both as they already are.
        switch (m_CurStageMission.missionState)
        {
            case eMISSION_CLEAR_STATE.eNOT_CLEAR:
                btnList.gameObject.SetActive(true);
                break;
            case eMISSION_CLEAR_STATE.eCLEAR:
                btnList.gameObject.SetActive(false);
                btnReward.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Row callback for KSTableUtil, which may hand back the same row object for different indices;
    /// the component is added only once per object, and an index past the mission count passes
    /// null, which Init ignores.
    /// </summary>
    private void InitContent(GameObject go, int nWrapIndex, int nRealIndex)
    {
        UI_StageMission_Contents content = go.GetComponent<UI_StageMission_Contents>();
        if (content == null)
        {
            content = go.AddComponent<UI_StageMission_Contents>();
            m_Contents.Add(content);
        }

        if (nRealIndex < MissionManager.instance.m_TotalStageMissions.Count)
        {
            content.Init(MissionManager.instance.m_TotalStageMissions[nRealIndex], nRealIndex);
        }
        else
        {
            content.Init(null, nRealIndex);
        }
    }

    /// <summary>
    /// Asks for the current star mission's reward, as a mission row's button does.
    /// </summary>
    private void ClickReward()
    {
        // The claimed mission is stored and the game is paused for networking before the request
        // is sent.
        MissionManager.instance.m_RewardMissionData = m_CurStageMission;
        InGameManager.instance.NetworkPause(true);
        NetworkManager.instance.networkSender.SendRewardMissionReq(m_CurStageMission.mission_Index);
    }
}
