/*
 * Offers a potion kind in two ways: free after watching an ad, or as a shop purchase. Show checks
 * whether an ad is ready for the kind's zone. It sorts that kind's potion data by cool time, using
 * the shortest as the free item and the next as the item to buy. It finds the matching shop entry,
 * binds the buy button to it and starts a cooldown countdown when needed. ClickFree maps the kind
 * to an ad type and drop type and plays the ad. On success it opens UI_FreeGiftPopup in GET mode
 * with a value of 1, passing on this popup's callbacks, then tracks an event.
 */
using blame_messages;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SOLVITIX;

public class UI_FreePotionPopup : UI_Shop
{
    TweenScale m_TweenScale = null;

    UILabel m_lbFreeItemName = null;
    UILabel m_lbBuyItemName = null;

    UISprite m_spFreeItem = null;
    UISprite m_spBuyItem = null;
    GameObject m_goAutoSkill = null;

    UIButton m_btBuy = null;

    UILabel m_lbCost = null;

    GameObject m_goBuyLock = null;
    UILabel m_lbRemainTime = null;

    PotionData.ePOTION_KIND m_ePotionKind;
    System.Action m_onOK;
    System.Action m_onCancel;

    private void Awake()
    {
        IsAutoHide = true;

        Transform tfPanel = transform.FindChild("Panel");

        UIButton btClose = tfPanel.FindChild("Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(btClose.onClick, new EventDelegate.Callback(this.ClickClose));

        m_TweenScale = UI_Menu.GetTweener<TweenScale>(tfPanel);

        UILabel lbTitle = tfPanel.FindChild("Title/Label").GetComponent<UILabel>();
        lbTitle.text = CDataManager.m_LocalText["view_ads_ment"];

        Transform listTf = tfPanel.FindChild("FreeItem");
        m_lbFreeItemName = listTf.FindChild("Item/Lb_name").GetComponent<UILabel>();
        m_spFreeItem = listTf.FindChild("Item/Sp_Icon").GetComponent<UISprite>();

        UIButton freeBt = listTf.FindChild("Button").GetComponent<UIButton>();
        EventDelegate.Set(freeBt.onClick, new EventDelegate.Callback(this.ClickFree));

        UILabel freeBtLb = listTf.FindChild("Button/Label").GetComponent<UILabel>();
        freeBtLb.text = CDataManager.m_LocalText["free_receive"];

        m_goAutoSkill = listTf.FindChild("Item/AutoSkill").gameObject;

        listTf = tfPanel.FindChild("BuyItem");
        m_lbBuyItemName = listTf.FindChild("Item/Lb_name").GetComponent<UILabel>();
        m_spBuyItem = listTf.FindChild("Item/Sp_Icon").GetComponent<UISprite>();

        UIButton buyBt = listTf.FindChild("Button").GetComponent<UIButton>();
        m_btBuy = buyBt;

        UILabel buyBtLb = listTf.FindChild("Button/Label").GetComponent<UILabel>();
        buyBtLb.text = CDataManager.m_LocalText["buy"];

        m_lbCost = listTf.FindChild("Button/Lb_value").GetComponent<UILabel>();

        // listTf is reused here to point at the BuyLock child inside BuyItem.
        listTf = listTf.FindChild("BuyLock");
        m_goBuyLock = listTf.gameObject;
        UILabel timeLb = listTf.FindChild("Lb_LeftTime").GetComponent<UILabel>();
        // This label is static text. The countdown itself goes into m_lbRemainTime.
        timeLb.text = CDataManager.m_LocalText["remain_time"];

        m_lbRemainTime = listTf.FindChild("Lb_Time").GetComponent<UILabel>();

        // Starts hidden until Show.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The cancel callback runs at most once per Show, because it is cleared after the call. The
    /// free path does not clear it.
    /// </summary>
    void ClickClose()
    {
        Hide();
        if (m_onCancel != null)
            m_onCancel();
        m_onCancel = null;
    }

    void ClickFree()
    {
        if (InGameManager.instance.CanAccessState() == false)
            return;
        // The ad-view count is only checked while the ads cool time is above zero.
        if (SOLVITIX.AdsMgr.Instance.RemainCoolTime > 0f && UI_Menu.CheckEnoughAdsView() == false)
            return;
        // Attack is the default, so any kind other than GAME_SPEED or AUTO_SKILL plays the attack
        // ad and drops an attack potion.
        AdsMgr.eTYPE eAdsType = AdsMgr.eTYPE.POTION_ATTACK;

        eDROP_TYPE dropType = eDROP_TYPE.POTION_ATTACK;
        if (m_ePotionKind == PotionData.ePOTION_KIND.ATTACK)
        {
            eAdsType = AdsMgr.eTYPE.POTION_ATTACK;
            dropType = eDROP_TYPE.POTION_ATTACK;
        }
        else if (m_ePotionKind == PotionData.ePOTION_KIND.GAME_SPEED)
        {
            eAdsType = AdsMgr.eTYPE.POTION_SPEED;
            dropType = eDROP_TYPE.POTION_GAME_SPD;
        }
        else if (m_ePotionKind == PotionData.ePOTION_KIND.AUTO_SKILL)
        {
            eAdsType = AdsMgr.eTYPE.AUTO_SKILL;
            // Auto skill uses drop type NONE. The gift popup picks the auto-skill display from the
            // ad type instead.
            dropType = eDROP_TYPE.NONE;
        }

        SOLVITIX.AdsMgr.Instance.Show(eAdsType, (result) =>
        {
            // The popup hides whether or not the ad succeeded. Only a success opens the gift popup
            // and tracks the event.
            Hide();
            if (result == true)
            {
                // The reward value is fixed at 1. m_onOK is handed over so the gift popup's
                // GET-mode OK runs it.
                InGameManager.instance.m_uiFreeGiftPopup.Show(
                    (UI_FreeGiftPopup.eTYPE.GET), dropType,
                    1f,
                    eAdsType,
                    m_onOK,
                    m_onCancel);


                if (m_ePotionKind == PotionData.ePOTION_KIND.ATTACK)
                {
                    TapjoyMgr.Instance.TrackEvent(TapjoyMgr.eCATEORY.retention.ToString(), TapjoyMgr.eACTIVITY.ad_PP.ToString());
                }
                else if (m_ePotionKind == PotionData.ePOTION_KIND.GAME_SPEED)
                {
                    TapjoyMgr.Instance.TrackEvent(TapjoyMgr.eCATEORY.retention.ToString(), TapjoyMgr.eACTIVITY.ad_SP.ToString());
                }
                else if (m_ePotionKind == PotionData.ePOTION_KIND.AUTO_SKILL)
                {
                    TapjoyMgr.Instance.TrackEvent(TapjoyMgr.eCATEORY.retention.ToString(), TapjoyMgr.eACTIVITY.ad_Auto.ToString());
                }
            }
        });
    }

    /// <summary>
    /// 0 shows the buy button and hides the lock. 1 does the reverse. Any other value hides both.
    /// </summary>
    public void SetButtonState(int _state) // 0 : Buy, 1 : Cooldown
    {
        m_btBuy.gameObject.SetActive(_state == 0 ? true : false);
        m_goBuyLock.SetActive(_state == 1 ? true : false);
    }

    /// <summary>
    /// Ticks every 0.5 real-time seconds, unaffected by time scale. The remaining time is truncated
    /// to int, so 0.9 seconds becomes 0 and ends the loop. Then the buy button is restored.
    /// </summary>
    IEnumerator UpdateCoolTime(ShopData _shopdata)
    {
        while (true)
        {
            yield return new WaitForSecondsRealtime(0.5f);
            int remain = (int)GetTotalRemainCoolTime(_shopdata);
            if (remain <= 0)
                break;
            m_goBuyLock.SetActive(true);
            m_lbRemainTime.text = UI_Menu.SecToStrTimeClock((remain));
        }
        SetButtonState(0);
    }

    /// <summary>
    /// Left empty, so this popup refreshes nothing through the base shop refresh.
    /// </summary>
    protected override void RefreshShopContents()
    {
    }

    /// <summary>
    /// Sets up both sections for a kind and must be given ATTACK, GAME_SPEED or AUTO_SKILL. Any
    /// other kind leaves shopList empty, and shopList[0] below needs at least one entry.
    /// </summary>
    public void Show(PotionData.ePOTION_KIND _kind, System.Action _onOK, System.Action _onCancel = null)
    {
        gameObject.SetActive(true);
        m_ePotionKind = _kind;
        m_onOK = _onOK;
        m_onCancel = _onCancel;

        //광고 재생 가능한지
        int zoneIndex = 0;

        Transform tfPanel = transform.FindChild("Panel");
        Transform tfSub = tfPanel;

        // Ad zone index by kind: ATTACK uses 1, GAME_SPEED uses 0 and AUTO_SKILL uses 2. Any other
        // kind keeps 0.
        if (_kind == PotionData.ePOTION_KIND.ATTACK)
        {
            zoneIndex = 1;
        }
        else if (_kind == PotionData.ePOTION_KIND.GAME_SPEED)
        {
            zoneIndex = 0;
        }
        else if (_kind == PotionData.ePOTION_KIND.AUTO_SKILL)
        {
            zoneIndex = 2;
        }
        bool isAvailableAds = UnityEngine.Advertisements.Advertisement.IsReady(UnityAdsMgr.ZONE_IDS[zoneIndex]);

        // With no ad ready, the NoAds label is shown and the whole free section is hidden.
        // Otherwise the reverse.
        if (isAvailableAds == false)
        {
            tfPanel.FindChild("NoAds").GetComponent<UILabel>().text = CDataManager.m_LocalText["no_ads"];
            tfPanel.FindChild("NoAds").GetComponent<UILabel>().gameObject.SetActive(true);

            tfSub = tfPanel.FindChild("FreeItem");
            tfSub.gameObject.SetActive(false);
        }
        else
        {
            tfPanel.FindChild("NoAds").GetComponent<UILabel>().gameObject.SetActive(false);

            tfSub = tfPanel.FindChild("FreeItem");
            tfSub.gameObject.SetActive(true);
        }

        //coolTime 순서대로 정렬
        List<PotionData> freePotionDataList = new List<PotionData>();
        foreach (PotionData potionData in CDataManager.m_PotionDataDic.Values)
        {
            if (potionData.PotionKind == _kind)
            {
                freePotionDataList.Add(potionData);
            }
        }
        // The comparator never returns 0, so entries with equal cool time end up in no fixed
        // order. Index 0 gets the shortest cool time. The list needs at least two entries for the
        // kind.
        freePotionDataList.Sort((_a, _b) =>
        {
            if (_a.PotionCoolTime < _b.PotionCoolTime)
                return -1;
            return 1;
        });

        PotionData freePotionData = freePotionDataList[0];
        PotionData buyPotionData = freePotionDataList[1];

        List<ShopData> shopList = new List<ShopData>();

        m_goAutoSkill.SetActive(false);
        m_spFreeItem.gameObject.SetActive(true);

        // Cool times under 100 are shown as the number followed by the localized seconds word, for
        // example 30 followed by that word. Longer ones go through SecToStrTime.
        if (freePotionData.PotionCoolTime < 100)
        {
            m_lbFreeItemName.text = string.Format("{0} ({1}{2})",
                freePotionData.PotionHistoryId,
                freePotionData.PotionCoolTime,
                CDataManager.m_LocalText["sec"]);
        }
        else
        {
            m_lbFreeItemName.text = string.Format("{0} ({1})",
                freePotionData.PotionHistoryId,
                UI_Menu.SecToStrTime((long)freePotionData.PotionCoolTime, false));
        }

        if (buyPotionData.PotionCoolTime < 100)
        {
            // NGUI colour tags show the name in yellow and the cool time in green, with [-]
            // closing each colour.
            m_lbBuyItemName.text = string.Format("[ffff00]{0}[-] [00ff00]({1}{2})[-]",
                buyPotionData.PotionHistoryId,
                buyPotionData.PotionCoolTime,
                CDataManager.m_LocalText["sec"]);
        }
        else
        {
            m_lbBuyItemName.text = string.Format("[ffff00]{0}[-] [00ff00]({1})[-]",
                buyPotionData.PotionHistoryId,
                UI_Menu.SecToStrTime((long)buyPotionData.PotionCoolTime, false));
        }

        if (_kind == PotionData.ePOTION_KIND.ATTACK)
        {
            m_spFreeItem.spriteName = freePotionData.PotionIcon;
            shopList = UI_Menu.GetUserShopData(ShopData.eNITEM_TYPE.POTION_ATTACK);
        }
        else if (_kind == PotionData.ePOTION_KIND.GAME_SPEED)
        {
            m_spFreeItem.spriteName = freePotionData.PotionIcon;
            shopList = UI_Menu.GetUserShopData(ShopData.eNITEM_TYPE.POTION_SPEED);
        }
        else if (_kind == PotionData.ePOTION_KIND.AUTO_SKILL)
        {
            m_goAutoSkill.SetActive(true);
            m_spFreeItem.gameObject.SetActive(false);
            shopList = UI_Menu.GetUserShopData(ShopData.eNITEM_TYPE.POTION_AUTOSKILL);
        }

        // Falls back to the first shop entry when no entry's ItemValue matches the buy potion's
        // code.
        ShopData shopdata = shopList[0];
        for(int i=0;i<shopList.Count;++i)
        {
            if (shopList[i].ItemValue == buyPotionData.PotionCode)
            {
                shopdata = shopList[i];
                break;
            }
        }

        m_spBuyItem.spriteName = shopdata.ItemIcon;
        m_lbCost.text = GetShopDataCostStr(shopdata);
        // Set replaces the previous handler, so the buy button always buys the shop data from the
        // latest Show.
        EventDelegate.Set(m_btBuy.onClick, new EventDelegate.Callback(() =>
        {
            this.ClickBuy(shopdata);
        }));

        // Stops a countdown left by an earlier Show before deciding whether to start a new one.
        StopAllCoroutines();

        // The button state comes from GetRemainCoolTime, while the label and the coroutine use
        // GetTotalRemainCoolTime.
        if (GetRemainCoolTime(shopdata) <= 0)
        {
            SetButtonState(0);
        }
        else
        {
            SetButtonState(1);
            m_lbRemainTime.text = UI_Menu.SecToStrTimeClock((int)GetTotalRemainCoolTime(shopdata));
            StartCoroutine(UpdateCoolTime(shopdata));
        }

        // Plays the scale tween and sets the panel scale to exactly one when it finishes.
        UI_Menu.PlayTweener(m_TweenScale, () =>
        {
            m_TweenScale.transform.localScale = Vector3.one;
        });
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }
}
