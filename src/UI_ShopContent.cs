/*
 * Shows one shop entry. Awake finds the child widgets by path and writes their fixed captions.
 * Init then fills the name, icon, benefit and price from a ShopData, wires the buy button and
 * picks one of three button states: buyable, locked with a countdown, or bought. Coroutines
 * refresh the countdown every half second of real time and switch back to buyable once it runs
 * out. For stat entries in the shop's STAT_ITEM state, m_dicRestrictionMap supplies the
 * purchase-record index and the max-level lookup that decide whether a max block replaces the buy
 * button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using blame_messages;

public class UI_ShopContent : MonoBehaviour
{
    UILabel         m_lbName;
    UISprite        m_spItemIcon;
    UILabel         m_lbBenefit;
    public UIButton m_btBuy;
    GameObject     m_goBuyLock;
    GameObject     m_goBuyComplete;
    GameObject m_kMaxBlock;

    // 비용
    UISprite        m_spCostIcon;
    UILabel         m_lbPrice;

    UILabel         m_lbLockTime;

    /// <summary>
    /// Each value is used directly as the key into the player's myShopPurchaseDic when reading the
    /// current stat level.
    /// </summary>
    private enum EStatShopIndex : int
    {
        STAT_ATTACK     = 101,
        STAT_DEFENSE    = 102,
        STAT_GOLD       = 103,
        STAT_COIN       = 104,
    }

    /// <summary>
    /// Maps each stat type to its purchase-record index and the function returning that stat's
    /// maximum level.
    /// </summary>
    Dictionary<ShopData.eSTAT_TYPE, KeyValuePair<EStatShopIndex, Func<int, ushort>>>   m_dicRestrictionMap;

    /// <summary>
    /// The lookup delegates are bound when the component is constructed, so
    /// CExcelData_RESTRICTION_DATA.instance must already exist at that time.
    /// </summary>
    public UI_ShopContent()
    {
        m_dicRestrictionMap = new Dictionary<ShopData.eSTAT_TYPE, KeyValuePair<EStatShopIndex, Func<int, ushort>>>();
        m_dicRestrictionMap.Add(   ShopData.eSTAT_TYPE.ATTACK_VALUE,    new KeyValuePair<EStatShopIndex, Func<int, ushort>>(EStatShopIndex.STAT_ATTACK,     CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetMAX_STAT_ATT   ));
        m_dicRestrictionMap.Add(   ShopData.eSTAT_TYPE.DEFENSE_VALUE,   new KeyValuePair<EStatShopIndex, Func<int, ushort>>(EStatShopIndex.STAT_DEFENSE,    CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetMAX_STAT_DEF   ));
        m_dicRestrictionMap.Add(   ShopData.eSTAT_TYPE.RATE_GAINGOLD,   new KeyValuePair<EStatShopIndex, Func<int, ushort>>(EStatShopIndex.STAT_GOLD,       CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetMAX_STAT_GOLD  ));
        m_dicRestrictionMap.Add(   ShopData.eSTAT_TYPE.RATE_GAINCOIN,   new KeyValuePair<EStatShopIndex, Func<int, ushort>>(EStatShopIndex.STAT_COIN,       CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetMAX_STAT_COIN  ));
    }

    /// <summary>
    /// Every child path looked up here must exist under this object; a missing one makes the
    /// chained GetComponent call throw.
    /// </summary>
    private void Awake()
    {
        Transform tr = transform;
        m_spItemIcon    = tr.FindChild("icon"   ).GetComponent<UISprite>   ();
        m_lbName        = tr.FindChild("Lb_name").GetComponent<UILabel>    ();
        m_lbBenefit     = tr.FindChild("Benefit/Label").GetComponent<UILabel> ();

        Transform comp  = tr.FindChild("Bt_Buy");
        m_btBuy         = comp.GetComponent<UIButton>();
        // The localized captions are written once here, and Init does not touch them again.
        comp.FindChild("Lb_buy").GetComponent<UILabel>().text   = CDataManager.m_LocalText["buy"];
        m_spCostIcon    = comp.FindChild("Cost/icon"    ).GetComponent<UISprite>();
        m_lbPrice       = comp.FindChild("Cost/Lb_Value").GetComponent<UILabel>();

        comp            = tr.FindChild("BuyLock");
        m_goBuyLock     = comp.gameObject;
        comp.FindChild("Lb_LeftTime").GetComponent<UILabel>().text  = CDataManager.m_LocalText["remain_time"];
        m_lbLockTime    = comp.FindChild("Lb_Time").GetComponent<UILabel>();

        comp            = tr.FindChild("BuyComplete");
        m_goBuyComplete = comp.gameObject;
        comp.FindChild("Label").GetComponent<UILabel>().text  = CDataManager.m_LocalText["purchase_complete"];

        // Runs after the base lookups, so subclasses can rely on those fields being set.
        OnAwake();
    }

    /// <summary>
    /// Counts down to midnight on the first day of the month after UI_Menu.CurrDate. For example, a
    /// current date in mid-March gives a target of 1 April 00:00.
    /// </summary>
    IEnumerator UpdateBuyRemainTime(ShopData _shopdata)
    {
        System.DateTime currDate = UI_Menu.CurrDate;
        System.DateTime currDate_month = new System.DateTime(currDate.Year, currDate.Month, 1);
        long target_ticks   = currDate_month.AddMonths(1).Ticks;
        // The remaining seconds come from the target ticks minus UI_Menu.CurrTime, and are
        // recomputed on every tick instead of being decremented.
        long remain         = UI_Menu.TicksToSec(target_ticks-UI_Menu.CurrTime);

        m_lbLockTime.gameObject.SetActive(true);
        m_lbLockTime.text   = UI_Menu.SecToStrTimeClock(remain);

        while (true)
        {
            // Real-time waits keep the countdown running when Time.timeScale changes.
            yield return new WaitForSecondsRealtime(0.5f);

            remain = UI_Menu.TicksToSec(target_ticks-UI_Menu.CurrTime);
            m_lbLockTime.text   = UI_Menu.SecToStrTimeClock(remain);

            // The label is written before this check, so it may show the final zero-or-negative
            // value once before the button returns to buyable.
            if (remain <= 0)
            {
                SetButtonState(0);
                break;
            }
        }
    }

    protected virtual void OnAwake() { }

    public virtual void Init(ShopData _shopdata, Action<ShopData> _onClick)
    {
        // Stops any countdown left from the item this entry showed before, so it cannot overwrite
        // the new state.
        StopAllCoroutines();

        // Backtick characters are stripped from the icon name before it is used as a sprite name.
        m_spItemIcon.spriteName = _shopdata.ItemIcon.Replace("`",string.Empty);
        m_lbName.text           = UI_Shop.GetShopDataName(_shopdata);
        // A benefit of "none" is treated like an empty one, and the whole benefit parent is
        // hidden.
        if (string.IsNullOrEmpty(_shopdata.Benefit) || _shopdata.Benefit == "none")
        {
            m_lbBenefit.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            m_lbBenefit.transform.parent.gameObject.SetActive(true);
            m_lbBenefit.text        = _shopdata.Benefit;
        }

        // Price
        ShopData.eNCOST_TYPE costType   = _shopdata.CostType;
        // The starting width reserves room for the currency icon. The 70 used below reserves room
        // for the " TWD" suffix when no icon is shown.
        int costWidth   = 35;
        m_spCostIcon.gameObject.SetActive(true);
        m_lbPrice.gameObject.SetActive(true);

        // HARD_CURRENCY and REAL_MONEY show a text price with a " TWD" suffix and no icon. The
        // other cost types each set their own icon sprite.
        if (_shopdata.CostType == ShopData.eNCOST_TYPE.HARD_CURRENCY || _shopdata.CostType == ShopData.eNCOST_TYPE.REAL_MONEY)
        {
            m_spCostIcon.gameObject.SetActive(false);
            m_lbPrice.text      = UI_Shop.GetShopDataCostStr(_shopdata)+" TWD";
            costWidth = 70;
        }
        else if (_shopdata.CostType == ShopData.eNCOST_TYPE.CASH)
        {
            m_spCostIcon.spriteName = "icon_cash";
            m_lbPrice.text      = UI_Shop.GetShopDataCostStr(_shopdata);
        }
        else if (_shopdata.CostType == ShopData.eNCOST_TYPE.GOLD)
        {
            m_spCostIcon.spriteName = "icon_gold";
            m_lbPrice.text      = UI_Shop.GetShopDataCostStr(_shopdata);
        }
        else if (_shopdata.CostType == ShopData.eNCOST_TYPE.COIN)
        {
            m_spCostIcon.spriteName = "icon_coin";
            m_lbPrice.text      = UI_Shop.GetShopDataCostStr(_shopdata);
        }

        costWidth += m_lbPrice.width;
        // Centers the cost group by shifting it left by half its width. For example, an icon with
        // a label 60 wide gives 35 + 60 = 95, and integer division puts the group at x = -47.
        m_lbPrice.transform.parent.localPosition = new Vector3(-costWidth/2, 0,0);

        // EventDelegate.Set replaces earlier handlers, so calling Init again does not stack click
        // callbacks.
        EventDelegate.Set(m_btBuy.onClick, ()=> _onClick(_shopdata));

        // Entries with no item limit are gated only by cooldowns, and both the per-item and the
        // total remaining cooldown must be zero to allow a purchase.
        if(_shopdata.ItemLimit <= 0)
        {
            if(UI_Shop.GetRemainCoolTime(_shopdata) <= 0 && UI_Shop.GetTotalRemainCoolTime(_shopdata) <= 0)
            {
                SetButtonState(0);

                RestrictionStat(_shopdata);
            }
            else
            {
                SetButtonState(1);

                // The label starts from the total remaining cooldown, because the coroutine only
                // updates it after its first half-second wait.
                m_lbLockTime.text = UI_Menu.SecToStrTimeClock((int)UI_Shop.GetTotalRemainCoolTime(_shopdata));

                StartCoroutine(UpdateCoolTime(_shopdata));
            }
        }
        else
        {
            // A StartTime of zero or less leaves a limited item buyable.
            if (_shopdata.StartTime <= 0)
            {
                SetButtonState(0);
            }
            else if(_shopdata.ItemLimit == 1)
            {
                // StartTime is read as DateTime ticks. A limit of 1 locks the item for the rest of
                // the calendar month and year that StartTime falls in.
                DateTime endDate    = new DateTime(_shopdata.StartTime);
                DateTime currDate   = UI_Menu.CurrDate;

                if (currDate.Year == endDate.Year && currDate.Month == endDate.Month)
                {
                    SetButtonState(1);
                    StartCoroutine(UpdateBuyRemainTime(_shopdata));
                }
                else
                {
                    SetButtonState(0);
                }
            }
            else if(_shopdata.ItemLimit == 4)
            {
                // A limit of 4 always shows the purchase-complete state.
                SetButtonState(2);
            }
        }
    }

    /// <summary>
    /// Any value other than 0, 1 or 2 hides all three widgets.
    /// </summary>
    public void SetButtonState(int _state)
    {
        // 0 구매가능, 1 잠겨짐, 2 구입 완료
        m_btBuy.gameObject.SetActive(_state == 0 ? true : false);
        m_goBuyLock.SetActive(_state == 1 ? true : false);
        m_lbLockTime.gameObject.SetActive(_state == 1 ? true : false);

        m_goBuyComplete.SetActive(_state == 2 ? true : false);
    }

    /// <summary>
    /// Polls the total remaining cooldown every half second of real time and makes the button
    /// buyable once it reaches zero.
    /// </summary>
    IEnumerator UpdateCoolTime(ShopData _shopdata)
    {
        while(true)
        {
            yield return new WaitForSecondsRealtime(0.5f);

            int remain      = (int)UI_Shop.GetTotalRemainCoolTime(_shopdata);

            if(remain <= 0)
                break;

            m_lbLockTime.gameObject.SetActive(true);
            m_lbLockTime.text = UI_Menu.SecToStrTimeClock(remain);
        }

        SetButtonState(0);
    }

    /// <summary>
    /// Lets drags that start on the buy button scroll the given view.
    /// </summary>
    public void SetScrollView(UIScrollView _view)
    {
        Transform tr = transform;
        tr.FindChild("Bt_Buy").GetComponent<UIDragScrollView>().scrollView = _view;
    }

    /// <summary>
    /// Only applies in the shop's STAT_ITEM state. Throws if the entry's stat type is not in the map
    /// or the player has no purchase record at that index.
    /// </summary>
    void RestrictionStat(ShopData kShopData)
    {
        if (UI_Shop.Instance.STATE != UI_Shop.eSTATE.STAT_ITEM)
            return;

        KeyValuePair<EStatShopIndex, Func<int, ushort>> pairStat;

        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];

        int     idx         = 0;
        uint    curLevel    = 0;
        uint    MaxLevel    = 0;

        bool    isMax       = false;

        pairStat = m_dicRestrictionMap[kShopData.StatType];

        idx         = (int)pairStat.Key;
        curLevel    = playerInfo.myShopPurchaseDic[idx].Level;
        // The maximum level comes from the mapped function, always called with argument 0.
        MaxLevel    = pairStat.Value.Invoke(0);

        // Only an exact match counts as max, so a current level above the maximum still leaves the
        // buy button shown.
        isMax       = MaxLevel == curLevel;

        SetActiveMaxBlock(isMax);
    }

    /// <summary>
    /// The MaxBlock child is looked up on first use and cached in m_kMaxBlock.
    /// </summary>
    void SetActiveMaxBlock(bool bActive)
    {
        bool _Temp = true;
        if (m_kMaxBlock == null)
        {
            Transform trMaxBlock = transform.FindChild("MaxBlock");
            m_kMaxBlock = trMaxBlock.gameObject;
        }

        // XOR with true inverts the flag, so the buy button is shown exactly when the max block is
        // hidden. This overrides the button visibility set just before by SetButtonState(0).
        m_btBuy.gameObject.SetActive(bActive ^ _Temp);
        m_kMaxBlock.SetActive(bActive);
    }
}
