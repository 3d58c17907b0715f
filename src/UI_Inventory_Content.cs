/*
 * Drives one inventory slot: InitComponents caches the child widgets by path, and Init then fills
 * them from an ItemData or blanks the slot when given null. SetItemData chooses the equipment,
 * jewel or material panel by item kind. It also wires the upgrade, equip, lock, slot and
 * gold-block handlers, and for worn equipment it shows either the upgrade button or the price
 * block by comparing gold with the level-up price. Upgrades run either once per click or through a
 * press-and-hold coroutine that repeats them at shrinking intervals and then in growing batches.
 * Two shared flags keep the click that ends a hold from adding one more upgrade. Lock clicks only
 * send a request, and ChangeLockItemUi, registered on the item, redraws the lock state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using blame_messages;
using System;

public class UI_Inventory_Content : MonoBehaviour
{
    public int m_nContentIndex;

    UILabel m_lbName;
    UISprite m_spCheck;
    UISprite m_spItem;

    UILabel m_lbStat;
    UIButton m_btItemSlot;
    UISprite m_spGrade;
    UISprite m_spUp;

    GameObject m_goItemInfo;
    GameObject m_goJewelInfo;
    GameObject m_goMaterialInfo;
    /// <summary>
    /// Three entries are built in InitComponents, one per Sp_Slot0..2 child under
    /// UI_ItemInfo/UI_Jewels.
    /// </summary>
    Socket[] m_sockets;

    UILabel m_lbGrade;
    UILabel m_lbLevel;
    UILabel m_lbToughen;
    UILabel m_lbJewelStat;
    UILabel m_lbJewelGrade;
    UILabel m_lbMaterialNumber;
    UILabel m_lbCompare;

    GameObject m_goEquiped;
    GameObject m_goInserted;

    GameObject m_SetObj; // 장비 세트 효과 받는 아이템
    UI_Inventory_EquipedSlot.eSET m_EquipSetType; // 세트 번호

    public GameObject m_btUpgrade_Obj;
    /// <summary>
    /// True while a hold coroutine started by PressUpgrade is running; it is cleared on release and
    /// when SetItemData stops the coroutines for lack of gold.
    /// </summary>
    public bool m_itemUpgrade_PressBool = false;
    /// <summary>
    /// Set to true only after the hold coroutine has waited its first 0.01 s; ClickUpgrade consumes
    /// it, so a click ending a real hold performs no extra upgrade.
    /// </summary>
    public bool m_itemUp_CoroutinesBool = false;

    float m_ItemUpgread_DelayTime = 0;

    /// <summary>
    /// Set by Init, including to null; PressUpgrade and the hold coroutine upgrade this value
    /// rather than a captured parameter.
    /// </summary>
    public ItemData item { get; private set; }

    public UIButton m_btUpgrade;
    UISprite m_spUpgradeBlock;
    UILabel m_lbUpgradeBlockPrice;
    UILabel m_lbUpgradePrice;

    UIButton m_btEquip;
    UIButton m_kLockButton;
    UISprite m_kLockButtonSprite;
    UISprite m_kLockIIconSprite;

    /// <summary>
    /// Keyed by the item's lock flag: true selects the locked icon, false the unlocked one.
    /// </summary>
    static Dictionary<bool, string> LockSpriteName = new Dictionary<bool, string>()
    {
        {true, "lock_icon"},
        {false, "lock_off_icon"},
    };

    /// <summary>
    /// Maps an item kind to the info panel that holds its lock button and lock sprite; a kind
    /// outside these four keys makes the indexer in SetItemLockButton throw KeyNotFoundException.
    /// </summary>
    static Dictionary<ItemData.eITEM_KIND, string> m_dicUiItemInfo = new Dictionary<ItemData.eITEM_KIND, string>()
    {
        { ItemData.eITEM_KIND.EQUIP, "UI_ItemInfo"},
        { ItemData.eITEM_KIND.JEWEL, "UI_JewelInfo"},
        { ItemData.eITEM_KIND.ETC, "UI_MaterialInfo"},
        { ItemData.eITEM_KIND.PROMOTION_STONE, "UI_MaterialInfo"},
    };

    UILabel m_lbUpgrade;    
    UILabel m_lbEquip;

    void Awake()
    {
    }

    /// <summary>
    /// Must run before Init or any Set method, because every later method dereferences the widgets
    /// found here. Find throws a NullReferenceException if a listed child path is absent.
    /// </summary>
    public void InitComponents()
    {
        m_lbName = transform.Find("Lb_Name").GetComponent<UILabel>();
        m_spItem = transform.Find("Sp_Icon").GetComponent<UISprite>();
        m_spCheck = transform.Find("Sp_Check").GetComponent<UISprite>();

        m_lbStat = transform.Find("UI_ItemInfo/Lb_Stat").GetComponent<UILabel>();
        m_btItemSlot = transform.Find("Bt_Background").GetComponent<UIButton>();
        m_spGrade = transform.Find("Bt_Background/Sp_Grade").GetComponent<UISprite>();
        m_spUp = transform.Find("UI_ItemInfo/Sp_Comparison_Up").GetComponent<UISprite>();

        m_goItemInfo = transform.Find("UI_ItemInfo").gameObject;
        m_SetObj = m_goItemInfo.transform.FindChild("Sp_Set").gameObject;
        m_goJewelInfo = transform.Find("UI_JewelInfo").gameObject;
        m_goMaterialInfo = transform.Find("UI_MaterialInfo").gameObject;

        m_lbGrade = transform.Find("UI_ItemInfo/Lb_Grade").GetComponent<UILabel>();
        m_lbToughen = transform.Find("Sp_Toughen/Lb_Toughen").GetComponent<UILabel>();
        m_lbLevel = transform.Find("Sp_Toughen/Lb_Lv").GetComponent<UILabel>();

        // Only the prefix is written here, and it is written once; the level number itself goes
        // into m_lbToughen through SetToughen.
        m_lbLevel.text = CDataManager.m_LocalText["level_short"] + " ";

        m_lbJewelStat = transform.Find("UI_JewelInfo/Lb").GetComponent<UILabel>();
        m_lbJewelGrade = transform.Find("UI_JewelInfo/Lb_Grade").GetComponent<UILabel>();

        m_lbMaterialNumber = transform.Find("UI_MaterialInfo/Lb_Number").GetComponent<UILabel>();
        m_lbCompare = transform.Find("UI_ItemInfo/Lb_Compare").GetComponent<UILabel>();

        m_spCheck.gameObject.SetActive(false);

        // Each socket pairs a slot frame with its jewel icon, so SetItemData can show the frame
        // and the jewel independently.
        m_sockets = new Socket[3];
        for (int i = 0; i < m_sockets.Length; i++)
        {
            GameObject goSlot = transform.Find("UI_ItemInfo/UI_Jewels/" + "Sp_Slot" + i).gameObject;
            GameObject goJewel = goSlot.transform.Find("Sp_Jewel").gameObject;

            Socket stSocket = new Socket(goSlot, goJewel);
            m_sockets[i] = stSocket;
        }

        // The inserted, equipped and new markers start hidden; SetInserted, the worn-state branch
        // and the itemIsNew check turn them on later.
        m_goInserted = transform.Find("Sp_Inserted").gameObject;
        m_goInserted.SetActive(false);
        m_goEquiped = transform.Find("UI_ItemInfo/Sp_Equiped").gameObject;
        m_goEquiped.SetActive(false);
        m_newObj = transform.Find("Sp_New").gameObject;
        m_newObj.SetActive(false);
    }

    /// <summary>
    /// The two markers are reset before either branch runs, so a slot reused for a different item
    /// never keeps a stale equipped or inserted mark.
    /// </summary>
    public void Init(ItemData itemData, EventDelegate.Callback callBack = null)
    {
        item = itemData;
        m_goInserted.SetActive(false);
        m_goEquiped.SetActive(false);

        if (itemData != null)
        {
            SetItemData(itemData, callBack);
        }
        else
        {
            // A null item hides every panel and clears the slot's click handler, so an empty slot
            // reacts to nothing and shows the plain grade frame.
            m_spCheck.gameObject.SetActive(false);
            m_lbName.gameObject.SetActive(false);
            m_spItem.gameObject.SetActive(false);
            m_goItemInfo.SetActive(false);
            m_goJewelInfo.SetActive(false);
            m_goMaterialInfo.SetActive(false);
            m_btItemSlot.onClick.Clear();
            m_spGrade.spriteName = "item_nomal_gd";
            m_lbToughen.transform.parent.gameObject.SetActive(false);
            m_newObj.SetActive(false);
        }
    }

    /// <summary>
    /// The check mark's own active flag is the selection state, so no separate bool is kept.
    /// </summary>
    public bool GetCheck()
    {
        return m_spCheck.gameObject.activeSelf;
    }

    public void SetCheck(bool bActive)
    {
        m_spCheck.gameObject.SetActive(bActive);
    }

    public void SetInserted(bool bActive)
    {
        m_goInserted.SetActive(bActive);
    }

    /// <summary>
    /// Fills every widget for a non-null item. The level-up price is fetched first because it feeds
    /// both the upgrade label and the gold comparison for worn items.
    /// </summary>
    void SetItemData(ItemData itemData, EventDelegate.Callback callBack)
    {
        double fLevelPrice = InGameItemManager.instance.GetLevelUpPrice(itemData);

        m_lbName.text = itemData.ItemNameId;
        Color color = ItemManager.instance.GetColorOfGrade(itemData.Grade);
        m_lbName.color = color;
        m_lbName.gameObject.SetActive(true);

		// Hidden for every kind here; only SetUpSetItem, reached for worn equipment, can show it
		// again.
		m_SetObj.SetActive(false);

        m_spItem.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
        m_spItem.spriteName = itemData.SpriteName;
        m_spItem.gameObject.SetActive(true);

        // The upgrade and equip widgets are looked up on every call rather than in InitComponents,
        // which is why the public m_btUpgrade is only valid after the first SetItemData.
        m_btUpgrade = transform.FindChild("UI_ItemInfo/Bt_Upgrade").GetComponent<UIButton>();
        m_lbUpgradePrice = transform.FindChild("UI_ItemInfo/Bt_Upgrade/Lb_Price").GetComponent<UILabel>();
        m_lbUpgrade = transform.FindChild("UI_ItemInfo/Bt_Upgrade/Lb_Upgrade").GetComponent<UILabel>();

        m_lbUpgrade.text = CDataManager.m_LocalText["upgrade_en"];       

        // EventDelegate.Set replaces the previous handler, so a reused slot upgrades the newly
        // bound item, not the old one.
        EventDelegate.Set(m_btUpgrade.onClick, ()=>
        {
            ClickUpgrade(itemData);
        });

        m_spUpgradeBlock = transform.FindChild("UI_ItemInfo/Sp_UpgradeBlock").GetComponent<UISprite>();

        m_btUpgrade_Obj = m_btUpgrade.transform.gameObject;
        UIEventListener.Get(m_btUpgrade_Obj).onPress += PressUpgrade;

        // The gold popup shop entry is cached on the manager from the first ShopData of type
        // INVENTORY_POPUP_GOLD. If none exists it stays null and the search repeats on the next
        // call.
        if (InventoryManager.instance.m_PopupGoldShopData == null)
        {
            for (int i = 0; i < CDataManager.ShopDatas.Count; i++)
            {
                ShopData shopData = CDataManager.ShopDatas[i];
                if (shopData.ShopType == ShopData.eNSHOP_TYPE.INVENTORY_POPUP_GOLD)
                {
                    InventoryManager.instance.m_PopupGoldShopData = shopData;
                    break;
                }
            }
        }

        UIButton spBlockbutton = m_spUpgradeBlock.GetComponent<UIButton>();
        if (spBlockbutton != null)
        {
            // Clicking the block, shown when gold is short, records OPEN_GOLDBOX as the save state
            // before sending the put-in-inventory request.
            EventDelegate.Set(spBlockbutton.onClick, () =>
            {                
                InGameManager.instance.m_GameSaveState = InGameManager.eGAME_SAVE_STATE.OPEN_GOLDBOX;
                NetworkManager.instance.networkSender.SendPutInInventory();
            });
        }

        m_lbUpgradeBlockPrice = transform.FindChild("UI_ItemInfo/Sp_UpgradeBlock/Lb_Price").GetComponent<UILabel>();

        m_btEquip = transform.FindChild("UI_ItemInfo/Bt_Equip").GetComponent<UIButton>();
        m_lbEquip = transform.FindChild("UI_ItemInfo/Bt_Equip/Lb_Equip").GetComponent<UILabel>();
        m_lbEquip.text = CDataManager.m_LocalText["equip"];

        EventDelegate.Set(m_btEquip.onClick, () =>
        {
            ClickEquipItem(itemData);
        });
        // Each kind's lock button is on its info panel (m_dicUiItemInfo).
        SetItemLockButton(itemData);

        // In NORMAL mode the check mark is always cleared; in other modes it keeps whatever
        // SetCheck gave it.
        if (InventoryManager.instance.m_InvenMode == InventoryManager.eINVEN_MODE.NORMAL)
        {
            m_spCheck.gameObject.SetActive(false);
        }

        if (itemData.itemIsNew)
        {
            m_newObj.SetActive(true);
        }
        else
        {
            m_newObj.SetActive(false);
        }

        // Jewels show stat name and value on two lines, and the slot click runs the caller's
        // callback.
        if (itemData.ItemKind == ItemData.eITEM_KIND.JEWEL)
        {
            m_goItemInfo.SetActive(false);
            m_goJewelInfo.SetActive(true);
            m_goMaterialInfo.SetActive(false);

            string statName = InventoryManager.instance.GetItemStatName(itemData);
            string value = InventoryManager.instance.GetItemStatValue(itemData, itemData.m_lLevel);

            m_lbJewelStat.text = statName + "\n" + value;
            m_lbJewelGrade.text = ItemManager.instance.GetGradeText(itemData.Grade);
            m_lbJewelGrade.color = color;

            // The level prefix and the level number are both hidden for jewels.
            m_lbLevel.gameObject.SetActive(false);
            m_lbToughen.gameObject.SetActive(false);

            m_spGrade.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
            m_spGrade.spriteName = "item_" + itemData.Grade.ToString().ToLower() + "_gd";

            EventDelegate.Set(m_btItemSlot.onClick, callBack);
        }
        else if (itemData.ItemKind == ItemData.eITEM_KIND.ETC || itemData.ItemKind == ItemData.eITEM_KIND.PROMOTION_STONE)
        {
            m_goItemInfo.SetActive(false);
            m_goJewelInfo.SetActive(false);
            m_goMaterialInfo.SetActive(true);

            m_lbMaterialNumber.text = itemData.m_nCurrentStackCount.ToString();

            m_spGrade.spriteName = "item_nomal_gd";

            m_btItemSlot.onClick.Clear();
        }
        else
        {
            m_goItemInfo.SetActive(true);
            m_goJewelInfo.SetActive(false);
            m_goMaterialInfo.SetActive(false);

            // The numeric value is formatted through NumToUnitStr here. The string form is
            // computed but not displayed in this branch.
            double value = InventoryManager.instance.GetItemStatValueAsDouble(itemData, itemData.m_lLevel);
            string str = InventoryManager.instance.GetItemStatValue(itemData, itemData.m_lLevel);

            if (itemData.ItemKind == ItemData.eITEM_KIND.EQUIP)
            {
                // Hand slots get an attack prefix and the five armour slots a defence prefix.
                // Other equipment sub kinds leave the label as it was, while non-equipment kinds
                // show the bare number.
                if (itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT)
                {
                    m_lbStat.text = "Att. " + UI_Menu.NumToUnitStr(value);
                }
                else if (itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.CHEST || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.GLOVES ||
                    itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HELMET || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.PANTS ||
                    itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.SHOES)
                {
                    m_lbStat.text = "Def. " + UI_Menu.NumToUnitStr(value);
                }
            }
            else
            {
                m_lbStat.text = UI_Menu.NumToUnitStr(value);
            }

            SetCompareData(itemData, m_spUp, m_lbCompare);

            m_spGrade.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
            m_spGrade.spriteName = "item_" + itemData.Grade.ToString().ToLower() + "_gd";

            EventDelegate.Set(m_btItemSlot.onClick, callBack);

            m_lbUpgradePrice.text = UI_Menu.NumToUnitStr(fLevelPrice);
                        
            // All three slots are hidden first, then one is shown per m_jewels entry. For example,
            // jewels {gem, null} shows slots 0 and 1 with a jewel only in slot 0, and slot 2 stays
            // hidden.
            for (int i = 0; i < m_sockets.Length; i++)
            {
                m_sockets[i].m_goSlot.SetActive(false);
            }
            for (int i = 0; i < itemData.m_jewels.Length; i++)
            {
                m_sockets[i].m_goSlot.SetActive(true);
                m_sockets[i].m_goJewel.SetActive(itemData.m_jewels[i] != null);
            }

            m_lbGrade.text = ItemManager.instance.GetGradeText(itemData.Grade);
            m_lbGrade.color = color;

            m_lbLevel.gameObject.SetActive(true);
            m_lbToughen.gameObject.SetActive(true);

            SetToughen(itemData, m_lbToughen);
            
            if(itemData.m_eState == blame_messages.ItemStatus.Worn)
            {
                m_goEquiped.SetActive(true);
                // Worn items offer upgrading. With gold at or above the price the button shows;
                // otherwise the priced block shows, and a running hold coroutine is stopped so it
                // cannot keep upgrading without funds.
                if (PlayerManager.instance.m_PlayerInfo[0].gold >= fLevelPrice)
                {
                    m_btUpgrade.gameObject.SetActive(true);
                    m_spUpgradeBlock.gameObject.SetActive(false);
                }
                else
                {
                    if (m_itemUpgrade_PressBool)
                    {
                        StopAllCoroutines();
                        m_itemUpgrade_PressBool = false;
                    }

                    m_spUpgradeBlock.gameObject.SetActive(true);
                    m_lbUpgradeBlockPrice.text = UI_Menu.NumToUnitStr(fLevelPrice);
                    m_btUpgrade.gameObject.SetActive(false);
                }             

                m_btEquip.gameObject.SetActive(false);
                
                SetUpSetItem(itemData);
            }
            else
            {
                m_spUpgradeBlock.gameObject.SetActive(false);
                m_btUpgrade.gameObject.SetActive(false);
                m_btEquip.gameObject.SetActive(true);
            }
            // The lock button is switched on only in the equipment branch; jewel and material
            // slots keep whatever active state their panel's button already had.
            SetLockButtonActive(true);
        }
    }

    /// <summary>
    /// SET1 and SET2 both show the same marker, and NONE hides it. Any other eSET value leaves it
    /// as SetItemData set it, which is hidden.
    /// </summary>
    void SetUpSetItem(ItemData itemData)
    {
        m_EquipSetType = InventoryManager.instance.IsSet(InventoryManager.instance.equipItemSetIndexs, itemData);
        switch (m_EquipSetType)
        {
            case UI_Inventory_EquipedSlot.eSET.NONE:
                m_SetObj.SetActive(false);
                break;
            case UI_Inventory_EquipedSlot.eSET.SET1:
                m_SetObj.SetActive(true);
                break;
            case UI_Inventory_EquipedSlot.eSET.SET2:
                m_SetObj.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Activating the parent (Sp_Toughen) is needed because Init hides that container for empty
    /// slots.
    /// </summary>
    void SetToughen(ItemData itemData, UILabel lbToughen)
    {
        lbToughen.transform.parent.gameObject.SetActive(true);
        lbToughen.text = itemData.m_lLevel.ToString();
    }

    /// <summary>
    /// Refreshes only the values an upgrade can change, without touching panels or handlers. Unlike
    /// SetItemData, it shows the raw stat string, and the jewel label loses its stat-name line.
    /// </summary>
    void SetItemStat(ItemData itemData)
    {
        if (itemData.ItemKind == ItemData.eITEM_KIND.JEWEL)
        {
            string str = InventoryManager.instance.GetItemStatValue(itemData, itemData.m_lLevel);
            m_lbJewelStat.text = str;

            SetToughen(itemData, m_lbToughen);
        }
        else if (itemData.ItemKind == ItemData.eITEM_KIND.ETC || itemData.ItemKind == ItemData.eITEM_KIND.PROMOTION_STONE)
        {
            m_lbMaterialNumber.text = itemData.m_nCurrentStackCount.ToString();
        }
        else
        {
            string str = InventoryManager.instance.GetItemStatValue(itemData, itemData.m_lLevel);
            m_lbStat.text = str;

            if (itemData.ItemKind == ItemData.eITEM_KIND.EQUIP)
            {
                if (itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT)
                {
                    m_lbStat.text = "Att. " + str;
                }
                else if (itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.CHEST || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.GLOVES ||
                    itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HELMET || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.PANTS ||
                    itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.SHOES)
                {
                    m_lbStat.text = "Def. " + str;
                }
            }
            else
            {
                m_lbStat.text = str;
            }

            double fLevelPrice = InGameItemManager.instance.GetLevelUpPrice(itemData);
            m_lbUpgradePrice.text = UI_Menu.NumToUnitStr(fLevelPrice);

            SetToughen(itemData, m_lbToughen);
        }
    }

    /// <summary>
    /// Compares rounded average stats against the item in the same equipped slot and shows the
    /// arrow and difference only when the difference is positive. For example, 152.4 − 140.6 = 11.8
    /// rounds to 12 and is shown, while 140.3 − 140.6 rounds to 0 and is hidden. With nothing
    /// equipped, the whole unrounded current value is shown as the gain.
    /// </summary>
    void SetCompareData(ItemData currentItem, UISprite spUp, UILabel lbCompare)
    {
        float currentValue = (float)InventoryManager.instance.GetItemStatAverageValue(currentItem, currentItem.m_lLevel);
        ItemData equipedItem = InventoryManager.instance.GetSameItemInSlot(currentItem);
        if (equipedItem != null)
        {
            float equipedValue = (float)InventoryManager.instance.GetItemStatAverageValue(equipedItem, equipedItem.m_lLevel);
            float compare = currentValue - equipedValue;
            compare = Mathf.Round(compare);
            if (compare > 0)
            {
                spUp.gameObject.SetActive(true);
                lbCompare.gameObject.SetActive(true);
                lbCompare.text = UI_Menu.NumToUnitStr(compare);
            }
            else
            {
                spUp.gameObject.SetActive(false);
                lbCompare.gameObject.SetActive(false);
            }
        }
        else
        {
            spUp.gameObject.SetActive(true);
            lbCompare.gameObject.SetActive(true);
            lbCompare.text = UI_Menu.NumToUnitStr(currentValue);
        }
    }

    /// <summary>
    /// The tutorial check runs before the hold flag test, so a tutorial step at floor 2 with no
    /// rebirths advances even on a click that ends a hold.
    /// </summary>
    void ClickUpgrade(ItemData item)
    {
        //트루 튜토
        if (PlayerManager.instance.playerInfoList[0].m_CurFloor == 2 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0 && 
            TutorialManager.instance.m_tutorial_1 != null)
        {
            if (TutorialManager.instance.m_FoorStepInStep == 2 || TutorialManager.instance.m_FoorStepInStep == 5)
            {
                TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
            } 
        }

        // A true flag means the hold coroutine already performed upgrades for this press, so the
        // flag is reset and the single click upgrade is skipped.
        if (m_itemUp_CoroutinesBool)
        {
            m_itemUp_CoroutinesBool = false;
            return;
        }

        // The stat labels are refreshed from the same item right after the upgrade so the slot
        // shows the new level and price.
        InventoryManager.instance.UpgradeInvenItem(item);
        SetItemStat(item);
    }

    /// <summary>
    /// On press it starts at most one hold coroutine, guarded by m_itemUpgrade_PressBool. On
    /// release it stops every coroutine on this component and clears the flag.
    /// </summary>
    void PressUpgrade(GameObject _obj, bool isPressed)
    {
        // During the tutorial at floor 2 with no rebirths, holding does nothing, so upgrades there
        // come only from ClickUpgrade and its tutorial check.
        if(TutorialManager.instance.m_TutoriaStart)
        {
            if (PlayerManager.instance.m_PlayerInfo[0].m_CurFloor == 2 && PlayerManager.instance.m_PlayerInfo[0].m_MaxRebirthTimes == 0)
            {
                return;
            }
        }

        if (isPressed)
        {
            if (!m_itemUpgrade_PressBool)
            {
                m_ItemUpgread_DelayTime = 0.15f;
                StartCoroutine(PressItemUpgrade(item));
                m_itemUpgrade_PressBool = true;
                m_itemUp_CoroutinesBool = false; 

            }
        }
        else
        {
            StopAllCoroutines();
            m_itemUpgrade_PressBool = false;
        }
    }

    /// <summary>
    /// Loops until it is stopped. The first ten iterations upgrade once each, and later ones
    /// upgrade in batches of 10 + count, so batch sizes run 10, 11, 12 and so on up to 49 once
    /// count is capped at 39.
    /// </summary>
    IEnumerator PressItemUpgrade(ItemData itemData)
    {
        float DelayTime = 0;
        float DelayTimePow = 0;
        int tic = 0;
        int tic2 = 0;
        int count = 0;
        // If the press is released within this 0.01 s, the coroutine is stopped before the flag is
        // set, and the following click performs a normal single upgrade.
        yield return new WaitForSecondsRealtime(0.01f);
        m_itemUp_CoroutinesBool = true;

        while (true)
        {
            yield return null;

            // The step grows from CalcPow(tic * 2, 3) / 1000 until it reaches 0.15 and then stays
            // pinned there. Since 0.1 − 0.15 is negative, the wait then drops to the 0.001 s
            // floor.
            if (DelayTimePow >= 0.15f)
            {
                DelayTimePow = ((float)0.15);
            }
            else
            {
                DelayTimePow = UtilManager.instance.CalcPow(tic * 2, 3f) / (float)1000;
            }

            DelayTime =  0.1f - DelayTimePow;
            if (DelayTime < 0.001f)
            {
                DelayTime = 0.001f;
            }
            tic++;
            
            // tic is incremented before this test, so iterations with tic 1..10 take the
            // single-upgrade path and batch mode starts on the eleventh.
            if (tic > 10)
            {
                bool b10Upgrade = true;

                for (int i = 0; i < 10 + count; i++)
                {
                    b10Upgrade = InventoryManager.instance.UpgradeInvenItem2(item);
                    SetItemStat(item);
                  
                    // When UpgradeInvenItem2 returns false, the inventory view is refreshed and
                    // the rest of this batch is skipped, but the loop keeps running until release.
                    if (!b10Upgrade)
                    {
                        InGameManager.instance.m_uiInven.Refresh();
                            break;
                    }
                }
                
                count++;

                if (count >= 39)
                {
                    count = 39;
                }
            }
            else
            {
                InventoryManager.instance.UpgradeInvenItem(item);
                SetItemStat(item);
            }

            // Real-time waits keep the repeat rate independent of Time.timeScale.
            yield return new WaitForSecondsRealtime(DelayTime);
        }
    }

    /// <summary>
    /// The manager flag is set before the request so that it is already in place when the equip
    /// reply is handled elsewhere.
    /// </summary>
    void ClickEquipItem(ItemData item)
    {
        InventoryManager.instance.m_IngameEquipItem = true;
        NetworkManager.instance.networkSender.SendEquipItem(item.m_lServerUniqueId, blame_messages.ItemStatus.Worn);
    }

    /// <summary>
    /// Looks up the lock button, its icon and the locked marker inside the kind's info panel. It
    /// also registers ChangeLockItemUi as the item's LockAction so the slot redraws whenever that
    /// delegate is invoked.
    /// </summary>
    void SetItemLockButton(ItemData kItemData)
    {
        string kItemOption = m_dicUiItemInfo[kItemData.ItemKind];
        string strLockPath = kItemOption + "/Bt_Lock";
        string strLockButtonIconPath = "Lock_icon";
        string strLockSpritePath = kItemOption + "/Sp_Locked";

        Transform kTransform = null;
        kTransform = transform.FindChild(strLockPath);
        m_kLockButton = kTransform.GetComponent<UIButton>();

        kTransform = m_kLockButton.transform;
        
        kTransform = kTransform.FindChild(strLockButtonIconPath);
        m_kLockButtonSprite = kTransform.GetComponent<UISprite>();

        kItemData.LockAction = ChangeLockItemUi;

        EventDelegate.Set(m_kLockButton.onClick, () =>
        {
            OnClickItemLock(kItemData);
        });

        kTransform = transform.FindChild(strLockSpritePath);
        m_kLockIIconSprite = kTransform.GetComponent<UISprite>();

        // Drawn once immediately so the slot matches the item's current lock flag before any reply
        // arrives.
        ChangeLockItemUi(kItemData);
    }

    void SetLockButtonActive(bool bActive)
    {
        GameObject kLockButton = m_kLockButton.gameObject;
        kLockButton.SetActive(bActive);
    }

    /// <summary>
    /// XOR with true negates the current flag, so a locked item (true ^ true = false) requests an
    /// unlock and an unlocked one requests a lock. The UI is not changed here.
    /// </summary>
    void OnClickItemLock(ItemData kItem)
    {
        bool bClick = true;
        InventoryManager.instance.ReserveLockItems(kItem);
        
        bool isLock = kItem.itemIsLock ^ bClick;
        NetworkManager.instance.networkSender.SendItemLock(kItem.m_lServerUniqueId, isLock);
    }

    /// <summary>
    /// The locked marker follows the flag, and the button icon swaps between the two LockSpriteName
    /// entries. The size is forced to 30 by 30 after the sprite swap.
    /// </summary>
    public void ChangeLockItemUi(ItemData kItem)
    {
        GameObject goLockIcon = m_kLockIIconSprite.gameObject;
        goLockIcon.SetActive(kItem.itemIsLock);

        m_kLockButtonSprite.spriteName = LockSpriteName[kItem.itemIsLock];

        m_kLockButtonSprite.width = 30;
        m_kLockButtonSprite.height = 30;
    }

    /// <summary>
    /// Pairs an option sprite with its label.
    /// </summary>
    public class Option
    {
        public UISprite m_spOption;
        public UILabel m_lbOption;

        public Option(UISprite spOption, UILabel lbOption)
        {
            m_spOption = spOption;
            m_lbOption = lbOption;
        }
    }

    /// <summary>
    /// Holds one jewel slot frame and the jewel icon inside it; SetItemData toggles them
    /// separately.
    /// </summary>
    public class Socket
    {
        public GameObject m_goSlot;
        public GameObject m_goJewel;

        public Socket(GameObject goSlot, GameObject goJewel)
        {
            m_goSlot = goSlot;
            m_goJewel = goJewel;
        }
    }

	/// <summary>
	/// Holds the new-item marker, found in InitComponents and shown from ItemData.itemIsNew.
	/// </summary>
	GameObject m_newObj;
}
