/*
 * Shows the raid revive prompt with a countdown. Accepting revives the character, through the
 * server when online or locally when offline. Rejecting resumes the game and shows the raid end
 * screen. Awake wires the two buttons, and Start runs a once-per-second timer that rejects
 * automatically when the count runs out. Both paths delete this popup through SceneManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_PopupRaidRebirth : BaseUIComponent 
{
    UILabel m_lbCountDown;
    /// <summary>
    /// Seconds shown on the countdown label, decremented by DoTimer.
    /// </summary>
    long m_lTime = 10;

    void Awake()
    {
        UIButton Bt_Left = transform.Find("Bt_Left").GetComponent<UIButton>();
        EventDelegate.Set(Bt_Left.onClick, RejectReBirth);

        UIButton Bt_Right = transform.Find("Bt_Right").GetComponent<UIButton>();
        EventDelegate.Set(Bt_Right.onClick, AccpetRibirth);
    }

	// Use this for initialization
	void Start () {
        m_lbCountDown = transform.Find("Lb_CountDown").GetComponent<UILabel>();
        // The first tick runs immediately, so the label shows 10 as soon as the popup starts.
        InvokeRepeating("DoTimer", 0, 1f);
	}

    void RejectReBirth()
    {
        // The game is resumed before the raid end screen is created.
        InGameManager.instance.ResumeGame();

        UI_RaidEnd uiRaidEnd = (UI_RaidEnd)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.RaidEnd);
        uiRaidEnd.Init(false);

        // 파티 멤버들 소환서 가지고 있는 상태로 나가면 의도대로 동작하지 않기 때문에 같이 나가도록 수정...
        for (int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; ++i)
        {
            if (RaidManager.instance.m_PartyMemberList[i].rMemInfo != null)
            {
                RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName = null;
            }
        }

        // Tears down the raid's event triggers and cached effect objects before the popup removes
        // itself.
        EventTriggerManager.instance.Destroy();
        EffectResourcesManager.instance.m_EffectResObj.Clear();
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.PopupRaidRebirth);
    }

    void AccpetRibirth()
    {
        // Online, the revive request goes to the server; offline, the first entry in
        // playerInfoList is revived directly.
        if (!InGameManager.instance.m_bOffLine)
        {
            // 네트워크 전송
            NetworkManager.instance.networkSender.SendPcRevive(true);
        }
        else
        {
            PlayerManager.instance.playerInfoList[0].playerCharBase.SetCharRevival();
        }

        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.PopupRaidRebirth);
    }

    Stack<SceneManager.eSCENE_STATE> SetSceneStack(SceneManager.eGAMEMODE gameMode)
    {
        Stack<SceneManager.eSCENE_STATE> scenestack = new Stack<SceneManager.eSCENE_STATE>();

        scenestack.Push(SceneManager.eSCENE_STATE.MyLobby);
        scenestack.Push(SceneManager.eSCENE_STATE.WorldMap);

        return scenestack;
    }

    void DoTimer()
    {
        // Example: ticks at 0 to 10 seconds show 10 down to 0. At 11 seconds the count is -1, so
        // the timer stops and the revive is rejected.
        if(m_lTime >= 0)
        {
            m_lbCountDown.text = m_lTime.ToString();
            m_lTime--;
        }
        else
        {
            // The repeating invoke is cancelled first so DoTimer cannot call RejectReBirth a
            // second time.
            CancelInvoke();
            RejectReBirth();
        }
    }
}
