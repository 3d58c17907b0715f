/*
 * Drives the in-game shop window: Awake builds every tab's item rows once from the shop table, and
 * Show, SetState and Hide slide the panel in and out and swap the visible tab. A buy click goes
 * through ClickBuy to NetBuy, which sends the server request and starts WaitForNetResult to poll
 * the shared static PurchaseState until another writer moves it past WAITING or 60 real seconds
 * pass. ApplyValue then applies a confirmed purchase. Real-money buys and opening the shop first
 * redeem purchases the store still holds, one at a time through CheckBuy, with IsSilence
 * suppressing the completion popup. Offerwall currency is read, sent to the server as gems, then
 * spent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using blame_messages;

/// <summary>
/// Only one instance is expected: Awake stores itself in m_Instance, so a second shop object would
/// replace the static reference.
/// </summary>
public class UI_Shop : BaseUIComponent
{
    /// <summary>
    /// Each value is also a tab index: it picks the child "Tg_TabN" and "TableN" and indexes the
    /// parallel tab lists. MAX is the tab count and also the starting "no tab" state.
    /// </summary>
    public enum eSTATE : byte
    {
        STAT_ITEM,
        MAGIC_ITEM,
        PACKAGE,
        CASH,
        GACHA,
        MAX,
    }

    private static UI_Shop m_Instance = null;
    public static UI_Shop Instance { get { return m_Instance; } }

    /// <summary>
    /// Awake sets this to false, so after a confirmed purchase the popup's callback refreshes rows
    /// but leaves the shop open unless it is set true again.
    /// </summary>
    protected bool IsAutoHide = true;

    /// <summary>
    /// Starts at MAX so the first SetState call always counts as a change and fills the rows.
    /// </summary>
    private eSTATE m_eSTATE = eSTATE.MAX;
    public eSTATE STATE { get { return m_eSTATE; } }

    /// <summary>
    /// m_btTabs, m_goActiveTabs and m_goTables are filled in the same loop in Awake and share the
    /// eSTATE index; SetState walks all three by m_btTabs.Count.
    /// </summary>
    public List<UIButton> m_btTabs = new List<UIButton>();
    private List<GameObject> m_goActiveTabs = new List<GameObject>();
    private List<GameObject> m_goTables = new List<GameObject>();
    /// <summary>
    /// Real seconds measured with Time.realtimeSinceStartup, so a paused or slowed time scale does
    /// not stretch the timeout.
    /// </summary>
    private const float NET_WAIT_SEC = 60f;
    private const int SIDX_PACKAGE = 6;
    /// <summary>
    /// One list of row components per tab, in the same order as GetShopDatas returns that tab's
    /// data; RefreshShopContents pairs them by position.
    /// </summary>
    public Dictionary<eSTATE, List<UI_ShopContent>> m_ShopContents = new Dictionary<eSTATE, List<UI_ShopContent>>();

    private TweenPosition m_TweenPosition;

    private UILabel m_lbFirstPurchaseEventInfo;
    /// <summary>
    /// The single first-purchase offer row on the gem tab, refreshed only when the CASH tab is
    /// shown.
    /// </summary>
    private UI_ShopContent m_ShopContentFirstPurchaseEvent;

    /// <summary>
    /// Set by callers before Show; Hide reads it to choose between restoring the normal UI and
    /// showing the revive popup, then clears it.
    /// </summary>
    public bool bFromDeath = false;
    private bool m_bActive = false;

    /// <summary>
    /// The panel rests at END_POS while open and slides from and to START_POS, 1280 units to the
    /// left.
    /// </summary>
    private readonly Vector3 START_POS = new Vector3(-1280f, 0f, 0f);
    private readonly Vector3 END_POS = Vector3.zero;

    /// <summary>
    /// The item whose server result ApplyValue applies; ClickBuy, NetBuy and CheckBuy each
    /// overwrite it, so only the latest pending purchase is remembered.
    /// </summary>
    private ShopData m_PurchaseShopData = null;
    public SOLVITIX.IAPMgr.PurchaseInfo PurchaseInfo { get; private set; }
    /// <summary>
    /// Order matters: WaitForNetResult keeps waiting while the state is NONE, READY or WAITING, so
    /// COMPLETE must stay last. Nothing in this class sets COMPLETE.
    /// </summary>
    public enum ePURCHASE_STATE
    {
        NONE,
        READY,
        WAITING,
        COMPLETE,
    }
    /// <summary>
    /// Static and shared by every buy path; ClickBuy refuses a new purchase while it is READY or
    /// WAITING.
    /// </summary>
    public static ePURCHASE_STATE PurchaseState { get; set; }
    /// <summary>
    /// True while store purchases are being redeemed in the background; ApplyValue then refreshes
    /// rows without the completion popup.
    /// </summary>
    public static bool IsSilence { get; private set; }
    private UIGrid m_uiGridGem = null;
    private Transform m_tfTapjoyFreeGem = null;
    /// <summary>
    /// Offerwall amount read by CheckTapjoyFreeGem and reused by SendSpendTapjoyFreeGem for the
    /// spend call.
    /// </summary>
    private int m_TapjoyGem = 0;

    /// <summary>
    /// Positions are tied to GetProductID and GetShopDataByProductID: indices 0–5 belong to CASH
    /// rows and 6 onward to PACKAGE rows.
    /// </summary>
    public static string[] PRODUCT_IDS = new string[] {
        "dontstoprpg.gem.15000", // 0
        "dontstoprpg.gem.4000",
        "dontstoprpg.gem.1200",
        "dontstoprpg.gem.550",
        "dontstoprpg.gem.110",
        "1st_gem_package", // 5
        "dontstoprpg.pkg.premium", // 6
        "dontstoprpg.pkg.master",
        "dontstoprpg.pkg.starter",
    };

    /// <summary>
    /// Created in Awake for the GACHA tab; NetBuy writes its GachaPurchaseData before a pet random
    /// box request.
    /// </summary>
    private UI_Gacha m_kUiGacha = null;
    public UI_Gacha UiGacha { get { return m_kUiGacha; } }

    /// <summary>
    /// Builds the whole shop once from fixed child paths and localized text, then hides it; Show is
    /// the way back in. Each tab gets as many rows as GetShopDatas returns at this moment, so later
    /// table changes do not add or remove rows.
    /// </summary>
    private void Awake()
    {
        IsAutoHide = false;

        m_Instance = this;
        bFromDeath = false;

        // Every FindChild path here must match the prefab; a missing child throws a null reference
        // during Awake.
        Transform tfPanel = transform.FindChild("Panel");

        Transform tfTapGroup = tfPanel.FindChild("UI_Tab");
        Transform tfScrollView = tfPanel.FindChild("UI_ScrollView");

        UIButton uiBtClose = transform.FindChild("Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(uiBtClose.onClick, ClickClose);

        // This tweener moves the panel between START_POS and END_POS in Show and Hide.
        m_TweenPosition = UI_Menu.GetTweener<TweenPosition>(tfPanel);

        UI_MenuTitle uiMenuTitle = tfPanel.FindChild("UI_Title").gameObject.AddComponent<UI_MenuTitle>();
        uiMenuTitle.Set(CDataManager.m_LocalText["vendor_en"], CDataManager.m_LocalText["vendor"], false, false);

        Transform tfSummon = tfScrollView.FindChild("Table0/Summon/SummonContents");
        tfSummon.FindChild("Lb_name").GetComponent<UILabel>().text = CDataManager.m_LocalText["summon_upgrade"];
        tfSummon.FindChild("Lb_info").GetComponent<UILabel>().text = CDataManager.m_LocalText["summon_shop_info"];
        tfSummon.FindChild("Button/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["go_direct"];
        UIButton btPet = tfSummon.FindChild("Button").GetComponent<UIButton>();
        EventDelegate.Set(btPet.onClick, ClickPetLink);

        m_tfTapjoyFreeGem = tfPanel.FindChild("TapjoyContents");
        m_tfTapjoyFreeGem.FindChild("Lb_name").GetComponent<UILabel>().text = CDataManager.m_LocalText["free_gem"];
        m_tfTapjoyFreeGem.FindChild("Benefit/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["free_en"];
        m_tfTapjoyFreeGem.FindChild("Button/Label").GetComponent<UILabel>().text = CDataManager.m_LocalText["free_charge"];
        UIButton btTapjoyFreeGem = m_tfTapjoyFreeGem.FindChild("Button").GetComponent<UIButton>();
        EventDelegate.Set(btTapjoyFreeGem.onClick, ClickTapjoyFreeGem);

        m_uiGridGem = tfScrollView.FindChild("Table3/ScrollView/UIGrid").GetComponent<UIGrid>();

        // The template row for ordinary tabs; it is cloned per item below and deactivated after
        // the loop, so the template itself never shows.
        GameObject goShopContent = tfPanel.FindChild("ShopContents").gameObject;
        // 원래 프리팹에 추가하려다가, 프리팹을 나누기에 이로인해서, GameObject가 비활성화 된 상태에서 컴포넌트가 추가 되었을 때 버그가 발생한다.
        // 이 이후로 활성화가 되면 0번 idx의 버튼을 제외하고는, 전부 반응하지 않는문제 발생.
        // 이를 방지하기 위해, 활성화 상태에서 컴포넌트를 추가
        goShopContent.AddComponent<UI_ShopContent>();

        // Indexed by the eSTATE value, so the order of these labels must match the enum order.
        string[] sliTabs = new string[(int)eSTATE.MAX] {
            CDataManager.m_LocalText["rebirth_shop"],
            CDataManager.m_LocalText["magic_shop"],
            CDataManager.m_LocalText["pakage"],
            CDataManager.m_LocalText["gems"],
            CDataManager.m_LocalText["gacha"] };

#region SHOP_ITEM_CONTENTS
        eSTATE eState = eSTATE.STAT_ITEM;
        // One pass per tab: wire the tab button, collect its data, register its table, build its
        // rows, then decide whether scrolling is needed.
        for (int iBind = 0, iMax = (int)eSTATE.MAX; iBind < iMax; ++iBind)
        {
            eState = (eSTATE)iBind;
            Transform tfTab = tfTapGroup.FindChild("Tg_Tab" + iBind);
            m_goActiveTabs.Add(tfTab.FindChild("On").gameObject);
            tfTab.FindChild("On/Label").GetComponent<UILabel>().text = sliTabs[iBind];
            tfTab.FindChild("Off/Label").GetComponent<UILabel>().text = sliTabs[iBind];
            m_btTabs.Add(tfTab.GetComponent<UIButton>());
            // NGUI calls OnChangeTab by name with this loop's index as its int argument; renaming
            // the method breaks every tab button.
            EventDelegate evt = new EventDelegate(this, "OnChangeTab");
            evt.parameters[0].value = iBind;
            EventDelegate.Set(m_btTabs[iBind].onClick, evt);
            
            // Only the count is used here; RefreshShopContents fetches the data again when the tab
            // is shown.
            List<ShopData> lShopDatas = GetShopDatas(eState);

            Transform tfTable = tfScrollView.FindChild("Table" + iBind);
            m_goTables.Add(tfTable.gameObject);

            UIScrollView uiScrollView = tfTable.FindChild("ScrollView").GetComponent<UIScrollView>();
            UIGrid uiGrid = tfTable.FindChild("ScrollView/UIGrid").GetComponent<UIGrid>();
            Transform tfContent = goShopContent.transform;
            Transform tfGridRoot = uiGrid.transform;
            // Every tab gets an entry, even GACHA, whose list is filled by UI_Gacha.Init through
            // the dictionary passed in.
            m_ShopContents.Add(eState, new List<UI_ShopContent>());

            // PACKAGE and GACHA rows come from their own prefabs; all other tabs clone the shared
            // template once per item.
            if (eState == eSTATE.PACKAGE)
            {
                InitPkgTable(tfTable, lShopDatas.Count);
            }
            else if (eState == eSTATE.GACHA)
            {
                m_kUiGacha = new UI_Gacha(eState, gameObject.transform);
                m_kUiGacha.Init(tfTable, lShopDatas.Count, m_ShopContents);
                m_kUiGacha.SetPopup(tfTable);
            }
            else
            {
                // For 5 items this makes clones "ShopContents0" to "ShopContents4" under the grid,
                // each reset to unit scale and zero position before the grid lays them out.
                for (int i = 0; i < lShopDatas.Count; ++i)
                {
                    tfContent = Instantiate(goShopContent).transform;
                    tfContent.name = "ShopContents" + i;
                    tfContent.SetParent(tfGridRoot);
                    tfContent.localScale = Vector3.one;
                    tfContent.localPosition = Vector3.zero;

                    UI_ShopContent uiShopContent = tfContent.GetComponent<UI_ShopContent>();
                    uiShopContent.SetScrollView(uiScrollView);
                    m_ShopContents[eState].Add(uiShopContent);
                }
            }

            // Reposition lays out the freshly parented rows; scrolling is enabled first and then
            // switched off when all rows fit.
            uiGrid.Reposition();
            uiScrollView.enabled = true;

            // Rows that fit without scrolling: up to 3 for PACKAGE, 4 for CASH, 3 for GACHA and 6
            // for the others; e.g. 4 gem items keep the CASH list fixed, a fifth turns scrolling
            // on.
            if (eState == eSTATE.PACKAGE)
            {
                if (lShopDatas.Count <= 3) // 3개 이하이면 스크롤 꺼주자!
                    uiScrollView.enabled = false;
            }
            else if (eState == eSTATE.CASH)
            {
                if (lShopDatas.Count <= 4) // 4개 이하이면 스크롤 꺼주자!
                    uiScrollView.enabled = false;
            }
            else if (eState == eSTATE.GACHA)
            {
                if (lShopDatas.Count <= 3)
                    uiScrollView.enabled = false;
            }
            else
            {
                if (lShopDatas.Count <= 6) // 6개 이하이면 스크롤 꺼주자!
                    uiScrollView.enabled = false;
            }
        }
        // Hidden only after all clones were made, since clones copy the template's active state.
        goShopContent.SetActive(false);
#endregion SHOP_ITEM_CONTENTS

#region FIRST_PURCHASE_EVENT
        // Table3 is the CASH tab (index 3), which also holds the gem grid and the offerwall row.
        m_ShopContentFirstPurchaseEvent = tfScrollView.FindChild("Table3/EventFirstPurchase").gameObject.AddComponent<UI_ShopContent>();
        m_lbFirstPurchaseEventInfo = tfScrollView.FindChild("Table3/EventFirstPurchase/Lb_info").GetComponent<UILabel>();
#endregion FIRST_PURCHASE_EVENT

        // The shop starts hidden; Show activates it and plays the slide-in.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the PACKAGE rows from the "PkgContents" child in the grid. The first item reuses that
    /// child itself and only later items are clones, so with a count of 0 nothing is registered.
    /// </summary>
    private void InitPkgTable(Transform _table, int _list_cnt)
    {
        eSTATE eState = eSTATE.PACKAGE;

        UIScrollView uiScrollView = _table.FindChild("ScrollView").GetComponent<UIScrollView>();
        UIGrid uiGrid = _table.FindChild("ScrollView/UIGrid").GetComponent<UIGrid>();
        Transform tfGridRoot = uiGrid.transform;
        GameObject goPkgContent = tfGridRoot.FindChild("PkgContents").gameObject;
        goPkgContent.AddComponent<UI_ShopPkgContents>();

        Transform tfContent = goPkgContent.transform;

        // Clones are taken from the template after it was renamed and given its component, so each
        // copy carries the same component and a "PkgContentsN" name.
        for (int i = 0; i < _list_cnt; ++i )
        {
            if (i > 0)
            {
                tfContent = Instantiate(goPkgContent).transform;
            }

            tfContent.name = "PkgContents" + i;
            tfContent.SetParent(tfGridRoot);
            tfContent.localScale = Vector3.one;
            tfContent.localPosition = Vector3.zero;

            UI_ShopContent uiShopContent = tfContent.GetComponent<UI_ShopContent>();
            uiShopContent.SetScrollView(uiScrollView);
            m_ShopContents[eState].Add(uiShopContent);
        }
    }

    void ClickClose()
    {
        Hide();
    }

    /// <summary>
    /// Target of the tab buttons' EventDelegate; the int is the tab index bound in Awake.
    /// </summary>
    private void OnChangeTab(int _idx)
    {
        SetState((eSTATE)_idx);
    }

    /// <summary>
    /// Collects the player's copy of each shop row for one tab by mapping the tab to a shop type
    /// and looking up each matching entry through UI_Menu.GetUserShopData.
    /// </summary>
    private List<ShopData> GetShopDatas(eSTATE _estate)
    {
        ShopData.eNSHOP_TYPE eShopType = ShopData.eNSHOP_TYPE.STAT_ITEM;
        if (_estate == eSTATE.STAT_ITEM)
            eShopType = ShopData.eNSHOP_TYPE.STAT_ITEM;
        else if (_estate == eSTATE.MAGIC_ITEM)
            eShopType = ShopData.eNSHOP_TYPE.MAGIC_ITEM;
        else if (_estate == eSTATE.PACKAGE)
            eShopType = ShopData.eNSHOP_TYPE.PACKAGE;
        else if (_estate == eSTATE.CASH)
            eShopType = ShopData.eNSHOP_TYPE.CASH;
        else if (_estate == eSTATE.GACHA)
            eShopType = ShopData.eNSHOP_TYPE.GACHA;

        List<ShopData> lShopData = new List<ShopData>();

        // 강화항목을 앞으로 땡겨와서 로직이 이상해 졌다..which해서 잘 돌리자
        if (_estate == eSTATE.STAT_ITEM)
        {
            // STAT_ITEM rows keep table order, are not sorted, and do not filter on AddItem;
            // GetRange over the full count returns all of them.
            List<ShopData> lStatShopData = new List<ShopData>();
            for (int i = 0; i < CDataManager.ShopDatas.Count; ++i )
            {
                ShopData shopData = CDataManager.ShopDatas[i];
                if (shopData.ShopType == eShopType)
                {
                    lStatShopData.Add(UI_Menu.GetUserShopData((int)shopData.Index));
                }
            }

            int iStatCount = lStatShopData.Count;
            lShopData = lStatShopData.GetRange(0, iStatCount);
        }
        else
        {
            // Other tabs take only rows with AddItem 0 and sort by ItemOrder.
            for (int i = 0; i < CDataManager.ShopDatas.Count; ++i)
            {
                ShopData shopData = CDataManager.ShopDatas[i];
                if (shopData.ShopType == eShopType && shopData.AddItem == 0)
                {
                    // For CASH, rows with ItemLimit 4 are left out here; that row is the
                    // first-purchase offer shown separately by RefreshFirstPurchaseEvent.
                    if (eShopType != ShopData.eNSHOP_TYPE.CASH || (eShopType == ShopData.eNSHOP_TYPE.CASH && shopData.ItemLimit != 4))
                    {
                        lShopData.Add(UI_Menu.GetUserShopData((int)shopData.Index));
                    }
                }
            }

            // Ascending ItemOrder; this order is what pairs data with the rows in m_ShopContents.
            lShopData.Sort(
                (data0, data1) =>
                {
                    return data0.ItemOrder.CompareTo(data1.ItemOrder);
                });
        }

        return lShopData;
    }

    /// <summary>
    /// Finds the CASH row with ItemLimit 4, the first-purchase offer, scanning the shared table in
    /// order.
    /// </summary>
    private ShopData GetShopDataFirstPurchaseEvent()
    {
        ShopData shopData = null;
        for (int i = 0; i < CDataManager.ShopDatas.Count; ++i)
        {
            shopData = CDataManager.ShopDatas[i];
            if (shopData.ShopType == ShopData.eNSHOP_TYPE.CASH && shopData.ItemLimit == 4)
                return shopData;
        }

        return shopData;
    }

    /// <summary>
    /// Rebuilds the first-purchase row: the purchase time stored for the player goes into
    /// StartTime, and a StartTime above 0 switches the button to state 2, otherwise state 0.
    /// </summary>
    private void RefreshFirstPurchaseEvent()
    {
        ShopData shopdata = GetShopDataFirstPurchaseEvent();
        int idx = (int)shopdata.Index;
        if (PlayerManager.instance.m_PlayerInfo[0].purchasedShopInfoDic.ContainsKey(idx))
        {
            shopdata.StartTime = PlayerManager.instance.m_PlayerInfo[0].purchasedShopInfoDic[idx];
        }

        m_ShopContentFirstPurchaseEvent.Init(shopdata, ClickBuy);

        // The label shows half the gain and then the full gain; a gain value of 1000 reads "500 =>
        // 1000" under the localized heading.
        long EXTRA_BONUS = GetShopDataGainValue(shopdata);
        m_lbFirstPurchaseEventInfo.text = string.Format("{0}\n\n{1} => {2}", CDataManager.m_LocalText["first_purchase_event"], EXTRA_BONUS / 2, EXTRA_BONUS);

        if (shopdata.StartTime > 0)
            m_ShopContentFirstPurchaseEvent.SetButtonState(2);
        else
            m_ShopContentFirstPurchaseEvent.SetButtonState(0);
    }

    /// <summary>
    /// Lets the gacha UI buy again through the same guards and flow as a row click.
    /// </summary>
    public void GachaRetryBuy(ShopData kShopdata)
    {
        ClickBuy(kShopdata);
    }

    /// <summary>
    /// Entry for every row's buy button. It runs the tutorial step check, refuses while a purchase
    /// is READY or WAITING, checks that the player can pay, then marks READY and either runs the
    /// store purchase or goes straight to NetBuy.
    /// </summary>
    protected void ClickBuy(ShopData _shopdata)
    {
        // tuto조건 체크
        if (!TutorialManager.instance.m_CompleteTutoria)
        {
            if (PlayerManager.instance.playerInfoList[0].m_CurFloor == 1 &&
                   PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 1u &&
                   TutorialManager.instance.m_FoorStepInStep == 3)
            {
                TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
            }
        }

        // This guard blocks double clicks: READY is set below before any store or server call
        // starts.
        if (PurchaseState == ePURCHASE_STATE.READY || PurchaseState == ePURCHASE_STATE.WAITING)
            return;

        // For stat items this is the price of the next level, since GetShopDataCost uses Level +
        // 1.
        long EXTRA_BONUS = GetShopDataCost(_shopdata);
        if (UI_Menu.IsEnoughGoods(_shopdata.CostType, EXTRA_BONUS) == false)
            return;

        // PurchaseInfo is reset for every buy, so a non-store purchase never sends an earlier
        // store token.
        IsSilence = false;
        PurchaseState = ePURCHASE_STATE.READY;
        m_PurchaseShopData = _shopdata;
        PurchaseInfo = new SOLVITIX.IAPMgr.PurchaseInfo();

        // Real money: first redeem any purchase of the same product the store still holds,
        // silently, then start the new store purchase.
        if (_shopdata.CostType == ShopData.eNCOST_TYPE.REAL_MONEY)
        {
            string pid = GetProductID(_shopdata.ShopType, _shopdata.ItemOrder);
            IsSilence = true;
            // The callback runs after CheckBuy has finished every pending purchase of this
            // product, or directly when the query fails.
            QueryInventory(pid, () =>
            {
                // On success the store's purchase info replaces PurchaseInfo so NetBuy can send
                // its product id and token; on error the state drops back to NONE so the player
                // can try again.
                SOLVITIX.IAPMgr.Instance.PurchaseProduct(pid, (string _pid) =>
                    {
                        IsSilence = false;
                        PurchaseInfo = SOLVITIX.IAPMgr.mPurchaseInfo;
                        NetBuy(_shopdata, null);
                    },
                    (string _error) =>
                    {
                        PurchaseState = ePURCHASE_STATE.NONE;
                        UI_Menu.HideIndicator();
                    });
            });
        }
        else
        {
            NetBuy(_shopdata, null);
        }
    }

    /// <summary>
    /// Sends the server request for one purchase and starts the wait that ends it; the callback
    /// runs once that wait ends without a timeout.
    /// </summary>
    private void NetBuy(ShopData _shopdata, Action _callback)
    {
        UI_Menu.ShowIndicator();

        m_PurchaseShopData = _shopdata;
        // The coroutine runs up to its first yield right away, so PurchaseState is already WAITING
        // before the request goes out.
        StartCoroutine(WaitForNetResult(_shopdata, _callback));

        if (_shopdata.CostType == ShopData.eNCOST_TYPE.REAL_MONEY)
        {
            // Store purchases send the store's product id and purchase token with the "Google"
            // market name.
            NetworkManager.instance.networkSender.SendPurchaseShopItemReq("Google", (long)m_PurchaseShopData.Index,
                PurchaseInfo.productId, PurchaseInfo.purchaseToken, "NONE", "NONE", "NONE");
        }
        else
        {
            // Pet random boxes use their own request, and the gacha UI is told which box was
            // bought.
            if (_shopdata.ItemType == ShopData.eNITEM_TYPE.PET_RANDOMBOX)
            {
                m_kUiGacha.GachaPurchaseData = _shopdata;
                NetworkManager.instance.networkSender.SendUsePetRandomBox(_shopdata.Index);
            }
            else
            {
                string market_type = "Google";
                UnityEngine.Debug.Log("#### %$%%%%%%%%%%%%%% marketType = " + market_type);
                NetworkManager.instance.networkSender.SendPurchaseShopItemReq(market_type, m_PurchaseShopData.Index, "NONE", "NONE", "NONE", "NONE", "NONE");
            }
        }
    }

    /// <summary>
    /// Polls PurchaseState every 0.1 real seconds. Leaving the loop means another writer moved it
    /// past WAITING; after 60 seconds it offers a retry instead.
    /// </summary>
    private IEnumerator WaitForNetResult(ShopData _shopdata, Action _callback)
    {
        // Sets WAITING for every caller, including retries from the timeout popup.
        PurchaseState = ePURCHASE_STATE.WAITING;
        float fRealTime = Time.realtimeSinceStartup;
        while (PurchaseState <= ePURCHASE_STATE.WAITING)
        {
            yield return new WaitForSecondsRealtime(0.1f);

            // network timeout
            if (IsNetTimeout(fRealTime))
            {
                // READY keeps ClickBuy blocked while the error popup is up; pressing OK sends the
                // same purchase again with the same callback.
                PurchaseState = ePURCHASE_STATE.READY;
                UI_Menu.HideIndicator();
                UI_Menu.ShowPopupOK(CDataManager.m_LocalText["network_error_popup"], () =>
                    {
                        NetBuy(_shopdata, _callback);
                    });
                yield break;
            }
        }

        // Reached only on a result, so a timed-out wait never runs the callback and CheckBuy does
        // not advance.
        UI_Menu.HideIndicator();
        // The fight gives the stopped time back as its shop closes; the lobby's shop, once answered.
        if (MainManager.instance.currentFlow != eMAIN_FLOW.eINGAME && 0 < UI_Menu.m_fPrevTimeScale)
            Time.timeScale = UI_Menu.m_fPrevTimeScale;
        if (_callback != null)
            _callback.Invoke();
    }

    /// <summary>
    /// True once 60 or more real seconds have passed since _start.
    /// </summary>
    private bool IsNetTimeout(float _start)
    {
        if (Time.realtimeSinceStartup - _start >= NET_WAIT_SEC)
            return true;

        return false;
    }

    /// <summary>
    /// Run when the shop finishes sliding in: asks the store about every product in PRODUCT_IDS,
    /// redeems each unconsumed one, then checks the offerwall balance. IsSilence stays true, so
    /// these redeems show no popup.
    /// </summary>
    private void QueryInventory()
    {
        IsSilence = true;
        SOLVITIX.IAPMgr.Instance.QueryInventory(PRODUCT_IDS,
            (List<SOLVITIX.IAPMgr.PurchaseInfo> _infos) =>
            {
                // CheckBuy works through the list one purchase at a time and only then moves on to
                // the offerwall check.
                CheckBuy(_infos, 0, () =>
                    {
                        CheckTapjoyFreeGem();
                    });
            },
            (string _error) =>
            {
                // A failed store query still leads to the offerwall check.
                CheckTapjoyFreeGem();
            });
    }

    /// <summary>
    /// Store query for one product before buying it; on error the indicator is hidden and the
    /// purchase goes ahead anyway.
    /// </summary>
    private void QueryInventory(string _pid, Action _callback)
    {
        SOLVITIX.IAPMgr.Instance.QueryInventory(new string[] { _pid },
            (List<SOLVITIX.IAPMgr.PurchaseInfo> _infos) =>
            {
                CheckBuy(_infos, 0, _callback);
            },
            (string _error) =>
            {
                UI_Menu.HideIndicator();
                if (_callback != null)
                {
                    _callback.Invoke();
                }
            });
    }

    /// <summary>
    /// Redeems purchases one by one: each item becomes PurchaseInfo and m_PurchaseShopData, goes
    /// through NetBuy, and the next index runs from NetBuy's callback.
    /// </summary>
    private void CheckBuy(List<SOLVITIX.IAPMgr.PurchaseInfo> _infos, int _idx, Action _callback)
    {
        // A null list or an index past the end finishes the chain; an empty list calls the
        // callback at once.
        if (_infos == null || (_infos != null && _idx >= _infos.Count))
        {
            if (_callback != null)
                _callback.Invoke();
            return;
        }

        // The shop row is found from the product id, so each store product has to map to a row
        // through PRODUCT_IDS.
        PurchaseInfo = _infos[_idx];
        m_PurchaseShopData = GetShopDataByProductID(PurchaseInfo.productId);

        // The pre-increment passes the next index; with two pending purchases this runs index 0,
        // then 1, then calls the callback at index 2.
        NetBuy(m_PurchaseShopData, () =>
            {
                CheckBuy(_infos, ++_idx, _callback);
            });
    }

    /// <summary>
    /// Opens the pet screen from the summon row. The shop object is switched off directly, without
    /// the slide-out or the state restoring Hide does.
    /// </summary>
    void ClickPetLink()
    {
        if (InGameManager.instance.CanAccessState() == false)
            return;

        // 소환사 정보 열어주기
        // 상점 끄고, 소환사 정보창 open
        gameObject.SetActive(false);
        InGameManager.instance.m_uiIngameMenu.ClickPet();
    }

    /// <summary>
    /// Opens the offerwall; closing it triggers a balance check.
    /// </summary>
    void ClickTapjoyFreeGem()
    {
        if (InGameManager.instance.CanAccessState() == false)
            return;
        
        UI_Menu.ShowIndicator();
        SOLVITIX.TapjoyMgr.Instance.ShowOfferwall(() =>
            {
                CheckTapjoyFreeGem();
            });
    }

    // 오퍼월 종료 시 확인
    private void CheckTapjoyFreeGem()
    {
        // Reads the offerwall balance. A positive amount is kept and sent to the server as goods,
        // with a retention event logged; otherwise the indicator goes away.
        UI_Menu.ShowIndicator();
        SOLVITIX.TapjoyMgr.Instance.GetCurrency(
            (int _amount, string _error) =>
            {
                if (_amount > 0)
                {
                    m_TapjoyGem = _amount;
                    NetworkManager.instance.networkSender.SendUseGoodsReq(CostType.ECONO, m_TapjoyGem);
                    SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.retention.ToString(), SOLVITIX.TapjoyMgr.eACTIVITY.ad_CPI.ToString());
                }
                else
                {
                    UI_Menu.HideIndicator();
                    // The lobby's shop is not slowed: the time the check stopped comes back.
                    if (MainManager.instance.currentFlow != eMAIN_FLOW.eINGAME && 0 < UI_Menu.m_fPrevTimeScale)
                        Time.timeScale = UI_Menu.m_fPrevTimeScale;
                }
            });
    }

    /// <summary>
    /// Spends the amount sent by CheckTapjoyFreeGem from the offerwall balance; a successful spend
    /// checks the balance again, so the cycle repeats until the balance reads zero.
    /// </summary>
    public void SendSpendTapjoyFreeGem()
    {
        if (m_TapjoyGem <= 0)
        {
            UI_Menu.HideIndicator();
            return;
        }

        // The indicator stays up through the spend and the next balance check, and is hidden only
        // when an amount of 0 or less comes back.
        SOLVITIX.TapjoyMgr.Instance.SpendCurrency(m_TapjoyGem,
            (int _amount, string _error) =>
            {
                if (_amount > 0)
                {
                    CheckTapjoyFreeGem();
                }
                else
                {
                    UI_Menu.HideIndicator();
                }
            });
    }

    /// <summary>
    /// Opens the shop on a tab. Turning the UI back on and enabling autosave come first, and the
    /// object is activated before SetState because RefreshShopContents does nothing while inactive.
    /// </summary>
    public void Show(eSTATE _estate = eSTATE.STAT_ITEM)
    {
        InGameManager.instance.SetHideUI(false);

        bool bActiveSelf = gameObject.activeSelf;
        gameObject.SetActive(true);
        InGameManager.instance.SetAutoSave(true);

        // The offerwall row moves into the gem grid only once, the first time the parent differs,
        // and goes first in the list.
        if (m_tfTapjoyFreeGem.parent != m_uiGridGem.transform)
        {
            m_tfTapjoyFreeGem.gameObject.SetActive(true);
            m_tfTapjoyFreeGem.SetParent(m_uiGridGem.transform);
            m_tfTapjoyFreeGem.localScale = Vector3.one;
            m_tfTapjoyFreeGem.localPosition = Vector3.zero;
            m_tfTapjoyFreeGem.SetAsFirstSibling();
            m_uiGridGem.Reposition();
        }

        // Also re-fills rows when the tab changes, since the object is now active.
        SetState(_estate);

        // The slide-in, the tutorial check and the store and offerwall check run only when the
        // shop was closed; calling Show on an open shop just changes tab.
        if (bActiveSelf == false)
        {
            m_TweenPosition.transform.localPosition = START_POS;
            // The tween takes 0.2 seconds; its callback snaps to END_POS, checks two tutorial
            // steps, and starts the background store check.
            UI_Menu.PlayTweenPosition(m_TweenPosition, START_POS, END_POS, () =>
                {
                    m_TweenPosition.transform.localPosition = END_POS;
                    if (!TutorialManager.instance.m_CompleteTutoria)
                    {
                        if ((PlayerManager.instance.playerInfoList[0].m_CurFloor == 10 &&
                               PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0 &&
                               TutorialManager.instance.m_FoorStepInStep == 1) ||
                               (PlayerManager.instance.playerInfoList[0].m_CurFloor == 1 &&
                               PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 1u &&
                               TutorialManager.instance.m_FoorStepInStep == 1))
                        {
                            TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
                        }
                    }
                    // 미처리 결제 및 오퍼월 체크
                    QueryInventory();
                }, 0.2f);
        }
    }

    /// <summary>
    /// Slides the panel out and deactivates it when the tween ends; the time scale reset below runs
    /// right away, before the slide finishes.
    /// </summary>
    public virtual void Hide()
    {
        if (gameObject.activeSelf == false)
            return;

        // Starts from the current position, so closing in the middle of the slide-in still ends at
        // START_POS.
        UI_Menu.PlayTweenPosition(m_TweenPosition, m_TweenPosition.transform.localPosition, START_POS, () =>
            {
                m_TweenPosition.transform.localPosition = START_POS;
                gameObject.SetActive(false);

                // Normal close: stop autosave and hide the UI. After a death: clear the flag and
                // show the revive popup instead.
                if (!bFromDeath)
                {
                    InGameManager.instance.SetAutoSave(false);
                    InGameManager.instance.SetHideUI(true);
                }
                else
                {
                    bFromDeath = false;
                    PlayerManager.instance.m_PlayerInfo[0].playerCharBase.ShowRisenPopup();
                }
            },
            0.2f);

        InGameManager.instance.SlowTimeScale(false);
    }

    /// <summary>
    /// Toggles the object without any tween; hiding also resets the slowed time scale.
    /// </summary>
    public void SetActive(bool _active)
    {
        gameObject.SetActive(_active);

        if (!_active)
        {
            InGameManager.instance.SlowTimeScale(false);
        }
    }

    /// <summary>
    /// Tab visibility is updated on every call, but rows refresh and the tutorial check runs only
    /// when the tab actually changes.
    /// </summary>
    public void SetState(eSTATE _estate)
    {
        int iState = (int)_estate;

        if (InGameManager.instance.m_uiSummon != null)
            InGameManager.instance.m_uiSummon.SetActivePlayerSummonInfo(false);

        // Only the chosen tab's highlight and table stay active; an index of MAX turns all of them
        // off.
        for (int i = 0; i < m_btTabs.Count; ++i)
        {
            bool bActive = i == iState ? true : false;
            m_goActiveTabs[i].SetActive(bActive);
            m_goTables[i].SetActive(bActive);
        }

        if (m_eSTATE == _estate)
            return;

        m_eSTATE = _estate;

        RefreshShopContents();

        if (!TutorialManager.instance.m_CompleteTutoria)
        {
            if (PlayerManager.instance.playerInfoList[0].m_CurFloor == 10 &&
                   PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0 &&
                   TutorialManager.instance.m_FoorStepInStep == 3)
            {
                TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
            }
        }
    }

    /// <summary>
    /// Fills each row of the current tab from fresh data, in the same order Awake built them;
    /// nothing happens while the shop is inactive.
    /// </summary>
    protected virtual void RefreshShopContents()
    {
        if (gameObject.activeSelf == false)
            return;

        List<ShopData> lShopData = GetShopDatas(m_eSTATE);
        List<UI_ShopContent> lShopContents = m_ShopContents[m_eSTATE];
        // Relies on the data count still matching the rows built in Awake for this tab.
        for (int i = 0; i < lShopContents.Count; ++i)
        {
            lShopContents[i].Init(lShopData[i], ClickBuy);
        }

        // The gem tab also refreshes the separate first-purchase row.
        if (m_eSTATE == eSTATE.CASH)
        {
            RefreshFirstPurchaseEvent();
        }
    }

    /// <summary>
    /// Applies a purchase the server has answered: stamps its time, charges gold, updates potion
    /// and top-bar UI, consumes and logs store purchases, then refreshes or shows the popup. A
    /// false receipt or no pending item only hides the indicator.
    /// </summary>
    public void ApplyValue(bool _isReceiptVal)
    {
        UI_Menu.HideIndicator();

        if (_isReceiptVal == false)
            return;

        ShopData data = m_PurchaseShopData;
        if (data == null)
            return;

        int idx = (int)data.Index;
        long EXTRA_BONUS = GetShopDataGainValue(data);

        ShopData userdata = UI_Menu.GetUserShopData(idx);
        long currTime = UI_Menu.CurrTime;
        // Magic items other than heal potions are used at once, keyed by ItemValue as the potion
        // index.
        if (data.ShopType == ShopData.eNSHOP_TYPE.MAGIC_ITEM)
        {
            int potionIdx = (int)data.ItemValue;
            PotionData potionData = UI_Menu.GetUserPotionData(potionIdx);

            if (data.ItemType != ShopData.eNITEM_TYPE.HEAL_POTION)
            {
                /// 즉시사용
                PlayerManager.instance.UseMyPotion(potionIdx);
            }
        }

        // This timestamp in DateTime ticks is what GetRemainCoolTime measures elapsed time from.
        userdata.StartTime = System.DateTime.Now.Ticks;
        UI_Menu.SetUserShopData(idx, userdata);

        // Only gold is charged here; other cost types are not deducted in this method.
        if (data.CostType == ShopData.eNCOST_TYPE.GOLD)
        {
            // The level has already gone up by the time the purchase is applied: gold is charged
            // the price of the level bought, the one shown before the purchase.
            long COST = GetShopDataCost(data, data.Level);
            UI_Menu.AddGoods(eDROP_TYPE.GOLD, -COST);
        }

        // The fight's top bar and buttons are not there in the lobby (its top bar refreshes itself).
        if (InGameManager.instance.m_uiInGameTopInfo != null)
            InGameManager.instance.m_uiInGameTopInfo.RefleshAll();

        // Potion buttons exist only in the fight UI; each potion type refreshes its own button.
        if (InGameManager.instance.m_uiPotionButtons != null)
        {
            if (data.ItemType == ShopData.eNITEM_TYPE.POTION_ATTACK)
            {
                InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.ATTACK);
            }
            else if (data.ItemType == ShopData.eNITEM_TYPE.POTION_SPEED)
            {
                InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.GAME_SPEED);
            }
            else if (data.ItemType == ShopData.eNITEM_TYPE.POTION_AUTOSKILL)
            {
                InGameManager.instance.m_uiIngameButtons.m_uiAutoSkillButton.Refresh();
            }
        }

        // Store purchases are consumed by product id so they can be bought again, and gem and
        // package buys are logged to Facebook and Tapjoy with their cost.
        if (data.CostType == ShopData.eNCOST_TYPE.REAL_MONEY)
        {
            string pid = GetProductID(data.ShopType, data.ItemOrder);
            SOLVITIX.IAPMgr.Instance.ConsumeProduct(pid, null, null);

            if (data.ShopType == ShopData.eNSHOP_TYPE.CASH)
            {
                SOLVITIX.FacebookMgr.Instance.LogPurchase(SOLVITIX.IAPMgr.mPurchaseInfo.productId, GetShopDataName(data), GetShopDataCost(data), "gemstone");
                SOLVITIX.TapjoyMgr.Instance.Purchase(SOLVITIX.IAPMgr.mPurchaseInfo.productId, GetShopDataName(data), GetShopDataCost(data), "gemstone");
            }
            else if (data.ShopType == ShopData.eNSHOP_TYPE.PACKAGE)
            {
                SOLVITIX.FacebookMgr.Instance.LogPurchase(SOLVITIX.IAPMgr.mPurchaseInfo.productId, GetShopDataName(data), GetShopDataCost(data), "package");
                SOLVITIX.TapjoyMgr.Instance.Purchase(SOLVITIX.IAPMgr.mPurchaseInfo.productId, GetShopDataName(data), GetShopDataCost(data), "package");
            }
        }

        SendLogAppEvent(data);

        // Silent redeems refresh at once; a normal buy refreshes when the popup is closed.
        if (IsSilence == false)
        {
            UI_Menu.ShowPopupOK(CDataManager.m_LocalText["purchase_complete"],
                () =>
                {
                    RefreshShopContents();

                    if (IsAutoHide == true)
                        Hide();
                });
        }
        else
        {
            RefreshShopContents();
        }

        // If the shop has closed by now, the time scale saved in UI_Menu is restored when it is
        // above 0.
        bool active_shop = InGameManager.instance.m_uiShop.gameObject.activeSelf;

        if (false == active_shop && 0 < UI_Menu.m_fPrevTimeScale)
            Time.timeScale = UI_Menu.m_fPrevTimeScale;
    }

    /// <summary>
    /// Builds one analytics event name per purchase and sends it to Facebook and Tapjoy. Most types
    /// offset from a base enum value by ItemOrder - 1: a STAT_ITEM with ItemOrder 3 logs powerup_am
    /// + 2.
    /// </summary>
    public void SendLogAppEvent(ShopData _shopdata)
    {
        string eventName = string.Empty;
        if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.STAT_ITEM)
        {
            eventName = ((SOLVITIX.TapjoyMgr.eACTIVITY)((int)SOLVITIX.TapjoyMgr.eACTIVITY.powerup_am + (_shopdata.ItemOrder - 1))).ToString();
        }
        else if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.MAGIC_ITEM)
        {
            // Magic items use a fixed mapping for ItemOrder 1 to 8.
            switch (_shopdata.ItemOrder)
            {
                case  1: { eventName = SOLVITIX.TapjoyMgr.eACTIVITY.magic_ruin_1.ToString(); break; }
                case  2: { eventName = SOLVITIX.TapjoyMgr.eACTIVITY.magic_wing_1.ToString(); break; }
                case  3: { eventName = SOLVITIX.TapjoyMgr.eACTIVITY.magic_healingpotion_100.ToString(); break; }
                case  4: { eventName = SOLVITIX.TapjoyMgr.eACTIVITY.magic_ruin_2.ToString(); break; }
                case  5: { eventName = SOLVITIX.TapjoyMgr.eACTIVITY.magic_wing_2.ToString(); break; }
                case  6: { eventName = SOLVITIX.TapjoyMgr.eACTIVITY.magic_ruin_3.ToString(); break; }
                case  7: { eventName = SOLVITIX.TapjoyMgr.eACTIVITY.magic_wing_3.ToString(); break; }
                case  8: { eventName = SOLVITIX.TapjoyMgr.eACTIVITY.magic_healingpotion_200.ToString(); break; }
            }
        }
        else if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.PACKAGE)
        {
            eventName = ((SOLVITIX.TapjoyMgr.eACTIVITY)((int)SOLVITIX.TapjoyMgr.eACTIVITY.premium + (_shopdata.ItemOrder - 1))).ToString();
        }
        else if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.CASH)
        {
            eventName = ((SOLVITIX.TapjoyMgr.eACTIVITY)((int)SOLVITIX.TapjoyMgr.eACTIVITY.buy_gem1k + (_shopdata.ItemOrder - 1))).ToString();
        }
        else if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.GACHA)
        {
            eventName = ((SOLVITIX.TapjoyMgr.eACTIVITY)((int)SOLVITIX.TapjoyMgr.eACTIVITY.box_n + (_shopdata.ItemOrder - 1))).ToString();
        }
        SOLVITIX.FacebookMgr.Instance.LogAppEvent(eventName);
        SOLVITIX.TapjoyMgr.Instance.TrackEvent(SOLVITIX.TapjoyMgr.eCATEORY.retention.ToString(), eventName);
    }

    /// <summary>
    /// Stat and magic items are named by their description, everything else by ItemName.
    /// </summary>
    public static string GetShopDataName(ShopData _shopdata)
    {
        string prtName = _shopdata.ItemName;

        if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.STAT_ITEM)
        {
            return GetShopDataDesc(_shopdata);
        }
        else if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.MAGIC_ITEM)
        {
            return GetShopDataDesc(_shopdata);
        }

        return prtName;
    }

    /// <summary>
    /// A stat item's description is a format string whose {0} is filled with the next level's
    /// effect, written by NumToUnitStr.
    /// </summary>
    public static string GetShopDataDesc(ShopData _shopdata)
    {
        if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.STAT_ITEM)
        {
            return string.Format(_shopdata.ItemDesc, GetShopDataEffValueStr(_shopdata));
        }

        return _shopdata.ItemDesc;
    }

    /// <summary>
    /// Price of the next purchase. Stat items are identified by Index % 100 (Index 1203 gives 3)
    /// and priced for Level + 1 from the level-up tables; other rows and unmatched ids use
    /// CostValue.
    /// </summary>
    public static long GetShopDataCost(ShopData _shopdata)
    {
        if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.STAT_ITEM)
        {
            byte nitemID = (byte)(_shopdata.Index % 100);
            if (nitemID == (byte)UI_Menu.eSTAT_ITEM_IDX.ATTACK)
                return SpellBookLvUpFactorData.GetLvupPrice_AttackRatio(_shopdata.Level + 1);
            else if (nitemID == (byte)UI_Menu.eSTAT_ITEM_IDX.DEFENSE)
                return SpellBookLvUpFactorData.GetLvupPrice_DefenseRatio(_shopdata.Level + 1);
            else if (nitemID == (byte)UI_Menu.eSTAT_ITEM_IDX.GOLD)
                return SpellBookLvUpFactorData.GetLvupPrice_GoldBonus(_shopdata.Level + 1);
            else if (nitemID == (byte)UI_Menu.eSTAT_ITEM_IDX.MEDAL)
                return SpellBookLvUpFactorData.GetLvupPrice_MedalBonus(_shopdata.Level + 1);
        }

        return _shopdata.CostValue;
    }

    /// <summary>
    /// Same as the overload above but for an explicit level; ApplyValue uses it with the level
    /// already raised.
    /// </summary>
    public static long GetShopDataCost(ShopData _shopdata, uint _lv)
    {
        if (_shopdata.ShopType == ShopData.eNSHOP_TYPE.STAT_ITEM)
        {
            byte nitemID = (byte)(_shopdata.Index % 100);
            if (nitemID == (byte)UI_Menu.eSTAT_ITEM_IDX.ATTACK)
                return SpellBookLvUpFactorData.GetLvupPrice_AttackRatio(_lv);
            else if (nitemID == (byte)UI_Menu.eSTAT_ITEM_IDX.DEFENSE)
                return SpellBookLvUpFactorData.GetLvupPrice_DefenseRatio(_lv);
            else if (nitemID == (byte)UI_Menu.eSTAT_ITEM_IDX.GOLD)
                return SpellBookLvUpFactorData.GetLvupPrice_GoldBonus(_lv);
            else if (nitemID == (byte)UI_Menu.eSTAT_ITEM_IDX.MEDAL)
                return SpellBookLvUpFactorData.GetLvupPrice_MedalBonus(_lv);
        }

        return _shopdata.CostValue;
    }

    /// <summary>
    /// Store and cash prices are shown in full with group separators (15000 as "15,000" in an
    /// English culture); gold and medal prices go through NumToUnitStr.
    /// </summary>
    public static string GetShopDataCostStr(ShopData _shopdata)
    {
        // GOLD, MEDAL 만 상점 아이템 가격이 커지면서 반납만 되는 수치가 생길 수 있어 단위를 Suj화 시킨다.
        if (_shopdata.CostType == ShopData.eNCOST_TYPE.REAL_MONEY || _shopdata.CostType == ShopData.eNCOST_TYPE.CASH)
        {
            return GetShopDataCost(_shopdata).ToString("n0");
        }

        return UI_Menu.NumToUnitStr(GetShopDataCost(_shopdata));
    }

    /// <summary>
    /// What the player receives: GiveCount for upgrade, potion and summon types, ItemValue for all
    /// others.
    /// </summary>
    public static long GetShopDataGainValue(ShopData _shopdata)
    {
        switch(_shopdata.ItemType)
        {
            case ShopData.eNITEM_TYPE.STAT_ITEM: // 강화
            case ShopData.eNITEM_TYPE.POTION_ATTACK: // 포션
            case ShopData.eNITEM_TYPE.POTION_SPEED:
            case ShopData.eNITEM_TYPE.POTION_AUTOSKILL:
            case ShopData.eNITEM_TYPE.HEAL_POTION:
            case ShopData.eNITEM_TYPE.SUMMON: // 소환
                return _shopdata.GiveCount;

            default:
                return _shopdata.ItemValue;
        }
    }

    /// <summary>
    /// 화면에 보여줄 항목의 값
    /// 기존에는 shopdata가 가진 항목의 공통된 값을 바로 사용했지만
    /// 상점 항목중 다른 값을 참조하는 상점 항목이 생김에 따라 분리 시킴
    /// </summary>
    /// <param name="_shopdata"></param>
    /// <returns></returns>
    private static long GetShopDataEffValue(ShopData _shopdata)
    {
        // Stat items show the effect of the next level; potions show the effect ratio of the
        // potion whose key is ItemValue; any other type returns 0.
        switch (_shopdata.ItemType)
        {
            case ShopData.eNITEM_TYPE.STAT_ITEM: // 강화
                byte nitemID = (byte)(_shopdata.Index % 100);
                if (nitemID == (byte)UI_Menu.eSTAT_ITEM_IDX.ATTACK)
                    return SpellBookLvUpFactorData.GetAttackRatio(_shopdata.Level + 1, false);
                else if (nitemID == (byte)UI_Menu.eSTAT_ITEM_IDX.DEFENSE)
                    return SpellBookLvUpFactorData.GetDefenseRatio(_shopdata.Level + 1, false);
                else if (nitemID == (byte)UI_Menu.eSTAT_ITEM_IDX.GOLD)
                    return SpellBookLvUpFactorData.GetGoldBonus(_shopdata.Level + 1, false);
                else if (nitemID == (byte)UI_Menu.eSTAT_ITEM_IDX.MEDAL)
                    return SpellBookLvUpFactorData.GetMedalBonus(_shopdata.Level + 1, false);
                // A stat item whose Index % 100 matches none of the four ids falls through and
                // returns 0.
                break;
            // 다른 참조자료들 보고 파싱해서 반환
            case ShopData.eNITEM_TYPE.POTION_ATTACK: // 포션
            case ShopData.eNITEM_TYPE.POTION_SPEED:
            case ShopData.eNITEM_TYPE.POTION_AUTOSKILL:
            case ShopData.eNITEM_TYPE.HEAL_POTION:
                return CDataManager.m_PotionDataDic[_shopdata.ItemValue].PotionEffectRatio;
        }

        return 0;
    }

    private static string GetShopDataEffValueStr(ShopData _shopdata)
    {
        return UI_Menu.NumToUnitStr(GetShopDataEffValue(_shopdata));
    }

    /// <summary>
    /// Maps a row to its store id: packages use 5 + ItemOrder (ItemOrder 1 gives index 6), others
    /// use ItemOrder - 1 (ItemOrder 3 gives index 2).
    /// </summary>
    public static string GetProductID(ShopData.eNSHOP_TYPE _type, int _order)
    {
        if (_type == ShopData.eNSHOP_TYPE.PACKAGE)
            return PRODUCT_IDS[5 + _order];

        return PRODUCT_IDS[_order - 1];
    }

    /// <summary>
    /// The reverse of GetProductID: find the id's position, choose the CASH or PACKAGE rows with
    /// AddItem 0, sort them by ItemOrder and take the matching position.
    /// </summary>
    public static ShopData GetShopDataByProductID(string _pid)
    {
        int idx = 0;
        for (int i = 0; i < PRODUCT_IDS.Length; ++i)
        {
            if (_pid == PRODUCT_IDS[i])
            {
                idx = i;
                break;
            }
        }

        List<ShopData> lShopDatas = new List<ShopData>();
        // Positions below 6 select CASH rows directly; from 6 onward PACKAGE rows are used,
        // shifted down by 6, so index 7 takes the second package.
        if (idx < 6)
        {
            for (int i = 0; i < CDataManager.ShopDatas.Count; ++i)
            {
                if (CDataManager.ShopDatas[i].ShopType == ShopData.eNSHOP_TYPE.CASH && CDataManager.ShopDatas[i].AddItem == 0)
                {
                    lShopDatas.Add(CDataManager.ShopDatas[i]);
                }
            }
        }
        else
        {
            for (int i = 0; i < CDataManager.ShopDatas.Count; ++i)
            {
                if (CDataManager.ShopDatas[i].ShopType == ShopData.eNSHOP_TYPE.PACKAGE && CDataManager.ShopDatas[i].AddItem == 0)
                {
                    lShopDatas.Add(CDataManager.ShopDatas[i]);
                }
            }

            idx -= 6;
        }
        
        // true 앞, false 뒤
        lShopDatas.Sort(
            (_a, _b) =>
            {
                // Lower ItemOrder first, matching the ascending sort in GetShopDatas.
                if (_a.ItemOrder < _b.ItemOrder)
                    return -1;

                return 1;
            });

        return lShopDatas[idx];
    }

    /// <summary>
    /// 포션의 남은 쿨타임을 반환해주는 함수..
    /// 잔여시간: 쿨타임 - [경과시간]
    /// [경과시간] == (현재시간 - ShopData.StartTime )
    /// 이때 구한 잔여시간이 포션 쿨타임을 초과하는 경우에는 포션 쿨타임을 유지
    /// </summary>
    /// <param name="_shopdata"></param>
    /// <returns>포션이 아닌 경우에는 0</returns>
    public static long GetRemainCoolTime(ShopData _shopdata)
    {
        // Only attack, speed and auto-skill potions have a cooldown; others return 0.
        if (_shopdata.ItemType == ShopData.eNITEM_TYPE.POTION_ATTACK ||
            _shopdata.ItemType == ShopData.eNITEM_TYPE.POTION_SPEED ||
            _shopdata.ItemType == ShopData.eNITEM_TYPE.POTION_AUTOSKILL)
        {
            // The player's saved copy holds the purchase time written by ApplyValue.
            ShopData savedShopData = UI_Menu.GetUserShopData((int)_shopdata.Index);

            long CoolTime = (long)UI_Menu.GetPotionData(savedShopData.ItemValue).PotionCoolTime;
            long currTime = System.DateTime.Now.Ticks;

            // Never bought returns 0; a start time later than now returns the full cooldown.
            if (savedShopData.StartTime <= 0)
                return 0;
            else if (savedShopData.StartTime >= currTime)
                return CoolTime;

            // With a cooldown of 300 and TicksToSec giving 120, the result is 180; once the
            // cooldown has passed the result goes negative.
            long duration = UI_Menu.TicksToSec(currTime - savedShopData.StartTime);

            return CoolTime - duration; // CoolTime 이 총 쿨타임이니까.. + 시간초음수면 어차피 쿨타임이 초과된거니까 어쨌든 +-는 있으나 마나
        }

        return 0;
    }

    /// <summary>
    /// For the three cooldown potions, returns the total from UI_Menu.GetShopDataCoolTimeInfo for
    /// the item's type, ignoring the index it also returns; other types return 0.
    /// </summary>
    public static long GetTotalRemainCoolTime(ShopData _shopdata)
    {
        if (_shopdata.ItemType == ShopData.eNITEM_TYPE.POTION_ATTACK ||
            _shopdata.ItemType == ShopData.eNITEM_TYPE.POTION_SPEED ||
            _shopdata.ItemType == ShopData.eNITEM_TYPE.POTION_AUTOSKILL)
        {
            long totalCoolTime = 0;
            long coolTimeItemIndex = 0;
            UI_Menu.GetShopDataCoolTimeInfo(_shopdata.ItemType, out totalCoolTime, out coolTimeItemIndex);

            return totalCoolTime;
        }

        return 0;
    }
}
