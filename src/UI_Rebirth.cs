/*
 * Drives the rebirth popup. Awake fills the localized labels, wires the close button and both
 * rebirth buttons to ClickRebirth, and caches the reward slots and layout objects, then
 * InitRebirthPopupObject binds the stone-rebirth panel. InitReward fills the gold, coin and potion
 * reward slots from InGameManager and then calls SetRebitrhPopupObject, which picks one of three
 * layouts from the player's current floor, rebirth floor and stone count. SetActiveRebirth shows
 * or hides the popup and copies that state into InGameManager.m_bRibirthPopup. Every player lookup
 * reads playerInfoList[0].
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Rebirth : BaseUIComponent
{
	private UILabel m_Reward_0;

	private UILabel m_Reward_1;

	/// <summary>
	/// One entry per potion reward slot; this array and the two below are filled together in Awake
	/// and share indexes 0 to 2.
	/// </summary>
	private GameObject[] m_RewardPotionObj;

	private UISprite[] m_spRewardPotionIcons;

	private UILabel[] m_lbRewardPotionInfos;

	/// <summary>
	/// Holds the last value passed to SetActiveRebirth, which GetActiveRebirth returns.
	/// </summary>
	private bool m_bActive;

	public UIButton btRebirth;

	private GameObject m_kRewardInfoObject;

	private GameObject m_kRebirthButtonObject;

	/// <summary>
	/// Condition label inside the RebirthDisable group, shown only when the player lacks enough
	/// stones.
	/// </summary>
	private GameObject m_kRebirthConditionObject;

	private GameObject m_kRebirthDisableObject;

	/// <summary>
	/// Stone-rebirth panel; shown in both stone layouts and hidden when the floor alone allows
	/// rebirth.
	/// </summary>
	private GameObject m_kRebirthTriableObject;

	private UILabel m_kUseCountLabel;

	/// <summary>
	/// Scale tween on the stone button, enabled only when the player holds enough stones.
	/// </summary>
	private TweenScale m_kButtonTweenScale;

	private void Awake()
	{
		// The size 3 sets how many potion reward slots exist; the loop below finds
		// UI_RewardPotion0 to UI_RewardPotion2 to match.
		this.m_RewardPotionObj = new GameObject[3];
		this.m_spRewardPotionIcons = new UISprite[3];
		this.m_lbRewardPotionInfos = new UILabel[3];
		UILabel component = base.transform.FindChild("UI_Title/Lb_Title").GetComponent<UILabel>();
		component.text = CDataManager.m_LocalText["rebirth_title"];
		UILabel component2 = base.transform.FindChild("UI_Info/Lb_RewardInfo").GetComponent<UILabel>();
		component2.text = CDataManager.m_LocalText["rebirth_info_1"];
		// The reward-info label is kept so the layout methods can hide it when rebirth is not
		// open.
		this.m_kRewardInfoObject = component2.gameObject;
		component2 = base.transform.FindChild("UI_Info/Lb_RibirthInfo").GetComponent<UILabel>();
		component2.text = CDataManager.m_LocalText["rebirth_info_2"];
		component2 = base.transform.FindChild("UI_Info/Lb_RewardText").GetComponent<UILabel>();
		component2.text = CDataManager.m_LocalText["reward_en"];
		component2 = base.transform.FindChild("UI_Info/Lb_RibirthInfo_1").GetComponent<UILabel>();
		component2.text = CDataManager.m_LocalText["rebirth_info_3"];
		this.btRebirth = base.transform.FindChild("Bt_Rebirth").GetComponent<UIButton>();
		component2 = base.transform.FindChild("Bt_Rebirth/Lb_Name").GetComponent<UILabel>();
		component2.text = CDataManager.m_LocalText["rebirth_button"];
		// This button and the stone button bound in InitRebirthPopupObject both lead to the same
		// ClickRebirth.
		EventDelegate.Set(this.btRebirth.onClick, delegate
		{
			this.ClickRebirth();
		});
		UIButton component3 = base.transform.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(component3.onClick, delegate
		{
			this.ClickClose();
		});
		this.m_Reward_0 = base.transform.FindChild("UI_Reward/UI_Reward0/Lb_Reward").GetComponent<UILabel>();
		this.m_Reward_1 = base.transform.FindChild("UI_Reward/UI_Reward1/Lb_Reward").GetComponent<UILabel>();
		for (int i = 0; i < this.m_spRewardPotionIcons.Length; i++)
		{
			this.m_RewardPotionObj[i] = base.transform.FindChild("UI_Reward/UI_RewardPotion" + i).gameObject;
			this.m_spRewardPotionIcons[i] = base.transform.FindChild("UI_Reward/UI_RewardPotion" + i + "/Sp_Icon").GetComponent<UISprite>();
			this.m_lbRewardPotionInfos[i] = base.transform.FindChild("UI_Reward/UI_RewardPotion" + i + "/Lb_Reward").GetComponent<UILabel>();
		}
		// Must run last, because it reads btRebirth, which is assigned above.
		this.InitRebirthPopupObject();
	}

	private void InitRebirthPopupObject()
	{
		PlayerManager instance = PlayerManager.instance;
		PlayerInfo playerInfo = instance.playerInfoList[0];
		Transform transform = null;
		Transform transform2 = null;
		UIButton uibutton = null;
		UILabel uilabel = null;
		string format = string.Empty;
		this.m_kRebirthButtonObject = this.btRebirth.gameObject;
		transform = base.transform.FindChild("UI_Info/RebirthDisable");
		this.m_kRebirthDisableObject = transform.gameObject;
		transform2 = transform.FindChild("Lb_RebirthCondition");
		this.m_kRebirthConditionObject = transform2.gameObject;
		uilabel = transform2.GetComponent<UILabel>();
		// The condition text is formatted once here with m_lRebirthFloor; the layout methods do
		// not reformat it.
		format = CDataManager.m_LocalText["rebirthPopupCondition"];
		uilabel.text = string.Format(format, playerInfo.m_lRebirthFloor);
		transform2 = base.transform.FindChild("UI_Info/RebirthTriable");
		this.m_kRebirthTriableObject = transform2.gameObject;
		transform = transform2.FindChild("Bt_RebirthStone");
		uibutton = transform.GetComponent<UIButton>();
		this.m_kButtonTweenScale = transform.GetComponent<TweenScale>();
		EventDelegate.Set(uibutton.onClick, delegate
		{
			this.ClickRebirth();
		});
		transform2 = transform.FindChild("Lb_Name");
		uilabel = transform2.GetComponent<UILabel>();
		uilabel.text = CDataManager.m_LocalText["rebirthStoneButton"];
		transform2 = transform.FindChild("Lb_RebirthStoneUseCount_Right");
		this.m_kUseCountLabel = transform2.GetComponent<UILabel>();
		// Gives the stone-cost label its text before any layout is chosen.
		this.RefreshRebirthStoneCount();
	}

	public void InitReward()
	{
		// Gold and coin amounts are cast to float and shortened by NumToUnitStr before going into
		// the localized templates.
		this.m_Reward_0.text = string.Format(CDataManager.m_LocalText["rebirth_reward_0"], UI_Menu.NumToUnitStr((float)InGameManager.instance.m_RebirthGoldRewardInifo));
		this.m_Reward_1.text = string.Format(CDataManager.m_LocalText["rebirth_reward_1"], UI_Menu.NumToUnitStr((float)InGameManager.instance.m_RebirthCoinReward));
		int num = 0;
		// Each dictionary entry fills the next slot in enumeration order; with three slots, a
		// fourth entry would index past the arrays.
		Dictionary<int, PotionData>.Enumerator enumerator = InGameManager.instance.m_RebirthPotionReward.GetEnumerator();
		while (enumerator.MoveNext())
		{
			PotionData value = enumerator.Current.Value;
			this.m_spRewardPotionIcons[num].atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
			this.m_spRewardPotionIcons[num].spriteName = value.PotionIcon;
			// Shows the potion name id followed by X and the count, so a count of 5 ends in X5.
			this.m_lbRewardPotionInfos[num].text = string.Format(value.PotionNameId + "X{0}", value.PotionCount);
			num++;
		}
		// Slots 0 to num-1 are shown and the rest hidden: with two potions only slot 2 is hidden,
		// and with none all three are.
		for (int i = 0; i < num; i++)
		{
			this.m_RewardPotionObj[i].SetActive(true);
		}
		for (int j = num; j < this.m_RewardPotionObj.Length; j++)
		{
			this.m_RewardPotionObj[j].SetActive(false);
		}
		// The layout is chosen after the rewards are filled, so calling InitReward is what
		// refreshes it.
		this.SetRebitrhPopupObject();
	}

	public void SetActiveRebirth(bool bActive)
	{
		this.m_bActive = bActive;
		base.gameObject.SetActive(this.m_bActive);
		InGameManager.instance.m_bRibirthPopup = bActive;
		if (bActive)
		{
			TweenScale tweener = UI_Menu.GetTweener<TweenScale>(base.transform);
			UI_Menu.PlayTweenScale(tweener, null);
			// Tutorial hook: it runs only when the tutorial is incomplete, the player is on floor
			// 16, MaxRebirthTimes is zero and the step-in-step value is 1.
			if (!TutorialManager.instance.m_CompleteTutoria)
			{
				if (PlayerManager.instance.playerInfoList[0].m_CurFloor == 16)
				{
					if (PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0u)
					{
						if (TutorialManager.instance.m_FoorStepInStep == 1)
						{
							TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
						}
					}
				}
			}
		}
	}

	public bool GetActiveRebirth()
	{
		return this.m_bActive;
	}

	private void ClickRebirth()
	{
		// Second tutorial hook with the same shape, but for floor 31 and step 2; it runs before
		// the rebirth itself.
		if (PlayerManager.instance.playerInfoList[0].m_CurFloor == 31)
		{
			if (PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0u)
			{
				if (TutorialManager.instance.m_FoorStepInStep == 2)
				{
					TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
				}
			}
		}
		// Runs for both buttons whatever the layout; this method itself checks neither the floor
		// nor the stone count.
		InGameManager.instance.SetRebirth();
		InGameManager.instance.SetAutoSave(true);
	}

	public void ClickClose()
	{
		InGameManager.instance.m_bRibirthPopup = false;
		this.SetActiveRebirth(false);
	}

	public void SetRebitrhPopupObject()
	{
		PlayerManager instance = PlayerManager.instance;
		PlayerInfo playerInfo = instance.playerInfoList[0];
		// Rebirth by floor needs the current floor to be strictly above m_lRebirthFloor; an equal
		// floor falls through to the stone check.
		bool flag = playerInfo.m_CurFloor > playerInfo.m_lRebirthFloor;
		// The stone cost is compared with RebirthStone. For example, floor 40 with rebirth floor
		// 60 and one stone held costs 1, so the triable layout shows; with no stones, the disabled
		// one shows.
		double num = (double)this.NeedRebirthStoneCount();
		if (flag)
		{
			this.SetActiveRebirtEnable();
		}
		else if (playerInfo.RebirthStone >= num)
		{
			this.SetActiveRebirtDisable(true);
		}
		else
		{
			this.SetActiveRebirtDisable(false);
		}
	}

	/// <summary>
	/// Layout used when the floor allows rebirth: only the main button and the reward info stay
	/// visible.
	/// </summary>
	private void SetActiveRebirtEnable()
	{
		this.m_kRebirthButtonObject.SetActive(true);
		this.m_kRewardInfoObject.SetActive(true);
		this.m_kRebirthConditionObject.SetActive(false);
		this.m_kRebirthTriableObject.SetActive(false);
		this.m_kRebirthDisableObject.SetActive(false);
	}

	/// <summary>
	/// With bTriable the stone panel is usable, so the reward info shows and the button tween runs;
	/// without it the condition label and disable group show instead. The stone panel is shown in
	/// both cases.
	/// </summary>
	private void SetActiveRebirtDisable(bool bTriable = false)
	{
		this.m_kRebirthButtonObject.SetActive(false);
		this.m_kRewardInfoObject.SetActive(bTriable);
		this.m_kRebirthConditionObject.SetActive(!bTriable);
		this.m_kRebirthTriableObject.SetActive(true);
		this.m_kButtonTweenScale.enabled = bTriable;
		this.m_kRebirthDisableObject.SetActive(!bTriable);
		// Refreshes the stone-cost label because the current floor may have changed since Awake.
		this.RefreshRebirthStoneCount();
	}

	private double NeedRebirthStoneCount()
	{
		PlayerManager instance = PlayerManager.instance;
		PlayerInfo playerInfo = instance.playerInfoList[0];
		// Integer division adds one stone per full hundred floors above floor 1: floors 1 to 100
		// cost 1, floors 101 to 200 cost 2, and floor 250 gives 1 + 249/100 = 3.
		int num = 1 + (playerInfo.m_CurFloor - 1) / 100;
		return (double)num;
	}

	private void RefreshRebirthStoneCount()
	{
		double num = this.NeedRebirthStoneCount();
		this.m_kUseCountLabel.text = string.Format("x{0})", num);
	}
}
