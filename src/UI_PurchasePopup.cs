/*
 * Shows a shop offer popup when the player reaches a floor that has a popup-shop entry. CheckShow
 * finds the entry for the current floor and collects the ShopData rows whose Index equals its
 * ShopIndex. It stays hidden if the player opted out, nothing matched, or the first item's
 * purchase cooldown is still running. Otherwise it fills either the single-item (gem) layout or
 * the package layout, and rebinds the buy button so that buying sets the opt-out flag and passes
 * the first item to the inherited ClickBuy. Awake caches every widget and must run before
 * CheckShow.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UI_PurchasePopup : UI_Shop
{
    /// <summary>
    /// Prefix of a PlayerPrefs key; the popup's Index is appended, so each popup entry gets its own
    /// opt-out flag, e.g. index 3 gives "DisablePurchasePopup3".
    /// </summary>
    private const string PREFAB_KEY = "DisablePurchasePopup";
    
    private TweenScale m_TweenScale;

    private UILabel m_lbTitle;

    private GameObject m_goGemGroup;
    private UILabel m_lbGemInfo;
    private UISprite m_spGemIcon;

    private GameObject m_goPkgGroup;
    private UILabel m_lbPkgInfo;
    private UISprite m_spPkgIcon;
    private UILabel m_lbPkgGiveGemCnt;
    private UILabel m_lbPkgGiveCoinCnt;
    private UILabel m_lbPkgGivePotionCnt;
    private UILabel m_lbPkgGiveSPCnt;

    private UILabel m_lbDesc1;
    private UILabel m_lbDesc2;

    private UIButton m_btBuy;
    private UILabel m_lbCost;

    void Awake() 
    {
        // Every widget is found by a fixed child path under "Panel", so these paths must match the
        // prefab hierarchy.
        base.IsAutoHide = true;
        
        Transform panel = transform.FindChild("Panel");
        this.m_TweenScale = UI_Menu.GetTweener<TweenScale>(panel);

        UIButton close = panel.FindChild("Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(close.onClick, Hide);

        m_lbTitle = panel.FindChild("Title/Label").GetComponent<UILabel>();

        Transform tBase = panel.FindChild("Gem");
        m_goGemGroup = tBase.gameObject;
        m_lbGemInfo = tBase.FindChild("Label").GetComponent<UILabel>();
        m_spGemIcon = tBase.FindChild("icon").GetComponent<UISprite>();

        tBase = panel.FindChild("Pkg");
        m_goPkgGroup = tBase.gameObject;
        m_lbPkgInfo = tBase.FindChild("Label").GetComponent<UILabel>();
        m_spPkgIcon = tBase.FindChild("Icon/icon").GetComponent<UISprite>();
        m_lbPkgGiveGemCnt = tBase.FindChild("ItemGroup/Gem/Label").GetComponent<UILabel>();
        m_lbPkgGiveCoinCnt = tBase.FindChild("ItemGroup/Coin/Label").GetComponent<UILabel>();
        m_lbPkgGivePotionCnt = tBase.FindChild("ItemGroup/Potion/Label").GetComponent<UILabel>();
        m_lbPkgGiveSPCnt = tBase.FindChild("ItemGroup/Skill/Label").GetComponent<UILabel>();

        m_lbDesc1 = panel.FindChild("Lb_info").GetComponent<UILabel>();
        m_lbDesc2 = panel.FindChild("Lb_give").GetComponent<UILabel>();

        tBase = panel.FindChild("Bt_Buy");
        m_btBuy = tBase.GetComponent<UIButton>();
        Transform t = tBase.FindChild("Lb_buy");
        t.GetComponent<UILabel>().text = CDataManager.m_LocalText["purchase"];
        m_lbCost = tBase.FindChild("Lb_Value").GetComponent<UILabel>();

        // Starts inactive; only CheckShow turns it on, and only when every show condition passes.
        this.gameObject.SetActive(false);
    }
    
    #region UI Events

    /// <summary>
    /// Left empty because the popup's contents are built in CheckShow rather than through the base
    /// shop refresh.
    /// </summary>
    protected override void RefreshShopContents()
    {
    }

    /// 각종 조건 체크해 보고 팝업 노출 여부 결정 함.
    public void CheckShow()
    {
        PopupShopData popup_data = null;
        List<ShopData> shop_datas = new List<ShopData>();

        /// 지금 층에 맞는 팝업샵 데이터 찾기 함.
        for (int i = 0; i < CDataManager.m_PopupShopDatas.Count; i++)
        {
            // Only the first popup entry whose ViewFloor equals the current floor is used; the
            // break after the inner scan stops the outer search.
            if (CDataManager.m_PopupShopDatas[i].ViewFloor == UI_Menu.GetCurrPlayerInfo().m_CurFloor)
            {
                popup_data = CDataManager.m_PopupShopDatas[i];

                // 사용자가 '다시보지 않기'를 눌렀으면 더 이상 체크할 필요 없음.
                if (PlayerPrefs.GetInt(PREFAB_KEY + popup_data.Index, 0) > 0)
                {
                    this.gameObject.SetActive(false);
                    return;
                }

                // 팝업의 ShopIndex를 기준으로 팝업 구성을 위해 샵 데이터 추출 시작.
                for (int j = 0; j < CDataManager.ShopDatas.Count; j++)
                {
                    // A package is several ShopData rows sharing one Index, so all matches are
                    // collected; a non-package match ends the scan after the first row.
                    ShopData sp_data = CDataManager.ShopDatas[j];
                    if (popup_data.ShopIndex == sp_data.Index)
                    {
                        shop_datas.Add(sp_data);

                        // 단품 결재면 하나만 찾으면 됨.
                        if (sp_data.ShopType != ShopData.eNSHOP_TYPE.PACKAGE)
                            break;
                    }
                }

                break;
            }
        }

        /// 팝업 데이터가 없음 체크할 필요 없음.
        if (popup_data == null || shop_datas.Count <= 0)
        {
            this.gameObject.SetActive(false);
            return;
        }

        /// 패키지 인넘에 샵 데이터가 2개 이상일 때 정렬 필요함.
        if (shop_datas.Count > 1)
        {
            // Sorts package rows by AddItem ascending, which decides which row is shop_datas[0]:
            // that row supplies the cooldown check, the cost label and the item bought.
            shop_datas.Sort((ShopData _a, ShopData _b) => { if (_a.AddItem < _b.AddItem) return -1; return 1; });
        }

        // 구매 쿨이 끝나지 않았다면 팝업 노출 안해요.
        if (UI_Menu.GetUserShopData((int)shop_datas[0].Index).StartTime > 0)
        {
            this.gameObject.SetActive(false);
            return;
        }

        /// 이제 팝업 노출해야 됨.
        this.gameObject.SetActive(true);

        //팝업 구성 시작.
        this.m_goGemGroup.SetActive(false);
        this.m_goPkgGroup.SetActive(false);

        // The first row's type picks the layout; both groups were hidden just before, so only one
        // is shown.
        if (shop_datas[0].ShopType == ShopData.eNSHOP_TYPE.PACKAGE)
        {
            this.m_goPkgGroup.SetActive(true);

            this.m_lbPkgInfo.text = popup_data.Name;
            this.m_spPkgIcon.atlas = ResourceManager.instance.GetAtlas(popup_data.Atlas);
            this.m_spPkgIcon.spriteName = popup_data.Icon;

            // Collects the reward slots that received a value, in row order, so they can be
            // centred afterwards.
            List<Transform> arrActs = new List<Transform>();
            this.m_lbPkgGiveGemCnt.transform.parent.gameObject.SetActive(false);
            this.m_lbPkgGiveCoinCnt.transform.parent.gameObject.SetActive(false);
            this.m_lbPkgGivePotionCnt.transform.parent.gameObject.SetActive(false);
            this.m_lbPkgGiveSPCnt.transform.parent.gameObject.SetActive(false);

            foreach (ShopData one_shop_data in shop_datas)
            {
                Transform t = null;
                // Potions show GiveCount while the other types show ItemValue; rows of any other
                // item type leave t null and add no slot.
                if (one_shop_data.ItemType == ShopData.eNITEM_TYPE.CASH)
                {
                    t = this.m_lbPkgGiveGemCnt.transform.parent;
                    this.m_lbPkgGiveGemCnt.text = UI_Menu.NumToUnitStr(one_shop_data.ItemValue);
                }
                else if (one_shop_data.ItemType == ShopData.eNITEM_TYPE.COIN)
                {
                    t = this.m_lbPkgGiveCoinCnt.transform.parent;
                    this.m_lbPkgGiveCoinCnt.text = UI_Menu.NumToUnitStr(one_shop_data.ItemValue);
                }
                else if (one_shop_data.ItemType == ShopData.eNITEM_TYPE.HEAL_POTION)
                {
                    t = this.m_lbPkgGivePotionCnt.transform.parent;
                    this.m_lbPkgGivePotionCnt.text = UI_Menu.NumToUnitStr(one_shop_data.GiveCount);
                }
                else if (one_shop_data.ItemType == ShopData.eNITEM_TYPE.SKILL_POINT)
                {
                    t = this.m_lbPkgGiveSPCnt.transform.parent;
                    this.m_lbPkgGiveSPCnt.text = UI_Menu.NumToUnitStr(one_shop_data.ItemValue);
                }

                if (t != null)
                {
                    t.gameObject.SetActive(true);
                    arrActs.Add(t);
                }
            }

            // Slots are spaced 80 units apart and centred on zero: with 3 slots fBaseX is -80,
            // giving -80, 0, 80; with 1 slot it is 0.
            float fBaseX = (-40) * (arrActs.Count - 1);
            for (int i = 0; i < arrActs.Count; i++)
            { 
                arrActs[i].localPosition = new Vector3(fBaseX + (i * 80), 0, 0);
            }
        }
        else
        {
            this.m_goGemGroup.SetActive(true);

            this.m_lbGemInfo.text = popup_data.Name;
            this.m_spGemIcon.atlas = ResourceManager.instance.GetAtlas(popup_data.Atlas);
            this.m_spGemIcon.spriteName = popup_data.Icon;
        }

        this.m_lbTitle.text = popup_data.Title;
        this.m_lbDesc1.text = popup_data.Desc1;
        this.m_lbDesc2.text = popup_data.Desc2;
        // The "#,#" format adds thousands separators after a backslash prefix, e.g. 12000 gives
        // "12,000".
        this.m_lbCost.text = string.Format("\\ {0:#,#}", shop_datas[0].CostValue);

        // 버튼 클릭 함수 재설정.
        EventDelegate.Set(this.m_btBuy.onClick, () =>
        {
            /// 다시 보지 않기 설정.
            PlayerPrefs.SetInt(PREFAB_KEY + popup_data.Index, 1);

            // The lambda captures this call's popup_data and shop_datas; EventDelegate.Set
            // replaces any earlier handler, so the button buys only the most recently shown offer.
            this.ClickBuy(shop_datas[0]);
        });

        // After the scale tween finishes, the scale is snapped to one so the panel ends at full
        // size.
        UI_Menu.PlayTweener(this.m_TweenScale, () =>
        {
            this.m_TweenScale.transform.localScale = Vector3.one;
        });
    }

    public override void Hide()
    {
        this.gameObject.SetActive(false);
    }

    #endregion UI Events
}
