/*
 * Runs the pause button and the gold readout on the play HUD. A click pauses all audio and shows a
 * two-button popup whose text depends on the game mode; in the single-player modes it also pauses
 * the game. Cancel resumes audio and game. OK ends the session in a mode-specific way: by showing
 * a fail or result screen, by sending an exit or result to the server, or by rebuilding the scene
 * stack and returning to the contents flow.
 */
using UnityEngine;
using System.Collections;

public class UI_InGamePause : BaseUIComponent
{
	UIButton 					m_BtPause;
	
	/// <summary>
	/// Running gold total. "n0" formats it with the culture's group separators and no decimals, so
	/// 12345 shows as 12,345 in an English culture. AddGold wraps around past uint.MaxValue, since
	/// C# arithmetic is unchecked by default.
	/// </summary>
	private uint				m_unTotalGold = 0;
	private UILabel				m_lbGold;

	private MapData				m_MapData;

    UIToggle[]                  toggle;

    void Awake()
	{
		// Read in Awake, so MapManager and SpawnDataManager must be ready before this component
		// wakes.
		m_MapData		= MapManager.instance.GetMapDataByStageIndex( SpawnDataManager.instance.EventTriggerIndex );

		m_BtPause 		= transform.FindChild("Bt_Pause").GetComponent<UIButton>();
		EventDelegate.Add(m_BtPause.onClick, ClickPause);

		m_lbGold		= transform.Find ("Sp_Money/Label").GetComponent<UILabel>();
		m_lbGold.text	= m_unTotalGold.ToString("n0");
	}

    public void AddGold( uint unGold )
	{
		m_unTotalGold += unGold;
		m_lbGold.text = m_unTotalGold.ToString("n0");
	}

	public void SetGold( uint unGold)
	{
		m_unTotalGold = unGold;
		m_lbGold.text = m_unTotalGold.ToString("n0");
	}

	public void DisPlayTimerAndStar( int curTime )
	{
	}

	// 멈춤
	void ClickPause()
	{
        // Audio is paused at once in every mode; in this class only the cancel callback unpauses
        // it.
        AudioController.PauseAll(0f);

        if (SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_RAID)
		{
			// Labels and callbacks are passed in matching order: cancel with ClickResumeConfirm,
			// ok with ClickPauseConfirm.
			PopupManager.instance.ShowPopupTwoButton ("정말로 나가시겠습니까?"+"\n"+"(본 레이드의 승리 보상을 획득할 수 없습니다,)", 
				CDataManager.m_LocalText["cancel"], 
				CDataManager.m_LocalText["ok"], 
				() => {
					ClickResumeConfirm();
				}, 
				() =>
				{
					ClickPauseConfirm();
				},
				string.Empty
			);
		}
		else
		{
			string strDialog = string.Empty;
			if( SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_FREEFIGHT )
			{
				strDialog = "게임을 중지하고 나가시겠습니까?" +"\n"+"(본 난투장의 보상을 획득할 수 없습니다.)";
			}
			else
			{
				strDialog = "게임을 중지하고 나가시겠습니까?";
			}

			PopupManager.instance.ShowPopupTwoButton (strDialog, 
			                                         CDataManager.m_LocalText["cancel"], 
			                                         CDataManager.m_LocalText["ok"], 
			                                         () => {
														ClickResumeConfirm();
													}, 
			                                         () =>
			                                         {
				ClickPauseConfirm();
			},
			                                         string.Empty
			);
		}


		// Only these modes pause the game. In raid, PvP and free-fight, play continues behind the
		// popup.
		if ( SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_CHAPTER ||
		    SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eGOLD_DUNGEON ||
		    SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON ||
		    SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON ||
		    SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eNPC_TEST_TOOL ||
		    SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_SCENARIO)
		{
			InGameManager.instance.PauseGame();
		}
	}

	void ClickPauseConfirm()
	{
        // The status is set to eEND first, so in-game logic treats play as over before any result
        // screen appears; the triggers stop as at a fail, so no clear held back for the boss's
        // death scene comes after the give-up.
        InGameManager.instance.m_eStatus = InGameManager.eSTATUS.eEND;
        EventTriggerManager.instance.InvokeStop();
		
        // Party member names are cleared in all three networked modes. Only PvP and free-fight
        // send SendExitRaid; raid shows its end screen below instead.
        if (SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_RAID ||
            SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_PVP ||
            SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_FREEFIGHT ) 
		{
			for( int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; i++ )
			{
				if ( RaidManager.instance.m_PartyMemberList[i].rMemInfo != null )
				{
					RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName = null;
				}
			}

		}

        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP ||
            SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_FREEFIGHT)
        {
            NetworkManager.instance.networkSender.SendExitRaid();
        }
        
			if( SceneManager.instance.GetCurGameMode () == SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON )
			{
			    UI_DayOfTheWeekFail     pOfTheWeekFail = (UI_DayOfTheWeekFail)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.DayOfTheWeekFail);
                // Elapsed play time in whole seconds, truncated, so 83.9 becomes 83.
                int                     iClearTime = (int)InGameManager.instance.m_fGameDurationTime;

			    pOfTheWeekFail.Init(iClearTime);

                CharacterBase charBase = PlayerManager.instance.m_PlayerInfo[0].playerCharBase;

                NpcManager.instance.AllClearNPCHPbar();
			}
			else if ( SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON)
			{
				// The fail screen's time runs on scaled time: the pause is lifted first.
				InGameManager.instance.ResumeGame();
				TrialDungeonManager.instance.ShowMissionFailResult();
			}
			else if ( SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eGOLD_DUNGEON )
			{
				// 실패도 골드던전 결과로: 모은 골드를 서버에 (결과창은 답에서), 클리어 골드 없이
				GoldDungeonManager.instance.nClearRewardGold = 0;
				NetworkManager.instance.networkSender.SendClearGoldDungeon(true, GoldDungeonManager.instance.nKillMonsterCount, GoldDungeonManager.instance.m_nTotalGold);
			}
			else if ( SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_PVP &&
                SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_FREEFIGHT )
            {
				// RaidEnd
				if ( SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID )
				{
					UI_RaidEnd pRaidEnd		= (UI_RaidEnd)SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.RaidEnd );
					pRaidEnd.Init( false );
				}
				else
				{
					InGameManager.instance.CleanUpFloor();
				
					// The stack is built from the current mode, so this must run before the mode
					// is set to eMODE_NONE. Otherwise the default, lobby-only stack would be used.
					SceneManager.instance.ResetSceneStack( SetSceneStack( SceneManager.instance.GetCurGameMode() ) );
				
					EffectResourcesManager.instance.m_EffectResObj.Clear();
					
					SceneManager.instance.SetCurGameMode( SceneManager.eGAMEMODE.eMODE_NONE );
					
					// Camera.main must carry a CameraManager, or this line throws.
					CameraManager camManager = Camera.main.GetComponent<CameraManager>();
					camManager.RollBackCameraDistMode ();
                    SpawnDataManager.instance.InitSpawnData();
					LoadingManager.instance.ChanageMainFlow( eMAIN_FLOW.eCONTENTS );					
				}
			}
        // Runs for every mode, after the mode-specific branch.
        NpcManager.instance.SetNpcActionStop();
	}

	/// <summary>
	/// Builds a new stack of scenes to return to, with the last push on top. For chapter mode,
	/// StageSelect sits above MyLobby; for PvP, PvpManagement sits above WorldMap above MyLobby.
	/// Unlisted modes get MyLobby alone.
	/// </summary>
	private System.Collections.Generic.Stack< SceneManager.eSCENE_STATE > SetSceneStack( SceneManager.eGAMEMODE gameMode )
	{
        System.Collections.Generic.Stack<SceneManager.eSCENE_STATE> sceneStack = new System.Collections.Generic.Stack<SceneManager.eSCENE_STATE>();

		switch ( gameMode )
		{
		case SceneManager.eGAMEMODE.eMODE_CHAPTER :
			sceneStack.Push( SceneManager.eSCENE_STATE.MyLobby );
			sceneStack.Push( SceneManager.eSCENE_STATE.StageSelect );
			break;
		case SceneManager.eGAMEMODE.eMODE_PVP:
			sceneStack.Push( SceneManager.eSCENE_STATE.MyLobby );
			sceneStack.Push( SceneManager.eSCENE_STATE.WorldMap );
            sceneStack.Push(SceneManager.eSCENE_STATE.PvpManagement);
            break;
		case SceneManager.eGAMEMODE.eMODE_RAID:
			sceneStack.Push ( SceneManager.eSCENE_STATE.MyLobby );
			sceneStack.Push ( SceneManager.eSCENE_STATE.WorldMap );
			break;
		case SceneManager.eGAMEMODE.eGOLD_DUNGEON:
		case SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON:
		case SceneManager.eGAMEMODE.eNPC_TEST_TOOL:
        case SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON:
			sceneStack.Push( SceneManager.eSCENE_STATE.MyLobby );
			sceneStack.Push( SceneManager.eSCENE_STATE.WorldMap );
			break;
		default:
			sceneStack.Push( SceneManager.eSCENE_STATE.MyLobby );
			break;
		}

		return sceneStack;
	}

	/// <summary>
	/// Undoes both pauses from ClickPause. ResumeGame is called even in modes where ClickPause did
	/// not pause the game.
	/// </summary>
	void ClickResumeConfirm()
	{
        AudioController.UnpauseAll(0f);
        InGameManager.instance.ResumeGame();
	}
}
