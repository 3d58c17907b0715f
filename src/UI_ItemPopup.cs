/*
 * Builds the detail popup for one ItemData and binds its buttons. Init looks up the inventory list
 * and marks it busy with inventoryStep 1. It then fills each section of the popup from the item in
 * turn and, when comparison applies, opens a second popup for the equipped item of the same type.
 * Button handlers are bound as closures over the item. ClickClose hides the popup at once and
 * schedules CloseItemPopup after a delay, which deletes both popups and sets inventoryStep back to
 * 0.
 */
using UnityEngine;

public class UI_ItemPopup : UI_Inventory_ItemPopup
{
    /// <summary>
    /// Set in Init. CloseItemPopup uses it without a null check, so Init must run before a close.
    /// </summary>
    UI_InventoryItems m_InvenItems;
    /// <summary>
    /// Assigned only when InitComparePopup opens a compare popup; otherwise it stays null and
    /// ClickClose skips it.
    /// </summary>
    UI_Inventory_Compare m_InvenCompare;

    Camera m_uiCam;

    /// <summary>
    /// btUpgrade and spUpgradeBlock are set in InitButtons, and lbToughen in InitItemIcon.
    /// SetUpgradeButtonActive and Refresh read them, so both need Init first.
    /// </summary>
    UIButton btUpgrade;
    UISprite spUpgradeBlock;

    UILabel lbToughen;

    #region Variables
    public ItemData selectedItem { get; set; }
    public ItemData equipedSameTypeItem { get; set; }
    public eBUTTON[] buttonsOption { get; private set; }
    public eCOMPARE compare { get; private set; }
    #endregion

    #region Init Functions
    public void Init(ItemData itemdata, eBUTTON[] eButtons, eCOMPARE eCompare)
    {
        // The cast requires the registered InventoryItems component to be a UI_InventoryItems.
        // inventoryStep stays 1 until CloseItemPopup resets it.
        m_InvenItems = (UI_InventoryItems)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InventoryItems);
        m_uiCam = transform.parent.FindChild("Camera").GetComponent<Camera>();
        m_InvenItems.inventoryStep = 1;

        selectedItem = itemdata;
        buttonsOption = eButtons;
        compare = eCompare;

        // Sections are filled in layout order, and none of them reads another's output. The
        // compare popup is opened last, once this popup is complete.
        InitPosition(itemdata, eCompare);
        InitName(itemdata);
        InitItemIcon(itemdata);
        InitStat(itemdata, eCompare);
        InitBaseOption(itemdata, eCompare);
        InitRandomOption(itemdata, eCompare);
        InitJewels(itemdata);
        InitSet(itemdata);
        InitButtons(itemdata, eButtons);
        InitComparePopup(itemdata, eCompare);

        // Runs after the sections are built, so a jewel popup from an earlier item does not remain
        // open alongside this one.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.JewelPopup);
    }

    public void ClickClose()
    {
        gameObject.SetActive(false);

        // 비교창도 같이 닫아주자.
        if (m_InvenCompare != null)
            m_InvenCompare.gameObject.SetActive(false);

        // Each weapon effect object is checked on its own, because either one can be null.
        if (PlayerManager.instance.m_WeaponEffObj != null)
            PlayerManager.instance.m_WeaponEffObj.SetActive(true);

        if (PlayerManager.instance.m_WeaponEffObj_2nd != null)
            PlayerManager.instance.m_WeaponEffObj_2nd.SetActive(true);

        // The list is refreshed immediately, while the popup itself is deleted only later by the
        // delayed CloseItemPopup. Invoke finds that method by its name string, so renaming the
        // method stops the delayed cleanup.
        if (m_InvenItems != null)
            m_InvenItems.Refresh(null);

        // "CloseItemPopup 액션을 InGameManager.instance.GetInvenCloseDelayTime() 초 이후에 시작해 주세요!"    
        Invoke("CloseItemPopup", InGameManager.instance.GetInvenCloseDelayTime());
    }

    void CloseItemPopup()
    {
        // Runs after the delay set in ClickClose. It deletes the compare popup whether or not one
        // was opened, and only then frees the inventory by resetting inventoryStep.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Inventory_Compare);

        m_InvenItems.inventoryStep = 0;
    }

    void InitPosition(ItemData itemdata, eCOMPARE eCompare)
    {
        Vector3 vecFullPosition = new Vector3(307.87f, 0.0f, 0.0f);
        Vector3 vecHalfPosition = new Vector3(-306.55f, 0.0f, 0.0f);

        if (eCompare == eCOMPARE.OFF)
        {
            transform.localPosition = vecFullPosition;
        }
        else if (itemdata.m_eState == blame_messages.ItemStatus.Normal && GetEquipedItem(itemdata) != null)
        {
            transform.localPosition = vecFullPosition;
        }
        else
        {
            transform.localPosition = vecFullPosition;
        }
    }

    void InitName(ItemData itemdata)
    {
        UILabel uiLbName = transform.Find("Sp_Name/Lb_Name").GetComponent<UILabel>();
        uiLbName.text = itemdata.ItemNameId;
    }

    void InitItemIcon(ItemData itemdata)
    {
        UISprite atlasItemIcon = transform.Find("Sp_Item/Sp_Icon").GetComponent<UISprite>();
        UISprite spItem = transform.Find("Sp_Item").GetComponent<UISprite>();
        UILabel spToughen = transform.Find("Sp_Item/Sp_Toughen").GetComponent<UILabel>();
        // The prefix comes from the localized text table under level_short. The level number
        // itself goes into the child label cached in lbToughen, which Refresh rewrites after an
        // upgrade.
        spToughen.text = CDataManager.m_LocalText["level_short"];
        lbToughen = transform.Find("Sp_Item/Sp_Toughen/Lb").GetComponent<UILabel>();
        UILabel uiLbGrade = transform.Find("Sp_Item/Lb_Grade").GetComponent<UILabel>();
        UILabel uiLbPos = transform.Find("Sp_Item/Lb_Position").GetComponent<UILabel>();
        UILabel uiLbSub = transform.Find("Sp_Item/Lb_Sub").GetComponent<UILabel>();
        InitItemIcon(atlasItemIcon, spItem, uiLbGrade, lbToughen, uiLbPos, itemdata, uiLbSub);
    }

    void InitExp(ItemData itemdata)
    {
        UILabel uiLbToughen = transform.Find("Sl_Exp/Lb_Exp").GetComponent<UILabel>();
        UISlider uiSlider = transform.Find("Sl_Exp").GetComponent<UISlider>();
        InitToughen(uiLbToughen, uiSlider, itemdata);
    }

    void InitStat(ItemData itemdata, eCOMPARE eCompare)
    {
        UILabel uiLbStat = transform.Find("Sp_Stat/Lb_Stat").GetComponent<UILabel>();
        UILabel uiLbValue = transform.Find("Sp_Stat/Lb_Value").GetComponent<UILabel>();
        InitStat(itemdata, uiLbStat, uiLbValue);

        UILabel uiLbDiff = transform.Find("Sp_Stat/Lb_Diff").GetComponent<UILabel>();
        UISprite uiSpDiff = transform.Find("Sp_Stat/Sp_Diff").GetComponent<UISprite>();
        InitDiff_Stat(itemdata, eCompare, uiLbDiff, uiSpDiff);
    }

    void InitBaseOption(ItemData itemdata, eCOMPARE eCompare)
    {
        // The layout has two base option rows. Row i is filled from index i of m_baseOptions, and
        // its diff uses the equipped item's matching list, or null when nothing of that type is
        // equipped.
        for (int i = 0; i < 2; i++)
        {
            UILabel uiLbStatBase = transform.Find("Sp_BaseOption/UI_Option" + i + "/Lb_Stat").GetComponent<UILabel>();
            UILabel uiLbValueBase = transform.Find("Sp_BaseOption/UI_Option" + i + "/Lb_Value").GetComponent<UILabel>();
            InitOption(itemdata.m_baseOptions, i, uiLbStatBase, uiLbValueBase);

            UILabel uiLbDiffBase = transform.Find("Sp_BaseOption/UI_Option" + i + "/Lb_Diff").GetComponent<UILabel>();
            UISprite uiSpDiffBase = transform.Find("Sp_BaseOption/UI_Option" + i + "/Sp_Diff").GetComponent<UISprite>();
            ItemData equipItem = GetEquipedItem(itemdata);

            if (equipItem == null)
            {
                InitDiff_Option(itemdata.m_baseOptions, i, eCompare, null, uiLbDiffBase, uiSpDiffBase);
            }
            else
            {
                InitDiff_Option(itemdata.m_baseOptions, i, eCompare, equipItem.m_baseOptions, uiLbDiffBase, uiSpDiffBase);
            }
        }

        // Lb_None is shown only when the base option list is empty.
        transform.Find("Sp_BaseOption/Lb_None").gameObject.SetActive(itemdata.m_baseOptions.Count == 0);
    }

    void InitRandomOption(ItemData itemdata, eCOMPARE eCompare)
    {
        // Works like the base options, but with three rows filled from m_randomOptions.
        for (int i = 0; i < 3; i++)
        {
            UILabel uiLbStat = transform.Find("Sp_RandomOption/UI_Option" + i + "/Lb_Stat").GetComponent<UILabel>();
            UILabel uiLbValue = transform.Find("Sp_RandomOption/UI_Option" + i + "/Lb_Value").GetComponent<UILabel>();
            InitOption(itemdata.m_randomOptions, i, uiLbStat, uiLbValue);

            UILabel uiLbDiff = transform.Find("Sp_RandomOption/UI_Option" + i + "/Lb_Diff").GetComponent<UILabel>();
            UISprite uiSpDiff = transform.Find("Sp_RandomOption/UI_Option" + i + "/Sp_Diff").GetComponent<UISprite>();
            ItemData equipItem = GetEquipedItem(itemdata);

            if (equipItem == null)
            {
                InitDiff_Option(itemdata.m_randomOptions, i, eCompare, null, uiLbDiff, uiSpDiff);
            }
            else
            {
                InitDiff_Option(itemdata.m_randomOptions, i, eCompare, equipItem.m_randomOptions, uiLbDiff, uiSpDiff);
            }
        }

        transform.Find("Sp_RandomOption/Lb_None").gameObject.SetActive(itemdata.m_randomOptions.Count == 0);
    }

    void InitJewels(ItemData itemdata)
    {
        // The layout has three sockets, and socket i is used only when m_jewels has an entry at i.
        // A null entry shows the equip prompt; a filled one shows the jewel's name, its option and
        // an unequip button.
        for (int i = 0; i < 3; i++)
        {
            GameObject obj_Equiped = transform.Find("Sp_Jewels/UI_Socket" + i + "/UI_Equiped").gameObject;
            GameObject obj_UnEquiped = transform.Find("Sp_Jewels/UI_Socket" + i + "/UI_UnEquiped").gameObject;

            if (i < itemdata.m_jewels.Length)
            {
                if (itemdata.m_jewels[i] == null)
                {
                    obj_Equiped.SetActive(false);
                    obj_UnEquiped.SetActive(true);

                    UIButton bt = obj_UnEquiped.transform.Find("Bt").GetComponent<UIButton>();
                    UILabel uiLbUnEquiped = obj_UnEquiped.transform.FindChild("Lb").GetComponent<UILabel>();
                    // The socket grade minus 11 indexes jewelGroupName, so each socket grade must
                    // land inside that array.
                    uiLbUnEquiped.text = itemdata.jewelGroupName[itemdata.SocketProp[i].grade - 11L] + "：可以穿戴。";

                    // Copies i because a C# for loop shares one variable across iterations.
                    // Without the copy, every button's closure would see i after the loop, which
                    // is 3, instead of its own socket.
                    int nIndex = i;

                    EventDelegate.Set(bt.onClick, () => { ClickEquipJewel(itemdata, nIndex); });
                }
                else
                {
                    obj_Equiped.SetActive(true);
                    obj_UnEquiped.SetActive(false);

                    UILabel uiLbStat = obj_Equiped.transform.Find("Lb_Stat").GetComponent<UILabel>();
                    UILabel uiLbValue = obj_Equiped.transform.Find("Lb_Value").GetComponent<UILabel>();
                    UILabel uiLbJewel = obj_Equiped.transform.Find("Lb_jewel").GetComponent<UILabel>();

                    // 보석의 이름을 등급에 맞는 색으로 바꿔준다.
                    Color jewelcolor = ItemManager.instance.GetColorOfGrade(itemdata.m_jewels[i].Grade);
                    uiLbJewel.color = jewelcolor;
                    uiLbJewel.text = itemdata.m_jewels[i].ItemNameId;

                    // The jewel's first random option is shown as its stat line.
                    InitOption(itemdata.m_jewels[i].m_randomOptions, 0, uiLbStat, uiLbValue);

                    UIButton btUnEquip = obj_Equiped.transform.Find("Bt").GetComponent<UIButton>();

                    // 현재 소켓의 인덱스 0~2
                    int nIndex = i;

                    EventDelegate.Set(btUnEquip.onClick, () => { ClickUnequipJewel(itemdata, nIndex); });
                }
            }
            else
            {
                // Sockets past the item's jewel count show neither state, e.g. a two-socket item
                // hides socket 2.
                obj_Equiped.SetActive(false);
                obj_UnEquiped.SetActive(false);
            }
        }

        // Lb_None depends on the socket count, not on whether any jewel is set.
        bool bNoneJewel = (itemdata.m_jewels.Length == 0);
        transform.Find("Sp_Jewels/Lb_None").gameObject.SetActive(bNoneJewel);
    }

    void InitSet(ItemData itemdata)
    {
        UILabel[] uiLbInfos0 = new UILabel[3];
        UILabel[] uiLbInfos1 = new UILabel[3];

        // The set state is computed once from the currently equipped set indexes and passed to
        // every set row.
        UI_Inventory_EquipedSlot.eSET eSet = InventoryManager.instance.IsSet(InventoryManager.instance.equipItemSetIndexs, itemdata);

        Transform tr_UI_Info_None = transform.Find("Sp_Set/Lb_None");
        // All three rows start hidden; only rows backed by set data are turned on below.
        for (int i = 0; i < 3; i++)
        {
            uiLbInfos0[i] = transform.Find("Sp_Set/UI_Info" + i + "/Lb0").GetComponent<UILabel>();
            uiLbInfos1[i] = transform.Find("Sp_Set/UI_Info" + i + "/Lb1").GetComponent<UILabel>();
            uiLbInfos0[i].gameObject.SetActive(false);
            uiLbInfos1[i].gameObject.SetActive(false);
        }

        // A setGroupId of 0 ends here with every set row hidden.
        if (itemdata.setGroupId == 0)
        {
            tr_UI_Info_None.gameObject.SetActive(false);
            return;
        }

        // One row is shown per entry in the set group's data. The three label rows bound how many
        // entries a group can have here.
        for (int i = 0; i < CDataManager.setItemDatas[itemdata.setGroupId].Count; i++)
        {
            tr_UI_Info_None.gameObject.SetActive(false);

            uiLbInfos0[i].gameObject.SetActive(true);
            uiLbInfos1[i].gameObject.SetActive(true);

            SetItemInfo(itemdata, eSet, CDataManager.setItemDatas[itemdata.setGroupId][i], uiLbInfos0[i], uiLbInfos1[i]);
        }
    }

    void InitButtons(ItemData itemdata, eBUTTON[] eButtons)
    {
        // Close
        UIButton btClose = transform.Find("Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(btClose.onClick, () => { ClickClose(); });

        // Upgrade
        spUpgradeBlock = transform.Find("UI_Buttons/Sp_Upgrade_Block").GetComponent<UISprite>();

        // Equip
        UIButton btEquip = transform.Find("UI_Buttons/Bt_Equip").GetComponent<UIButton>();
        // Each handler closes over itemdata, so it acts on the item this popup was built for.
        EventDelegate.Set(btEquip.onClick, () => { ClickEquipItem(itemdata); });

        // Unequip
        UIButton btUnequip = transform.Find("UI_Buttons/Bt_Unequip").GetComponent<UIButton>();
        EventDelegate.Set(btUnequip.onClick, () => { ClickUnequipItem(itemdata); });
        btUnequip.gameObject.SetActive(IsOption(eButtons, eBUTTON.UNEQUIP));

        // The smithy's tabs put the item in their slot.
        UIButton btRegistToughen = transform.Find("UI_Buttons/Bt_RegistToughen").GetComponent<UIButton>();
        EventDelegate.Set(btRegistToughen.onClick, () => { ClickRegist_Toughen(itemdata); });
        btRegistToughen.gameObject.SetActive(IsOption(eButtons, eBUTTON.REGIST_TOUGHEN));

        UIButton btRegistDecomposition = transform.Find("UI_Buttons/Bt_RegistDecomposition").GetComponent<UIButton>();
        EventDelegate.Set(btRegistDecomposition.onClick, () => { ClickRegist_Decomposition(itemdata); });
        btRegistDecomposition.gameObject.SetActive(IsOption(eButtons, eBUTTON.REGIST_DECOMPOSITION));

        UIButton btRegistComposition = transform.Find("UI_Buttons/Bt_RegistComposition").GetComponent<UIButton>();
        EventDelegate.Set(btRegistComposition.onClick, () => { ClickRegist_Composition(itemdata); });
        btRegistComposition.gameObject.SetActive(IsOption(eButtons, eBUTTON.REGIST_COMPOSITION));

        bool bEquipOption = IsOption(eButtons, eBUTTON.EQUIP);
        btEquip.gameObject.SetActive(bEquipOption);
        // The upgrade block is shown whenever EQUIP is absent. If UPGRADE is present,
        // SetUpgradeButtonActive below decides its state again from gold.
        if (bEquipOption)
            spUpgradeBlock.gameObject.SetActive(false);
        else
            spUpgradeBlock.gameObject.SetActive(true);

        // Upgrade
        btUpgrade = transform.Find("UI_Buttons/Bt_Upgrade").GetComponent<UIButton>();
        EventDelegate.Set(btUpgrade.onClick, () => { ClickUpgradeItem(itemdata); });

        // With UPGRADE absent, the button stays hidden and the block keeps the state chosen from
        // EQUIP.
        bool bUpgradeOption = IsOption(eButtons, eBUTTON.UPGRADE);
        btUpgrade.gameObject.SetActive(bUpgradeOption);
        if (bUpgradeOption)
        {
            SetUpgradeButtonActive(itemdata);
        }

        // Sell
        UIButton btSell = transform.Find("UI_Buttons/Bt_Sell").GetComponent<UIButton>();
        EventDelegate.Set(btSell.onClick, () => { ClickSell(itemdata); });
        btSell.gameObject.SetActive(IsOption(eButtons, eBUTTON.SELL));

        GameObject obj_SellBlock = transform.Find("UI_Buttons/Sp_Sell_Block").gameObject;
        // SELL_BLOCK is checked separately from SELL, so the block and the sell button are toggled
        // independently.
        obj_SellBlock.SetActive(IsOption(eButtons, eBUTTON.SELL_BLOCK));
    }
    #endregion

    #region Refresh Functions
    // 업그레이드 이후에 UI 새로 고침.
    public void Refresh()
    {
        // Only the level label and the stat section are rebuilt; options, jewels and buttons keep
        // what Init drew.
        lbToughen.text = "" + selectedItem.m_lLevel;
        InitStat(selectedItem, compare);
    }

    // 인벤토리/개량 업그레이드 버튼 활성화 결정 함수
    public void SetUpgradeButtonActive(ItemData itemdata)
    {
        // Compares the first player info's gold against the level-up price, and equal gold is
        // enough. For example, a price of 500 with 500 gold shows the button, while 499 gold shows
        // the block.
        double fPrice = InGameItemManager.instance.GetLevelUpPrice(itemdata);
        if (PlayerManager.instance.m_PlayerInfo[0].gold >= fPrice)
        {
            btUpgrade.gameObject.SetActive(true);
            spUpgradeBlock.gameObject.SetActive(false);
        }
        else
        {
            btUpgrade.gameObject.SetActive(false);
            spUpgradeBlock.gameObject.SetActive(true);
        }
    }
    #endregion

    #region Private Functions
    // 옵션이 있는지 찾아주는 함수!
    bool IsOption(eBUTTON[] eButtons, eBUTTON eTarget)
    {
        // A linear scan; an empty array gives false and a null array throws.
        for (int i = 0; i < eButtons.Length; i++)
        {
            if (eButtons[i] == eTarget)
                return true;
        }

        return false;
    }

    void InitComparePopup(ItemData itemdata, eCOMPARE eCompare)
    {
        // 인벤토리에 있는 아이템들을 띄우기 + COMPARE 옵션이 켜져있으면
        if (eCompare == eCOMPARE.ON && itemdata.m_eState == blame_messages.ItemStatus.Normal)
        {
            // The result is stored before the null check, so equipedSameTypeItem becomes null when
            // nothing of this type is equipped.
            equipedSameTypeItem = GetEquipedItem(itemdata);

            if (equipedSameTypeItem != null)
            {
                // The compare popup is a separate scene component; ClickClose hides it and
                // CloseItemPopup deletes it.
                m_InvenCompare = (UI_Inventory_Compare)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Inventory_Compare);
                m_InvenCompare.Init(equipedSameTypeItem);
            }
        }
    }
    #endregion
}
