/*
 * Result screen for the end of a free-fight match. Awake wires the exit button, hides the in-game
 * HUD parts, swaps the music and starts a 10 second timer that exits on its own. Init writes the
 * total score together with the match's gain. Exit clears the party member names, rebuilds the
 * scene stack and switches the main flow back to the contents flow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_FreeFightEnd : BaseUIComponent {
	private float 			m_fWaitingTime = 10f;

	/// <summary>
	/// 최초 실행시
	/// </summary>
	void Awake(){
		UIButton exitButton = transform.Find ("Result/ExitButton/Bt_Exit").GetComponent<UIButton> ();
		EventDelegate.Set (exitButton.onClick, Exit);

		// Infomation
		UI_InGameFreeFightInfo freeFightInfo = SceneManager.instance.GetUIComponent (SceneManager.eCOMPONENT.InGameFreeFightInfo) as UI_InGameFreeFightInfo;
		freeFightInfo.gameObject.SetActive (false);

		SceneManager.instance.GetUIComponent (SceneManager.eCOMPONENT.DPad).gameObject.SetActive(false);
		SceneManager.instance.GetUIComponent (SceneManager.eCOMPONENT.InGameButtons).gameObject.SetActive(false);
		SceneManager.instance.GetUIComponent (SceneManager.eCOMPONENT.InGamePause).gameObject.SetActive(false);
		SceneManager.instance.GetUIComponent (SceneManager.eCOMPONENT.CameraViewChange).gameObject.SetActive(false);
		SoundManager.instance.Stop ("Riad_Music", 0.4f);
        SoundManager.instance.PlayMusic("Result_win");
		// The coroutine is started by its name, so only StopCoroutine with the same name string
		// can stop it.
		StartCoroutine ("WaitingTime");
	}

	/// <summary>
	/// 전투 종료 후 초기화 
	/// </summary>
	public void Init(long nScore)
	{
		UILabel lbScore = transform.Find("Result/TotalScore/Lb_Value").GetComponent<UILabel>();
		// Shows the accumulated score followed by the match's gain in green NGUI colour markup,
		// for example "1200 (+150)".
		lbScore.text = string.Format ("{0} [6eeb32](+{1})[-]", ArenaManager.instance.FreeFightAccumulateScore, nScore);
	}

	/// <summary>
	/// 코루틴 대기 시간 
	/// </summary>
	IEnumerator WaitingTime()
	{
		yield return new WaitForSeconds (m_fWaitingTime);
		
		Exit();
	}            

	/// <summary>
	/// 나가기 
	/// </summary>
	void Exit(){
        
		SoundManager.instance.Stop ("Result_win",0.4f);

		for (int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; i++)
		{
			if (RaidManager.instance.m_PartyMemberList[i].rMemInfo != null)
			{
				RaidManager.instance.m_PartyMemberList[i].rMemInfo.strName = null;
			}
		}

		// Pushed from bottom to top, so FreeFightManagement ends on top with WorldMap and MyLobby
		// beneath it for going back.
		Stack<SceneManager.eSCENE_STATE> sceneHistory = new Stack<SceneManager.eSCENE_STATE>();
		sceneHistory.Push (SceneManager.eSCENE_STATE.MyLobby);
		sceneHistory.Push (SceneManager.eSCENE_STATE.WorldMap);
		sceneHistory.Push (SceneManager.eSCENE_STATE.FreeFightManagement);

		SceneManager.instance.ResetSceneStack(sceneHistory);
			
		Camera.main.GetComponent<CameraManager> ().RollBackCameraDistMode ();
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}
}
