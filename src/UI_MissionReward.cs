/*
 * Shows a reward popup: Awake caches the panel's tween, labels, sprite and OK button by child path
 * and hides the object. Show fills them and reopens the panel with a scale tween, and Hide only
 * deactivates it.
 */
using UnityEngine;

/// <summary>
/// The popup telling which reward a mission or achievement gave. It starts hidden; Show fills it
/// and opens it, the OK button closes it.
/// </summary>
public class UI_MissionReward : BaseUIComponent
{
	TweenScale	m_TweenScale;
	UILabel		m_lbTitle;
	UISprite	m_spReward;
	UILabel		m_lbRewardName;
	UILabel		m_lbRewardCount;

	/// <summary>
	/// The child paths must match the prefab. If a child is missing, FindChild returns null and the
	/// GetComponent call after it throws.
	/// </summary>
	void Awake()
	{
		Transform tfPanel = transform.FindChild("Panel");
		m_TweenScale = UI_Menu.GetTweener<TweenScale>(tfPanel);

		m_lbTitle = tfPanel.FindChild("Lb_Title").GetComponent<UILabel>();
		m_spReward = tfPanel.FindChild("UI_Reward/Sp_RewardItem").GetComponent<UISprite>();
		m_lbRewardName = tfPanel.FindChild("UI_Reward/Lb_RewardName").GetComponent<UILabel>();
		m_lbRewardCount = tfPanel.FindChild("UI_Reward/Lb_RewardCount").GetComponent<UILabel>();

		UIButton btOk = tfPanel.FindChild("Bt_Ok").GetComponent<UIButton>();
		btOk.transform.FindChild("Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["ok"];
		EventDelegate.Set(btOk.onClick, Hide);

		gameObject.SetActive(false);
	}

	public void Show(string p_strTitle, eMISSION_REWARD_TYPE p_eRewardType, uint p_nRewardIndex, uint p_nRewardValue)
	{
		m_lbTitle.text = p_strTitle;
		m_spReward.spriteName = UI_Menu.GetRewardSpriteName(p_eRewardType, p_nRewardIndex);
		m_lbRewardName.text = UI_Menu.GetGoodsName(p_eRewardType, p_nRewardIndex);
		m_lbRewardCount.text = UI_Menu.NumToUnitStr2(p_nRewardValue);

		gameObject.SetActive(true);

		// The scale starts at zero so that the tween grows the panel from nothing. When the tween
		// completes, the callback sets the scale to exactly one.
		m_TweenScale.transform.localScale = Vector3.zero;
		UI_Menu.PlayTweenScale(m_TweenScale, delegate()
		{
			m_TweenScale.transform.localScale = Vector3.one;
		});
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
