/*
 * Callbacks fired from cinematic scenes that hand control back to game managers. They end scenes,
 * show the boss UI, set cutscene speed, restore the in-game UI and play boss effects. Awake caches
 * the CameraManager on the main camera, which BossUIShow needs.
 */
using UnityEngine;

public class CinemaSceneEvent : MonoBehaviour {
	
	CameraManager m_cameraManager;

	void Awake() {

		m_cameraManager = Camera.main.GetComponent<CameraManager>();
	}

	/// <summary>
	/// The int argument is ignored.
	/// </summary>
	public void TempEndSceneEvent(int num)
	{
		InGameManager.instance.SetEndSceneEvent();
	}
	
	
	public void EndBossDieSceneEvent()
	{
		EventTriggerManager.instance.BossDieSceneStop();

	}
	
	public void EndSkillSceneEvent()
	{
	}
	
	
	public void BossUIShow(int num)
	{
		m_cameraManager.ChangeCameraMode(CameraManager.CAMERA_VIEW.eNONE);
		
		UI_Boss bossUi = (UI_Boss)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Boss);
		
		// Requires NpcManager to already hold a boss, whose name ID initialises the new boss UI.
		bossUi.Init(NpcManager.instance.NpcBoss.m_CharAi.GetNpcProp().Npc_NameID);
	}

	public void Event_SetCutsceneTimaValue(float TimdValue)
	{
		CinemaSceneManager.instance.m_Cutscene_SpeedTime = TimdValue;
	}

	public void Event_StartSceneEnd(int num)
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.GameStart);
		
		SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameButtons).gameObject.SetActive(true);
		SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameMenu).gameObject.SetActive(true);
		SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGamePause).gameObject.SetActive(true);
		SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameCharacterInfo).gameObject.SetActive(true);
		
		InGameManager.instance.UiIngameSummonSetActive(true);
		
		SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.DPad).gameObject.SetActive(true);
		SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CameraViewChange).gameObject.SetActive(true);
		SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Combo).gameObject.SetActive(true);
		
		// Auto play resumes only for the first player entry, only when its AutoAI is in state 0,
		// and only if auto mode is enabled for the current game mode, indexed by that mode's byte
		// value.
		if( PlayerManager.instance.playerInfoList[0].playerObj != null )
		{
			AI aiComp = PlayerManager.instance.playerInfoList[0].playerObj.GetComponent<AI>();
			if( ((AutoAI)aiComp).GetAutoPlayState() == 0 )
			{
				if( PlayerManager.instance.m_bCheckAutoInMpde[ (byte)SceneManager.instance.GetCurGameMode() ] )
				{
					((AutoAI)aiComp).SetAutoPlayState(AutoAI.eAutoProcessState.eReady);
				}
			}
		}
	}
	
	public void Event_PlayEffect(string param)
	{
		
	}

	#region 엔딩 보스 이펙트

	public void Event_PlayBossEffect(int effidx)
	{
		CharacterBase npc = NpcManager.instance.NpcBoss;
		// Entries with unEffectID 0 are skipped. Otherwise the effect plays on the bone named by
		// the entry's strTargetPosition.
		if(null != npc && npc.m_BossCinemaEffs != null && npc.m_BossCinemaEffs.Count>0 && npc.m_BossCinemaEffs[effidx].unEffectID!=0)
		{
			npc.m_EffectSkillManager.FXEffectPlay(npc,npc.m_BossCinemaEffs[effidx], npc.GetCharEffectBone(npc.m_BossCinemaEffs[effidx].strTargetPosition));
		}
	}

	public void Event_HideEffect()
	{
		// Only writes a log line; no effect is hidden.
		Debug.Log("Event_PlayEffect() this = " + this);

	}
	#endregion
	
	public void Event_VictorySceneEnd()
	{
	}

	public void Event_VictoryPvPSceneEnd()
	{
	}

}
