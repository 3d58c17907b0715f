/*
 * Shows a countdown of 3, 2, 1, 0 at one-second steps, then removes itself, starts the PvP
 * character info timing and switches the local player's auto AI to ready if it was idle.
 */
using UnityEngine;

public class UI_PvpReadyCountDown : BaseUIComponent
{
	private UILabel m_lbCountDown;
	private long m_lTime = 3;
	
	// Use this for initialization
	void Awake()
	{
	}

	
	void Start()
	{
		m_lbCountDown = transform.Find( "Lb_CountDown" ).GetComponent<UILabel>();
		
		// The first tick fires at once, so 3 appears immediately and 0 appears at three seconds;
		// the fifth tick ends the countdown.
		InvokeRepeating("DoTimer", 0f, 1f);
	}

	public void GetStartTime(long lServerStartedTime)
	{
	}

	
	private void DoTimer()
	{
		if( 0 <= m_lTime ) {
			m_lbCountDown.text = m_lTime.ToString();
			--m_lTime;
		} else {
			CancelInvoke();	
			SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.PvpReadyCountDown );

			UI_InGamePvPCharacterInfo uiCharacters = ( UI_InGamePvPCharacterInfo )SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.InGamePvPCharacterInfo );
			uiCharacters.GetStartTime();
			if (PlayerManager.instance.playerInfoList[ 0 ].playerObj != null) {
				AutoAI myAI = (AutoAI)PlayerManager.instance.playerInfoList[ 0 ].playerObj.GetComponent<AI>();
				if (AutoAI.eAutoProcessState.eNone == myAI.GetAutoPlayState()) {
					myAI.SetAutoPlayState(AutoAI.eAutoProcessState.eReady);
				}
			}
			InGameManager.instance.m_bFinishFloor = false;
		}
	}
}
