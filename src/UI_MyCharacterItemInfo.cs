/*
 * Shows the details of one item in a panel that slides in from the side. Init stores the item, the
 * button options, the comparison mode and a refresh callback. It then fills the name, icon, stat,
 * option, jewel, set and button widgets, each found by child path under the cached transform, and
 * sets the slot-kind label last. Jewel and button clicks run a base popup action and then call
 * Refresh, which replays Init with the stored values, so Init must run before any click. Show
 * slides the panel in from START_POS. Hide either deactivates it at once or slides it back out
 * first.
 */
using System;
using UnityEngine;

public class UI_MyCharacterItemInfo : UI_Inventory_ItemPopup
{
    /// <summary>
    /// The item from the latest Init; Refresh redraws from this value, so it must be set before
    /// Refresh is called.
    /// </summary>
    public ItemData selectedItem { get; private set; }
    /// <summary>
    /// Stored by Init so Refresh can rebuild the same button set without the caller passing it
    /// again.
    /// </summary>
    public UI_Inventory_ItemPopup.eBUTTON[] buttonsOption { get; private set; }
    public UI_Inventory_ItemPopup.eCOMPARE compare { get; private set; }

    /// <summary>
    /// Set by Show and handed to Hide by ClickClose, so it runs only after the slide-out tween
    /// finishes.
    /// </summary>
    System.Action m_onCallbackClose = null;
    /// <summary>
    /// Set by Init and invoked at the end of every Refresh, after the panel has been redrawn.
    /// </summary>
    System.Action m_onCallbackRefresh = null;

    /// <summary>
    /// Cached in Awake; every widget lookup in this class uses a path relative to this transform.
    /// </summary>
    Transform m_tfThis = null;
    TweenPosition m_TweenPosition = null;

    /// <summary>
    /// Local offset of 540 on x where the panel rests while hidden; Show starts the slide here and
    /// Hide ends it here.
    /// </summary>
    readonly Vector3 START_POS = new Vector3(540.0f, 0.0f, 0.0f);

    /// <summary>
    /// Caches the transform and tweener before any Init or Show can run, and writes the localized
    /// labels that never change with the item.
    /// </summary>
    void Awake()
    {
        m_tfThis = transform;
        m_TweenPosition = UI_Menu.GetTweener<TweenPosition>(m_tfThis);
        m_tfThis.FindChild("Title").gameObject.AddComponent<UI_MenuTitle>().Set(CDataManager.m_LocalText["item_info_en"], CDataManager.m_LocalText["item_info"], true, false);

        Transform tfButtons = m_tfThis.FindChild("UI_Buttons");
        tfButtons.FindChild("Bt_Sell/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["sell"];
        tfButtons.FindChild("Sp_Sell_Block/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["sell"];
        tfButtons.FindChild("Bt_Equip/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["equip"];

        // Starting inactive makes the first Show pass its activeSelf check, and lets Hide ignore
        // calls made before the panel was shown.
        gameObject.SetActive(false);
    }

    void ClickClose()
    {
        Hide(false, m_onCallbackClose);
    }

    void InitName(ItemData itemdata)
    {
        UILabel labelName = m_tfThis.FindChild("Sp_Name/Lb_Name").GetComponent<UILabel>();
        labelName.text = itemdata.ItemNameId;
    }

    /// <summary>
    /// Gathers the icon widgets and passes them to the base overload; the Sp_Toughen label gets the
    /// short level text, and its child Lb receives the value.
    /// </summary>
    void InitItemIcon(ItemData itemdata)
    {
        Transform tfItem = m_tfThis.FindChild("Sp_Item");
        UISprite spriteBg = tfItem.GetComponent<UISprite>();
        UISprite spriteIcon = tfItem.FindChild("Sp_Icon").GetComponent<UISprite>();

        UILabel labelLevel = tfItem.FindChild("Sp_Toughen").GetComponent<UILabel>();
        labelLevel.text = CDataManager.m_LocalText["level_short"];

        UILabel labelToughen = tfItem.FindChild("Sp_Toughen/Lb").GetComponent<UILabel>();
        UILabel labelGrade = tfItem.FindChild("Lb_Grade").GetComponent<UILabel>();
        UILabel labelPosition = tfItem.FindChild("Lb_Position").GetComponent<UILabel>();
        UILabel labelSub = tfItem.FindChild("Lb_Sub").GetComponent<UILabel>();
        InitItemIcon(spriteIcon, spriteBg, labelGrade, labelToughen, labelPosition, itemdata, labelSub);
    }

    /// <summary>
    /// Hands the Sl_Exp slider and its label to InitToughen, which fills both from the item.
    /// </summary>
    void InitExp(ItemData itemdata)
    {
        Transform tfExp = m_tfThis.FindChild("Sl_Exp");
        UISlider sliderExp = tfExp.GetComponent<UISlider>();
        UILabel labelExp = tfExp.FindChild("Lb_Exp").GetComponent<UILabel>();
        InitToughen(labelExp, sliderExp, itemdata);
    }

    /// <summary>
    /// Fills the main stat name and value, then the difference label and sprite according to the
    /// comparison mode.
    /// </summary>
    void InitStat(ItemData itemdata, UI_Inventory_ItemPopup.eCOMPARE eCompare)
    {
        Transform tfStatInfo = m_tfThis.FindChild("Sp_Stat");
        UILabel labelStatName = tfStatInfo.FindChild("Lb_Stat").GetComponent<UILabel>();
        UILabel labelStatValue = tfStatInfo.FindChild("Lb_Value").GetComponent<UILabel>();
        InitStat(itemdata, labelStatName, labelStatValue);

        UILabel labelDiffValue = tfStatInfo.FindChild("Lb_Diff").GetComponent<UILabel>();
        UISprite spriteDiff = tfStatInfo.FindChild("Sp_Diff").GetComponent<UISprite>();
        InitDiff_Stat(itemdata, eCompare, labelDiffValue, spriteDiff);
    }

    void InitBaseOption(ItemData itemdata, UI_Inventory_ItemPopup.eCOMPARE eCompare)
    {
        Transform tfBaseOption = m_tfThis.FindChild("Sp_BaseOption");

        // Always walks exactly two option rows, passing the row index to InitOption whatever the
        // list length is.
        for (int n = 0; n < 2; ++n)
        {
            UILabel labelOptionName = tfBaseOption.FindChild("UI_Option" + n + "/Lb_Stat").GetComponent<UILabel>();
            UILabel labelOptionValue = tfBaseOption.FindChild("UI_Option" + n + "/Lb_Value").GetComponent<UILabel>();
            InitOption(itemdata.m_baseOptions, n, labelOptionName, labelOptionValue);

            UILabel labelDiffValue = tfBaseOption.FindChild("UI_Option" + n + "/Lb_Diff").GetComponent<UILabel>();
            UISprite spriteDiff = tfBaseOption.FindChild("UI_Option" + n + "/Sp_Diff").GetComponent<UISprite>();
            // When nothing comparable is equipped, a null option list goes to InitDiff_Option
            // instead of the equipped item's options.
            ItemData itemdataEquiped = GetEquipedItem(itemdata);
            if (itemdataEquiped == null)
                InitDiff_Option(itemdata.m_baseOptions, n, eCompare, null, labelDiffValue, spriteDiff);
            else InitDiff_Option(itemdata.m_baseOptions, n, eCompare, itemdataEquiped.m_baseOptions, labelDiffValue, spriteDiff);
        }

        // The "none" label is shown only when the item has no base options at all.
        tfBaseOption.FindChild("Lb_None").gameObject.SetActive(itemdata.m_baseOptions.Count <= 0);
    }

    void InitRandomOption(ItemData itemdata, UI_Inventory_ItemPopup.eCOMPARE eCompare)
    {
        Transform tfRandomOption = m_tfThis.FindChild("Sp_RandomOption");
        // Same layout as the base options but with three rows, drawn from the random option list.
        for (int n = 0; n < 3; ++n)
        {
            UILabel labelOptionName = tfRandomOption.FindChild("UI_Option" + n + "/Lb_Stat").GetComponent<UILabel>();
            UILabel labelOptionValue = tfRandomOption.FindChild("UI_Option" + n + "/Lb_Value").GetComponent<UILabel>();
            InitOption(itemdata.m_randomOptions, n, labelOptionName, labelOptionValue);

            UILabel labelDiffValue = tfRandomOption.FindChild("UI_Option" + n + "/Lb_Diff").GetComponent<UILabel>();
            UISprite spriteDiff = tfRandomOption.FindChild("UI_Option" + n + "/Sp_Diff").GetComponent<UISprite>();
            ItemData itemdataEquiped = GetEquipedItem(itemdata);
            if (itemdataEquiped == null)
                InitDiff_Option(itemdata.m_randomOptions, n, eCompare, null, labelDiffValue, spriteDiff);
            else InitDiff_Option(itemdata.m_randomOptions, n, eCompare, itemdataEquiped.m_randomOptions, labelDiffValue, spriteDiff);
        }

        tfRandomOption.FindChild("Lb_None").gameObject.SetActive(itemdata.m_randomOptions.Count <= 0);
    }

    /// <summary>
    /// Three socket slots; the "none" label starts visible and is hidden once any socket index
    /// falls inside m_jewels. For example, with m_jewels of length 2, sockets 0 and 1 are drawn,
    /// socket 2 has both of its views hidden, and "none" ends up hidden.
    /// </summary>
    void InitJewels(ItemData itemdata)
    {
        Transform tfJewels = m_tfThis.FindChild("Sp_Jewels");
        tfJewels.FindChild("Lb_None").gameObject.SetActive(true);

        for (int n = 0; n < 3; ++n)
        {
            GameObject goEquip = tfJewels.FindChild("UI_Socket" + n + "/UI_Equiped").gameObject;
            GameObject goUnequip = tfJewels.FindChild("UI_Socket" + n + "/UI_UnEquiped").gameObject;

            if (n < itemdata.m_jewels.Length)
            {
                // A null entry is an empty socket: the unequipped view is shown, and its button
                // opens jewel equipping for that index.
                if (itemdata.m_jewels[n] == null)
                {
                    goEquip.SetActive(false);
                    goUnequip.SetActive(true);

                    UIButton buttonJewel = goUnequip.transform.Find("Bt").GetComponent<UIButton>();
                    UILabel label = goUnequip.transform.FindChild("Lb").GetComponent<UILabel>();
                    // Builds the prompt from the jewel group name selected by this socket's grade,
                    // followed by the localized "enable_equip" text.
                    label.text = itemdata.jewelGroupName[itemdata.SocketProp[n].grade - 11L] +  CDataManager.m_LocalText["enable_equip"];
                    // A C# for loop shares one variable across iterations, so without this copy
                    // every handler would see n after the loop ends, which is 3.
                    int nIndex = n;
                    // EventDelegate.Set replaces the button's existing handlers, so repeated
                    // Refresh calls do not pile up duplicate click actions.
                    EventDelegate.Set(buttonJewel.onClick, delegate ()
                    {
                        ClickEquipJewel(itemdata, nIndex);
                        Refresh();
                    });
                }
                else
                {
                    goEquip.SetActive(true);
                    goUnequip.SetActive(false);

                    UILabel labelOptionName = goEquip.transform.Find("Lb_Stat").GetComponent<UILabel>();
                    UILabel labelOptionValue = goEquip.transform.Find("Lb_Value").GetComponent<UILabel>();
                    // An equipped jewel shows only the first entry of its own random option list.
                    InitOption(itemdata.m_jewels[n].m_randomOptions, 0, labelOptionName, labelOptionValue);

                    UIButton buttonJewel = goEquip.transform.Find("Bt").GetComponent<UIButton>();
                    int nIndex = n;
                    EventDelegate.Set(buttonJewel.onClick, delegate ()
                    {
                        ClickUnequipJewel(itemdata, nIndex);
                        Refresh();
                    });
                }

                tfJewels.FindChild("Lb_None").gameObject.SetActive(false);
            }
            else
            {
                goEquip.SetActive(false);
                goUnequip.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows the set that the item belongs to, with one row per set entry and three label rows in
    /// the layout.
    /// </summary>
    void InitSet(ItemData itemdata)
    {
        UILabel[] labelSetItems = new UILabel[3];
        UILabel[] labelSetGrades = new UILabel[3];

        // The set state is computed against the set indexes currently equipped, so it can change
        // after an equip or unequip followed by a refresh.
        UI_Inventory_EquipedSlot.eSET eSetGroupIndex = InventoryManager.instance.IsSet(InventoryManager.instance.equipItemSetIndexs, itemdata);

        Transform tfSet = m_tfThis.FindChild("Sp_Set");
        Transform tfNone = tfSet.FindChild("Lb_None");

        for (int n = 0; n < 3; ++n)
        {
            labelSetItems[n] = tfSet.FindChild("UI_Info" + n + "/Lb0").GetComponent<UILabel>();
            labelSetGrades[n] = tfSet.FindChild("UI_Info" + n + "/Lb1").GetComponent<UILabel>();

            // All rows start hidden, so rows left over from a previously shown item never remain
            // on screen.
            labelSetItems[n].gameObject.SetActive(false);
            labelSetGrades[n].gameObject.SetActive(false);
        }

        // A setGroupId of 0 returns with every row hidden and the "none" label hidden too.
        if (itemdata.setGroupId == 0)
        {
            tfNone.gameObject.SetActive(false);
            return;
        }

        // One row is activated and filled for each entry in this set group's data list.
        for (int n = 0; n < CDataManager.setItemDatas[itemdata.setGroupId].Count; ++n)
        {
            tfNone.gameObject.SetActive(false);
            labelSetItems[n].gameObject.SetActive(true);
            labelSetGrades[n].gameObject.SetActive(true);

            SetItemInfo(itemdata, eSetGroupIndex, CDataManager.setItemDatas[itemdata.setGroupId][n], labelSetItems[n], labelSetGrades[n]);
        }
    }

    /// <summary>
    /// Binds the close, equip, upgrade and sell handlers, and fills the cost labels, each centred
    /// by RepositionCost.
    /// </summary>
    void InitButtons(ItemData itemdata, UI_Inventory_ItemPopup.eBUTTON[] eButtons)
    {
        UIButton buttonClose = m_tfThis.FindChild("Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(buttonClose.onClick, delegate ()
        {
            ClickClose();
        });

        // 아이템 성장
        Transform tfButtons = m_tfThis.FindChild("UI_Buttons");
        UIButton buttonEquip = tfButtons.FindChild("Bt_Equip").GetComponent<UIButton>();
        EventDelegate.Set(buttonEquip.onClick, delegate ()
        {
            ClickEquipItem(itemdata);
            Refresh();
        });
        buttonEquip.gameObject.SetActive(IsOption(eButtons, UI_Inventory_ItemPopup.eBUTTON.EQUIP));
        buttonEquip.gameObject.SetActive(false);
        UIButton buttonUpgrade = tfButtons.FindChild("Bt_Upgrade").GetComponent<UIButton>();
        EventDelegate.Set(buttonUpgrade.onClick, delegate ()
        {
            ClickUpgradeItem(itemdata);
            Refresh();
        });
        UISprite spriteGold = tfButtons.FindChild("Bt_Upgrade/Sp_icon_gold").GetComponent<UISprite>();
        UILabel labelGold = tfButtons.FindChild("Bt_Upgrade/Lb_cost").GetComponent<UILabel>();
        // The upgrade cost comes from InGameItemManager and is formatted by UI_Menu.NumToUnitStr.
        labelGold.text = UI_Menu.NumToUnitStr(InGameItemManager.instance.GetLevelUpPrice(itemdata));
        RepositionCost(spriteGold, labelGold);
        buttonUpgrade.gameObject.SetActive(IsOption(eButtons, UI_Inventory_ItemPopup.eBUTTON.UPGRADE));
        buttonUpgrade.gameObject.SetActive(false);

        // 아이템 관리
        UIButton buttonSell = tfButtons.FindChild("Bt_Sell").GetComponent<UIButton>();
        EventDelegate.Set(buttonSell.onClick, delegate ()
        {
            ClickSell(itemdata);
            Refresh();
        });
        spriteGold = tfButtons.FindChild("Bt_Sell/Sp_icon_gold").GetComponent<UISprite>();
        labelGold = tfButtons.FindChild("Bt_Sell/Lb_cost").GetComponent<UILabel>();
        // The sell button and the blocked-sell sprite both show the item's sell price.
        labelGold.text = UI_Menu.NumToUnitStr((float)itemdata.PriceSell);
        RepositionCost(spriteGold, labelGold);
        buttonSell.gameObject.SetActive(IsOption(eButtons, UI_Inventory_ItemPopup.eBUTTON.SELL));
        buttonSell.gameObject.SetActive(false);
        GameObject goSellKeep = tfButtons.FindChild("Sp_Sell_Block").gameObject;
        spriteGold = tfButtons.FindChild("Sp_Sell_Block/Sp_icon_gold").GetComponent<UISprite>();
        labelGold = tfButtons.FindChild("Sp_Sell_Block/Lb_cost").GetComponent<UILabel>();
        labelGold.text = UI_Menu.NumToUnitStr((float)itemdata.PriceSell);
        RepositionCost(spriteGold, labelGold);
        goSellKeep.SetActive(IsOption(eButtons, UI_Inventory_ItemPopup.eBUTTON.SELL_BLOCK));
        goSellKeep.SetActive(false);
    }

    /// <summary>
    /// Linear search of the option array; an empty array gives false, and a null array throws on
    /// Length.
    /// </summary>
    bool IsOption(UI_Inventory_ItemPopup.eBUTTON[] _eButtons, UI_Inventory_ItemPopup.eBUTTON _eTarget)
    {
        for (int n = 0; n < _eButtons.Length; ++n)
        {
            if (_eButtons[n] == _eTarget)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Places the icon and the cost label symmetrically around the parent centre, 10 units apart;
    /// only x changes. For example, icon width 30 and cost width 50 give (30+10+50)/2 = 45 with
    /// integer division, so the icon goes to x=-45 and the cost to x=45.
    /// </summary>
    void RepositionCost(UISprite _icon, UILabel _cost)
    {
        int length = (_icon.width + 10 + _cost.width) / 2;
        Vector3 posIcon = _icon.transform.localPosition;
        posIcon.x = -length;
        _icon.transform.localPosition = posIcon;

        Vector3 posCost = _cost.transform.localPosition;
        posCost.x = length;
        _cost.transform.localPosition = posCost;
    }

    /// <summary>
    /// Passing m_onCallbackRefresh back into Init keeps the same callback stored, and it is then
    /// invoked once after the redraw.
    /// </summary>
    public void Refresh()
    {
        Init(selectedItem, buttonsOption, compare, m_onCallbackRefresh);
        if (m_onCallbackRefresh != null)
            m_onCallbackRefresh();
    }
    
    /// <summary>
    /// The state fields are stored first, so the handlers bound further down call Refresh with this
    /// item and these options.
    /// </summary>
    public void Init(ItemData _itemdata, UI_Inventory_ItemPopup.eBUTTON[] _eButtons, UI_Inventory_ItemPopup.eCOMPARE _eCompare, System.Action _onRefresh)
    {
        selectedItem = _itemdata;
        buttonsOption = _eButtons;
        compare = _eCompare;
        m_onCallbackRefresh = _onRefresh;

        InitName(_itemdata);
        InitItemIcon(_itemdata);
        InitStat(_itemdata, _eCompare);
        InitBaseOption(_itemdata, _eCompare);
        InitRandomOption(_itemdata, _eCompare);
        InitJewels(_itemdata);
        InitSet(_itemdata);
        InitButtons(_itemdata, _eButtons);

        // 슬롯 타입.
        string strslotType = string.Empty;
        // Sub kinds not listed here keep the empty string, so the kind label is blank.
        switch (_itemdata.ItemSubKind)
        {
            case ItemData.eITEM_SUB_KIND.HELMET:
            case ItemData.eITEM_SUB_KIND.CHEST:
            case ItemData.eITEM_SUB_KIND.GLOVES:
            case ItemData.eITEM_SUB_KIND.PANTS:
            case ItemData.eITEM_SUB_KIND.SHOES:
                strslotType = CDataManager.m_LocalText["armor_en"];
                break;

            case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
            case ItemData.eITEM_SUB_KIND.HAND_LEFT:
                strslotType = CDataManager.m_LocalText["weapon_en"];
                break;

            case ItemData.eITEM_SUB_KIND.NECKLACE:
            case ItemData.eITEM_SUB_KIND.RING:
            case ItemData.eITEM_SUB_KIND.EARRING:
                strslotType = CDataManager.m_LocalText["accessories_en"];
                break;
        }

        Transform tfUI_ItemFace = this.transform;
        // The kind label is shown in upper case.
        tfUI_ItemFace.FindChild("Lb_kind").GetComponent<UILabel>().text = strslotType.ToUpper();

        // Init puts the panel back at the origin, where Show's tween also ends.
        tfUI_ItemFace.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Returns at once if the panel is already active, so a second Show neither replaces the close
    /// callback nor restarts the slide.
    /// </summary>
    public void Show(System.Action _onClose)
    {
        if (gameObject.activeSelf)
            return;

        gameObject.SetActive(true);

        m_onCallbackClose = _onClose;

        // The position is forced to START_POS before the 0.2 second tween, and the completion
        // callback snaps it exactly to the origin.
        m_TweenPosition.transform.localPosition = START_POS;
        UI_Menu.PlayTweenPosition(m_TweenPosition, m_TweenPosition.transform.localPosition, Vector3.zero, delegate ()
        {
            m_TweenPosition.transform.localPosition = Vector3.zero;
        }, 0.2f);
    }

    /// <summary>
    /// Does nothing if the panel is already inactive; _immediate picks between deactivating right
    /// away and sliding out first.
    /// </summary>
    public void Hide(bool _immediate = false, System.Action _onFinish = null)
    {
        if (gameObject.activeSelf == false)
            return;

        if (_immediate)
        {
            gameObject.SetActive(false);
            // Only the immediate path removes the jewel-equip popup and item popup components from
            // SceneManager.
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.EquipJewelPopup);
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup);

            // Both paths turn the player's weapon effect objects back on, each only if it exists,
            // before the finish callback runs.
            if (PlayerManager.instance.m_WeaponEffObj != null)
                PlayerManager.instance.m_WeaponEffObj.SetActive(true);
            if (PlayerManager.instance.m_WeaponEffObj_2nd != null)
                PlayerManager.instance.m_WeaponEffObj_2nd.SetActive(true);            

            if (_onFinish != null)
                _onFinish();
        }
        else
        {
            // The panel is deactivated only in the tween's completion callback, so activeSelf
            // stays true while it slides out.
            UI_Menu.PlayTweenPosition(m_TweenPosition, m_TweenPosition.transform.localPosition, START_POS, delegate ()
            {
                m_TweenPosition.transform.localPosition = START_POS;
                gameObject.SetActive(false);

                if (PlayerManager.instance.m_WeaponEffObj != null)
                    PlayerManager.instance.m_WeaponEffObj.SetActive(true);
                if (PlayerManager.instance.m_WeaponEffObj_2nd != null)
                    PlayerManager.instance.m_WeaponEffObj_2nd.SetActive(true);                

                if (_onFinish != null)
                    _onFinish();
            }, 0.2f);
        }
    }
}
