/*
 * Shows both players' panels in a PvP match, plus a countdown. Init puts the local player in slot
 * 0 and fills each panel's name, job icon and level. GetStartTime then starts a once-per-second
 * timer that counts down from 89 seconds on the countdown label.
 */
using UnityEngine;

public class UI_InGamePvPCharacterInfo : BaseUIComponent
{
	UILabel m_lbCountDown;
	
	private double m_dTime;

	private PlayerInfo		m_PlayerInfo0;

	private UISprite		m_spJobIcon0;
	private UISlider		m_sliderHP0;
	private float			m_fMaxHP0;
	private UILabel			m_lbLevel0;
	private float			m_fCurHP0 = -1;

	private PlayerInfo		m_PlayerInfo1;

	private UISprite		m_spJobIcon1;
	private UISlider		m_sliderHP1;
	private float			m_fMaxHP1;
	private UILabel			m_lbLevel1;
	private float			m_fCurHP1 = -1;

	private float			m_fTime;

	public void Init()
	{
		// 나의 플레이어 정보
		if ( PlayerManager.instance.m_PlayerInfo[0].strName.Equals( RaidManager.instance.m_PartyMemberList[0].rMemInfo.strName ) )
		{
			m_PlayerInfo0 = PlayerManager.instance.m_PlayerInfo[0];
			m_PlayerInfo1 = PlayerManager.instance.m_PlayerInfo[1];
		}
		else
		{
			m_PlayerInfo0 = PlayerManager.instance.m_PlayerInfo[1];
			m_PlayerInfo1 = PlayerManager.instance.m_PlayerInfo[0];
		}

		UILabel lb;

		lb = transform.Find( "PlayerInfo/Player0/Lb_UserName" ).GetComponent<UILabel>();
		// Only slot 0's label carries the level prefix, as in "Lv.12 " followed by the name.
		lb.text		= "Lv." + m_PlayerInfo0.level.ToString() + " " + m_PlayerInfo0.strName;

		m_sliderHP0	= transform.Find ("PlayerInfo/Player0/Sl_HP").GetComponent<UISlider>();
		m_fMaxHP0	= (float) m_PlayerInfo0.playerCharBase.damageCalculationData.fMAX_HIT_POINT;

		m_spJobIcon0	= transform.Find( "PlayerInfo/Player0/Sp_Icon/Sp_Job" ).GetComponent<UISprite>();
		// The job enum's name is used as the sprite name, so the atlas needs a sprite for each
		// job.
		m_spJobIcon0.spriteName	= m_PlayerInfo0.jobType.ToString();
		
		m_lbLevel0	= transform.Find( "PlayerInfo/Player0/Sp_Level/Label" ).GetComponent<UILabel>();
		m_lbLevel0.text = m_PlayerInfo0.level.ToString();

		lb = transform.Find( "PlayerInfo/Player1/Lb_UserName" ).GetComponent<UILabel>();
		lb.text	= m_PlayerInfo1.strName;
		
		m_sliderHP1	= transform.Find ("PlayerInfo/Player1/Sl_HP").GetComponent<UISlider>();
		m_fMaxHP1	= (float) m_PlayerInfo1.playerCharBase.damageCalculationData.fMAX_HIT_POINT;
		
		m_spJobIcon1	= transform.Find( "PlayerInfo/Player1/Sp_Icon/Sp_Job" ).GetComponent<UISprite>();
		m_spJobIcon1.spriteName	= m_PlayerInfo1.jobType.ToString();
		
		m_lbLevel1	= transform.Find( "PlayerInfo/Player1/Sp_Level/Label" ).GetComponent<UILabel>();
		m_lbLevel1.text	= m_PlayerInfo1.level.ToString();

		// DoTimer writes this label, so Init must run before GetStartTime.
		m_lbCountDown		= transform.Find( "CountDown/Lb_CountDown" ).GetComponent<UILabel>();
	}

	private void Update()
	{
		SetHP();
	}

	private float GetCurrentHP( PlayerInfo playerInfo, float fCurrentHP )
	{
		float hp = 0f;
		
		return hp;
	}

	private void SetHP()
	{
	}

	private void SetRemainingTime()
	{
		// 정확한 시간을 제공하기 위해 타이머 작동이 시작된 시간을 가져옵니다.
		m_fTime		= Time.time;
		// 첫번째 실행은 직접하고 이후 1초마다 DoTimer 실행
		InvokeRepeating( "DoTimer", 0f, 1f );
	}

	private void DoTimer()
	{
		// Timespan으로 TimeSpan 형식으로 초를 변환합니다. (보통: hh:mm:ss)
		
		System.TimeSpan time = System.TimeSpan.FromSeconds(m_dTime);
		
		// The fields are two-digit: 89 seconds shows as "01 : 29". Time.time is scaled, so the
		// count follows game time. Once m_dTime drops below zero, the next call cancels every
		// Invoke on this component, and the label keeps its last text, such as "00 : 00" when the
		// last value shown was 0.4.
		if ( m_dTime >= 0 )
		{
			m_lbCountDown.text	= time.Minutes/10 + "" + time.Minutes%10 + " : " + time.Seconds/10 + "" + time.Seconds%10;
			
			// 정확한 시간 간격을 받습니다.
			float fGapTime		= Time.time - m_fTime;
			// 타이머에서 남은 시간을 뺍니다.
			m_dTime		   	   -= fGapTime;
			// 서브 시작 시간을 다시 초기화합니다.
			m_fTime		        = Time.time;
		}
		else
		{
			// 시간"0"을 둡니다. 타이머를 중지합니다.
			CancelInvoke();
		}
	}

	public void GetStartTime()
	{
		// (double)60 * 1.5f - 1 evaluates to 89 seconds.
		m_dTime = (double) 60 * 1.5f - 1;
		
		// InvokeRepeating 메소드는 지정된 시간 (x) 지연 후 반복하면 주어진 메소드를 호출합니다.
		// InvokeRepeating으로 고정 된 간격 (y)으로 실행됩니다.
		SetRemainingTime();
	}
}
