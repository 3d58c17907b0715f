/*
 * Shows the player's character menu as two panels: one with name, level, ten equipped-item slots
 * and a 3D model, and one with a scrolling table of statistics. Show activates the object, enters
 * the DETAIL state and calls Init with a slot-click callback that opens an item popup and switches
 * to ITEM. ClickClose, reached from the close button or Escape, steps back one level: from ITEM it
 * hides the popup, from DETAIL it calls Hide. Hide slides the detail panel out, then the character
 * panel, then deactivates and runs the close callback. Refresh re-runs Init with the stored
 * callback so popup actions show up in slots and stats.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Server;
using Common.Util;
using LitJson;

public class UI_MyCharacterInfo : BaseUIComponent{


	/// <summary>
	/// Signature of the slot-click handler; InitSlot binds it so each slot passes its own equipped
	/// ItemData.
	/// </summary>
	public delegate void ClickEquipedItem(ItemData itemData);
    
	/// <summary>
	/// Declaration order matters: ClickClose compares states with &lt; and &gt;=, so NONE &lt;
	/// DETAIL &lt; ITEM must hold.
	/// </summary>
	private enum eSTATE : byte
    {
        NONE,   
        DETAIL,
        ITEM,
        MAX,
    }
    /// <summary>
    /// NONE while hidden or closing, DETAIL while the menu is open, ITEM while the item popup
    /// opened from a slot is up.
    /// </summary>
    eSTATE m_eSTATE = eSTATE.NONE;

    /// <summary>
    /// Stored by Show and handed to Hide as its finish callback when ClickClose closes the menu
    /// from DETAIL.
    /// </summary>
    System.Action m_onCallbackClose;

    Transform m_tfCharacterPanel;
    TweenPosition m_TweenPositionCharacter;

    Transform m_tfDetailInfoPanel;
    TweenPosition m_TweenPositionDetailInfo;

    GameObject m_goCharacter;  //!< 캐릭터 오브젝트
    /// <summary>
    /// CharacterBase of the model built by InitCharacter; its effect bone is set to the model's own
    /// transform.
    /// </summary>
    public CharacterBase m_InvenCBase;

    /// <summary>
    /// Rows rebuilt from scratch on each SetDetailCharacterInfo; row i is shown by
    /// m_uiMyCharacterInfoContents[i].
    /// </summary>
    List<DetailInfoText> m_DetailInfoTextLists = new List<DetailInfoText>();

    /// <summary>
    /// Anchor under which InitCharacter parents the model at local origin.
    /// </summary>
    Transform m_trCharacterPosition;

    /// <summary>
    /// Ten slots in fixed order, filled by Awake from Sp_Slot1..Sp_Slot10; InitSlot addresses them
    /// by index 0..9 (helmet through earring).
    /// </summary>
    List<UI_Inventory_EquipedSlot> m_slots = new List<UI_Inventory_EquipedSlot>();

    /// <summary>
    /// Row widgets, created only while this list is empty, so they are built once and reused by
    /// every later refresh.
    /// </summary>
    List<UI_MyCharacterInfo_Contents> m_uiMyCharacterInfoContents = new List<UI_MyCharacterInfo_Contents>();

    /// <summary>
    /// Kept so Refresh can rebuild the slots with the same handler that Show passed in.
    /// </summary>
    ClickEquipedItem m_clickEquipedItem;

    UIScrollView m_uiScrollViewDetailInfo;

    /// <summary>
    /// Item popup, created lazily the first time a slot is clicked and reused afterwards.
    /// </summary>
    UI_MyCharacterItemInfo m_uiMyCharacterItemInfo;



    /// <summary>
    /// Parking position for both panels once hidden; both slide-out tweens end here and the
    /// immediate hide snaps to it.
    /// </summary>
    readonly Vector3 START_POS = new Vector3(900.0f, 0.0f, 0.0f);



    /// <summary>
    /// Looks up the child hierarchy by fixed paths, so renaming any child breaks it. Adds
    /// UI_MenuTitle and slot components at runtime, then deactivates itself; nothing shows until
    /// Show.
    /// </summary>
    void Awake()
	{
        // The close button and the Escape key both go through ClickClose, so both follow the same
        // state steps.
        UIButton closeButton = transform.FindChild("DetailInfo/Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(closeButton.onClick, ClickClose);



        Transform t;

        t = transform.FindChild("Character");
        m_tfCharacterPanel = t;

		Transform t_title;
        t_title = t.FindChild("Title");
		// The title component is added here rather than in the scene, so Awake must run only once
		// per object or a second component is added.
		t_title.gameObject.AddComponent<UI_MenuTitle>();
		t_title.gameObject.GetComponent <UI_MenuTitle>().Set(
											CDataManager.m_LocalText["char_en"],
											CDataManager.m_LocalText["char"],
                                            true,
                                            true);
		m_TweenPositionCharacter = UI_Menu.GetTweener<TweenPosition>(t);


        m_trCharacterPosition = t.FindChild("UI_Position");

        // i runs 1..10 to match the child names; Sp_Slot1 becomes m_slots[0], which InitSlot fills
        // with the helmet.
        for (int i = 1; i <= 10; i++)
		{
            UI_Inventory_EquipedSlot Slot;
            Slot = t.FindChild("UI_Slot/Sp_Slot" + i).gameObject.AddComponent<UI_Inventory_EquipedSlot>();
            m_slots.Add(Slot);
		}



        t = transform.FindChild("DetailInfo");
        m_tfDetailInfoPanel = t;
        
        t_title = t.FindChild("Title");
		t_title.gameObject.AddComponent<UI_MenuTitle>();
		t_title.gameObject.GetComponent <UI_MenuTitle>().Set(
                                            CDataManager.m_LocalText["char_info_en"],
											CDataManager.m_LocalText["detail_info"],
                                            true,
                                            true);
        m_TweenPositionDetailInfo = UI_Menu.GetTweener<TweenPosition>(t);


        // Kept so SetDetailCharacterInfo can reset the scroll after rewriting the rows.
        m_uiScrollViewDetailInfo = t.FindChild("UI_ScrollView/UI_Info/Tb_Info/ScrollView").GetComponent<UIScrollView>();
        // Update does not run while inactive, so Escape only acts while the menu is open.
        gameObject.SetActive(false);
	}



    /// <summary>
    /// The early return stops any later per-frame work on the frame Escape closes a level.
    /// </summary>
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            ClickClose();
            return;
        }


    }



	/// <summary>
	/// Reads the active flag before activating, because only a fresh open should reset the panel
	/// positions below.
	/// </summary>
	public void Show(System.Action _onClose)
    {
        bool _active = gameObject.activeSelf;

        gameObject.SetActive(true);

        m_onCallbackClose = _onClose;

        // Set before Init so that a close request during setup is not ignored by ClickClose's NONE
        // check.
        m_eSTATE = eSTATE.DETAIL;

		// This lambda becomes every slot's click handler. It moves to ITEM, creates the popup on
		// first use, shows it only if it is hidden, and always re-initialises it with the clicked
		// item. That way a second slot click while the popup is open just swaps the item shown.
		Init((ItemData _itemData) =>
        {
			{
                m_eSTATE = eSTATE.ITEM;

				if(m_uiMyCharacterItemInfo == null)
					m_uiMyCharacterItemInfo = (UI_MyCharacterItemInfo)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.MyCharacterItemInfo);


				UI_Inventory_ItemPopup.eBUTTON[] eBUTTONS = new UI_Inventory_ItemPopup.eBUTTON[]{
					UI_Inventory_ItemPopup.eBUTTON.SELL_BLOCK,
					UI_Inventory_ItemPopup.eBUTTON.UPGRADE,
				};

				if(!m_uiMyCharacterItemInfo.gameObject.activeSelf)
				{
					// Closing the popup routes back into ClickClose, which in the ITEM state
					// returns to DETAIL and hides the popup.
					m_uiMyCharacterItemInfo.Show(()=>{
						ClickClose();
					});
                }

                // Sell-block and upgrade buttons, comparison off; the last callback runs Refresh
                // so changes made in the popup show up here.
                m_uiMyCharacterItemInfo.Init(_itemData
                                             , eBUTTONS
                                             , UI_Inventory_ItemPopup.eCOMPARE.OFF
                                             , ()=>{
                                                Refresh();
                                             });
			}
		});

        // -148 and 361 are the open positions; Hide uses the same values as tween start points. If
        // Show is called while already open, the panels are left where they are.
        if (!_active)
        {
            m_TweenPositionCharacter.transform.localPosition = new Vector3(-148.0f, 0.0f, 0.0f);
            m_TweenPositionDetailInfo.transform.localPosition = new Vector3(361.0f, 0.0f, 0.0f);
        }
    }



    /// <summary>
    /// Returns at once when already inactive. With _immediate it snaps everything shut and runs
    /// _onFinish synchronously; otherwise it runs two chained 0.2f slide-outs and runs _onFinish
    /// only after the second completes.
    /// </summary>
    public void Hide(bool _immediate = false, System.Action _onFinish = null)
    {
        if (!gameObject.activeSelf)
            return;

        if (_immediate)
        {
            // Deactivating first stops Update, so Escape cannot start another close during the
            // rest of this path.
            gameObject.SetActive(false);
            m_TweenPositionCharacter.transform.localPosition = START_POS;
            m_TweenPositionDetailInfo.transform.localPosition = START_POS;

            m_eSTATE = eSTATE.NONE;

            // The popup is hidden immediately in both paths, so it never outlives the menu.
            if(m_uiMyCharacterItemInfo != null && m_uiMyCharacterItemInfo.gameObject.activeSelf)
                m_uiMyCharacterItemInfo.Hide(true);


            if (_onFinish != null)
                _onFinish();

            return;
        }


        // Cleared before the animation starts, so further close presses during the slide-out
        // return at ClickClose's first check.
        m_eSTATE = eSTATE.NONE;


        if(m_uiMyCharacterItemInfo != null && m_uiMyCharacterItemInfo.gameObject.activeSelf)
            m_uiMyCharacterItemInfo.Hide(true);
        


        // Snaps both panels to their open positions so the tweens start from a known point even if
        // a previous animation was cut short.
        m_TweenPositionCharacter.transform.localPosition = new Vector3(-148.0f, 0.0f, 0.0f);
        m_TweenPositionDetailInfo.transform.localPosition = new Vector3(361.0f, 0.0f, 0.0f);

        // Only the detail panel's tweener runs first; the character panel stays still until the
        // first tween finishes.
        m_TweenPositionCharacter.enabled = false;
        m_TweenPositionDetailInfo.enabled = true;


        // First stage: the detail panel slides from 361 to START_POS, then is parked and disabled.
        // Its completion starts the second stage.
        UI_Menu.PlayTweenPosition
        (
            m_TweenPositionDetailInfo,
            new Vector3(361.0f, 0.0f, 0.0f),
            START_POS,
            () =>
            {
                m_TweenPositionDetailInfo.enabled = false;
                m_TweenPositionDetailInfo.transform.localPosition = START_POS;

                m_TweenPositionCharacter.enabled = true;
                // Second stage: the character panel slides from -148 to START_POS. Only after this
                // does the object deactivate and _onFinish run, about 0.4f after Hide was called.
                UI_Menu.PlayTweenPosition
                (
                    m_TweenPositionCharacter,
                    new Vector3(-148.0f, 0.0f, 0.0f),
                    START_POS,
                    () =>
                    {
                        m_TweenPositionCharacter.enabled = false;
                        m_TweenPositionCharacter.transform.localPosition = START_POS;

                        gameObject.SetActive(false);

                        if (_onFinish != null)
                            _onFinish();
                    },
                    0.2f
                );
            },
            0.2f
        );
    }



    /// <summary>
    /// Steps back one level. In NONE it does nothing. In ITEM it returns to DETAIL and hides the
    /// popup with its default animated hide. In DETAIL it closes the whole menu. For example, with
    /// the popup open, two Escape presses first close the popup and then the menu.
    /// </summary>
    public void ClickClose()
    {
		if(m_eSTATE < eSTATE.DETAIL)
			return;


		if(m_eSTATE >= eSTATE.ITEM)
		{
			m_eSTATE = eSTATE.DETAIL;

			// Non-null here: ITEM is only set inside Show's slot callback, which creates the popup
			// right after.
			m_uiMyCharacterItemInfo.Hide();

		}
		else
		{
	        // Set before Hide so repeated clicks during the slide-out stop at the NONE check.
	        m_eSTATE = eSTATE.NONE;

	        Hide(false, m_onCallbackClose);
		}


        
    }

	/// <summary>
	/// Stores the handler for Refresh, then fills the name, level and stats from playerInfoList[0]
	/// and the slots from UI_Menu.GetCurrPlayerInfo(). The model is built only while m_goCharacter
	/// is null.
	/// </summary>
	public void Init(ClickEquipedItem clickEquipedItem)
    {
		m_clickEquipedItem = clickEquipedItem;
		// Requires playerInfoList to hold at least one entry; index 0 is read without a check.
		PlayerInfo pInfo = PlayerManager.instance.playerInfoList[0];
		InitInfo(pInfo);
		InitSlot(clickEquipedItem);

        if (m_goCharacter == null)
        {
            InitCharacter(m_goCharacter);
        }
    }

	/// <summary>
	/// Rebuilds labels, stat rows and slots from the current player data; it must follow at least
	/// one Init so m_clickEquipedItem is set.
	/// </summary>
	public void Refresh()
	{
		Init(m_clickEquipedItem);
	}


	//캐릭터 정보 초기화
	void InitInfo(PlayerInfo playerInfo)
    {
		// Labels are found by path on every call. The level shows as "Lv." plus the number, for
		// example level 12 gives "Lv.12".
		m_tfCharacterPanel.FindChild("UI_Name/Lb_Name").GetComponent<UILabel>().text = playerInfo.strName;
		m_tfCharacterPanel.FindChild("UI_Name/Lb_Name/Lb_Lv").GetComponent<UILabel>().text = "Lv." + playerInfo.level;

        SetDetailCharacterInfo(playerInfo);
    }

	//캐릭터 슬롯 초기화
	void InitSlot(ClickEquipedItem clickEquipedItem)
	{

        // Reads all ten equipment kinds by key from curEquipItems.m_dicItems. Each slot index is
        // bound to one fixed kind, and each lambda captures its own local, so a click passes the
        // item read during this call until Refresh re-binds it.
        PlayerInfo pInfo = UI_Menu.GetCurrPlayerInfo();
		ItemData helmet = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HELMET];
		ItemData chest = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.CHEST];
		ItemData gloves = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.GLOVES];
		ItemData pants = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.PANTS];
		ItemData shoes = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.SHOES];
		ItemData handRight = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT];
		ItemData handLeft = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_LEFT];
		ItemData necklace = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.NECKLACE];
		ItemData ring = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.RING];
		ItemData earring = pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.EARRING];


		// The set-item index list is fetched once and reused for all ten IsSet checks, whose
		// results go to each slot as its third argument.
		List<int> setItemLists = InventoryManager.instance.GetSetItemIndexs ();

		m_slots[0].Init(helmet, ()=>
        {
			clickEquipedItem(helmet);
		}, InventoryManager.instance.IsSet(setItemLists, helmet));

		m_slots[1].Init(chest, ()=>
        {
			clickEquipedItem(chest);
		}, InventoryManager.instance.IsSet(setItemLists, chest));

		m_slots[2].Init(gloves, ()=>
        {
			clickEquipedItem(gloves);
		}, InventoryManager.instance.IsSet(setItemLists, gloves));

		m_slots[3].Init(pants, ()=>
        {
			clickEquipedItem(pants);
		}, InventoryManager.instance.IsSet(setItemLists, pants));

		m_slots[4].Init(shoes, ()=>
        {
			clickEquipedItem(shoes);
		}, InventoryManager.instance.IsSet(setItemLists, shoes));

		m_slots[5].Init(handRight, ()=>
        {
			clickEquipedItem(handRight);
		}, InventoryManager.instance.IsSet(setItemLists, handRight));

		m_slots[6].Init(handLeft, ()=>
        {
			clickEquipedItem(handLeft);
		}, InventoryManager.instance.IsSet(setItemLists, handLeft));

		m_slots[7].Init(necklace, ()=>
        {
			clickEquipedItem(necklace);
		}, InventoryManager.instance.IsSet(setItemLists, necklace));

		m_slots[8].Init(ring, ()=>
        {
			clickEquipedItem(ring);
		}, InventoryManager.instance.IsSet(setItemLists, ring));

		m_slots[9].Init(earring, ()=>
        {
			clickEquipedItem(earring);
		}, InventoryManager.instance.IsSet(setItemLists, earring));
	}

    /// <summary>
    /// Removes any earlier model under the anchor, then creates a new one for the player entry
    /// whose name equals the currently playing character's name. It names the model so the next
    /// call can find it, and places it at the anchor's origin turned 180 degrees about Y at unit
    /// scale.
    /// </summary>
    void InitCharacter(GameObject goCharacter)
    {
        PlayerInfo pInfo = UI_Menu.GetCurrPlayerInfo();

        // The name pattern jobType + "_InvevChar" must match the name given to the new model
        // below, or old models are not found and removed.
        Transform trChar = m_trCharacterPosition.FindChild(pInfo.jobType + "_InvevChar");


        if (trChar != null)
        {
            // Destroying first keeps a repeated call from leaving two models under the anchor.
            GameObject.DestroyObject(trChar.gameObject);
        }



        // The first entry whose name matches wins; later entries with the same name are ignored.
        for (int i = 0; i < PlayerManager.instance.m_PlayerInfo.Count; i++)
        {
            if (PlayerManager.instance.m_PlayerInfo[i].strName.Equals(UserManager.instance.m_CurPlayingCharInfo.playerInfo.strName))
            {
                goCharacter = CharacterFactory.CreateCharacter(PlayerManager.instance.m_PlayerInfo[i], SceneManager.eMAP_CREATE_TYPE.UI);
                break;
            }
        }

        trChar = goCharacter.transform;

        goCharacter.name = pInfo.jobType + "_InvevChar";

        m_InvenCBase = goCharacter.GetComponent<CharacterBase>();
        m_InvenCBase.SetCharEffectBone(trChar);

        trChar.SetParent(m_trCharacterPosition);

        trChar.localPosition = Vector3.zero;
        trChar.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));

        trChar.localScale = Vector3.one;

        // Applied recursively so every child of the model, not just the root, moves to the UIMenu
        // layer.
        UI_Menu.ChangeLayersRecursively(trChar, LayerMask.NameToLayer("UIMenu"));

    }

	/// <summary>
	/// Rebuilds all 31 stat rows in display order, then copies them into the row widgets by index.
	/// Title rows use cTitle, value rows cValue, and all-empty rows act as spacers. Rows whose
	/// first argument is true show a background bar.
	/// </summary>
	void SetDetailCharacterInfo(PlayerInfo pInfo)
	{
        // Reused as the scratch value for each computed row before formatting.
        float fValue = 0.0f;

        m_DetailInfoTextLists.Clear();


        // Darker tone for section headers, lighter tone for value rows.
        Color32 cTitle = new Color32(121, 116, 104, 255);
        Color32 cValue = new Color32(167, 159, 139, 255);


        // Header row whose three cells are the localized column titles.
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                     , CDataManager.m_LocalText["statistics"]
                                                     , CDataManager.m_LocalText["current"]
                                                     , CDataManager.m_LocalText["total"]
                                                     , cTitle));


        //최고기록층
        m_DetailInfoTextLists.Add(new DetailInfoText(true
                                                     , CDataManager.m_LocalText["top_floor"]
                                                     , pInfo.m_CurFloor.ToString()
                                                     , pInfo.m_MaxFloor.ToString()
                                                     , cValue));
        
        //플레이시간
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                     , CDataManager.m_LocalText["play_time"]
                                                     , UI_Menu.SecToStrTime((int)pInfo.m_PlayTime, false)
                                                     , UI_Menu.SecToStrTime((int)pInfo.m_TotalPlayTime, false)
                                                     , cValue));

        //죽인 몬스터 수
        m_DetailInfoTextLists.Add(new DetailInfoText(true
                                                    , CDataManager.m_LocalText["kill_count"]
                                                    , UI_Menu.NumToUnitStr(pInfo.m_KillMonsterCount)
                                                    , UI_Menu.NumToUnitStr(pInfo.m_MaxKillMonsterCount)
                                                    , cValue));
        
        //획득 코인
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                    , CDataManager.m_LocalText["gain_coin"]
                                                    , UI_Menu.NumToUnitStr(pInfo.coin)
                                                    , UI_Menu.NumToUnitStr(pInfo.m_MaxGainCoin)
                                                    , cValue));
        
        //각성 횟수
        m_DetailInfoTextLists.Add(new DetailInfoText(true
                                                    , CDataManager.m_LocalText["rebirth_count"]
                                                    , UI_Menu.NumToUnitStr(pInfo.RebirthTimes)
                                                    , UI_Menu.NumToUnitStr(pInfo.m_MaxRebirthTimes)
                                                    , cValue));

        //획득 Gold
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                    , CDataManager.m_LocalText["gain_gold"]
                                                    , UI_Menu.NumToUnitStr(pInfo.m_GainGold)
                                                    , UI_Menu.NumToUnitStr(pInfo.m_MaxGainGold)
                                                    , cValue));

        //각성 전 층수
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                    , CDataManager.m_LocalText["lastRebirthFloor"]
                                                    , string.Empty
                                                    , PlayerManager.instance.m_PlayerInfo[0].m_lRebirthFloor.ToString()
                                                    , cValue));

        //공간
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                    , string.Empty
                                                    , string.Empty
                                                    , string.Empty
                                                    , cValue));


        //공격
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                    , CDataManager.m_LocalText["attack"]
                                                    , string.Empty
                                                    , CDataManager.m_LocalText["total"]
                                                    , cTitle));

        //공격력
        fValue = pInfo.playerCharBase.damageCalculationData.nLV_ATTACK + pInfo.playerCharBase.damageCalculationData.fITEM_ATTACK;
        // Total attack is level attack plus item attack, for example nLV_ATTACK 50 and
        // fITEM_ATTACK 12.5 give 62.5 before NumToUnitStr formats it.
        m_DetailInfoTextLists.Add(new DetailInfoText(true
                                                    , CDataManager.m_LocalText["status_attack"]
                                                    , string.Empty
                                                    , UI_Menu.NumToUnitStr(fValue)
                                                    , cValue));

        //무기 공격력
        fValue = pInfo.playerCharBase.damageCalculationData.fITEM_ATTACK;
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                    , CDataManager.m_LocalText["weapon_attack"]
                                                    , string.Empty
                                                    , UI_Menu.NumToUnitStr(fValue)
                                                    , cValue));

        //추가 공격력
        fValue = UI_Menu.GetUserSpellBookEffValue(ShopData.eSTAT_TYPE.ATTACK_VALUE) + pInfo.m_ItemStatus.GetAffectValue(eAffectCode.ePHYSICAL_ATTACK_UP_RATIO);
        // Spell-book attack bonus plus the item attack-ratio affect; percentage rows format the
        // number with NumToUnitStr and then append "%".
        m_DetailInfoTextLists.Add(new DetailInfoText(true
                                                    , CDataManager.m_LocalText["add_attack"]
                                                    , string.Empty
                                                    , string.Format("{0}%", UI_Menu.NumToUnitStr(fValue))
                                                    , cValue));

        //크리티컬 확률
        fValue = pInfo.playerCharBase.damageCalculationData.fTOTAL_CRITICAL_RATE;
        // Rows from here to the defense section take their totals straight from
        // damageCalculationData.
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                    , CDataManager.m_LocalText["critical_rate"]
                                                    , string.Empty
                                                    , string.Format("{0}%", UI_Menu.NumToUnitStr(fValue))
                                                    , cValue));

        //크리티컬 강도
        fValue = pInfo.playerCharBase.damageCalculationData.fTOTAL_CRITICAL_POWER;
        m_DetailInfoTextLists.Add(new DetailInfoText(true
                                                    , CDataManager.m_LocalText["critical_power"]
                                                    , string.Empty
                                                    , string.Format("{0}%", UI_Menu.NumToUnitStr(fValue))
                                                    , cValue));

        //공간
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                    , string.Empty
                                                    , string.Empty
                                                    , string.Empty
                                                    , cValue));



        //방어
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                    , CDataManager.m_LocalText["defense"]
                                                    , string.Empty
                                                    , CDataManager.m_LocalText["total"]
                                                    , cTitle));


        //방어력
        fValue = pInfo.playerCharBase.damageCalculationData.fTOTAL_DEFENSE;
        // Defense total comes from damageCalculationData, while the armor row below reads the item
        // status instead.
        m_DetailInfoTextLists.Add(new DetailInfoText(true
                                                    , CDataManager.m_LocalText["status_defense"]
                                                    , string.Empty
                                                    , UI_Menu.NumToUnitStr(fValue)
                                                    , cValue));

        //방어구 방어력
        fValue = pInfo.m_ItemStatus.fTOTAL_ITEM_DEFENSE;
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                    , CDataManager.m_LocalText["armor_defense"]
                                                    , string.Empty
                                                    , UI_Menu.NumToUnitStr(fValue)
                                                    , cValue));

        //추가 방어력
        fValue = UI_Menu.GetUserSpellBookEffValue(ShopData.eSTAT_TYPE.DEFENSE_VALUE) + pInfo.m_ItemStatus.GetAffectValue(eAffectCode.ePHYSICAL_DEFENSE_UP_RATIO);
        // Same pattern as the extra-attack row, using the defense stat type and the defense-ratio
        // affect.
        m_DetailInfoTextLists.Add(new DetailInfoText(true
                                                    , CDataManager.m_LocalText["add_defense"]
                                                    , string.Empty
                                                    , string.Format("{0}%", UI_Menu.NumToUnitStr(fValue))
                                                    , cValue));

        //회피율
        fValue = pInfo.playerCharBase.damageCalculationData.fTOTAL_DODGE;
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                    , CDataManager.m_LocalText["dodge_rate"]
                                                    , string.Empty
                                                    , string.Format("{0}%", UI_Menu.NumToUnitStr(fValue))
                                                    , cValue));

        //공간
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                            , string.Empty
                                            , string.Empty
                                            , string.Empty
                                            , cValue));


        //추가 능력치
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                    , CDataManager.m_LocalText["add_ability"]
                                                    , string.Empty
                                                    , CDataManager.m_LocalText["total"]
                                                    , cTitle));


        //각성 추가
        fValue = UI_Menu.GetUserSpellBookEffValue(ShopData.eSTAT_TYPE.RATE_GAINCOIN);
        // Spell-book coin-rate bonus shown as a percentage.
        m_DetailInfoTextLists.Add(new DetailInfoText(true
                                                    , CDataManager.m_LocalText["add_rebirth"]
                                                    , string.Empty
                                                    , string.Format("{0}%", UI_Menu.NumToUnitStr(fValue))
                                                    , cValue));


        //골드 추가
        fValue = UI_Menu.GetUserSpellBookEffValue(ShopData.eSTAT_TYPE.RATE_GAINGOLD);
        // Spell-book gold-rate bonus shown as a percentage.
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                     , CDataManager.m_LocalText["add_gold"]
                                                     , string.Empty
                                                     , string.Format("{0}%", UI_Menu.NumToUnitStr(fValue))
                                                     , cValue));



        //공간
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                    , string.Empty
                                                    , string.Empty
                                                    , string.Empty
                                                    , cValue));


        //펫 추가 능력치
        m_DetailInfoTextLists.Add(new DetailInfoText(false
                                                    , CDataManager.m_LocalText["summon_add_ability"]
                                                    , string.Empty
                                                    , CDataManager.m_LocalText["total"]
                                                    , cTitle));


        //펫 공격력 추가
        fValue = UI_Menu.GetUserSpellBookEffValue(ShopData.eSTAT_TYPE.RATE_GAINCOIN);
        // The four pet rows show PetManager totals formatted directly with "{0}%", without
        // NumToUnitStr.
        m_DetailInfoTextLists.Add(new DetailInfoText(true
                                                    , CDataManager.m_LocalText["summon_add_attack"]
                                                    , string.Empty
                                                    , string.Format("{0}%", PetManager.Instance.CharTotalAttack)
                                                    , cValue));

        //펫 방어력 추가
        fValue = UI_Menu.GetUserSpellBookEffValue(ShopData.eSTAT_TYPE.RATE_GAINCOIN);
        m_DetailInfoTextLists.Add(new DetailInfoText(true
                                                    , CDataManager.m_LocalText["summon_add_defense"]
                                                    , string.Empty
                                                    , string.Format("{0}%", PetManager.Instance.CharTotalDefense)
                                                    , cValue));


        //펫 크리티컬 확률 추가
        fValue = UI_Menu.GetUserSpellBookEffValue(ShopData.eSTAT_TYPE.RATE_GAINCOIN);
        m_DetailInfoTextLists.Add(new DetailInfoText(true
                                                    , CDataManager.m_LocalText["summon_critical_rate"]
                                                    , string.Empty
                                                    , string.Format("{0}%", PetManager.Instance.CharTotalCriticalRate)
                                                    , cValue));

        //펫 크리티컬 강도 추가
        fValue = UI_Menu.GetUserSpellBookEffValue(ShopData.eSTAT_TYPE.RATE_GAINCOIN);
        m_DetailInfoTextLists.Add(new DetailInfoText(true
                                                    , CDataManager.m_LocalText["summon_critical_power"]
                                                    , string.Empty
                                                    , string.Format("{0}%", PetManager.Instance.CharTotalCriticalPower)
                                                    , cValue));


        // 콘텐츠 만들기
        if (m_uiMyCharacterInfoContents.Count <= 0)
        {
            // Widgets are created only on the first call. The template named
            // MyCharacterInfo_Contents gets the row component first, so every clone made from it
            // carries one. Row 0 reuses the template and rows 1..30 are clones under the same
            // parent, giving one widget per row.
            GameObject goContenet = m_tfDetailInfoPanel.FindChild("UI_ScrollView/UI_Info/Tb_Info/ScrollView/Grid/MyCharacterInfo_Contents").gameObject;
            goContenet.AddComponent<UI_MyCharacterInfo_Contents>();
            Transform trCopy = goContenet.transform;

            Transform trParent = trCopy.parent;
            for (int i = 0; i < m_DetailInfoTextLists.Count; ++i)
            {
                // Index 0 keeps the template itself, so no extra hidden template remains in the
                // grid.
                if (i > 0)
                {
                    trCopy = ((GameObject)GameObject.Instantiate(goContenet, trParent)).transform;
                }

                // Each widget is placed at its parent's origin with unit scale.
                trCopy.localPosition = Vector3.zero;
                trCopy.localScale = Vector3.one;

                m_uiMyCharacterInfoContents.Add(trCopy.gameObject.GetComponent<UI_MyCharacterInfo_Contents>());
            }
        }

        // Rows map to widgets by index. This relies on every call producing the same number of
        // rows as the first build; more rows would index past the widget list.
        for (int i = 0; i < m_DetailInfoTextLists.Count; ++i)
        {
            DetailInfoText detailInfoText = m_DetailInfoTextLists[i];
            m_uiMyCharacterInfoContents[i].Set(detailInfoText.background, detailInfoText.name, detailInfoText.current, detailInfoText.total, detailInfoText.color);
        }

        // Returns the scroll view to its starting position after the contents are rewritten.
        m_uiScrollViewDetailInfo.ResetPosition();
	}
 
    /// <summary>
    /// One table row: background toggles the row's bar sprite, and name, current and total go to
    /// the left, center and right labels in that color.
    /// </summary>
    public struct DetailInfoText
    {
        public bool background;
        public string name;
        public string current;
        public string total;
        public Color32 color;

        public DetailInfoText(bool _background, string _name, string _current, string _total, Color32 _color)
        {
            background = _background;
            name = _name;
            current = _current;
            total = _total;
            color = _color;
        }
    }


}
