/*
 * Drives the item-grid panel of the inventory screen: five category tabs, a sort popup per tab, a
 * two-column grid of item cells, sell controls and an inventory-slot purchase popup. Init runs the
 * setup steps in a fixed order, after which turning a tab on runs ClickTab, which reruns that
 * tab's current sort callback. That callback calls SetTable, which rebuilds m_currentSortedItems
 * from InventoryManager and rebinds every tracked cell. Selling switches InventoryManager into
 * selling mode and sends the selected items to the server. Cash-based slot purchase does a local
 * cash check before sending the extend request.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteVex;

public class UI_InventoryItems : BaseUIComponent
{
    /// <summary>
    /// The first five values choose which category tabs are usable, SELL makes the select-to-sell
    /// button work, and POSSESSION_NUMBER shows the extend panel with the item count; IsOption
    /// tests membership in the array passed to Init.
    /// </summary>
    public enum eOPTION
    {
        WEAPON,
        DEFENCE,
        ACCESSORY,
        JEWEL,
        ETC,
        SELL,                   // 판매 버튼
        POSSESSION_NUMBER,      // 소지수 확인 + 확장
    }

    /// <summary>
    /// Each tab value equals the matching option value (WEAPON 0 through ETC 4), so casts between
    /// the two enums are safe and (int)m_curTab indexes m_BtSort directly.
    /// </summary>
    public enum eTAB
    {
        WEAPON = (int)UI_InventoryItems.eOPTION.WEAPON,
        DEFENCE = (int)UI_InventoryItems.eOPTION.DEFENCE,
        ACCESSORY = (int)UI_InventoryItems.eOPTION.ACCESSORY,
        JEWEL = (int)UI_InventoryItems.eOPTION.JEWEL,
        ETC = (int)UI_InventoryItems.eOPTION.ETC,
    }

    /// <summary>
    /// Called with the bound item when a grid cell is clicked; Init stores it and every cell
    /// binding forwards to it.
    /// </summary>
    public delegate void Callback_ClickInvenItem(ItemData itemdata);
    public delegate void Callback_Tab(eTAB eTab);


    UIToggle m_tgJewel   = null; 
    UIToggle m_tgWeapon  = null;
    UIToggle m_tgDefence = null;
    UIToggle m_tgAccessory = null;
    UIToggle m_tgEtc     = null;


    GameObject m_isNew_Weapon = null;
    GameObject m_isNew_Defence = null;
    GameObject m_isNew_Acc = null;
    GameObject m_isNew_Jewel = null;
    GameObject m_isNew_Etc = null;

	GameObject m_ExtendInvenSlotObj = null;


    KSTableUtil      m_tableUtill = null;

    List<ItemData> m_currentSortedItems = new List<ItemData>();
    /// <summary>
    /// Holds only the cell scripts that InitContent had to add itself, so SetTable can rebind those
    /// cells in place when the list changes without waiting for the table to call back.
    /// </summary>
    public List<UI_Inventory_Content> contents { get; private set; }


    UILabel m_lbItemNumber = null;

    UIButton m_BtSell = null;
    UIButton m_BtWholeSell = null;
    UIButton m_BtDetSell = null;
    UIButton m_BtCancelSell = null;

    /// <summary>
    /// Indexed by tab value: 0 weapon, 1 defence, 2 accessory, 3 jewel, 4 etc, matching the paths
    /// assigned in InitSellButton.
    /// </summary>
    UIButton[] m_BtSort = new UIButton[5]; 

    KSPopupList m_plWeapon    = null;
    KSPopupList m_plDefence   = null;
    KSPopupList m_plAccessory = null;
    KSPopupList m_plJewel     = null;
    KSPopupList m_plEtc       = null;


    //tabControll
    public GameObject m_goBlock_Weapon = null;
    public GameObject m_goBlock_Defence = null;
    public GameObject m_goBlock_Accessory = null;
    public GameObject m_goBlock_Jewel = null;
    GameObject m_goBlock_Etc = null;



    /// <summary>
    /// Items removed from the shown list after sorting; null means nothing is removed. Replaced by
    /// each Refresh call.
    /// </summary>
    List<ItemData> m_withoutItems = null;
    Callback_ClickInvenItem m_callbackClickInven = null;



    /// <summary>
    /// Read once in Init; it sizes the table and SetTablePosition, and a later slot extension only
    /// updates the count label through RefreshExtend.
    /// </summary>
    int m_nTotalSlot;

    eOPTION[] m_Options;
    /// <summary>
    /// Stays at WEAPON (0) until the first ClickTab; ClickCancelSell uses it to pick the sort
    /// button to show again.
    /// </summary>
    eTAB m_curTab;
    /// <summary>
    /// Set to 1 whenever this panel opens a popup and back to 0 only when the slot-purchase popup
    /// is hidden.
    /// </summary>
    public int inventoryStep=0;

    /// <summary>
    /// The steps must run in this order: InitTab finds the toggles and sets startsActive, which
    /// SetSortButtons inside InitSellButton reads; InitSort and InitSellButton fill the popup lists
    /// and sort buttons that ClickTab uses. A tab change before Init finishes would reach
    /// unassigned fields.
    /// </summary>
    public void Init(eOPTION[] eOptions, Callback_ClickInvenItem clickInvenItem, List<ItemData> withoutItems = null, Callback_Tab callback_tab = null)
    {
        m_callbackClickInven = clickInvenItem;
        m_withoutItems = withoutItems;

        m_nTotalSlot = (int)UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenSlotCount;
        contents = new List<UI_Inventory_Content>();
        m_Options = eOptions;

        InitTab(eOptions, callback_tab);
        InitTable();
        InitSort();
        InitSellButton(eOptions);
        InitExtand(eOptions);
		InitInventorySlotPurchase();
        InitTabNewMark();
    }

    /// <summary>
    /// Reruns the active tab's stored sort callback, so the grid is rebuilt through SetTable with
    /// the new exclusion list while the same sort and direction are kept. If no toggle is on, the
    /// grid is left as it is, but the count label and the new marks are still updated.
    /// </summary>
    public void Refresh(List<ItemData> withoutItems = null)
    {
        m_withoutItems = withoutItems;

        if ( m_tgJewel.value)
            m_plJewel.CurrentPopupDatabase.RunCurrentStateCallBack();
        else if( m_tgWeapon.value)
            m_plWeapon.CurrentPopupDatabase.RunCurrentStateCallBack();
        else if (m_tgDefence.value)
            m_plDefence.CurrentPopupDatabase.RunCurrentStateCallBack();
        else if ( m_tgAccessory.value)
            m_plAccessory.CurrentPopupDatabase.RunCurrentStateCallBack();
        else if (m_tgEtc.value)
            m_plEtc.CurrentPopupDatabase.RunCurrentStateCallBack();

        SetItemNumber(m_lbItemNumber);

        InitTabNewMark();
    }

    public void RefreshExtend()
    {
        SetItemNumber(m_lbItemNumber);
    }

    /// <summary>
    /// A block overlay is shown on every tab not listed in eOptions; with a null array IsOption
    /// returns false for all five, so every tab is blocked.
    /// </summary>
    public void SetTabState(eOPTION[] eOptions)
    {
        m_goBlock_Weapon.SetActive( (IsOption(eOptions, eOPTION.WEAPON) == false));
        m_goBlock_Defence.SetActive( (IsOption(eOptions,eOPTION.DEFENCE) == false));
        m_goBlock_Accessory.SetActive( (IsOption(eOptions, eOPTION.ACCESSORY) == false));
        m_goBlock_Jewel.SetActive(  (IsOption(eOptions, eOPTION.JEWEL) == false));
        m_goBlock_Etc.SetActive(  (IsOption(eOptions, eOPTION.ETC) == false));
    }

    /// <summary>
    /// Puts the item at the front of the shown list without rebinding any cell, so it appears only
    /// when the table next asks for content; the next SetTable call replaces the list and drops it.
    /// </summary>
    public void InsertItem(ItemData itemdata)
    {
        m_currentSortedItems.Insert(0, itemdata);             
    }

    /// <summary>
    /// Changes only startsActive and leaves each toggle's value alone, so no onChange handler runs
    /// here; SetSortButtons reads the flag this sets.
    /// </summary>
    public void SetActiveTab(eOPTION option)
    {
        m_tgJewel.startsActive  = false;
        m_tgWeapon.startsActive = false;
        m_tgDefence.startsActive = false;
        m_tgAccessory.startsActive   = false;
        m_tgEtc.startsActive   = false;

        switch (option)
        {
            case eOPTION.WEAPON     : m_tgWeapon.startsActive    = true; break;
            case eOPTION.DEFENCE    : m_tgDefence.startsActive   = true; break;
            case eOPTION.ACCESSORY  : m_tgAccessory.startsActive = true; break; 
            case eOPTION.JEWEL      : m_tgJewel.startsActive     = true; break;
            case eOPTION.ETC        : m_tgEtc.startsActive       = true; break;
        }
    }

    // UI Table Callback
    void InitContent(GameObject go, int nWrapIndex, int nRealIndex)
    {
        // Each table row holds two cells named UI_Inventory_Content0 and UI_Inventory_Content1, so
        // the table has half as many rows as there are slots.
        for(int i = 0; i < 2; ++i )
        {
            UI_Inventory_Content script = go.transform.Find("UI_Inventory_Content" + i).GetComponent<UI_Inventory_Content>();
            // A cell without the script gets one added and registered in contents; cells that
            // already had the script are bound here but not tracked.
            if (script == null )
            {
                script = go.transform.Find("UI_Inventory_Content" + i).gameObject.AddComponent<UI_Inventory_Content>();

                contents.Add(script);
            }

            script.InitComponents();

            // Row-major index: row 4 binds items 8 and 9. Past the end of the list the cell is
            // cleared instead.
            int nContentIndex = nRealIndex * 2 + i;

            script.m_nContentIndex = nContentIndex;
            if (nContentIndex < m_currentSortedItems.Count)
            {
                ItemData itemData = m_currentSortedItems[nContentIndex];
                // itemData is declared inside the loop, so each lambda captures its own item and a
                // click reports the item shown in that cell.
                script.Init(itemData, () =>
                    {
                        // main Code
                        m_callbackClickInven(itemData);
                    });
            }
            else
            {
                script.Init(null, null);
            }
        }
    }

    /// <summary>
    /// The tab picks the source list: jewels come from Jewels, the other tabs from their lists that
    /// leave out equipped items. The sort key and direction come from whichever popup entry called
    /// this.
    /// </summary>
    void SetTable(eTAB eState, InventoryManager.eSORT eSort, KSPopupList.eVECTOR eVector)
    {
        List<ItemData> itemList = null;
        if (eState == eTAB.JEWEL)
        {
            itemList = InventoryManager.instance.Jewels;
        }
        else if (eState == eTAB.WEAPON)
        {
            itemList = InventoryManager.instance.WeaponsWithOutEquiped;
        }
        else if (eState == eTAB.DEFENCE)
        {
            itemList = InventoryManager.instance.DefencesWithOutEquiped;
        }
        else if (eState == eTAB.ACCESSORY)
        {
            itemList = InventoryManager.instance.AccessoriesWithOutEquiped;
        }
        else if( eState == eTAB.ETC)
        {
            itemList = InventoryManager.instance.EtcsWithOutEquiped;
        }

        // This list is both what the grid shows and what whole-sell sells from. InsertItem,
        // ClickWholeSell and InitContent read it; it stays empty (the table binds empty cells) until
        // SetTable runs through a tab click or a sort callback.
        m_currentSortedItems = InventoryManager.instance.GetSortedItem(eSort, eVector, itemList);


        // Each excluded item is removed by one List.Remove call, which drops its first match and
        // ignores items not in the list.
        if (m_withoutItems != null)
        {
            for (int i = 0; i < m_withoutItems.Count; ++i)
            {
                m_currentSortedItems.Remove(m_withoutItems[i]);
            }
        }
        // Rebinds tracked cells against the new list by their stored index. With 7 items, cells
        // with index 0 to 6 get an item and a cell with index 7 or more is cleared with Init(null,
        // null).
        for (int i = 0; i < contents.Count; ++i)
        {
            if (contents[i].m_nContentIndex < m_currentSortedItems.Count)
            {
                ItemData item = m_currentSortedItems[contents[i].m_nContentIndex];
                contents[i].Init(item, () =>
                    {
                        // main Code
                        m_callbackClickInven(item); 
                    });
            }
            else
            {
                    contents[i].Init(null, null);
            }
        }
    }

    /// <summary>
    /// Hides all five sort popups, then shows only the chosen tab's popup and reruns its stored
    /// sort, which fills the grid through SetTable. Sort buttons of other tabs are not hidden here.
    /// </summary>
    void ClickTab(eTAB eState)
    {
        m_plJewel.gameObject.SetActive(false);
        m_plWeapon.gameObject.SetActive(false);
        m_plDefence.gameObject.SetActive(false);
        m_plAccessory.gameObject.SetActive(false);
        m_plEtc.gameObject.SetActive(false);

		m_curTab = eState;

        switch (eState)
        {
            case eTAB.WEAPON: 
                m_plWeapon.gameObject.SetActive(true);
                // This rebuilds the grid with the weapon popup's current sort and direction; the
                // same call in every case is what loads the newly chosen tab.
                m_plWeapon.CurrentPopupDatabase.RunCurrentStateCallBack();
                m_BtSort[0].gameObject.SetActive(true);
                break;

            case eTAB.DEFENCE:
                m_plDefence.gameObject.SetActive(true);
				m_plDefence.CurrentPopupDatabase.RunCurrentStateCallBack();
                m_BtSort[1].gameObject.SetActive(true);

                // tutorial check.
                if (!TutorialManager.instance.m_CompleteTutoria && PlayerManager.instance.playerInfoList[0].m_CurFloor == 2 &&
                        TutorialManager.instance.m_FoorStepInStep == TutorialManager.eTutorialStep._11경로진행중지팝업)
                {
                    TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
                }
                
                break;

            case eTAB.ACCESSORY:
                m_plAccessory.gameObject.SetActive(true);     
                m_plAccessory.CurrentPopupDatabase.RunCurrentStateCallBack();
                m_BtSort[2].gameObject.SetActive(true);
                break;

            case eTAB.JEWEL: 
                m_plJewel.gameObject.SetActive(true);
                m_plJewel.CurrentPopupDatabase.RunCurrentStateCallBack();
                m_BtSort[3].gameObject.SetActive(true);
                    break;

            case eTAB.ETC:
                m_plEtc.gameObject.SetActive(true);
                m_plEtc.CurrentPopupDatabase.RunCurrentStateCallBack();
                break;

        }

        SetTablePosition();

        // Advances the tutorial only when it is incomplete, the first player is on floor 2 with no
        // rebirths, a tutorial object exists and the step matches; the defence case above checks a
        // different step.
        if( false == TutorialManager.instance.m_CompleteTutoria && PlayerManager.instance.playerInfoList[0].m_CurFloor == 2 &&
            PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0 &&
            TutorialManager.instance.m_tutorial_1 != null &&
            TutorialManager.instance.m_FoorStepInStep == TutorialManager.eTutorialStep._10강화하기터치 )
        {
            TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
        }

        // sound.
        SoundManager.instance.PlayFx("Button_Positive_1", new Vector3(0f, 0f, 0f));
    }

    /// <summary>
    /// Calls ResetPosition once per six slots: 30 slots give five calls, fewer than six give none.
    /// </summary>
    public void SetTablePosition()
    {
        int nCount = m_nTotalSlot / 6;
        for (int i = 0; i < nCount; ++i)
        {
            m_tableUtill.ScrollView.ResetPosition();
        }

    }

    /// <summary>
    /// Fills the localized inven_num template with the number of inventory items and the current
    /// slot count, for example 12 items of 30 slots.
    /// </summary>
    void SetItemNumber(UILabel label)
    {
        label.text = string.Format(CDataManager.m_LocalText["inven_num"], InventoryManager.instance.inventoryItems.Count, UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenSlotCount);
    }

    #region 초기화

    /// <summary>
    /// Linear scan; a null array counts as containing nothing.
    /// </summary>
    bool IsOption(eOPTION[] eOptions, eOPTION eTarget)
    {
        if (eOptions == null)
        {
            return false;
        }

        for (int i = 0; i < eOptions.Length; ++i)
        {
            if (eOptions[i] == eTarget)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the five toggles, chooses the tab that starts active, wires each toggle's change
    /// handler and gathers the block and new-mark sprites of every tab.
    /// </summary>
    void InitTab(eOPTION[] eOptions, Callback_Tab callback)
    {
        m_tgWeapon   = transform.Find("UI_Tab/UI_Weapon").GetComponent<UIToggle>();
        m_tgDefence  = transform.Find("UI_Tab/UI_Defence").GetComponent<UIToggle>();
        m_tgAccessory  = transform.Find("UI_Tab/UI_Accessory").GetComponent<UIToggle>();
        m_tgJewel    = transform.Find("UI_Tab/UI_Jewel").GetComponent<UIToggle>();
        m_tgEtc      = transform.Find("UI_Tab/UI_Etc").GetComponent<UIToggle>();

        // A saved jewel choice in InventoryManager wins even when JEWEL is not in eOptions;
        // otherwise the first allowed tab in the fixed order weapon, defence, accessory, etc
        // starts active, whatever the array order. JEWEL in the array alone never makes it start
        // active, and with none of these options no tab starts active.
        if (InventoryManager.instance.m_SelTabOption == eOPTION.JEWEL)
            m_tgJewel.startsActive = true;
        else if (IsOption(eOptions, eOPTION.WEAPON) == true)
        {
            m_tgWeapon.startsActive = true;
        }
        else if (IsOption(eOptions, eOPTION.DEFENCE) == true)
        {
            m_tgDefence.startsActive = true;
        }
        else if (IsOption(eOptions, eOPTION.ACCESSORY) == true)
        {
            m_tgAccessory.startsActive = true;
        }
        else if (IsOption(eOptions, eOPTION.ETC) == true)
        {
            m_tgEtc.startsActive = true;
        }

        // Each handler acts only when its toggle is on, so the toggle being turned off during a
        // switch does nothing and ClickTab runs once per switch. The optional tab callback runs
        // after the grid is rebuilt.
        EventDelegate.Add(m_tgWeapon.onChange, ()=>
        {
            if( m_tgWeapon.value == true )
            {
                ClickTab(eTAB.WEAPON);

                if ( callback != null )
                    callback(eTAB.WEAPON);
            }
        });
        EventDelegate.Add(m_tgDefence.onChange, ()=>
        {
            if( m_tgDefence.value == true )
            {
                ClickTab(eTAB.DEFENCE);

                if ( callback != null )
                    callback(eTAB.DEFENCE);
            }
        });
        EventDelegate.Add(m_tgAccessory.onChange, ()=>
        {
            if (m_tgAccessory.value == true)
            {
                ClickTab(eTAB.ACCESSORY);

                if (callback != null)
                    callback(eTAB.ACCESSORY);
            }
        });
        EventDelegate.Add(m_tgJewel.onChange, ()=>
        {
            if( m_tgJewel.value == true )
            {
                ClickTab(eTAB.JEWEL);

                if ( callback != null )
                    callback(eTAB.JEWEL);
            }
        });
        EventDelegate.Add(m_tgEtc.onChange, ()=>
        {
            if (m_tgEtc.value == true)
            {
                ClickTab(eTAB.ETC);

                if (callback != null)
                    callback(eTAB.ETC);
            }
        });

        m_goBlock_Weapon = transform.Find("UI_Tab/UI_Weapon/Sp_Block").gameObject;
        m_goBlock_Defence = transform.Find("UI_Tab/UI_Defence/Sp_Block").gameObject;
        m_goBlock_Accessory = transform.Find("UI_Tab/UI_Accessory/Sp_Block").gameObject;
        m_goBlock_Jewel = transform.Find("UI_Tab/UI_Jewel/Sp_Block").gameObject;
        m_goBlock_Etc = transform.Find("UI_Tab/UI_Etc/Sp_Block").gameObject;

        m_isNew_Weapon = transform.Find("UI_Tab/UI_Weapon/Sp_New").gameObject;
        m_isNew_Defence = transform.Find("UI_Tab/UI_Defence/Sp_New").gameObject;
        m_isNew_Acc = transform.Find("UI_Tab/UI_Accessory/Sp_New").gameObject;
        m_isNew_Jewel = transform.Find("UI_Tab/UI_Jewel/Sp_New").gameObject;
        m_isNew_Etc = transform.Find("UI_Tab/UI_Etc/Sp_New").gameObject;


        // Needs the block objects found just above, so it has to come last.
        SetTabState(eOptions);
    }

    void InitTable()
    {
        // 테이블 설정
        m_tableUtill = transform.Find("UI_Table").gameObject.AddComponent<KSTableUtil>();
        // The row count is half the slot count with integer division: 30 slots give 15 rows, 31
        // slots also give 15.
        m_tableUtill.SetInit(InitContent, m_nTotalSlot / 2);
    }

    /// <summary>
    /// Every tab gets a popup list whose entries carry an up and a down callback, each calling
    /// SetTable with that tab and a sort key; all lists start in the UP direction. ClickTab and
    /// Refresh rerun whichever entry is current.
    /// </summary>
    void InitSort()
    {
        List<KSPopupContentDataBase> popupDatabase;

        // Weapon
        m_plWeapon = transform.Find("UI_Sort/UI_PopupList_Weapon").gameObject.AddComponent<KSPopupList>();
        popupDatabase = new List<KSPopupContentDataBase>();
        popupDatabase.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_base"], true, () => { this.SetTable(eTAB.WEAPON, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.UP); }, () => { this.SetTable(eTAB.WEAPON, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN); }));
        popupDatabase.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_grade"], true, () => { this.SetTable(eTAB.WEAPON, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.UP); }, () => { this.SetTable(eTAB.WEAPON, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.DOWN); }));
        m_plWeapon.Init(popupDatabase, KSPopupList.eVECTOR.UP);

        // Defence
		m_plDefence = transform.Find("UI_Sort/UI_PopupList_Defence").gameObject.AddComponent<KSPopupList>();
        popupDatabase = new List<KSPopupContentDataBase>();
        popupDatabase.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_base"], true, () => { this.SetTable(eTAB.DEFENCE, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.UP); }, () => { this.SetTable(eTAB.DEFENCE, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN); }));
        popupDatabase.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_grade"], true, () => { this.SetTable(eTAB.DEFENCE, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.UP); }, () => { this.SetTable(eTAB.DEFENCE, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.DOWN); }));
        m_plDefence.Init(popupDatabase, KSPopupList.eVECTOR.UP);

        // Accessory
		m_plAccessory = transform.Find("UI_Sort/UI_PopupList_Accessory").gameObject.AddComponent<KSPopupList>();
        popupDatabase = new List<KSPopupContentDataBase>();
        popupDatabase.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_base"], true, () => { this.SetTable(eTAB.ACCESSORY, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.UP); }, () => { this.SetTable(eTAB.ACCESSORY, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN); }));
        popupDatabase.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_grade"], true, () => { this.SetTable(eTAB.ACCESSORY, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.UP); }, () => { this.SetTable(eTAB.ACCESSORY, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.DOWN); }));
        m_plAccessory.Init(popupDatabase, KSPopupList.eVECTOR.UP);
        
        // Jewel
        m_plJewel = transform.Find("UI_Sort/UI_PopupList_Jewel").gameObject.AddComponent<KSPopupList>();
        popupDatabase = new List<KSPopupContentDataBase>();
        popupDatabase.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_base"], true, () => { this.SetTable(eTAB.JEWEL, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.UP); }, () => { this.SetTable(eTAB.JEWEL, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN); }));
        popupDatabase.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_grade"], true, () => { this.SetTable(eTAB.JEWEL, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.UP); }, () => { this.SetTable(eTAB.JEWEL, InventoryManager.eSORT.GRADE, KSPopupList.eVECTOR.DOWN); }));
        m_plJewel.Init(popupDatabase, KSPopupList.eVECTOR.UP);

        // Etc
        m_plEtc = transform.Find("UI_Sort/UI_PopupList_Etc").gameObject.AddComponent<KSPopupList>();
        popupDatabase = new List<KSPopupContentDataBase>();
        // The etc popup offers only the default sort.
        popupDatabase.Add(new KSPopupContentDataBase(CDataManager.m_LocalText["sort_base"], true, () => { this.SetTable(eTAB.ETC, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.UP); }, () => { this.SetTable(eTAB.ETC, InventoryManager.eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN); }));
        m_plEtc.Init(popupDatabase, KSPopupList.eVECTOR.UP);
		
    }


    /// <summary>
    /// Allowing no tab for a moment lets the values be set in any order without the group forcing a
    /// toggle back on; the restriction is restored afterwards. ClickTab is then called directly, so
    /// the weapon list is loaded whether or not the toggle's handler already ran.
    /// </summary>
    public void InitTabWeapon()
    {
        InitTabToggle(true);

        m_tgWeapon.value  = true;
        m_tgDefence.value = false;
        m_tgAccessory.value = false;
        m_tgJewel.value   = false;
        m_tgEtc.value     = false;

        InitTabToggle(false);

        SetActiveTab(eOPTION.WEAPON);
        ClickTab(eTAB.WEAPON);
    }




    /// <summary>
    /// Hides the slot-purchase button once the character's extension count reaches the limit from
    /// the restriction table and shows it while below; InitInventorySlotPurchase must have set
    /// m_ExtendInvenSlotObj first.
    /// </summary>
    public void SetActiveExtendButton()
    {
        if( UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenCount >= CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetADD_INVEN_COUNT(0))
        {
            m_ExtendInvenSlotObj.SetActive(false);
        }
        else
        {
            m_ExtendInvenSlotObj.SetActive(true);
        }
    }

    // 기본 옵션이 다 꺼져있도록한다.
    public void InitTabToggle(bool OptionCanBeNone)
    {
        m_tgWeapon.optionCanBeNone = OptionCanBeNone;
        m_tgDefence.optionCanBeNone = OptionCanBeNone;
        m_tgAccessory.optionCanBeNone = OptionCanBeNone;
        m_tgJewel.optionCanBeNone  = OptionCanBeNone;
        m_tgEtc.optionCanBeNone    = OptionCanBeNone;
    }

    /// <summary>
    /// Follows startsActive, not value, so it shows the sort button of the tab InitTab or
    /// SetActiveTab chose; at most one button changes.
    /// </summary>
    void SetSortButtons(bool bActive)
    {
        if (m_tgWeapon.startsActive == true)
        {
            m_BtSort[0].gameObject.SetActive(bActive);
        }
        else if (m_tgDefence.startsActive == true)
        {
            m_BtSort[1].gameObject.SetActive(bActive);
        }
        else if (m_tgAccessory.startsActive == true)
        {
            m_BtSort[2].gameObject.SetActive(bActive);
        }
        else if (m_tgJewel.startsActive == true)
        {
            m_BtSort[3].gameObject.SetActive(bActive);
        }
        else if (m_tgEtc.startsActive == true)
        {
            m_BtSort[4].gameObject.SetActive(bActive);
        }
    }

    /// <summary>
    /// Gathers the sell, whole-sell, confirm, cancel and five sort buttons, hides all sort buttons
    /// and then shows only the starting tab's one. The panel starts in the normal state: sell and
    /// whole-sell visible, confirm and cancel hidden.
    /// </summary>
    void InitSellButton(eOPTION[] eOptions)
    {
		// 판매
		m_BtSell = transform.Find("Bt_Sell").GetComponent<UIButton>();
		var lb = transform.Find("Bt_Sell/Label").GetComponent<UILabel>();

        m_BtWholeSell = transform.Find("Bt_WholeSell").GetComponent<UIButton>();
        // Whole-sell is wired for every caller; only the select-to-sell button below depends on
        // the SELL option.
        EventDelegate.Add(m_BtWholeSell.onClick, () => 
        {
            ClickWholeSell(); 
        });

		lb.text = CDataManager.m_LocalText["sell_select"];

        // Sell
        m_BtDetSell    = transform.Find("Bt_DetSell").GetComponent<UIButton>();
        var lbSell = transform.Find("Bt_DetSell/Label").GetComponent<UILabel>();

		lbSell.text = CDataManager.m_LocalText["sell"];
	
        // Cancel
        m_BtCancelSell = transform.Find("Bt_CancelSell").GetComponent<UIButton>();

        // Sort
        m_BtSort[0] = transform.Find("UI_Sort/UI_PopupList_Weapon/Bt_Base").GetComponent<UIButton>();
        m_BtSort[1] = transform.Find("UI_Sort/UI_PopupList_Defence/Bt_Base").GetComponent<UIButton>();
        m_BtSort[2] = transform.Find("UI_Sort/UI_PopupList_Accessory/Bt_Base").GetComponent<UIButton>();
        m_BtSort[3] = transform.Find("UI_Sort/UI_PopupList_Jewel/Bt_Base").GetComponent<UIButton>();
        m_BtSort[4] = transform.Find("UI_Sort/UI_PopupList_Etc/Bt_Base").GetComponent<UIButton>();

        for (int i = 0; i < m_BtSort.Length; ++i)
        {
            m_BtSort[i].gameObject.SetActive(false);
        }

        m_BtSell.gameObject.SetActive(true);
        m_BtWholeSell.gameObject.SetActive(true);
        m_BtDetSell.gameObject.SetActive(false);
        m_BtCancelSell.gameObject.SetActive(false);


        SetSortButtons(true);

        // Without SELL the sell button is still shown, but this method gives it no click handler.
        if (IsOption(eOptions, eOPTION.SELL) == true)
        {
            EventDelegate.Set(m_BtSell.onClick, () =>
            {
                ClickSelectedSell();
            });
        }
    }




	/// <summary>
	/// The count label is filled even when the extend panel is hidden, so RefreshExtend and Refresh
	/// can always write to it.
	/// </summary>
	void InitExtand(eOPTION[] eOptions)
	{
		bool bActivate = true;

		// extend
		m_lbItemNumber = transform.Find("UI_Extend/Sprite/Lb_Number").GetComponent<UILabel>();
		SetItemNumber(m_lbItemNumber);
		var go = transform.FindChild("UI_Extend").gameObject;
		go.SetActive(IsOption(eOptions, eOPTION.POSSESSION_NUMBER) == bActivate);
	}

	GameObject m_kInventorySlotPurchasePopupObject = null;
	UILabel m_kInventorySlotPurchaseCost = null;
	UILabel m_kInventorySlotCount = null;
	/// <summary>
	/// Wires the slot-purchase button and the popup it opens, fills the popup's static texts, and
	/// sets the starting cost and the visibility of the purchase button.
	/// </summary>
	void InitInventorySlotPurchase()
	{
		Transform kTransform = null;
		Transform kTransformSub = null;
		Transform kTransformSubSub = null;
		Transform kTransformSubSubSub = null;
		UIButton kButton = null;
		UILabel kLabel = null;

		kTransform = transform.Find("UI_Extend/Bt_PurchaseInventorySlot");
		m_ExtendInvenSlotObj = kTransform.gameObject;
		kButton = kTransform.GetComponent<UIButton>();
		EventDelegate.Set(kButton.onClick, () =>
		{
			ClickInventorySlotPurchase();
		});

		kTransformSub = transform.Find("UI_PurchaseInventorySlotPopup");
		m_kInventorySlotPurchasePopupObject = kTransformSub.gameObject;
		// The popup starts hidden; ShowInventorySlotPurchasePopup is the only method here that
		// opens or closes it.
		m_kInventorySlotPurchasePopupObject.SetActive(false);

		// 버튼
		kTransformSubSub = kTransformSub.Find("Buttons");

		// 왼쪽
		kTransform = kTransformSubSub.Find("Bt_Left");
		kButton = kTransform.GetComponent<UIButton>();
		// The left button passes bCancel true and only closes the popup; the right button runs the
		// cash check and the purchase.
		EventDelegate.Set(kButton.onClick, () =>
		{
			PurchaseInventorySlot(true); 
		});
		kTransform = kTransform.Find("Lb_Left");
		kLabel = kTransform.GetComponent<UILabel>();
		kLabel.text = CDataManager.m_LocalText["cancel"];

		// 오른쪽
		kTransform = kTransformSubSub.Find("Bt_Right");
		kButton = kTransform.GetComponent<UIButton>();
		EventDelegate.Set(kButton.onClick, () =>
		{
			PurchaseInventorySlot(); 
		});
		kTransform = kTransform.Find("Lb_Right");
		kLabel = kTransform.GetComponent<UILabel>();
		kLabel.text = CDataManager.m_LocalText["buy"];

		// 타이틀
		kTransformSubSubSub = kTransformSub.Find("Title");
		// 글씨
		kTransform = kTransformSubSubSub.Find("Label");
		kLabel = kTransform.GetComponent<UILabel>();
		kLabel.text = CDataManager.m_LocalText["inventorySlotPurchase"];

		// 인벤토리 슬롯 갯수
		kTransform = kTransformSubSubSub.Find("Label_SlotCount");
		m_kInventorySlotCount = kTransform.GetComponent<UILabel>();

		// 비용
		kTransform = kTransformSubSub.Find("Bt_Right");// 구매
		kTransform = kTransform.Find("Cost");// 비용
		kTransform = kTransform.Find("Lb_Value");
		m_kInventorySlotPurchaseCost = kTransform.GetComponent<UILabel>();
		// 비용 초기화
		int Price = (int)((UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenCount + 1) * CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetADD_INVEN_CASH(0));
		SetInventorySlotPurchaseCost(Price);

		SetActiveExtendButton();
	}

    /// <summary>
    /// A tab's new mark is shown when any item in that tab's list has itemIsNew set; the scan stops
    /// at the first one. Jewels use the full list and the other tabs their lists without equipped
    /// items, as SetTable does.
    /// </summary>
    void InitTabNewMark()
    {
        m_isNew_Weapon.SetActive(false);
        m_isNew_Defence.SetActive(false);
        m_isNew_Acc.SetActive(false);
        m_isNew_Jewel.SetActive(false);
        m_isNew_Etc.SetActive(false);

        for (int i = 0; i < InventoryManager.instance.WeaponsWithOutEquiped.Count; ++i )
        {
            if ( InventoryManager.instance.WeaponsWithOutEquiped[i].itemIsNew == true )
            {
                m_isNew_Weapon.SetActive(true);
                break;
            }
        }

        for (int i = 0; i < InventoryManager.instance.DefencesWithOutEquiped.Count; ++i)
        {
            if ( InventoryManager.instance.DefencesWithOutEquiped[i].itemIsNew == true )
            {
                m_isNew_Defence.SetActive(true);
                break;
            }
        }

        for (int i = 0; i < InventoryManager.instance.AccessoriesWithOutEquiped.Count; ++i)
        {
            if ( InventoryManager.instance.AccessoriesWithOutEquiped[i].itemIsNew == true )
            {
                m_isNew_Acc.SetActive(true);
                break;
            }
        }

        for (int i = 0; i < InventoryManager.instance.Jewels.Count; ++i)
        {
            if (InventoryManager.instance.Jewels[i].itemIsNew == true)
            {
                m_isNew_Jewel.SetActive(true);
                break;
            }
        }

        for (int i = 0; i < InventoryManager.instance.EtcsWithOutEquiped.Count; ++i)
        {
            if (InventoryManager.instance.EtcsWithOutEquiped[i].itemIsNew == true)
            {
                m_isNew_Etc.SetActive(true);
                break;
            }
        }
    }


    static EventDelegate.Callback ais = null;
	/// <summary>
	/// Prices the extension from EX_INVEN_COUNT times the unit cash. With enough cash it asks for
	/// confirmation and sends the extend request through ClickConfirm; otherwise it offers to open
	/// the cash shop through ClickGoShop.
	/// </summary>
	void ClickInvenSlotExtend()
	{
		long amountUseCash = (UserManager.instance.m_CurPlayingCharInfo.EX_INVEN_COUNT + 1) * CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetADD_INVEN_CASH(0);
		{
			if (UserManager.instance.cash >= amountUseCash)
			{
				var strMsg = string.Format("인벤토리 슬롯을 10개 더 구매하시겠습니까?\n\n[2fc7e2]루비 {0}[-]이(가) 소모됩니다.", amountUseCash);
				PopupManager.instance.ShowPopupTwoButton(strMsg, CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"],
				null, () =>
				{
					ClickConfirm();
				}, string.Empty
				);
			}
			else
			{
				PopupManager.instance.ShowPopupTwoButton("소지 CASH가 부족합니다.\n상점으로 이동하여 CASH를 구입 하시겠습니까?", CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"],
				null, () =>
				{
					ClickGoShop();
				}, string.Empty
				);
			}
		}
	}

    /// <summary>
    /// Opens the shop on its cash page if it is hidden, or only switches the page if it is already
    /// shown.
    /// </summary>
    void ClickGoShop()
    {
        if ( InGameManager.instance.m_uiShop.gameObject.activeSelf == false )
        {
            InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.CASH);
        }
        else
        {
            InGameManager.instance.m_uiShop.SetState(UI_Shop.eSTATE.CASH);
        }
    }

	void ClickConfirm()
	{
        NetworkManager.instance.networkSender.SendExtendInvenSlotReq();
	}

    /// <summary>
    /// Enters selling mode: swaps the sell and whole-sell buttons for confirm and cancel, hides
    /// every sort button and sets InventoryManager to SELLING. EventDelegate.Set replaces earlier
    /// handlers, so entering the mode again does not add duplicate handlers.
    /// </summary>
    void ClickSelectedSell()
    {
        m_BtSell.gameObject.SetActive(false);
        m_BtWholeSell.gameObject.SetActive(false);
        m_BtDetSell.gameObject.SetActive(true);
        m_BtCancelSell.gameObject.SetActive(true);


		for (int i = 0; i < m_BtSort.Length; ++i)
		{
			m_BtSort[i].gameObject.SetActive(false);
		}

		InventoryManager.instance.m_InvenMode = InventoryManager.eINVEN_MODE.SELLING;

        EventDelegate.Set(m_BtDetSell.onClick, () =>
        {
            ClickDetermineSell();
        });
        EventDelegate.Set(m_BtCancelSell.onClick, () =>
        {
            ClickCancelSell();
        });
    }

    /// <summary>
    /// Sends the whole current selection in one request; with nothing selected it shows a message
    /// instead and sends nothing.
    /// </summary>
    void ClickDetermineSell()
    {
        if (InventoryManager.instance.m_selectedItems.Count == 0)
        {
            UI_Inventory inventoryScene = UI_Inventory.Current;
            // The scene is fetched before the popup so its close button reaches the inventory that
            // was current when the popup opened.
            inventoryStep = 1;
            PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["selecItem_msg"], CDataManager.m_LocalText["ok"], () =>
                {
                    inventoryScene.ClickPopupClose();
                }, false);
        }
        else
        {
            NetworkManager.instance.networkSender.SendSellItemReq(InventoryManager.instance.m_selectedItems);
        }
    }

    /// <summary>
    /// Closes the popup on the current inventory scene.
    /// </summary>
    public void ClickCancel()
    {
        UI_Inventory inventoryScene = UI_Inventory.Current;
        inventoryScene.ClickPopupClose();
    }

    void ClickWholeSell()
    {
        // Only items whose state is Normal are added. The items come from the current tab's sorted
        // list after the excluded items were removed, and they are appended to any selection that
        // is already there.
        for (int i = 0; i < m_currentSortedItems.Count; ++i)
        {
            if (m_currentSortedItems[i].m_eState == blame_messages.ItemStatus.Normal)
            {
                InventoryManager.instance.m_selectedItems.Add(m_currentSortedItems[i]);
            }
        }

        // The count includes any items already selected before whole-sell, so those are sent in
        // the same request.
        if (InventoryManager.instance.m_selectedItems.Count > 0)
        {
            NetworkManager.instance.networkSender.SendSellItemReq(InventoryManager.instance.m_selectedItems);
        }
        else
        {
            UI_Inventory inventoryScene = UI_Inventory.Current;
            inventoryStep = 1;
            PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["noselect_sell"], CDataManager.m_LocalText["ok"], () =>
                {
                    inventoryScene.ClickPopupClose();
                }, false);
        }
    }

	/// <summary>
	/// The price, the slot counts and the cost label are recomputed each time, so the popup
	/// reflects any extension bought since Init.
	/// </summary>
	void ClickInventorySlotPurchase()
	{
		int nPrice = (int)((UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenCount + 1) * CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetADD_INVEN_CASH(0));
		SetInventorySlotCount();
		SetInventorySlotPurchaseCost(nPrice);
		ShowInventorySlotPurchasePopup();
	}

	void SetInventorySlotCount()
	{
		long currentCount = UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenSlotCount;
		long nextCount = currentCount + CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetADD_INVEN_SLOT(0);
        // Shows the current count, then the count after one extension in green using the label's
        // color tag: with 30 slots and an increment of 10 it reads "30 > 40".
        m_kInventorySlotCount.text = string.Format("{0} > [00ff00]{1}[-]", currentCount, nextCount);
	}

	void SetInventorySlotPurchaseCost(int nValue)
	{
		m_kInventorySlotPurchaseCost.text = string.Format("{0}", nValue);
	}

	/// <summary>
	/// Only closing this popup resets inventoryStep to 0.
	/// </summary>
	void ShowInventorySlotPurchasePopup(bool bVisible = true)
	{
        if ( bVisible == true )
        {
            inventoryStep = 1;
        }
        else
        {
            inventoryStep = 0;
        }
		m_kInventorySlotPurchasePopupObject.SetActive(bVisible);
	}

	/// <summary>
	/// Either button closes the popup first. Cancel stops there; otherwise the request is sent only
	/// if cash covers (extension count + 1) times the unit price, and a shortage leads to the cash
	/// shop.
	/// </summary>
	void PurchaseInventorySlot(bool bCancel=false)
	{
		ShowInventorySlotPurchasePopup(false);

		if (bCancel)
			return;

		long amountUseCash = (UserManager.instance.m_CurPlayingCharInfo.m_ExtendInvenCount + 1) * CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetADD_INVEN_CASH(0);

		if (UserManager.instance.cash >= amountUseCash)
		{
			NetworkManager.instance.networkSender.SendExtendInvenSlotReq();
		}
		else
		{
			PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["not_enough_gem"], CDataManager.m_LocalText["ok"], () => 
			{
				UI_Menu.GotoShop(UI_Shop.eSTATE.CASH);
			}, false);
		}
	}

    /// <summary>
    /// Removes one unit of the item from the local inventory through InventoryManager.
    /// </summary>
    public void RemoveItemInLocalDB_Inventory(ItemData itemData)
    {
        InventoryManager.instance.InventoryItemRemove(itemData, 1);
    }

    /// <summary>
    /// Passes the amount to UserManager as the gold value.
    /// </summary>
    public void SetGoodsData(long price)
    {
        UserManager.instance.SetGoods(blame_messages.RewardType.GOLD, price);
    }

    /// <summary>
    /// Shows the localized sold message with the gold amount shortened by NumToUnitStr, then at
    /// once resets sell mode and refreshes the scene while the popup is still open.
    /// </summary>
    public void ShowSoldPopup(long gainGold)
    {
        UI_Inventory inventoryScene = UI_Inventory.Current;
        // The two templates are joined with a newline before formatting, so {0} is filled in
        // whichever part contains it.
        string msg = string.Format(CDataManager.m_LocalText["sold_msg"] + "\n" + CDataManager.m_LocalText["rebirth_reward_0"] , (UI_Menu.NumToUnitStr(gainGold)));

        PopupManager.instance.ShowPopupOneButton(msg, CDataManager.m_LocalText["ok"], () =>
            {
                inventoryScene.ClickPopupClose();
            }, false);

        inventoryScene.InitSellMode();
        inventoryScene.Refresh();
    }

    /// <summary>
    /// Leaves selling mode: restores the normal buttons, shows the sort button of the tab last
    /// chosen by ClickTab, clears the check marks and empties the selection.
    /// </summary>
    public void ClickCancelSell()
    {
        m_BtSell.gameObject.SetActive(true);
        m_BtWholeSell.gameObject.SetActive(true);
        m_BtDetSell.gameObject.SetActive(false);
        m_BtCancelSell.gameObject.SetActive(false);
        // ClickTab shows no sort button for the etc tab.
        if (m_curTab != eTAB.ETC)
            m_BtSort[(int)m_curTab].gameObject.SetActive(true);

        // Check marks are cleared only on tracked cells whose bound item is a selected item; cells
        // not in contents keep theirs.
        for (int i = 0; i < InventoryManager.instance.m_selectedItems.Count; ++i)
        {
            for (int j = 0; j < contents.Count; ++j)
            {
                UI_Inventory_Content item = contents[j];
                if (item.item == InventoryManager.instance.m_selectedItems[i])
                {
                    item.SetCheck(false);
                }
            }
        }

        // The selection is cleared only after the check marks are removed, because the loop above
        // matches cells against it.
        InventoryManager.instance.m_selectedItems.Clear();
        InventoryManager.instance.m_InvenMode = InventoryManager.eINVEN_MODE.NORMAL;
    }

    #endregion
}
