/*
 * Runs the end-of-match screen for a PvP game. Init receives both names and PvP stats, copies the
 * local player's new stats (m_PlayerInfo[0]) from the winner or loser record, updates missions,
 * and shows the win or lose banner and music. It then loads a victory cutscene chosen by the
 * winner's class, attaches it to the winner's character and plays it while hiding the in-game HUD,
 * and finally saves PvP data locally. Both buttons lead to SetNextStep, which stops the result
 * music, clears party member names, removes every player but the local one and switches the main
 * flow to contents.
 */
using UnityEngine;
using CinemaDirector;
using System;
using blame_messages;
using ObteVex;

public class UI_PvpEnd : BaseUIComponent 
{
    /// <summary>
    /// Resolved from the winner's name in Init; the cutscene is parented to this player's object.
    /// </summary>
    private PlayerInfo m_winnerPlayerInfo;
    private GameObject m_goResult;
    private GameObject m_spOutComeWin;
    private GameObject m_spOutComeLose;
    private UILabel m_lbWinnerName;
    private UIButton m_btExit;
    private UIButton m_btContinue;

    //연출관련
    private GameObject m_VictoryObj;
    private Cutscene m_Victory;
    private ActorTrackGroup m_VicSceneActor;
    /// <summary>
    /// Set in Init; SetNextStep uses it to choose which result track to stop.
    /// </summary>
    private bool m_bMyCharWin;
    
    public void Awake()
    {
        m_goResult = this.transform.Find("Result").gameObject;
        m_spOutComeWin = m_goResult.transform.Find("Outcome/UI_Win").gameObject;
        m_spOutComeLose = m_goResult.transform.Find("Outcome/UI_Lose").gameObject;
        // Both outcome banners start hidden; Init turns on exactly one.
        m_spOutComeWin.SetActive(false);
        m_spOutComeLose.SetActive(false);
        m_lbWinnerName = m_goResult.transform.Find("Lb_WinnerName").GetComponent<UILabel>();

        m_btExit = m_goResult.transform.Find("UI_Button/Bt_Exit").GetComponent<UIButton>();
        EventDelegate.Set(m_btExit.onClick, ClickGotoDungeon);

        var LbExit = m_btExit.transform.FindChild("Lb_Exit").GetComponent<UILabel>() as UILabel;
        LbExit.text = CDataManager.m_LocalText["pvp_result_exit"];

        m_btContinue = m_goResult.transform.Find("UI_Button/Bt_Continue").GetComponent<UIButton>();
        EventDelegate.Set(m_btContinue.onClick, ClickGotoLobby);

        var LbContinue = m_btContinue.transform.FindChild("Lb_Continue").GetComponent<UILabel>() as UILabel;
        LbContinue.text = CDataManager.m_LocalText["pvp_result_golobby"];
    }

	public void SetPvpResult(L4v4PvpResultRepl result)
	{
	}

    /// <summary>
    /// Linear search by exact, case-sensitive name; returns the first match or null. Init later
    /// dereferences the result, so the winner's name must be in playerInfoList.
    /// </summary>
    private PlayerInfo GetPlayerInfo(string name)
    {
        for (int i = 0; i < PlayerManager.instance.playerInfoList.Count; i++)
        {
            if (PlayerManager.instance.playerInfoList[i].strName.Equals(name))
            {
                return PlayerManager.instance.playerInfoList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 승리한 "캐릭터이름" , 패배한 "캐릭터이름" , 승리 포인트 , 패배 포인트
    /// </summary>
    /// <param name="strWinnerName"></param>
    /// <param name="strLoserName"></param>
    /// <param name="winnerInfo"></param>
    /// <param name="loserInfo"></param>
    public void Init(string strWinnerName, string strLoserName, PlayerPvpInfo winnerInfo, PlayerPvpInfo loserInfo )
    {
        // The game status is set to end before any result handling.
        InGameManager.instance.m_eStatus = InGameManager.eSTATUS.eEND;
        m_winnerPlayerInfo = GetPlayerInfo(strWinnerName);

        m_lbWinnerName.text = strWinnerName;
        
        // The outcome is decided by comparing the local player's name with the winner's name.
        if (PlayerManager.instance.m_PlayerInfo[0].strName.Equals(strWinnerName))
        {
            
            PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.streakWinCount = winnerInfo.streakWinCount;
            PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.stackedPoint = winnerInfo.stackedPoint;
            PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.winCount = winnerInfo.winCount;
            PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.loseCount = winnerInfo.loseCount;
            PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.myRank = winnerInfo.myRank;
            
            // Counts one PvP win, then checks the streak mission against the streak count just
            // copied.
            MissionManager.instance.CheckMission(eMISSION_KIND.eWIN_PVP);
            MissionManager.instance.CheckMission_RechedType(eMISSION_KIND.eWINSTREAK_PVP, (uint)PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.streakWinCount);

            m_spOutComeWin.SetActive(true);
            m_spOutComeLose.SetActive(false);
            m_bMyCharWin = true;
            SoundManager.instance.PlayMusic("Result_win");
        }
        else
        {
            // On a loss the local streak is reset to zero rather than read from loserInfo; the
            // other four fields come from loserInfo.
            PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.streakWinCount = 0;
            PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.stackedPoint = loserInfo.stackedPoint;
            PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.winCount = loserInfo.winCount;
            PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.loseCount = loserInfo.loseCount;
            PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo.myRank = loserInfo.myRank;

            m_spOutComeLose.SetActive(true);
            m_spOutComeWin.SetActive(false);
            m_bMyCharWin = false;
            // A loss plays a one-shot sound as well as the music; a win plays only the music.
            AudioController.Play("Result_lose");
            SoundManager.instance.PlayMusic("Result_lose");
        }

        // The cutscene prefab follows the winner's class: warrior loads Victory_PVP, wizard loads
        // Victory_M_PVP.
        switch (m_winnerPlayerInfo.jobType)
        {
            case eCharacter.eWarrior: // 모험가 거한
                m_VictoryObj = GameObject.Instantiate(Resources.Load("Cinema/Victory_PVP")) as GameObject;
                break;
            case eCharacter.eWizard:  // 마법사.
                m_VictoryObj = GameObject.Instantiate(Resources.Load("Cinema/Victory_M_PVP")) as GameObject;
                break;
        }

        m_Victory = m_VictoryObj.GetComponent<Cutscene>();
        // Track group 1's actor gets a CinemaSceneEvent if it lacks one; track group 2 is the
        // actor group that SetWinDisplay retargets to the winner.
        if (m_Victory.TrackGroups[1].GetComponent<ActorTrackGroup>().Actor.GetComponent<CinemaSceneEvent>() == null)
            m_Victory.TrackGroups[1].GetComponent<ActorTrackGroup>().Actor.gameObject.AddComponent<CinemaSceneEvent>();

        m_VicSceneActor = m_Victory.TrackGroups[2].GetComponent<ActorTrackGroup>();
        // Kept inactive until SetWinDisplay has parented and placed it.
        m_VictoryObj.SetActive(false);

        // Must follow the cutscene lookup above, since SetWinDisplay uses m_VictoryObj, m_Victory
        // and m_VicSceneActor.
        SetWinDisplay();

        /// PVP 정보가 바뀌었으니 저장해주세요.
        LocalDBManager.instance.SavePlayerPvpData();
    }

    /// <summary>
    /// 승리 연출 끝이 다 나타난 이후에 호출이 된다.
    /// </summary>
    private void SetNextStep()
    {
        if (m_bMyCharWin)
        {
            SoundManager.instance.Stop("Result_win", 0.4f);
        }
        else
        {
            SoundManager.instance.Stop("Result_lose", 0.4f);
        }

        // Clears the name on every party member slot that has member info.
        for (int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; i++)
        {
            if(RaidManager.instance.m_PartyMemberList[i].rMemInfo != null)
            {
                RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName = null;
            }
        }

        // Iterates backwards so RemoveAt does not shift entries not yet visited; index 0, the
        // local player, is kept. With 3 entries it removes index 2, then 1.
        for (int i = PlayerManager.instance.m_PlayerInfo.Count - 1; i >= 1; i--)
        {
            if (PlayerManager.instance.m_PlayerInfo[i].playerObj != null)
                PlayerManager.instance.m_PlayerInfo[i].playerObj.SetActive(false);
            PlayerManager.instance.m_PlayerInfo.RemoveAt(i);
        }

        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
        // The selected raid mode is reset after the flow change.
        RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.NONE;
    }

    /// <summary>
    /// 승리시 연출 보여줌.
    /// </summary>
    private void SetWinDisplay()
    {
        CameraManager mainCamera = Camera.main.GetComponent<CameraManager>();

        for (int i = 0; i < PlayerManager.instance.m_PlayerInfo.Count; i++)
        {
            // Name tags are switched off so they do not show over the cutscene.
            if (PlayerManager.instance.m_PlayerInfo[i].playerObj.GetComponent<UI_PlayerName>() != null)
                PlayerManager.instance.m_PlayerInfo[i].playerObj.GetComponent<UI_PlayerName>().enabled = false;
        }

        // Camera mode is set to eNONE before the cutscene plays.
        mainCamera.ChangeCameraMode(CameraManager.CAMERA_VIEW.eNONE);
        // The cutscene actor becomes the winner, and the object is parented at zero local offset
        // and rotation so it plays around that character.
        m_VicSceneActor.Actor = m_winnerPlayerInfo.playerObj.transform;
        m_VictoryObj.transform.parent = m_winnerPlayerInfo.playerObj.transform;
        m_VictoryObj.transform.localPosition = new Vector3(0, 0, 0);
        m_VictoryObj.transform.localEulerAngles = new Vector3(0, 0, 0);
        m_VictoryObj.SetActive(true);
        m_Victory.Play();

        // The HUD is hidden once the cutscene has started, and then the last-attack effect is
        // triggered.
        HideUI();
        InGameManager.instance.SetLastAttackEffect();
    }

    /// <summary>
    /// 연출 화면이 시작할때 UI 지워줌
    /// </summary>
    private void HideUI()
    {
        (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.DPad) as UI_DPad).gameObject.SetActive(false);
        (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameButtons) as UI_InGameButtons).gameObject.SetActive(false);
        (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGamePvPCharacterInfo) as UI_InGamePvPCharacterInfo).gameObject.SetActive(false);
        (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGamePause) as UI_InGamePause).gameObject.SetActive(false);
        (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Combo) as UI_Combo).gameObject.SetActive(false);

        //NamePcakge
        for (int i = 0; i < PlayerManager.instance.playerInfoList.Count; i++)
        {
            // Disables the name tag on every entry of playerInfoList.
            PlayerManager.instance.playerInfoList[i].playerObj.GetComponent<UI_PlayerName>().enabled = false;
        }
    }

    private void SetResult(int nObtainScore)
    {
        m_goResult.gameObject.SetActive(true);
        SoundManager.instance.Stop("Riad_Music", 0.4f);

        // Compares the winner with the first entry of playerInfoList by reference to choose the
        // win or lose banner and music.
        if (this.m_winnerPlayerInfo == PlayerManager.instance.playerInfoList[0])
        {
            m_spOutComeWin.SetActive(true);
            m_bMyCharWin = true;
            SoundManager.instance.PlayMusic("Result_win");
        }
        else
        {
            m_spOutComeLose.SetActive(true);
            m_bMyCharWin = false;
            AudioController.Play("Result_lose");
            SoundManager.instance.PlayMusic("Result_lose");
        }
    }

    private void SetObtainScore(int nObtainScore)
    {
        int nCurrentScore = 0;
        if (m_winnerPlayerInfo == PlayerManager.instance.playerInfoList[0])
        {
            nCurrentScore = nObtainScore;
        }
        else
        {
            nCurrentScore = 0;
        }
    }

	/// <summary>
    /// 던전으로 가기 버튼 클릭
    /// </summary>
    private void ClickGotoDungeon()
    {
        // Both buttons run the same SetNextStep path.
        SetNextStep();
    }

    /// <summary>
    /// 로비로 가기 버튼 클릭
    /// </summary>
    private void ClickGotoLobby()
    {
        SetNextStep();
    }
}
