/*
 * Toggles the player's automatic skill use from one button, and can show an advertisement cooldown
 * on it. Awake finds the child objects by fixed names and hides the ads icon, the countdown label
 * and the using-effect. Each click flips m_bUseAutoSkill, and SetAutoSkillState passes the new
 * value to the effect, the on/off labels and PlayerManager. While the remaining time is positive,
 * OnUpdateCoolTimeAds locks the button and shows that time; once it reaches zero, the handler
 * detaches itself from SOLVITIX.AdsMgr.OnUpdateCoolTime.
 */
using UnityEngine;

public class UI_AutoSkillButton : MonoBehaviour
{
	/// <summary>
	/// IsInvoking and CancelInvoke match by name, so this string must equal the UpdateCoolTime
	/// method name exactly.
	/// </summary>
	private const string UPDATE_COOLTIME_METHOD = "UpdateCoolTime";

	UIButton	m_Button;
	GameObject	m_goActivate;
	GameObject	m_goDeactivate;
	GameObject	m_goAdsIcon;
	UILabel		m_lbRemainTime;
	GameObject m_goUsingEffect;

	bool		m_bCoolTimeProcess;

	bool m_bUseAutoSkill;

	private float m_fStartTime;

	void Awake()
	{
		Transform rt = transform;
		m_Button = rt.GetComponent<UIButton>();
		EventDelegate.Set(m_Button.onClick, ClickButton);
		m_goActivate = rt.FindChild("Lb_activate").gameObject;
		m_goDeactivate = rt.FindChild("Lb_deactivate").gameObject;
		m_goAdsIcon = rt.FindChild("Sp_icon_ads").gameObject;
		m_lbRemainTime = rt.FindChild("Lb_cooltime").GetComponent<UILabel>();
		m_goUsingEffect = this.transform.FindChild("eff_sub_btn_frame").gameObject;
		m_goUsingEffect.SetActive(false);
		m_goAdsIcon.SetActive(false);
		m_lbRemainTime.gameObject.SetActive(false);
	}
	
	void OnApplicationPause(bool _pause)
	{
		if (_pause) {
			// Records whether UpdateCoolTime was scheduled through Invoke at the moment of
			// pausing, before the cancel below clears it.
			m_bCoolTimeProcess = IsInvoking(UPDATE_COOLTIME_METHOD);
			CancelInvoke(UPDATE_COOLTIME_METHOD);
		} else {
			UpdateCoolTime();
		}
	}

	void OnEnable()
	{
		UpdateCoolTime();
	}

	void OnDisable()
	{
		SOLVITIX.AdsMgr.OnUpdateCoolTime -= OnUpdateCoolTimeAds;
	}

	// 자동 전투 버튼이 활성화 되어 있다 다시 아무 매세지도 받지 못하면 상태가 변경 되지 않는다 그래서 임시로 세팅
	void SetButtonEnable(bool _b)
	{
		// Checks only the button's own active flag, because activeSelf ignores the state of its
		// parents.
		if (m_Button != null && m_Button.gameObject.activeSelf)
		{
			m_Button.isEnabled = _b;
		}
	}

	void ClickButton()
	{
		if (m_bUseAutoSkill == false)
		{
			SetAutoSkillState(true);
		}
		else
		{
			SetAutoSkillState(false);
		}
	}

	public void SetAutoSkillState(bool bActive)
	{
		m_bUseAutoSkill = bActive;

		m_goUsingEffect.SetActive(bActive);

		SetActivate(bActive);
		SetUseAutoSkill(bActive);
	}

	void UpdateCoolTime()
	{
	}

	void OnUpdateCoolTimeAds(float _remain, float _cool)
	{
		if (_remain > 0)
		{
			SetButtonEnable(false);
			m_goAdsIcon.SetActive(true);
			SetActivate(false);
			// The casts truncate toward zero, so 9.8 seconds remaining arrives in ShowCoolTime as
			// 9.
			ShowCoolTime((long)_remain, (long)_cool);
		}
		else
		{
			m_goAdsIcon.SetActive(false);
			SOLVITIX.AdsMgr.OnUpdateCoolTime -= OnUpdateCoolTimeAds;
			UpdateCoolTime();
		}
	}

	/// <summary>
	/// 클릭하면 이 버튼에서 활성화 되고 비활성화 된다.
	/// </summary>
	public void SetActivate(bool _b)
	{
		m_goActivate.SetActive(_b);
		m_goDeactivate.SetActive(!_b);
	}

	void ShowCoolTime(long _remain, long _cool)
	{
		m_lbRemainTime.gameObject.SetActive(true);
		m_lbRemainTime.text = UI_Menu.SecToStrTimeClock(_remain);
		// The font shrinks as the clock text grows: under 60 seconds uses 32, under 3600 uses 26,
		// and an hour or more uses 20, so 75 seconds gets 26.
		if (_remain < 60)
		{
			m_lbRemainTime.fontSize = 32;
		}
		else if (_remain < 3600)
		{
			m_lbRemainTime.fontSize = 26;
		}
		else
		{
			m_lbRemainTime.fontSize = 20;
		}
		// The colour is reset to white on every call, so an earlier red does not stay once the
		// remaining time is 10 or more.
		m_lbRemainTime.color = Color.white;
		if (_remain < 10)
		{
			m_lbRemainTime.color = Color.red;
		}
	}

	void SetUseAutoSkill(bool _b)
	{
		PlayerManager.instance.m_bAutoPlay_SKill = _b;
		PlayerManager.instance.SetCheckAuto(_b);
	}

    // 자동전투 표시 유무
	public void SetShow(bool _b)
	{
		gameObject.SetActive(_b);
	}

	public void Refresh()
	{
		UpdateCoolTime();
	}
}
