/*
 * Shows the outcome of a simulation run. Awake fills in localized titles, the kill count, the
 * formatted reward and the elapsed hours and minutes, all read from MainManager. The button
 * credits the reward, resets the simulation, saves character and goods data locally and then
 * removes this panel.
 */
using UnityEngine;
using blame_messages;

public class UI_SimulResult : BaseUIComponent
{
    UILabel m_lbTitle;
    UILabel m_lbComeBack;
    UILabel m_lbKillMsg;
    UILabel m_lbReward;
    UILabel m_lbGetReward;
    UIButton m_btGetReward;

    void Awake()
    {
        m_lbTitle = transform.FindChild("UI_Title/Lb_Title").GetComponent<UILabel>();
        m_lbTitle.text = CDataManager.m_LocalText["comeback_mag"];
        m_lbComeBack = transform.FindChild("UI_Info/Lb_RibirthInfo").GetComponent<UILabel>();
        m_lbComeBack.text = CDataManager.m_LocalText["comeback_mag1"];
        m_lbKillMsg = transform.FindChild("UI_Info/Lb_RewardInfo").GetComponent<UILabel>();
        // The kill count is inserted into the localized template with string.Format.
        m_lbKillMsg.text = string.Format(CDataManager.m_LocalText["kill_count_msg"], MainManager.instance.m_SimKillCount);
        m_lbReward = transform.FindChild("UI_Reward/UI_Reward0/Lb_Reward").GetComponent<UILabel>();
        m_lbReward.text = string.Format(CDataManager.m_LocalText["rebirth_reward_0"], UI_Menu.NumToUnitStr((double)MainManager.instance.m_SimReward));

        m_btGetReward = transform.FindChild("Bt_Rebirth").GetComponent<UIButton>();
        EventDelegate.Set(m_btGetReward.onClick, () => ClickGetReward(1));
        m_lbGetReward = m_btGetReward.transform.FindChild("Lb_Name").GetComponent<UILabel>();
        m_lbGetReward.text = CDataManager.m_LocalText["get_sim_reward"];

        UILabel lbSimTime = transform.FindChild("UI_Info/Lb_Time").GetComponent<UILabel>();
        // Only the Hours and Minutes parts of m_SimulTime are shown, so seconds are dropped.
        lbSimTime.text = string.Format("{0}小時 {1}分", MainManager.instance.m_SimulTime.Hours, MainManager.instance.m_SimulTime.Minutes);
    }

    /// <summary>
    /// The stageSelect argument is always 1 from the button, and it is passed on to
    /// SetSaveVersionNSendPutInCharInfo.
    /// </summary>
    void ClickGetReward(int stageSelect)
    {
        // add user reward money
        UserManager.instance.SetGoods(RewardType.SILVER, (double)MainManager.instance.m_SimReward);
        // The reward is read from MainManager before InitSimulationInfo runs, so the credited
        // amount is the one shown on the panel.
        MainManager.instance.InitSimulationInfo();
        NpcManager.instance.SetSummonAllWork(false);
        // The character and goods data are written first, and SaveLocalDB runs after them so it
        // includes these updates.
        LocalDBManager.instance.PutCharacterData(PlayerManager.instance.playerInfoList[0]);
        LocalDBManager.instance.PutAllUserGoodsData();
        LocalDBManager.instance.SetSaveVersionNSendPutInCharInfo(stageSelect);
        LocalDBManager.instance.SaveLocalDB();
        // Removes this panel once the reward has been handled.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.SimulResult);
    }
}
