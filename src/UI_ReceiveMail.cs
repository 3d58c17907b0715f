/*
 * Shows a mail reward popup in one of three ways. ShowItemRandomBox and ShowPetRandomBox set the
 * reward icon and message and then play the chest animation, ShowGoods shows a currency icon and
 * message at once, and Show fills a titled goods or potion reward. Awake builds the chest from a
 * prefab under UI_RandomBox and hides the icon box, message and icons. On the chest paths,
 * UI_RewardChest raises m_bFinishOpenBox when its opening animation fires an event, and Update
 * reveals the hidden pieces at that point. Closing removes the component through SceneManager.
 */
using blame_messages;
using UnityEngine;

public class UI_ReceiveMail : BaseUIComponent
{
	private TweenScale m_TweenScale;

	private UILabel m_lbTitle;

	private UISprite m_spGoodsIcon;

	private UISprite m_spPotionIcon;

	private UILabel m_lbRewardInfo;

	private WalletInfo m_RewardWallet;

	private UISprite m_SpIconBox;

	private UI_RewardChest m_RewardChest;

	private UISprite m_SpRBoxIcon;

	private UISprite m_SpGoodsIcon;

	private GameObject m_RewardBoxObj;

	private Transform uiRewardBox;

	private void Awake()
	{
		Transform transform = base.transform.FindChild("Panel");
		this.m_TweenScale = UI_Menu.GetTweener<TweenScale>(transform);
		UIButton component = transform.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(component.onClick, new EventDelegate.Callback(this.ClickClose));
		Transform transform2 = transform.FindChild("RewardPopup");
		this.m_SpIconBox = transform2.FindChild("Sp_IconBox").GetComponent<UISprite>();
		this.m_lbRewardInfo = transform2.FindChild("Lb_RewardTxt").GetComponent<UILabel>();
		this.uiRewardBox = transform2.FindChild("UI_RandomBox");
		// The prefab is loaded from Resources and then replaced by the instance AddChild creates
		// under UI_RandomBox, so from here on the field holds the scene object.
		this.m_RewardBoxObj = (GameObject)Resources.Load("Reward_Spine/reward_chestPrefab", typeof(GameObject));
		this.m_RewardBoxObj = NGUITools.AddChild(this.uiRewardBox.gameObject, this.m_RewardBoxObj);
		// A fixed offset and a scale of 70 on every axis size the chest inside the NGUI widget.
		this.m_RewardBoxObj.transform.localPosition = new Vector3(0f, -32f, 0f);
		this.m_RewardBoxObj.transform.localScale = new Vector3(70f, 70f, 70f);
		// SetSpine must run before any SetAnimation call, because it caches the animation state
		// and hooks the Spine events.
		this.m_RewardChest = this.m_RewardBoxObj.AddComponent<UI_RewardChest>();
		if (this.m_RewardChest != null)
		{
			this.m_RewardChest.SetSpine();
		}
		this.m_SpRBoxIcon = this.m_SpIconBox.gameObject.transform.FindChild("Sp_RBoxIcon").GetComponent<UISprite>();
		this.m_SpGoodsIcon = this.m_SpIconBox.gameObject.transform.FindChild("Sp_GoodsIcon").GetComponent<UISprite>();
		// Everything starts hidden; the Show methods or Update reveal it.
		this.m_SpIconBox.gameObject.SetActive(false);
		this.m_RewardBoxObj.SetActive(false);
		this.m_lbRewardInfo.gameObject.SetActive(false);
		this.m_SpRBoxIcon.gameObject.SetActive(false);
		this.m_SpGoodsIcon.gameObject.SetActive(false);
	}

	/// <summary>
	/// Polls the chest flag each frame; clearing the flag after the reveal makes this run once per
	/// opening.
	/// </summary>
	private void Update()
	{
		if (this.m_RewardChest.m_bFinishOpenBox)
		{
			this.m_SpIconBox.gameObject.SetActive(true);
			this.m_lbRewardInfo.gameObject.SetActive(true);
			this.m_SpRBoxIcon.gameObject.SetActive(true);
			this.m_RewardChest.m_bFinishOpenBox = false;
		}
	}

	private string GetRewardIconName(RewardType type, uint _reward_idx)
	{
		switch (type)
		{
		case RewardType.Gold:
			return UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eGOLD, _reward_idx);
		case RewardType.Cash:
			return UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eCASH, _reward_idx);
		case RewardType.FriendPoint:
			return UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eFRIENDSPOINT, _reward_idx);
		case RewardType.Coin:
			return UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eAP, _reward_idx);
		}
		return string.Empty;
	}

	private void ClickClose()
	{
		this.Hide();
	}

	public void ShowItemRandomBox(ItemData item, string rewardMsg)
	{
		// The sprite atlas and name come from the item, and the message takes the item grade's
		// color.
		this.m_SpRBoxIcon.atlas = ResourceManager.instance.GetAtlas(item.AtlasName);
		this.m_SpRBoxIcon.spriteName = item.SpriteName;
		Color colorOfGrade = ItemManager.instance.GetColorOfGrade(item.Grade);
		this.m_lbRewardInfo.text = rewardMsg;
		this.m_lbRewardInfo.color = colorOfGrade;
		// The box is reset to the local origin and shown; starting box_pop_up begins the sequence
		// that ends with Update revealing the icon and message.
		this.uiRewardBox.gameObject.SetActive(true);
		this.uiRewardBox.localPosition = new Vector3(0f, 0f, 0f);
		this.m_RewardBoxObj.SetActive(true);
		this.m_RewardChest.SetAnimation("box_pop_up");
	}

	public void ShowPetRandomBox(int petIndex, string rewardMsg)
	{
		// Pet path: the icon comes from the summon list at petIndex. Unlike the item path, the
		// label color is left unchanged.
		this.m_SpRBoxIcon.atlas = ResourceManager.instance.GetAtlas("UI_IGSummonIcon_A");
		this.m_SpRBoxIcon.spriteName = NpcManager.instance.m_PlayerSummonList[petIndex].m_PlayerSummonIconName;
		this.m_lbRewardInfo.text = rewardMsg;
		this.uiRewardBox.gameObject.SetActive(true);
		this.uiRewardBox.localPosition = new Vector3(0f, 0f, 0f);
		this.m_RewardBoxObj.SetActive(true);
		this.m_RewardChest.SetAnimation("box_pop_up");
	}

	/// <summary>
	/// Goods appear at once with no chest animation, so the icon box and message are made visible
	/// here instead of in Update.
	/// </summary>
	public void ShowGoods(RewardType rewardType, string rewardMsg)
	{
		this.m_SpGoodsIcon.gameObject.SetActive(true);
		this.m_SpGoodsIcon.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
		this.m_SpIconBox.gameObject.SetActive(true);
		// Reward types outside these four cases keep whatever sprite name was set last.
		switch (rewardType)
		{
		case RewardType.Gold:
			this.m_SpGoodsIcon.spriteName = "icon_gold";
			break;
		case RewardType.Cash:
			this.m_SpGoodsIcon.spriteName = "icon_cash";
			break;
		case RewardType.Coin:
			this.m_SpGoodsIcon.spriteName = "icon_coin";
			break;
		case RewardType.RebirthStone:
			this.m_SpGoodsIcon.spriteName = "rebirthStone";
			break;
		}
		this.m_lbRewardInfo.gameObject.SetActive(true);
		this.m_lbRewardInfo.text = rewardMsg;
	}

	public void Show(string _title, eMISSION_REWARD_TYPE _reward_type, uint _reward_idx, long _reward_value)
	{
		// Returns early while the popup is active, so a second call cannot overwrite a reward
		// already on screen.
		if (base.gameObject.activeSelf)
		{
			return;
		}
		base.gameObject.SetActive(true);
		this.m_spGoodsIcon.transform.parent.gameObject.SetActive(false);
		this.m_spGoodsIcon.gameObject.SetActive(false);
		this.m_spPotionIcon.gameObject.SetActive(false);
		// Goods types use the goods icon and potions use the potion icon; any other type leaves
		// both hidden under an inactive parent.
		switch (_reward_type)
		{
		case eMISSION_REWARD_TYPE.eGOLD:
		case eMISSION_REWARD_TYPE.eCASH:
		case eMISSION_REWARD_TYPE.eFRIENDSPOINT:
		case eMISSION_REWARD_TYPE.eAP:
			this.m_spGoodsIcon.transform.parent.gameObject.SetActive(true);
			this.m_spGoodsIcon.gameObject.SetActive(true);
			this.m_spGoodsIcon.spriteName = UI_Menu.GetRewardSpriteName(_reward_type, _reward_idx);
			break;
		case eMISSION_REWARD_TYPE.ePOTION:
			this.m_spGoodsIcon.transform.parent.gameObject.SetActive(true);
			this.m_spPotionIcon.gameObject.SetActive(true);
			this.m_spPotionIcon.spriteName = UI_Menu.GetRewardSpriteName(_reward_type, _reward_idx);
			break;
		}
		this.m_lbTitle.text = _title;
		this.m_lbRewardInfo.text = string.Format(CDataManager.m_LocalText["get_reward"], UI_Menu.GetGoodsName(_reward_type, _reward_idx), UI_Menu.NumToUnitStr((float)_reward_value));
		// The scale starts at zero, and the tween's callback sets it to one when the tween
		// finishes.
		this.m_TweenScale.transform.localScale = Vector3.zero;
		UI_Menu.PlayTweenScale(this.m_TweenScale, delegate
		{
			this.m_TweenScale.transform.localScale = Vector3.one;
		});
	}

	public void Hide()
	{
		// Closing removes the component through SceneManager instead of just deactivating it.
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ReceiveMail);
	}
}
