/*
 * Shows one mission row in a list. Awake caches the child widgets by path, and Init, which must
 * run after it, fills them from a MissionData and wires the row's one button. SetMissionData
 * writes the name, description, progress text and gauge, reward icon and count, then passes the
 * mission's state to SetMissionButtonState. That method sets the button visuals and also writes
 * the state back into the shared MissionData. A click is routed by that stored state, and only
 * eCLEAR sends a reward request.
 */
using UnityEngine;


public class UI_Mission_Contents : MonoBehaviour {

    /// <summary>
    /// Kept from Init so the click handler and SetMissionButtonState act on the same object;
    /// SetMissionButtonState dereferences it, so Init must have run first.
    /// </summary>
    MissionData m_Missiondata;

    public int m_nContentIndex;



    GameObject m_goBackground;
    UILabel m_lbMissionName;                // 미션명
    UILabel m_lbMissionDesc;                // 미션 내용

    UISlider m_slGaugeBar;                  // Default 제공 불가능
    UIProgressBar m_ProgressBar;            // 지금 정의에 문제가 있음

    UILabel m_lbCurGaugeTxt;                // 현재 미션 완료 상황 출력

    UISprite m_spRewardItem;
    UILabel m_lbRewardCnt;

    UIButton m_BtCommon;                    // Reward 받기 버튼.
    UILabel m_BtStateLabel;                 // 버튼상태에 따른 TEXT 표시.
    GameObject m_btLockObj;
    GameObject m_goComplete;


    // 가장 바깥쪽에 있는 객체.
    GameObject m_goActive;

    void Awake()
    {
        // Each lookup below assumes the named child exists; a missing path makes the chained
        // member access throw.
        Transform trCache = transform;

        m_goBackground = trCache.FindChild("Sp_Background").gameObject;

        m_lbMissionName = trCache.FindChild("Lb_MissionName").GetComponent<UILabel>();
        m_lbMissionDesc = trCache.FindChild("Lb_MissionCont").GetComponent<UILabel>();

        m_ProgressBar = trCache.FindChild("Sp_Gauge").GetComponent<UIProgressBar>();
        m_lbCurGaugeTxt = trCache.FindChild("Sp_Gauge/Lb_ProgressTxt").GetComponent<UILabel>();

        m_spRewardItem = trCache.FindChild("UI_Reward/Sp_RewardItem").GetComponent<UISprite>();
        m_lbRewardCnt = trCache.FindChild("UI_Reward/Lb_RewardCountTxt").GetComponent<UILabel>();

        m_BtCommon = trCache.FindChild("Bt_ButtonCommon").GetComponent<UIButton>();
        m_BtStateLabel = trCache.FindChild("Bt_ButtonCommon/Label").GetComponent<UILabel>();
        m_btLockObj = trCache.FindChild("Bt_ButtonCommon/Sp_Lock").gameObject;
        m_goComplete = trCache.FindChild("Bt_ButtonCommon/Sp_img_complete").gameObject;


        m_goActive = gameObject;
    }

    //Call From UI_Mission Class.
    public void Init(MissionData _data, int _Index)
    {
        // 미리 비활성화
        m_goActive.SetActive(false);

        // A null entry leaves the row hidden and keeps any earlier data and index.
        if (_data != null)
        {
            m_Missiondata = _data;
            m_nContentIndex = _Index;
            SetMissionData(_data, _Index);

            // EventDelegate.Set replaces the handler list, so calling Init again on a reused row
            // does not stack callbacks.
            EventDelegate.Set(m_BtCommon.onClick, ClickCommonButton);



            // 짝수 번쨰만 활성화
            m_goBackground.SetActive((_Index % 2 == 0) ? true : false);
            m_goActive.SetActive(true);
        }
    }

    void SetMissionData(MissionData _data, int _index)
    {
        m_lbMissionName.text = _data.mission_Name;

        // Gold missions use the description as a format string and show numbers through
        // NumToUnitStr without clamping progress. Other kinds cap progress at the target, so 12 of
        // 10 shows "10 / 10".
        if (_data.mission_Kind == eMISSION_KIND.eGAIN_GOLD)
        {
            m_lbMissionDesc.text = string.Format(_data.mission_Desc, UI_Menu.NumToUnitStr(_data.mission_Value));
            m_lbCurGaugeTxt.text = string.Format("{0} / {1}", UI_Menu.NumToUnitStr(_data.currentProgress), UI_Menu.NumToUnitStr(_data.mission_Value));
        }
        else
        {
            m_lbMissionDesc.text = _data.mission_Desc;
            long nCurVal = _data.currentProgress;
            if (nCurVal > _data.mission_Value)
                nCurVal = _data.mission_Value;

            m_lbCurGaugeTxt.text = string.Format("{0} / {1}", nCurVal, _data.mission_Value);
        }

        // A zero target shows a full bar instead of dividing by zero; 3 of 4 gives 0.75.
        m_ProgressBar.value = (_data.mission_Value != 0) ? (float)_data.currentProgress / _data.mission_Value : 1.0f;


        string _spriteName = UI_Menu.GetRewardSpriteName(_data.reward_Type, _data.reward_Index_Warrior);

        // A null or empty sprite name hides the reward icon.
        if (string.IsNullOrEmpty(_spriteName))
        {
            m_spRewardItem.gameObject.SetActive(false);
        }
        else
        {
            m_spRewardItem.gameObject.SetActive(true);
            m_spRewardItem.spriteName = _spriteName;
            // Free aspect lets MakePixelPerfect take the sprite's native size; BasedOnHeight then
            // makes the height set below scale the width with it.
            m_spRewardItem.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            m_spRewardItem.MakePixelPerfect();
            m_spRewardItem.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;

            if (_data.reward_Type == eMISSION_REWARD_TYPE.ePOTION)
                m_spRewardItem.height = 40;
            else
                m_spRewardItem.height = 32;
        }

        m_lbRewardCnt.text = UI_Menu.NumToUnitStr2(_data.reward_Value);

        //Sp_RewardItem
        Vector3 SpRewardItemCachePos = m_spRewardItem.transform.localPosition;
        // The icon sits 5 units left of the count label's x minus its width: a label at x=100 with
        // width 30 puts the icon at 65.
        SpRewardItemCachePos.x = m_lbRewardCnt.transform.localPosition.x - (float)m_lbRewardCnt.width - 5.0f;
        m_spRewardItem.transform.localPosition = SpRewardItemCachePos;

        // 미션 버튼 상태.
        SetMissionButtonState(_data.missionState);
    }

    public void SetMissionButtonState(eMISSION_CLEAR_STATE _state)
    {
        // 상태 기억.
        m_Missiondata.missionState = _state;

        // Every state shows the same "recv" text; only enable, lock and complete visuals differ.
        string strLabel = CDataManager.m_LocalText["recv"];

        // Mission의 상태에 따라 버튼 상태 표시.
        m_BtCommon.isEnabled = false;
        // These defaults are the eNOT_CLEAR look, so that case and any unlisted state change
        // nothing further.
        m_btLockObj.SetActive(true);
        m_goComplete.SetActive(false);

        switch (_state)
        {
            // Mission ClearFlag가 False일 경우, 
            // 버튼은 Lock 상태
            // 보상 받기는 비활성화
            case eMISSION_CLEAR_STATE.eNOT_CLEAR:

                break;

            // Mission ClearFlag가 True, RewardFlag가 False일 경우
            // 버튼 Enable, Lock제거
            // 보상받기 활성화
            case eMISSION_CLEAR_STATE.eCLEAR:
                m_BtCommon.isEnabled = true;
                m_btLockObj.SetActive(false);

                break;

            // Mission ClearFlag가 True, RewardFlag가 True일 경우
            // 버튼 완료 상태 Sprite 활성화, Lock 제거
            // 보상반기는 비활성화
            case eMISSION_CLEAR_STATE.eHAVE_CLEARED:
                // The button stays disabled and the lock object stays active, since only eCLEAR
                // turns it off.
                m_goComplete.SetActive(true);

                break;
           
        }

        m_BtStateLabel.text = strLabel;
        
    }


    // 보상받기 버튼 케이스 분리.
    void ClickTakeReward(MissionData _data)
    {
        MissionManager.instance.m_RewardMissionData = _data;

        // NetWork -> Send_Take_Mission_Reward
        long nMissionIdx = _data.mission_Index;

        // The network pause is set before the request is sent; this class never clears it.
        InGameManager.instance.NetworkPause(true);
        NetworkManager.instance.networkSender.SendRewardMissionReq(nMissionIdx);

    }




    /// <summary>
    /// Only eCLEAR acts; the other listed states fall through with no effect.
    /// </summary>
    void ClickCommonButton()
    {
        // 미션 상태에 따른 예외처리 분류
        switch (m_Missiondata.missionState)
        {
            // 아직 미션을 받지 않았을 경우, 아무 행위도 하지 않는다.
            case eMISSION_CLEAR_STATE.eNOT_CLEAR:
                break;

            // 보상을 받을 수 있을 경우
            case eMISSION_CLEAR_STATE.eCLEAR:
                {
                    ClickTakeReward(m_Missiondata);
                }
                break;

            // 보상을 이미 받은 경우, 아무 행위도 하지 않는다.
            case eMISSION_CLEAR_STATE.eHAVE_CLEARED:
                break;
           
        }




    }








}
