using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The screens of the battle field that InGameManager keeps: the controls and the information
/// shown during the fight (the HUD), the menus opened over it, and the calls that show and hide
/// them (a menu hides the HUD, a boss scene hides everything).
/// </summary>
public partial class InGameManager
{
	#region screens
	// HUD
	public UI_DPad m_uiDPad;
	public UI_InGameButtons m_uiIngameButtons;
	public UI_InGameCharacterInfo m_uiIngameCharInfo;
	public UI_InGameMenu m_uiIngameMenu;
	public UI_InGameInfo m_uiInGameInfo;
	public UI_InGameTopInfo m_uiInGameTopInfo;
	public UI_InGameFloor m_uiIngameFloor;
	public UI_InGameSummonInfo m_uiIngameSummonInfo;
	public UI_PotionButtons m_uiPotionButtons;
	public UI_CameraViewChange m_uiCamViewChange;
	public UI_FreeGiftButton m_uiFreeGiftButton;
	public UI_GoldShopButton m_uiGoldShopButton;
	public UI_GPGSButton m_uiGPGSButton;
	public UI_Notice m_uiNotice;
	public UI_Loading m_Loading;

	// 메뉴와 팝업
	public UI_Menu m_uiMenu;
	UI_Shop m_Shop;
	public UI_Inventory m_uiInven;
	public UI_Skill m_uiSkill;
	public UI_Summon m_uiSummon;
	public UI_Rebirth m_uiRebirth;
	public UI_FreeGiftPopup m_uiFreeGiftPopup;
	public UI_FreePotionPopup m_uiFreePotionPopup;
	public UI_PurchasePopup m_uiPurchasePopup;
	public UI_GoldShopPopup m_uiGoldShopPopup;
	public UI_GotoMarket m_uiGotoMarket;

	// 화면 색 보정 (맵 로딩 시 설정)
	public Colorful.HueSaturationValue m_HSV;
	#endregion

	/// <summary>
	/// Makes the battle field's screens. The menus and popups start closed. Raid, PvP and free
	/// fight have the fight controls only.
	/// </summary>
	void CreateInGameUI()
	{
		m_uiIngameButtons = (UI_InGameButtons)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InGameButtons);
		m_uiDPad = (UI_DPad)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.DPad);
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InGamePause);
		// A boss's death closes the summon panel in every mode (EventTriggerManager.BossDieSceneStart).
		m_uiSummon = (UI_Summon)CreateClosed(SceneManager.eCOMPONENT.Summon);

		if (IsSingleMode(SceneManager.instance.GetCurGameMode()) == false)
		{
			if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP)
			{
				SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Combo);
			}
			return;
		}

		m_uiIngameMenu = (UI_InGameMenu)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InGameMenu);
		m_uiInGameInfo = (UI_InGameInfo)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InGameInfo);
		m_uiInGameTopInfo = (UI_InGameTopInfo)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InGameTopInfo);
		m_uiInGameTopInfo.RefleshAll();
		m_uiIngameFloor = (UI_InGameFloor)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InGameFloor);
		m_uiIngameSummonInfo = (UI_InGameSummonInfo)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InGameSummonInfo);
		m_uiPotionButtons = (UI_PotionButtons)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.PotionButtons);
		m_uiFreeGiftButton = (UI_FreeGiftButton)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.FreeGiftButton);
		m_uiGoldShopButton = (UI_GoldShopButton)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.GoldShopButton);
		m_uiGPGSButton = (UI_GPGSButton)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.GPGSButton);
		m_uiNotice = (UI_Notice)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Notice);
		m_uiMenu = (UI_Menu)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Menu);
		// The offline simulation's reward (MainManager.CheckDoingSimulation, run in the lobby) is taken in the fight.
		if (MainManager.instance.m_bSimReward)
			SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.SimulResult);

		m_Shop = (UI_Shop)CreateClosed(SceneManager.eCOMPONENT.Shop);
		m_uiInven = (UI_Inventory)CreateClosed(SceneManager.eCOMPONENT.Inventory);
		m_uiSkill = (UI_Skill)CreateClosed(SceneManager.eCOMPONENT.Skill);
		m_uiRebirth = (UI_Rebirth)CreateClosed(SceneManager.eCOMPONENT.Rebirth);
		m_uiFreeGiftPopup = (UI_FreeGiftPopup)CreateClosed(SceneManager.eCOMPONENT.FreeGiftPopup);
		m_uiFreePotionPopup = (UI_FreePotionPopup)CreateClosed(SceneManager.eCOMPONENT.FreePotionPopup);
		m_uiPurchasePopup = (UI_PurchasePopup)CreateClosed(SceneManager.eCOMPONENT.PurchasePopup);
		m_uiGoldShopPopup = (UI_GoldShopPopup)CreateClosed(SceneManager.eCOMPONENT.GoldShopPopup);
		m_uiGotoMarket = (UI_GotoMarket)CreateClosed(SceneManager.eCOMPONENT.GotoMarket);
	}

	/// <summary>
	/// The shop panel, wherever the game opens it: made closed where it is missing (the lobby's screens
	/// make none, and a change of scene drops it with the other panels).
	/// </summary>
	public UI_Shop m_uiShop
	{
		get
		{
			if (m_Shop == null)
				m_Shop = (UI_Shop)CreateClosed(SceneManager.eCOMPONENT.Shop);
			return m_Shop;
		}
	}

	static BaseUIComponent CreateClosed(SceneManager.eCOMPONENT p_eComponent)
	{
		BaseUIComponent component = SceneManager.instance.SetUIComponent(p_eComponent);
		component.gameObject.SetActive(false);
		return component;
	}

	static void SetActive(Component p_Component, bool p_bActive)
	{
		if (p_Component != null)
		{
			p_Component.gameObject.SetActive(p_bActive);
		}
	}

	/// <summary>
	/// Shows (true) or hides the fight's HUD, which a menu opened over the battle covers.
	/// </summary>
	public void SetHideUI(bool p_bActive)
	{
		SetActive(m_uiDPad, p_bActive);
		SetActive(m_uiIngameButtons, p_bActive);
		SetActive(m_uiIngameCharInfo, p_bActive);
		SetActive(m_uiInGameInfo, p_bActive);
		SetActive(m_uiIngameFloor, p_bActive);
		SetActive(m_uiIngameSummonInfo, p_bActive);
		if (m_uiPotionButtons != null)
		{
			m_uiPotionButtons.SetActive(p_bActive);
		}
	}

	/// <summary>
	/// Hides the HUD and the menu buttons (a scene plays).
	/// </summary>
	public void HideUI()
	{
		SetHideUI(false);
		SetMenuUIActive(false);
		SetActive(m_uiInGameTopInfo, false);
	}

	/// <summary>
	/// Every screen of the fight on or off.
	/// </summary>
	public void SetActiveAllUI(bool p_bActive)
	{
		SetHideUI(p_bActive);
		SetMenuUIActive(p_bActive);
		SetActive(m_uiInGameTopInfo, p_bActive);
		if (m_uiFreeGiftButton != null)
		{
			m_uiFreeGiftButton.SetActive(p_bActive);
		}
		SetActive(m_uiGPGSButton, p_bActive);
		SetActive(m_uiCamViewChange, p_bActive);
		SetActiveAllSummonHpBar(p_bActive);
	}

	public void SetMenuUIActive(bool p_bActive)
	{
		SetActive(m_uiMenu, p_bActive);
		SetActive(m_uiIngameMenu, p_bActive);
	}

	/// <summary>
	/// Shows (true) or hides the summons' panel of the HUD, which the summon menu covers.
	/// </summary>
	public void SetHideSummon(bool p_bActive)
	{
		UiIngameSummonSetActive(p_bActive);
	}

	public void UiIngameSummonSetActive(bool p_bActive)
	{
		if (m_uiIngameSummonInfo != null)
		{
			m_uiIngameSummonInfo.SetActive(p_bActive);
		}
	}

	public void SetActiveAllSummonHpBar(bool p_bActive)
	{
		List<CharacterBase> summons = NpcManager.instance.m_PlayerSummonObjs;
		for (int i = 0; i < summons.Count; ++i)
		{
			if (summons[i] != null && summons[i].m_hpBar != null)
			{
				summons[i].m_hpBar.SetActiveHPBar(p_bActive);
			}
		}
	}

	/// <summary>
	/// A summon was put in a slot in the summon menu: in a fight it joins the hero at once.
	/// </summary>
	public void UiSetEquipSummon(NpcInfo.NpcProp p_Prop)
	{
		if (p_Prop == null)
		{
			return;
		}
		if (m_eStatus == eSTATUS.ePLAY && HasSummonObject(p_Prop) == false)
		{
			NpcInfo.NpcModelList model = NpcManager.instance.GetNpcModel(p_Prop);
			NpcManager.instance.LoadPlayerSummonPrefabObj(model.Model_Data_route + "/" + model.Model_Prefabs_Name, p_Prop, model, p_Prop.Summon_nContentIndex, true, null);
		}
		if (m_uiIngameSummonInfo != null && p_Prop.Summon_EquipIndex >= 0)
		{
			m_uiIngameSummonInfo.SetSummonSlot(p_Prop);
		}
	}

	/// <summary>
	/// A summon was taken out of its slot: it leaves the field.
	/// </summary>
	public void UISetEquipSummonDie(NpcInfo.NpcProp p_Prop)
	{
		List<CharacterBase> summons = NpcManager.instance.m_PlayerSummonObjs;
		for (int i = summons.Count - 1; i >= 0; --i)
		{
			if (summons[i] != null && summons[i].m_CharAi != null && summons[i].m_CharAi.GetNpcProp() == p_Prop)
			{
				NpcManager.instance.SetSummonStop(summons[i]);
				summons[i].gameObject.SetActive(false);
			}
		}
	}
}
