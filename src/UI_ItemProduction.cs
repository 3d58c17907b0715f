/*
 * Drives the item production screen: a left panel with the chosen recipe, its materials, price and
 * predicted result, and a right panel of three tabbed, sortable, recycled tables (all, weapon,
 * defence) filled from ItemProductionManager's lists. Awake finds every widget, builds the tables
 * sized from those lists and the sort popups, then starts on the total tab; Start hooks the tab
 * toggles and clears the left panel. Clicking a table slot selects it and fills the left panel,
 * and the production button then stores the recipe on the manager and sends a make-item request.
 * The current tab, the selected index per tab and the sort directions live on the manager, so
 * InitContents, SelectSlot, TabStateChange and ChangeTableData all read and write that shared
 * state. MaterialItemRefresh and the StartRunEffect coroutine are public entry points that redraw
 * materials and tables and play the production animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ObteVex;
using Server;
using Common;

public class UI_ItemProduction : BaseUIComponent
{
    /// <summary>
    /// Sort modes; DEFAULT, GRADE and PRODUCTION are the ones the sort popups pass to
    /// ChangeTableData, which stores the chosen direction on the manager and picks the matching
    /// comparison.
    /// </summary>
    public enum eSORT : int
    {
        DEFAULT,
        PRODUCTION,
        GRADE,
        WEAPON_STAT,
        DEFENCE_STAT
    }

    /// <summary>
    /// Which right-hand table is active; TOTAL, WEAPON and DEFENCE each pair with one toggle, one
    /// table, one popup, one check-sprite list and one data list on the manager.
    /// </summary>
    public enum eTAB_TYPE : int
    {
        TOTAL,
        WEAPON,
        DEFENCE,
        MAX
    }

    /// <summary>
    /// Minimum number of item slots a table is built with; with two slots per row this gives at
    /// least 4 rows even when a list has fewer items.
    /// </summary>
    const int MAXNUM_TABLE_SHOWLIST = 8;

    //UI_LEFT
    //아이템 제조
    private UISprite m_spProductionItem;
    //아이템 제조 계급
    private UISprite m_spProductionItemRank;
    //제조효과
    private GameObject m_goProductionEffect;
    //실행효과
    private GameObject m_goRunEffect;
    //결과아이템
    private GameObject m_goResultItem;
    //결과 아이템 슬롯
    private UISprite[] m_spItemSlots;
    //결과 아이템
    private UISprite m_spResultItem;
    //결과 아이템 계급
    private UISprite m_spResultItemRank;
    //재료 아이템 리스트
    private List<ItemProductionNeedItem> m_ProductionNeedItemList;
    //제조하기 버튼
    private UIButton m_btProduction;
    //제조비용
    private UILabel m_lbProductionPrice;

    //제조 아이템 이름
    private UILabel m_lbProductionItemName;

    //제조 아이템 능력치
    private UILabel m_lbProductionItemValue;

    //제조 능력치 하락
    private UISprite m_spGauge;

    //재료 아이콘
    private UISprite[] m_spIcon;

    //재료 이름
    private UILabel[] m_lbMatNames;

    //재료 숫자
    private UILabel[] m_lbMatNums;

    //UI_TAB
    //전체탭
    private UIToggle m_tgTotal;
    //무기탭
    private UIToggle m_tgWeapon;
    //방어구탭
    private UIToggle m_tgDefence;

    //UI_RIGHT
    //전체 테이블
    private KSTableUtil m_tbTotal;

    //무기 테이블
    private KSTableUtil m_tbWeapon;

    //방어구 테이블
    private KSTableUtil m_tbDefence;

    /// <summary>
    /// Check sprites of each table, two per row in the order of the table's row objects, so entry k
    /// is half k % 2 of row k / 2 at build time; SelectSlot and TabStateChange hide all of them,
    /// and the sort refresh methods walk them to find rows to redraw.
    /// </summary>
    private List<UISprite> m_spSelectProductionTotalList;
    private List<UISprite> m_spSelectProductionWeaponList;
    private List<UISprite> m_spSelectProductionDefenceList;

    //전체탭 팝업리스트
    private KSPopupList m_plTotal;

    //무기탭 팝업리스트
    private KSPopupList m_plWeapon;

    //방어구탭 팝업리스트
    private KSPopupList m_plDefence;

    /// <summary>
    /// Fade tweens of the left-panel icon, rank, background and each material slot; they stay
    /// disabled from Awake until StartRunEffect enables and plays them.
    /// </summary>
    private List<TweenAlpha> tweenAlphas = new List<TweenAlpha>();

    /// <summary>
    /// Number of material slots on the left panel; SelectProductionItem reads this many entries
    /// from a recipe's materialItemList.
    /// </summary>
    private readonly int m_nMaterialCount = 3;
    /// <summary>
    /// Number of jewel sockets per table slot; sockets with an index at or above the item's
    /// SocketCount are hidden.
    /// </summary>
    private readonly int m_nSocketCount = 3;

    /// <summary>
    /// Finds and caches every widget, so the hierarchy paths used here must exist or
    /// Find/GetComponent fail at load. Everything that reads these fields, including Start, depends
    /// on this running first.
    /// </summary>
    private void Awake()
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InventoryItems);
        // Runs the material check over every recipe list before any table is built; the returned
        // values are not used here.
        ListProductionMaterialCheck();

        //////////////////////
        //UI_Left
        Transform tr = transform.Find("UI_Left");

        m_spProductionItem = tr.Find("UI_Slot/UI_Item/Bt_Icon/Sp_Item").GetComponent<UISprite>();
        // Each of these objects must carry a TweenAlpha, since the loop below sets enabled on
        // every collected entry.
        tweenAlphas.Add(m_spProductionItem.GetComponent<TweenAlpha>());

        m_spProductionItemRank = tr.Find("UI_Slot/UI_Item/Bt_Icon/Sp_Rank").GetComponent<UISprite>();
        tweenAlphas.Add(m_spProductionItemRank.GetComponent<TweenAlpha>());

        tweenAlphas.Add(tr.Find("UI_Slot/UI_Item/Bt_Icon/Sp_Background").GetComponent<TweenAlpha>());

        m_goProductionEffect = tr.Find("UI_Slot/UI_Item/Bt_Icon/UI_FX_06").gameObject;
        m_goProductionEffect.SetActive(false);

        m_goRunEffect = tr.Find("UI_FX_07").gameObject;
        m_goRunEffect.SetActive(false);

        m_ProductionNeedItemList = new List<ItemProductionNeedItem>();
        ItemProductionNeedItem cProductionNeedItem = null;
        for (int i = 0; i < m_nMaterialCount; ++i)
        {
            // Material slot components are added at runtime on Bt_Slot0 to Bt_Slot2, and their
            // three fade tweens join the shared list so the run effect fades them too.
            cProductionNeedItem = tr.Find("UI_Slot/UI_Materials/Bt_Slot" + i).gameObject
                                    .AddComponent<ItemProductionNeedItem>();
            m_ProductionNeedItemList.Add(cProductionNeedItem);
            tweenAlphas.Add(cProductionNeedItem.TweenAlpha_Background);
            tweenAlphas.Add(cProductionNeedItem.TweenAlpha_Item);
            tweenAlphas.Add(cProductionNeedItem.TweenAlpha_Name);
        }

        // Tweens start disabled so nothing fades until StartRunEffect turns them on.
        for(int i = 0; i < tweenAlphas.Count; ++i)
        {
            tweenAlphas[i].enabled = false;
        }

        //제조하기 버튼
        m_btProduction = tr.Find("Bt_Production").GetComponent<UIButton>();

        //제조 비용
        m_lbProductionPrice = transform.Find("UI_Left/Sp_Price/Lb_Price_Value").GetComponent<UILabel>();

        //예상 결과 아이템
        m_spResultItem = tr.Find("UI_Info/UI_Item/Sp_Item").GetComponent<UISprite>();

        //예상 결과 아이템 계급
        m_spResultItemRank = tr.Find("UI_Info/UI_Item/Sp_Grade").GetComponent<UISprite>();

        //예상 결과 아이템
        m_goResultItem = tr.Find("UI_Info/UI_Item").gameObject;

        //제조 능력치 하락
        m_spGauge = tr.Find("UI_Info/UI_Gauge/Sp_Fore").GetComponent<UISprite>();

        //재료 아이템 정보
        m_spIcon = new UISprite[3];
        // The icon, name and count arrays have the same length, so SetItemMaterialInfo and
        // SetActiveItemMaterialInfo can use one index for all three.
        m_lbMatNames = new UILabel[3];
        m_lbMatNums = new UILabel[3];

        for(int i = 0 ; i < m_lbMatNames.Length; ++i)
        {
            m_spIcon[i] = tr.Find("UI_Info/UI_Material/UI_Mat" + i + "/Sp_Icon").GetComponent<UISprite>();
            m_lbMatNames[i] = tr.Find("UI_Info/UI_Material/UI_Mat" + i + "/Lb_Name").GetComponent<UILabel>();
            m_lbMatNums[i] = tr.Find("UI_Info/UI_Material/UI_Mat" + i + "/Lb_MaxValue").GetComponent<UILabel>();
        }

        //예상 결과 아이템 슬롯
        m_spItemSlots = new UISprite[3];
        // Socket markers of the predicted result start hidden; SelectProductionItem shows as many
        // as the item's SocketCount.
        for (int i = 0; i < m_spItemSlots.Length; ++i)
        {
            m_spItemSlots[i] = m_goResultItem.transform.Find("UI_Socket/Sp_Slot" + i).GetComponent<UISprite>();
            m_spItemSlots[i].gameObject.SetActive(false);
        }
        m_goResultItem.SetActive(false);

        //예상 결과 아이템 이름
        m_lbProductionItemName = tr.Find("UI_Info/UI_Item/Lb_Name").GetComponent<UILabel>();

        //예상 결과 아이템 능력치
        m_lbProductionItemValue = tr.Find("UI_Info/UI_Item/Lb_Value").GetComponent<UILabel>();
        //////////////////////

        //////////////////////
        //UI_Right
        //전체탭
        tr = transform.Find("UI_Right/UI_Tab");
        m_tgTotal = tr.Find("UI_Total").GetComponent<UIToggle>();
        //무기탭
        m_tgWeapon = tr.Find("UI_Weapon").GetComponent<UIToggle>();
        //방어구탭
        m_tgDefence = tr.Find("UI_Defence").GetComponent<UIToggle>();
        //////////////////////

        ///////////////////////
        tr = transform.Find("UI_Right");
        // Slot count for the table being built: list count + 1 when the list has 8 or more items,
        // else 8. Halving it gives rows of two, rounding up odd counts: 9 items give 10 / 2 = 5
        // rows, 8 items give 9 / 2 = 4 rows, 3 items give 8 / 2 = 4 rows.
        int nCount = 0;

        m_tbTotal = tr.Find("UI_ScrollViews/UI_Total/Tb_Total").gameObject
                        .AddComponent<KSTableUtil>();

        if (ItemProductionManager.instance.proDuctionItemTotalItemList.Count >= MAXNUM_TABLE_SHOWLIST)
        {
            nCount = ItemProductionManager.instance.proDuctionItemTotalItemList.Count + 1;
        }
        else
        {
            nCount = MAXNUM_TABLE_SHOWLIST;
        }

        // InitContents is the row-filling callback handed to the table; it chooses its data list
        // from the manager's current tab, not from which table it is drawing.
        m_tbTotal.SetInit(InitContents, nCount/2);

        m_plTotal = m_tbTotal.transform.parent.Find("UI_PopupList").gameObject
                            .AddComponent<KSPopupList>();

        m_spSelectProductionTotalList = new List<UISprite>();
        m_spSelectProductionWeaponList = new List<UISprite>();
        m_spSelectProductionDefenceList = new List<UISprite>();

        // Only the total table has its scroll view enabled here.
        m_tbTotal.transform.Find("ScrollView").GetComponent<UIScrollView>().enabled = true;

        // For every child of the table's wrap content, takes the row GetContent gives for that
        // index and collects the Sp_Check sprite of both halves, UI_Inventory_Content0 and
        // UI_Inventory_Content1.
        for (int i = 0, length = m_tbTotal.WrapContent.transform.childCount; i < length; ++i)
        {
            for(int j = 0; j < 2; ++j)
            {
                m_spSelectProductionTotalList.Add(m_tbTotal.GetContent(i).Find("UI_Inventory_Content" + j).transform.Find("Sp_Check").GetComponent<UISprite>());
            }
        }

        m_tbWeapon = transform.Find("UI_Right/UI_ScrollViews/UI_Weapon/Tb_Weapon").gameObject
                        .AddComponent<KSTableUtil>();

        if (ItemProductionManager.instance.proDuctionWeaponItemList.Count >= MAXNUM_TABLE_SHOWLIST)
        {
            nCount = ItemProductionManager.instance.proDuctionWeaponItemList.Count + 1;
        }
        else
        {
            nCount = MAXNUM_TABLE_SHOWLIST;
        }

        m_tbWeapon.SetInit(InitContents, nCount / 2);

        m_plWeapon = m_tbWeapon.transform.parent.Find("UI_PopupList").gameObject
                            .AddComponent<KSPopupList>();

        for (int i = 0, length = m_tbWeapon.WrapContent.transform.childCount; i < length; ++i)
        {
            for (int j = 0; j < 2; ++j)
            {
                m_spSelectProductionWeaponList.Add(m_tbWeapon.GetContent(i).Find("UI_Inventory_Content" + j).transform.Find("Sp_Check").GetComponent<UISprite>());
            }
        }

        m_tbDefence = transform.Find("UI_Right/UI_ScrollViews/UI_Defence/Tb_Defence").gameObject
                        .AddComponent<KSTableUtil>();

        if (ItemProductionManager.instance.proDuctionDefenceItemList.Count >= MAXNUM_TABLE_SHOWLIST)
        {
            nCount = ItemProductionManager.instance.proDuctionDefenceItemList.Count + 1;
        }
        else
        {
            nCount = MAXNUM_TABLE_SHOWLIST;
        }

        m_tbDefence.SetInit(InitContents, nCount / 2);

        m_plDefence = m_tbDefence.transform.parent.Find("UI_PopupList").gameObject
                            .AddComponent<KSPopupList>();

        for (int i = 0, length = m_tbDefence.WrapContent.transform.childCount; i < length; ++i)
        {
            for (int j = 0; j < 2; ++j)
            {
                m_spSelectProductionDefenceList.Add(m_tbDefence.GetContent(i).Find("UI_Inventory_Content" + j).transform.Find("Sp_Check").GetComponent<UISprite>());
            }
        }
        //////////////////////

        PopupListSetting();

        // Hides the weapon and defence table containers so the screen opens on the total table,
        // matching the toggle set below.
        m_tbWeapon.transform.parent.gameObject.SetActive(false);
        m_tbDefence.transform.parent.gameObject.SetActive(false);

        //기본상태
        ItemProductionManager.instance.eTabType = eTAB_TYPE.TOTAL;
        // No onChange handler is registered yet (Start adds them), so this assignment does not run
        // TabChange.
        m_tgTotal.value = true;
    }

    /// <summary>
    /// Registers the three tab toggles on one handler, then puts the left panel into its empty
    /// state.
    /// </summary>
    void Start()
    {
        EventDelegate.Add(m_tgTotal.onChange, TabChange);
        EventDelegate.Add(m_tgWeapon.onChange, TabChange);
        EventDelegate.Add(m_tgDefence.onChange, TabChange);

        EmptyItem();
    }

    /// <summary>
    /// Redraws the material slots from the recipe last stored by ProductionItemStart, then redraws
    /// the visible rows of all three tables. The loop runs over that recipe's material count, which
    /// must not exceed the three slots in m_ProductionNeedItemList.
    /// </summary>
    public void MaterialItemRefresh()
    {
        for (int i = 0, length = ItemProductionManager.instance.productionItem.materialItemList.Count; i < length; ++i)
        {
            m_ProductionNeedItemList[i].ShowItem(ItemProductionManager.instance.productionItem.materialItemList[i]);
        }

        TotalTabSortRefresh();
        WeaponTabSortRefresh();
        DefenceTabSortRefresh();
    }

    /// <summary>
    /// Coroutine for the production animation, about 5 seconds in total: a transparency block is
    /// put up, the run effect is restarted, all fades play forward for 4 seconds and back for 1
    /// second, then the production effect shows and the block is removed.
    /// </summary>
    public IEnumerator StartRunEffect()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TransparencyBlock);

        m_goProductionEffect.SetActive(false);
        // Turning the run effect off before on makes it go through activation again even if it was
        // still active from an earlier run.
        m_goRunEffect.SetActive(false);
        m_goRunEffect.SetActive(true);
        for (int i = 0; i < tweenAlphas.Count; ++i)
        {
            tweenAlphas[i].enabled = true;
            tweenAlphas[i].PlayForward();
        }
        yield return new WaitForSeconds(4.0f);
        for (int i = 0; i < tweenAlphas.Count; ++i)
        {
            tweenAlphas[i].PlayReverse();
        }
        yield return new WaitForSeconds(1.0f);

        m_goProductionEffect.SetActive(true);

        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.TransparencyBlock);
    }

    //초기상태
    private void EmptyItem()
    {
        m_spProductionItem.gameObject.SetActive(false);
        m_spProductionItemRank.gameObject.SetActive(false);
        m_goProductionEffect.SetActive(false);
        m_lbProductionPrice.text = 0.ToString();
        m_lbProductionItemName.text = string.Empty;
        m_lbProductionItemValue.text = string.Empty;
        EventDelegate.Set(m_btProduction.onClick, () => { EmptyItemClick(); });

        for (int i = 0; i < m_nMaterialCount; ++i)
        {
            m_ProductionNeedItemList[i].Empty();
        }

        SetActiveItemMaterialInfo(false);
    }


    /// <summary>
    /// Shared onChange handler of the three toggles; the first toggle found on decides the new tab,
    /// checked in the order total, weapon, defence. If none is on, nothing changes.
    /// </summary>
    private void TabChange()
    {
        eTAB_TYPE eBeforeTab = ItemProductionManager.instance.eTabType;

        if (m_tgTotal.value)
        {
            TabStateChange(eBeforeTab, eTAB_TYPE.TOTAL);
        }
        else if (m_tgWeapon.value)
        {
            TabStateChange(eBeforeTab, eTAB_TYPE.WEAPON);
        }
        else if (m_tgDefence.value)
        {
            TabStateChange(eBeforeTab, eTAB_TYPE.DEFENCE);
        }
    }

    /// <summary>
    /// Leaving a tab clears the left panel, hides every check sprite of the previous tab and sets
    /// that tab's selected index to -1, then records the new tab and hides the predicted result.
    /// The old tab is read from the manager before it is overwritten, which is why TabChange
    /// captures it first.
    /// </summary>
    private void TabStateChange(eTAB_TYPE p_eBeforeTab, eTAB_TYPE p_eCurrentTab)
    {
        // Logs the previous tab to the Unity console.
        print(p_eBeforeTab);
        int nCount = 0;

        //이전에 눌려있던 리스트 인덱스 초기화
        EmptyItem();

        switch (p_eBeforeTab)
        {
            case eTAB_TYPE.TOTAL:
                nCount = m_spSelectProductionTotalList.Count;
                for (int i = 0; i < nCount; ++i)
                {
                    if(m_spSelectProductionTotalList[i].gameObject.activeSelf)
                    {
                        m_spSelectProductionTotalList[i].gameObject.SetActive(false);
                    }
                }
                ItemProductionManager.instance.nSelectTotalListIndex = -1;
                break;
            case eTAB_TYPE.WEAPON:
                nCount = m_spSelectProductionWeaponList.Count;
                for (int i = 0; i < nCount; ++i)
                {
                    if (m_spSelectProductionWeaponList[i].gameObject.activeSelf)
                    {
                        m_spSelectProductionWeaponList[i].gameObject.SetActive(false);
                    }
                }
                ItemProductionManager.instance.nSelectWeaponListIndex = -1;
                break;
            case eTAB_TYPE.DEFENCE:
                nCount = m_spSelectProductionDefenceList.Count;
                for (int i = 0; i < nCount; ++i)
                {
                    if (m_spSelectProductionDefenceList[i].gameObject.activeSelf)
                    {
                        m_spSelectProductionDefenceList[i].gameObject.SetActive(false);
                    }
                }
                ItemProductionManager.instance.nSelectDefenceListIndex = -1;
                break;
        }

        ItemProductionManager.instance.eTabType = p_eCurrentTab;

        m_goResultItem.SetActive(false);
    }

    /// <summary>
    /// Table callback that fills one row object, which holds two item slots. Slot index =
    /// nRealIndex * 2 + half, so row 3's right half is index 7; if the current tab's list has 7 or
    /// fewer items that slot is drawn as a closed, empty box.
    /// </summary>
    private void InitContents(GameObject go, int nWrapIndex, int nRealIndex)
    {
        for (int index = 0; index < 2; index++)
        {
            GameObject goContent = go.transform.Find("UI_Inventory_Content" + index).gameObject;

            UIButton btItemSlot = goContent.transform.Find("Bt_Background").GetComponent<UIButton>();
            GameObject goWindowClosed = btItemSlot.transform.FindChild("Sp_WindowBlock").gameObject;
            UISprite spIcon = goContent.transform.Find("Sp_Icon").GetComponent<UISprite>();

            //보석 소켓
            UISprite[] spJewelSocket = new UISprite[m_nSocketCount];
            for (int i = 0; i < m_nSocketCount; i++)
            {
                spJewelSocket[i] = goContent.transform.Find("UI_ItemInfo/UI_Jewels/Sp_Slot" + i).GetComponent<UISprite>();
            }

            UISprite spCheck = goContent.transform.Find("Sp_Check").GetComponent<UISprite>();

            UILabel lbPossibility = goContent.transform.Find("Lb_Possibility").GetComponent<UILabel>();
            UILabel lbItemName = goContent.transform.Find("Lb_Name").GetComponent<UILabel>();
            UILabel lbGrade = goContent.transform.Find("UI_ItemInfo/Lb_Grade").GetComponent<UILabel>();
            UILabel lbStat = goContent.transform.Find("UI_ItemInfo/Lb_Stat").GetComponent<UILabel>();

            UISprite spPossibility = goContent.transform.Find("Sp_Possibility").GetComponent<UISprite>();
            UISprite spLackPossibility = goContent.transform.Find("Sp_Lack").GetComponent<UISprite>();

            // Item count of the list of the current tab; it stays 0 if the tab is none of the
            // three, so every slot is drawn closed.
            int nCount = 0;

            //각 탭의 리스트 개수 구하기
            if (ItemProductionManager.instance.eTabType == eTAB_TYPE.TOTAL)
            {
                nCount = ItemProductionManager.instance.proDuctionItemTotalItemList.Count;
            }
            else if (ItemProductionManager.instance.eTabType == eTAB_TYPE.WEAPON)
            {
                nCount = ItemProductionManager.instance.proDuctionWeaponItemList.Count;
            }
            else if(ItemProductionManager.instance.eTabType == eTAB_TYPE.DEFENCE)
            {
                nCount = ItemProductionManager.instance.proDuctionDefenceItemList.Count;
            }

            //제조아이템 컨텐츠 인덱스 구하기
            int nContentIndex = nRealIndex * 2 + index;

            //리스트 개수보다 컨텐츠 개수가 많은 경우 - 상자기능 OFF
            if (nCount <= nContentIndex)
            {
                // Closed-slot look: plain background, the blocking cover shown and every icon,
                // label, jewel and marker hidden; the loop then moves on to the next half.
                btItemSlot.normalSprite = "bg_item_info_normal";
                goWindowClosed.SetActive(true);
                spIcon.gameObject.SetActive(false);

                //보석 꺼줘야함
                GameObject goJewels = goContent.transform.Find("UI_ItemInfo/UI_Jewels").gameObject;
                goJewels.SetActive(false);

                spCheck.gameObject.SetActive(false);
                lbPossibility.gameObject.SetActive(false);
                lbItemName.gameObject.SetActive(false);
                lbGrade.gameObject.SetActive(false);
                lbStat.gameObject.SetActive(false);
                spPossibility.gameObject.SetActive(false);
                spLackPossibility.gameObject.SetActive(false);

                continue;
            }

            goContent.gameObject.SetActive(true);
            // A TableItemRealIndex is added once per slot and overwritten on each fill; it records
            // the list index and the wrap index, which the sort refresh methods read back to
            // redraw this row.
            TableItemRealIndex cTableItemRealIndex = goContent.GetComponent<TableItemRealIndex>();

            if(cTableItemRealIndex == null)
            {
                cTableItemRealIndex = goContent.AddComponent<TableItemRealIndex>();
            }
            cTableItemRealIndex.nRealIndex = nContentIndex;
            cTableItemRealIndex.nWrapIndex = nWrapIndex;

            ProductionItemData cProductionItem = new ProductionItemData();
            int nProductionSelectNum = 0;
            switch (ItemProductionManager.instance.eTabType)
            {
                case eTAB_TYPE.TOTAL:
                    cProductionItem = ItemProductionManager.instance.proDuctionItemTotalItemList[nContentIndex];
                    nProductionSelectNum = ItemProductionManager.instance.nSelectTotalListIndex;
                    break;
                case eTAB_TYPE.WEAPON:
                    cProductionItem = ItemProductionManager.instance.proDuctionWeaponItemList[nContentIndex];
                    nProductionSelectNum = ItemProductionManager.instance.nSelectWeaponListIndex;
                    break;
                case eTAB_TYPE.DEFENCE:
                    cProductionItem = ItemProductionManager.instance.proDuctionDefenceItemList[nContentIndex];
                    nProductionSelectNum = ItemProductionManager.instance.nSelectDefenceListIndex;
                    break;
            }

            // goContent, nContentIndex and cProductionItem are declared inside the loop body, so
            // each half's click handler keeps its own values; Set replaces the handler left from
            // an earlier use of this recycled slot.
            EventDelegate.Set(btItemSlot.onClick, () => { SelectProductionItem(goContent, nContentIndex, cProductionItem); });

            // The background sprite name is built from the lower-cased name of the item's grade
            // enum value.
            btItemSlot.normalSprite = "bg_item_info_" + cProductionItem.itemData.Grade.ToString().ToLower();

            goWindowClosed.SetActive(false);
            spIcon.gameObject.SetActive(true);
            goContent.transform.Find("UI_ItemInfo/UI_Jewels").gameObject.SetActive(true);
            lbItemName.gameObject.SetActive(true);
            lbGrade.gameObject.SetActive(true);
            lbStat.gameObject.SetActive(true);

            spIcon.atlas = ResourceManager.instance.GetAtlas(cProductionItem.itemData.AtlasName);
            spIcon.spriteName = cProductionItem.itemData.SpriteName;

            //보석
            //보석홈
            for (int i = 0; i < m_nSocketCount; i++)
            {
                // Shows only the first SocketCount sockets; jewel icons inside them are always
                // hidden in this list.
                spJewelSocket[i].gameObject.SetActive(i < cProductionItem.itemData.SocketCount);
                spJewelSocket[i].transform.Find("Sp_Jewel").gameObject.SetActive(false);
            }

            //체크
            spCheck = goContent.transform.Find("Sp_Check").GetComponent<UISprite>();
            // The check follows the stored list index rather than the recycled row object, so it
            // stays on the right item while scrolling; -1 matches no slot.
            spCheck.gameObject.SetActive(nProductionSelectNum == nContentIndex);

            //제조가능
            if (ItemProductionManager.instance.ProductionMaterialCheck(cProductionItem))
            {
                spPossibility.gameObject.SetActive(true);
                spLackPossibility.gameObject.SetActive(false);
            }
            //부족
            else
            {
                spPossibility.gameObject.SetActive(false);
                spLackPossibility.gameObject.SetActive(true);
            }

            //아이템 이름
            lbItemName.text = cProductionItem.itemData.ItemNameId;
            lbItemName.color = ItemManager.instance.GetColorOfGrade(cProductionItem.itemData.Grade);

            //아이템 계급
            lbGrade.text = ItemManager.instance.GetGradeText(cProductionItem.itemData.Grade);
            lbGrade.color = ItemManager.instance.GetColorOfGrade(cProductionItem.itemData.Grade);

            //아이템 능력치
            lbStat.text = GetStat(cProductionItem.itemData);
        }
    }
    /// <summary>
    /// Text for the stat line. Hand items show the average of minimum attack (first value of the
    /// min ratio list times unItemAttack) and maximum attack (second value of the max ratio list
    /// times unItemAttack), truncated to an int; other kinds show usItemMaxHP.
    /// </summary>
    private string GetStat(ItemData itemdata)
    {
        string[] strMinValue;
        string[] strMaxValue;
        switch (itemdata.ItemSubKind)
        {
            case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
            case ItemData.eITEM_SUB_KIND.HAND_LEFT:
                // Backticks are stripped and the text split on commas; the max ratio string needs
                // at least two parts, or index 1 throws.
                strMinValue = itemdata.strItemAttackMinRatio.Replace("`", string.Empty).Split(',');
                strMaxValue = itemdata.strItemAttackMaxRatio.Replace("`", string.Empty).Split(',');

                // Parsing with the invariant culture always reads '.' as the decimal point.
                // Example: min ratio 0.8, max ratio 1.2, attack 100 gives 80 and 120, shown as
                // 100.
                float fMin = float.Parse(strMinValue[0], System.Globalization.CultureInfo.InvariantCulture) * itemdata.unItemAttack;
                float fMax = float.Parse(strMaxValue[1], System.Globalization.CultureInfo.InvariantCulture) * itemdata.unItemAttack;

                return InventoryManager.instance.GetItemStatName(itemdata) + " " + (int)((fMin + fMax) / 2.0f);
            default:
                return InventoryManager.instance.GetItemStatName(itemdata) + " " + itemdata.usItemMaxHP;
        }
    }

    /// <summary>
    /// Handles a click on a filled table slot: marks it selected, fills the left panel with the
    /// item icon, grade, price, name, stat, sockets and materials, and binds the production button
    /// to this recipe.
    /// </summary>
    private void SelectProductionItem(GameObject p_gobjContent, int p_nSlotIndex, ProductionItemData p_ProductionItem)
    {
        SelectSlot(p_gobjContent, p_nSlotIndex, p_ProductionItem);

        m_spProductionItem.atlas = ResourceManager.instance.GetAtlas(p_ProductionItem.itemData.AtlasName);
        m_spProductionItem.spriteName = p_ProductionItem.itemData.SpriteName;
        // The forge rank sprite uses the grade's numeric value, while the result rank sprite below
        // uses the grade's name in upper case.
        m_spProductionItemRank.spriteName = "img_forge_grade_" + (byte)p_ProductionItem.itemData.Grade;
        m_spProductionItem.gameObject.SetActive(true);
        m_spProductionItemRank.gameObject.SetActive(true);
        m_goProductionEffect.SetActive(true);
        SetActiveItemMaterialInfo(true);

        m_lbProductionPrice.text = p_ProductionItem.nPrice.ToString();

        // Replaces the button handler so a click starts production of exactly this captured
        // recipe.
        EventDelegate.Set(m_btProduction.onClick, () => { ProductionItemClick(p_ProductionItem); });
        m_spResultItem.atlas = ResourceManager.instance.GetAtlas(p_ProductionItem.itemData.AtlasName);
        m_spResultItem.spriteName = p_ProductionItem.itemData.SpriteName;
        m_spResultItemRank.spriteName = "ico_grade_" + p_ProductionItem.itemData.Grade.ToString().ToUpper();
        m_lbProductionItemName.text = p_ProductionItem.itemData.ItemNameId;
        Color cItemColor = ItemManager.instance.GetColorOfGrade(p_ProductionItem.itemData.Grade);
        m_lbProductionItemName.color = cItemColor;

        m_lbProductionItemValue.text = GetStat(p_ProductionItem.itemData);

        for (int i = 0; i < m_spItemSlots.Length; i++)
        {
            m_spItemSlots[i].gameObject.SetActive(i < p_ProductionItem.itemData.SocketCount);
        }
        m_goResultItem.SetActive(true);

        // Reads the first three materials of the recipe; materialItemList must hold at least
        // m_nMaterialCount entries, or indexing throws.
        for(int i = 0; i < m_nMaterialCount; ++i)
        {
            m_ProductionNeedItemList[i].ShowItem(p_ProductionItem.materialItemList[i]);
            SetItemMaterialInfo(i, p_ProductionItem.materialItemList[i]);
        }
    }

    /// <summary>
    /// Hides every check sprite of the current tab's table, stores the clicked slot's list index as
    /// that tab's selection on the manager, then shows the check under the clicked slot only.
    /// </summary>
    private void SelectSlot(GameObject p_gobjContent, int p_nSlotIndex, ProductionItemData p_ProductionItem)
    {
        int nCount = 0;

        switch (ItemProductionManager.instance.eTabType)
        {
            case eTAB_TYPE.TOTAL:
                nCount = m_spSelectProductionTotalList.Count;
                for (int i = 0; i < nCount; ++i)
                {
                    if (m_spSelectProductionTotalList[i].gameObject.activeSelf)
                    {
                        m_spSelectProductionTotalList[i].gameObject.SetActive(false);
                    }
                }
                ItemProductionManager.instance.nSelectTotalListIndex = p_nSlotIndex;
                break;
            case eTAB_TYPE.WEAPON:
                nCount = m_spSelectProductionWeaponList.Count;
                for (int i = 0; i < nCount; ++i)
                {
                    if (m_spSelectProductionWeaponList[i].gameObject.activeSelf)
                    {
                        m_spSelectProductionWeaponList[i].gameObject.SetActive(false);
                    }
                }
                ItemProductionManager.instance.nSelectWeaponListIndex = p_nSlotIndex;
                break;
            case eTAB_TYPE.DEFENCE:
                nCount = m_spSelectProductionDefenceList.Count;
                for (int i = 0; i < nCount; ++i)
                {
                    if (m_spSelectProductionDefenceList[i].gameObject.activeSelf)
                    {
                        m_spSelectProductionDefenceList[i].gameObject.SetActive(false);
                    }
                }
                ItemProductionManager.instance.nSelectDefenceListIndex = p_nSlotIndex;
                break;
        }

        //체크
        p_gobjContent.transform.Find("Sp_Check").gameObject.SetActive(true);
    }

    /// <summary>
    /// Button handler bound by SelectProductionItem; logs the item name, then starts production.
    /// </summary>
    void ProductionItemClick(ProductionItemData p_ProductionItem)
    {
        print("ProductionItemClick " + p_ProductionItem.itemData.ItemNameId);
        ProductionItemStart(p_ProductionItem);
    }

    /// <summary>
    /// Button handler while nothing is selected; clicking production with no recipe does nothing.
    /// </summary>
    void EmptyItemClick()
    {

    }

    /// <summary>
    /// Stores the recipe on the manager first, since MaterialItemRefresh later reads its materials
    /// from there, then sends the make-item request with the item code and price.
    /// </summary>
    void ProductionItemStart(ProductionItemData p_ProductionItem)
    {
        ItemProductionManager.instance.productionItem = p_ProductionItem;
        NetworkManager.instance.networkSender.SendMakeItem((int)p_ProductionItem.itemData.ItemCode, p_ProductionItem.nPrice);
    }


    /// <summary>
    /// Resets all three selections to -1 and all sort directions to UP, then gives each tab's popup
    /// its own list of the same three sort options (default, grade, producible). Each option
    /// carries two callbacks calling ChangeTableData with UP or DOWN.
    /// </summary>
    private void PopupListSetting()
    {
        ItemProductionManager.instance.nSelectTotalListIndex = -1;
        ItemProductionManager.instance.nSelectWeaponListIndex = -1;
        ItemProductionManager.instance.nSelectDefenceListIndex = -1;

        ItemProductionManager.instance.eSortNoneCompare = KSPopupList.eVECTOR.UP;
        ItemProductionManager.instance.eSortGradeCompare = KSPopupList.eVECTOR.UP;
        ItemProductionManager.instance.eSortProductionCompare = KSPopupList.eVECTOR.UP;

        List<KSPopupContentDataBase> lstContentData = new List<KSPopupContentDataBase>();

        lstContentData.Add(new KSPopupContentDataBase("기본정렬", false, () => { ChangeTableData(eSORT.DEFAULT, KSPopupList.eVECTOR.UP); }, () => { ChangeTableData(eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN); }));
        lstContentData.Add(new KSPopupContentDataBase("등급", true, () => { ChangeTableData(eSORT.GRADE, KSPopupList.eVECTOR.UP); }, () => { ChangeTableData(eSORT.GRADE, KSPopupList.eVECTOR.DOWN); }));
        lstContentData.Add(new KSPopupContentDataBase("제조가능", true, () => { ChangeTableData(eSORT.PRODUCTION, KSPopupList.eVECTOR.UP); }, () => { ChangeTableData(eSORT.PRODUCTION, KSPopupList.eVECTOR.DOWN); }));

        m_plTotal.Init(lstContentData, KSPopupList.eVECTOR.UP);

        lstContentData = new List<KSPopupContentDataBase>();

        lstContentData.Add(new KSPopupContentDataBase("기본정렬", false, () => { ChangeTableData(eSORT.DEFAULT, KSPopupList.eVECTOR.UP); }, () => { ChangeTableData(eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN); }));
        lstContentData.Add(new KSPopupContentDataBase("등급", true, () => { ChangeTableData(eSORT.GRADE, KSPopupList.eVECTOR.UP); }, () => { ChangeTableData(eSORT.GRADE, KSPopupList.eVECTOR.DOWN); }));
        lstContentData.Add(new KSPopupContentDataBase("제조가능", true, () => { ChangeTableData(eSORT.PRODUCTION, KSPopupList.eVECTOR.UP); }, () => { ChangeTableData(eSORT.PRODUCTION, KSPopupList.eVECTOR.DOWN); }));

        m_plWeapon.Init(lstContentData, KSPopupList.eVECTOR.UP);

        lstContentData = new List<KSPopupContentDataBase>();

        lstContentData.Add(new KSPopupContentDataBase("기본정렬", false, () => { ChangeTableData(eSORT.DEFAULT, KSPopupList.eVECTOR.UP); }, () => { ChangeTableData(eSORT.DEFAULT, KSPopupList.eVECTOR.DOWN); }));
        lstContentData.Add(new KSPopupContentDataBase("등급", true, () => { ChangeTableData(eSORT.GRADE, KSPopupList.eVECTOR.UP); }, () => { ChangeTableData(eSORT.GRADE, KSPopupList.eVECTOR.DOWN); }));
        lstContentData.Add(new KSPopupContentDataBase("제조가능", true, () => { ChangeTableData(eSORT.PRODUCTION, KSPopupList.eVECTOR.UP); }, () => { ChangeTableData(eSORT.PRODUCTION, KSPopupList.eVECTOR.DOWN); }));

        m_plDefence.Init(lstContentData, KSPopupList.eVECTOR.UP);
    }

    /// <summary>
    /// Redraws the total table's rows after a sort or a material change by calling InitContents
    /// again on each row that has been filled before. The check list holds two sprites per row, so
    /// the extra increment skips the partner sprite, and nRealIndex / 2 turns the stored list index
    /// back into a row index.
    /// </summary>
    private void TotalTabSortRefresh()
    {
        for(int nContentIndex = 0, nSelectCount = m_spSelectProductionTotalList.Count; nContentIndex < nSelectCount; ++nContentIndex)
        {
            Transform trInventoryContent = m_spSelectProductionTotalList[nContentIndex].transform.parent;
            TableItemRealIndex cTableItemRealIndex = trInventoryContent.GetComponent<TableItemRealIndex>();

            if (cTableItemRealIndex == null)
            {
                continue;
            }

            InitContents(trInventoryContent.parent.gameObject, cTableItemRealIndex.nWrapIndex, cTableItemRealIndex.nRealIndex / 2);
            ++nContentIndex;
        }

        // The reset is repeated EX_INVENSLOT_COUNT / 6 times with integer division, so with a
        // value below 6 the scroll view is not reset at all.
        for (int i = 0; i < (int)UserManager.instance.m_CurPlayingCharInfo.EX_INVENSLOT_COUNT / 6; i++)
        {
            m_tbTotal.ScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// Same redraw as TotalTabSortRefresh, for the weapon table and its check sprites.
    /// </summary>
    private void WeaponTabSortRefresh()
    {
        for (int nContentIndex = 0, nSelectCount = m_spSelectProductionWeaponList.Count; nContentIndex < nSelectCount; ++nContentIndex)
        {
            Transform trInventoryContent = m_spSelectProductionWeaponList[nContentIndex].transform.parent;
            TableItemRealIndex cTableItemRealIndex = trInventoryContent.GetComponent<TableItemRealIndex>();

            if (cTableItemRealIndex == null)
            {
                continue;
            }

            InitContents(trInventoryContent.parent.gameObject, cTableItemRealIndex.nWrapIndex, cTableItemRealIndex.nRealIndex / 2);
            ++nContentIndex;
        }

        for (int i = 0; i < (int)UserManager.instance.m_CurPlayingCharInfo.EX_INVENSLOT_COUNT / 6; i++)
        {
            m_tbWeapon.ScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// Same redraw as TotalTabSortRefresh, for the defence table and its check sprites.
    /// </summary>
    private void DefenceTabSortRefresh()
    {
        for (int nContentIndex = 0, nSelectCount = m_spSelectProductionDefenceList.Count; nContentIndex < nSelectCount; ++nContentIndex)
        {
            Transform trInventoryContent = m_spSelectProductionDefenceList[nContentIndex].transform.parent;
            TableItemRealIndex cTableItemRealIndex = trInventoryContent.GetComponent<TableItemRealIndex>();

            if (cTableItemRealIndex == null)
            {
                continue;
            }

            InitContents(trInventoryContent.parent.gameObject, cTableItemRealIndex.nWrapIndex, cTableItemRealIndex.nRealIndex / 2);
            ++nContentIndex;
        }

        for (int i = 0; i < (int)UserManager.instance.m_CurPlayingCharInfo.EX_INVENSLOT_COUNT / 6; i++)
        {
            m_tbDefence.ScrollView.ResetPosition();
        }
    }

    /// <summary>
    /// Sorts the current tab's list in place and redraws that tab's table. All three selections are
    /// cleared first, so after the redraw no check mark points at an item that has moved.
    /// </summary>
    private void ChangeTableData(eSORT eSort, KSPopupList.eVECTOR eVector)
    {
        print(eSort + " " + eVector);
        ItemProductionManager.instance.nSelectTotalListIndex = -1;
        ItemProductionManager.instance.nSelectWeaponListIndex = -1;
        ItemProductionManager.instance.nSelectDefenceListIndex = -1;

        eTAB_TYPE eTabState = ItemProductionManager.instance.eTabType;
        // Stays null if the tab is none of the three, in which case the Sort call below throws.
        List<ProductionItemData> lstProductionItem = null;
        switch (eTabState)
        {
            case eTAB_TYPE.TOTAL:
                lstProductionItem = ItemProductionManager.instance.proDuctionItemTotalItemList;
                break;
            case eTAB_TYPE.WEAPON:
                lstProductionItem = ItemProductionManager.instance.proDuctionWeaponItemList;
                break;
            case eTAB_TYPE.DEFENCE:
                lstProductionItem = ItemProductionManager.instance.proDuctionDefenceItemList;
                break;
        }

        switch (eSort)
        {
            case eSORT.DEFAULT:
                // The chosen direction is stored on the manager before sorting with the manager's
                // matching comparison.
                ItemProductionManager.instance.eSortNoneCompare = eVector;
                lstProductionItem.Sort(ItemProductionManager.instance.SortBaseCompare);
                break;
            case eSORT.GRADE:
                ItemProductionManager.instance.eSortGradeCompare = eVector;
                lstProductionItem.Sort(ItemProductionManager.instance.SortGradeCompare);
                break;
            case eSORT.PRODUCTION:
                ItemProductionManager.instance.eSortProductionCompare = eVector;
                lstProductionItem.Sort(ItemProductionManager.instance.SortProductionCompare);
                break;
        }

        switch (eTabState)
        {
            case eTAB_TYPE.TOTAL:
                TotalTabSortRefresh();
                break;
            case eTAB_TYPE.WEAPON:
                WeaponTabSortRefresh();
                break;
            case eTAB_TYPE.DEFENCE:
                DefenceTabSortRefresh();
                break;
        }
    }

    /// <summary>
    /// Runs ProductionMaterialCheck on every recipe of the three lists, last to first; the results
    /// are not kept here.
    /// </summary>
    private void ListProductionMaterialCheck()
    {
        List<ProductionItemData> lstProductionItem = ItemProductionManager.instance.proDuctionItemTotalItemList;

        for (int i = lstProductionItem.Count - 1; i >= 0; --i)
        {
            ItemProductionManager.instance.ProductionMaterialCheck(lstProductionItem[i]);
        }

        lstProductionItem = ItemProductionManager.instance.proDuctionWeaponItemList;

        for (int i = lstProductionItem.Count - 1; i >= 0; --i)
        {
            ItemProductionManager.instance.ProductionMaterialCheck(lstProductionItem[i]);
        }

        lstProductionItem = ItemProductionManager.instance.proDuctionDefenceItemList;

        for (int i = lstProductionItem.Count - 1; i >= 0; --i)
        {
            ItemProductionManager.instance.ProductionMaterialCheck(lstProductionItem[i]);
        }
    }

    /// <summary>
    /// Fills material info slot idx (0 to 2) from a material entry: an ItemData is generated from
    /// its item code for the icon and name, and the label shows the needed count.
    /// </summary>
    private void SetItemMaterialInfo(int idx, ProductionMaterialItemData p_MaterialItem)
    {
        ItemData cItemData = ItemManager.instance.GenerateItem((uint)p_MaterialItem.nItemCode);
        m_spIcon[idx].atlas = ResourceManager.instance.GetAtlas(cItemData.AtlasName);
        m_spIcon[idx].spriteName = cItemData.SpriteName;
        m_lbMatNames[idx].text = cItemData.ItemNameId;
        m_lbMatNums[idx].text = p_MaterialItem.nItemNeedCount.ToString();
    }

    /// <summary>
    /// Shows or hides the icon, name and count of all three material info slots together; EmptyItem
    /// hides them and SelectProductionItem shows them.
    /// </summary>
    private void SetActiveItemMaterialInfo(bool bActive)
    {
        for (int i = 0; i < m_spIcon.Length; ++i)
        {
            m_spIcon[i].gameObject.SetActive(bActive);
            m_lbMatNames[i].gameObject.SetActive(bActive);
            m_lbMatNums[i].gameObject.SetActive(bActive);
        }
    }
}
