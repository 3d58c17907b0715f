/*
 * Drives the free-fight HUD: on Awake it binds one hidden panel per party slot, and AddUserInfo
 * and DeleteUserInfo keep m_userInfoList in step with those slots by index. Each frame SetUserHP
 * copies every listed player's current HP into its slot's slider. The local player is kept at
 * index 0, so SetKillScore credits kills only to that entry. A countdown started by
 * SetRemainingTime ticks once a second and empties the list when it runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_InGameFreeFightInfo : BaseUIComponent {
	private struct UserInfoUI
	{
		/// <summary>
		/// Slot i is bound to the child "UserInfo/User" + i and its name label and HP slider.
		/// </summary>
		public GameObject m_goUserInfoUI;
		public UILabel m_lbName;
		public UISlider m_slHP;
	}
	private class UserInfo
	{
		/// <summary>
		/// Live reference whose damageCalculationData is re-read every frame for the HP slider.
		/// </summary>
		public PlayerInfo m_playerInfo;
		public string m_strName;
		/// <summary>
		/// Last HP pushed to the slider. -1 forces a redraw on the next Update.
		/// </summary>
		public float m_fCurHP;
		public float m_fMaxHP;
	}

	//Count변수
	private UILabel m_lbScore;
	private int m_nScoreValue;
	private UILabel m_lbRemainingTime;

	/// <summary>
	/// Sized from the party list when the component is constructed, so the slot count is fixed
	/// before Awake runs.
	/// </summary>
	private UserInfoUI[] m_userInfoUI = new UserInfoUI[RaidManager.instance.m_PartyMemberList.Length];
	private List<UserInfo> m_userInfoList = new List<UserInfo>();

	//진행시간 (초)
	private long m_lTime = 150;

	// Use this for initialization
	void Awake () 
	{
		SetUserInfoUI();
		SetPlayerInfo();
	}

	// Update is called once per frame
	void Update () 
	{
		SetUserHP();
	}

	void SetUserInfoUI()
	{
		for(int i = 0; i < RaidManager.instance.m_PartyMemberList.Length; i++)
		{
			//초기화
			m_userInfoUI[i].m_goUserInfoUI = transform.Find("UserInfo/User" + i).gameObject;
			m_userInfoUI[i].m_goUserInfoUI.SetActive(false);

			//이름표시 Label
			m_userInfoUI[i].m_lbName = transform.Find("UserInfo/User" + i + "/Lb_Name").GetComponent<UILabel>();
			m_userInfoUI[i].m_lbName.text = "-";
			m_userInfoUI[i].m_slHP = (transform.Find("UserInfo/User" + i + "/Sl_HP").GetComponent<UISlider>());
			m_userInfoUI[i].m_slHP.value = 1f;
		}
	}

	void SetPlayerInfo()
	{
		//직업 Sprite
		UISprite sprJob = (transform.Find("UserInfo/User0/Sp_Icon/Sp_Job").GetComponent<UISprite>());
		// Only slot 0 gets a job icon, level and score label, all taken from playerInfoList[0].
		sprJob.spriteName = PlayerManager.instance.playerInfoList[0].jobType.ToString();
		//플레이어 Level
		UILabel lbLevel = transform.Find("UserInfo/User0/Sp_Level/Label").GetComponent<UILabel>();
		lbLevel.text = PlayerManager.instance.playerInfoList[0].level.ToString();
		m_lbScore = transform.Find("UserInfo/User0/Lb_ScoreValue").GetComponent<UILabel>();
		m_lbScore.text = "0점";
	}

	//등락한 저장된 User의 정보를 셋팅함. 
	void InitUserInfo()
	{
		//처음 정보를 세팅한다.
		for(int i = 0; i < PlayerManager.instance.playerInfoList.Count; i++)
		{
			if(PlayerManager.instance.playerInfoList[i].strName != null)
			{
				//UserInfo 세팅
				UserInfo userInfo = new UserInfo();
				userInfo.m_playerInfo = PlayerManager.instance.playerInfoList[i];	//player Info셋팅
				userInfo.m_strName = userInfo.m_playerInfo.strName;
				userInfo.m_fCurHP = -1f;
				userInfo.m_fMaxHP = (float)userInfo.m_playerInfo.playerCharBase.damageCalculationData.fMAX_HIT_POINT;

				m_userInfoList.Add(userInfo);
			}	
		}
	}

	void SetUserHP()
	{
		for(int i = 0; i < m_userInfoList.Count; i++)
		{
			//캐릭터의 피를 받아온다.
			float tempfHP = (float)m_userInfoList[i].m_playerInfo.playerCharBase.damageCalculationData.fCURRENT_HIT_POINT;
			// Redraws only when HP changed, and skips a zero max HP so the division cannot be by
			// zero. Example: 30 current over 120 max gives a slider value of 0.25.
			if(!tempfHP.Equals(m_userInfoList[i].m_fCurHP) && !m_userInfoList[i].m_fMaxHP.Equals(0f))
			{
				//Slider바
				m_userInfoList[i].m_fCurHP = tempfHP;
				m_userInfoUI[i].m_slHP.value = tempfHP / m_userInfoList[i].m_fMaxHP;	//최대 값
			}
		}
	}

	void PutMyUserInfoOnFirst(int nIndex)
	{
		//처음으로 보낸다.
		UserInfo tempInfo = new UserInfo();
		// Swaps entries 0 and nIndex, so the entry that was first moves to the joiner's old
		// position.
		tempInfo = m_userInfoList[0];
		m_userInfoList[0] = m_userInfoList[nIndex];
		m_userInfoList[nIndex] = tempInfo;
	}

	void SetUserInfo()
	{
		for(int i = 0; i < m_userInfoUI.Length; i ++)
		{
			if(i < m_userInfoList.Count)
			{
				// Slots may have been reordered, so each cached HP is reset to make Update redraw
				// every slider against its new slot.
				m_userInfoList[i].m_fCurHP = -1f;
				if(m_userInfoList[i].m_strName != null)
				{
					if(!m_userInfoUI[i].m_goUserInfoUI.activeInHierarchy)
						m_userInfoUI[i].m_goUserInfoUI.SetActive(true);

					// The label is written only when the name differs from what it already shows.
					if(!m_userInfoList[i].m_strName.Equals(m_userInfoUI[i].m_lbName.text))
						m_userInfoUI[i].m_lbName.text = m_userInfoList[i].m_strName;
				}
			}
			else
			{
				//끈다.
				if(m_userInfoUI[i].m_goUserInfoUI.activeInHierarchy)
					m_userInfoUI[i].m_goUserInfoUI.SetActive(false);
			}
		}
	}

	// Started once every player has loaded (BroadcastCompleteMultiLoadRepl), as the server's fight time.
	public void SetRemainingTime()
	{
		m_lbRemainingTime = transform.Find("CountDown/Lb_CountDown").GetComponent<UILabel>();
		// The first tick runs immediately and then repeats every second.
		InvokeRepeating("DoTimer", 0.0f, 1f);
	}
	//진행 타이머, 1초 단위로 실행
	void DoTimer()
	{
		// At the start value of 150 the label reads "02 : 30": 2 minutes as digits 0 and 2, and 30
		// seconds as digits 3 and 0.
		System.TimeSpan t = System.TimeSpan.FromSeconds(m_lTime);
		if(m_lTime >= 0 )
		{
			//시간 초기화 "00 : 00";
			m_lbRemainingTime.text = (t.Minutes / 10).ToString() + string.Empty + (t.Minutes % 10).ToString()
									+ " : " + (t.Seconds / 10).ToString() + string.Empty + (t.Seconds % 10).ToString();
			// The label shows 150 down to 0, then the next tick sees -1 and stops the timer.
			m_lTime -- ;
		}
		else
		{
			// Cancels every Invoke on this component, not only DoTimer.
			CancelInvoke();

			EndFreeFight();
		}
	}

	//시간이 끝났을 경우 유저 정보를 비운다.
	void EndFreeFight()
	{
		m_userInfoList.Clear();
	}

	public void AddUserInfo(PlayerInfo playerInfo)
	{
		UserInfo userInfo = new UserInfo();
		//user Info 
		userInfo.m_playerInfo = playerInfo;
		userInfo.m_strName = userInfo.m_playerInfo.strName;
		userInfo.m_fCurHP = -1f;
		userInfo.m_fMaxHP = (float)playerInfo.playerCharBase.damageCalculationData.fMAX_HIT_POINT;

		m_userInfoList.Add(userInfo);
		// 추가한 유저가 내 자신이면,
		if(userInfo.m_strName.Equals(PlayerManager.instance.playerInfoList[0].strName)
			&& m_userInfoList.Count > 1)
		{
			//합류하는 id와 나를 교체시킨다.
			PutMyUserInfoOnFirst(m_userInfoList.Count - 1);
		}
		SetUserInfo();

	}

	public void DeleteUserInfo(string strDeletedUserName)
	{
		int index = 0 ;
		// Stops at the first matching name. If there is no match, index ends at Count and nothing
		// is removed.
		for(; index < m_userInfoList.Count; index++)
		{
			//내의 id와 나간id 가 일치할때
			if(strDeletedUserName.Equals(m_userInfoList[index].m_strName))
			{
				break;
			}
		}
		//해당인덱스 지운다.
		if(index < m_userInfoList.Count)
			m_userInfoList.RemoveAt(index);
		//리스트 재셋팅
		SetUserInfo();
	}

	public void SetKillScore(string strKillerName, string strVictimName)
	{
		//내가 죽일등이 있는 경우
		if(strKillerName.Equals(m_userInfoList[0].m_strName))
		{
			m_nScoreValue ++;
			MissionManager.instance.CheckMission(eMISSION_KIND.eKILL_FREEFIGHT);

			// "n0" adds group separators with no decimals, for example 1234 becomes "1,234".
			m_lbScore.text = m_nScoreValue.ToString("n0") + "점";
		}
	}
}
