/*
 * Shows a single reward popup in one of two modes. In CONFIRM it asks the player to watch an ad.
 * In GET it announces a reward that was granted. Show stores the drop type, value, ad type and
 * callbacks, fills the title and icon for that reward, and lays out the buttons. In CONFIRM, OK
 * plays the ad through AdsMgr and, on success, sends a take-free-gift request built from
 * m_FreeGiftInfo. In GET, OK and cancel share ClickCancel, which runs the OK callback and
 * refreshes the in-game top info and potion buttons. SetTakeFreeGift_Show reuses the ad type and
 * OK callback left by the previous Show.
 */
using blame_messages;
using UnityEngine;
using SOLVITIX;

public class UI_FreeGiftPopup : BaseUIComponent
{
    /// <summary>
    /// CONFIRM shows the cancel button and the ads-confirm title, with OK offset to the right. GET
    /// hides cancel, centres OK and turns on the sprite animation.
    /// </summary>
    public enum eTYPE : byte
    {
        CONFIRM = 0,
        GET = 1
    }

    private TweenScale m_TweenScale = null;

    /// <summary>
    /// Set by Show. ClickOK reads it when the ad result arrives, both to choose the ad and, cast to
    /// byte, as part of the take-free-gift request. SetTakeFreeGift_Show passes it back into Show.
    /// </summary>
    private AdsMgr.eTYPE m_eAdsType;

    UILabel m_lbTitle = null;
    UISprite m_spIcon = null;
    UILabel m_lbRewardCnt = null;
    GameObject m_goButtonCancel = null;
    Transform m_tfButtonOK = null;
    GameObject m_goAutoSkill = null;
    GameObject m_goSpriteAnimation = null;
    
    /// <summary>
    /// Mode chosen by the last Show. It decides which branch ClickOK and ClickCancel take.
    /// </summary>
    eTYPE m_eTYPE = eTYPE.GET;

    private eDROP_TYPE m_DropType;
    private double m_nDropValue;
    private System.Action m_onOK;
    private System.Action m_onCancel;

    /// <summary>
    /// Request payload for the take-free-gift call. Show overwrites its drop type (as long) and
    /// drop value every time, and recreates it if it was set to null.
    /// </summary>
    public FreeGiftInfo m_FreeGiftInfo = new FreeGiftInfo();

    void Awake()
    {
        Transform tfPanel = transform.FindChild("Panel");
        m_TweenScale = UI_Menu.GetTweener<TweenScale>(tfPanel);
        // The tween is disabled and both scales are reset to one so the panel appears at full size
        // without waiting for an animation.
        m_TweenScale.enabled = false;
        transform.localScale = Vector3.one;
        tfPanel.localScale = Vector3.one;

        m_lbTitle = tfPanel.FindChild("Title/Label").GetComponent<UILabel>();
        m_spIcon = tfPanel.FindChild("Gift/Sp_Icon").GetComponent<UISprite>();
        m_lbRewardCnt = tfPanel.FindChild("Gift/Sp_Icon/Label").GetComponent<UILabel>();
        m_goAutoSkill = tfPanel.FindChild("Gift/AutoSkill").gameObject;
        m_goSpriteAnimation = tfPanel.FindChild("Gift/SpriteAnimation").gameObject;

        Transform _LeftTf = tfPanel.FindChild("Buttons/Bt_Left");
        UIButton _LeftBt = _LeftTf.GetComponent<UIButton>();
        m_goButtonCancel = _LeftBt.gameObject;
        // EventDelegate.Set replaces any handlers already on the button, so only ClickCancel runs
        // on a left-button click.
        EventDelegate.Set(_LeftBt.onClick, new EventDelegate.Callback(this.ClickCancel));

        UILabel _LeftLb = _LeftTf.FindChild("Lb_Left").GetComponent<UILabel>();
        _LeftLb.text = CDataManager.m_LocalText["cancel"];

        Transform _RightTf = tfPanel.FindChild("Buttons/Bt_Right");
        m_tfButtonOK = _RightTf;
        UIButton _RightBt = _RightTf.GetComponent<UIButton>();
        EventDelegate.Set(_RightBt.onClick, new EventDelegate.Callback(this.ClickOK));

        UILabel _RightLb = _RightTf.FindChild("Lb_Right").GetComponent<UILabel>();
        _RightLb.text = CDataManager.m_LocalText["ok"];
        // Starts hidden. Show relies on this, because it only changes layers when the object was
        // inactive.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// In CONFIRM mode the method returns early if the game state can't be accessed or the ad-view
    /// check fails. Otherwise it hides the popup and plays the ad. In GET mode it behaves exactly
    /// like cancel.
    /// </summary>
    void ClickOK()
    {
        if (m_eTYPE == eTYPE.CONFIRM)
        {
            if (InGameManager.instance.CanAccessState() == false)
                return;
            if (UI_Menu.CheckEnoughAdsView() == false)
                return;
            // The popup is hidden before the ad starts, and neither callback runs on this path.
            Hide();

            // The lambda reads m_eAdsType and m_FreeGiftInfo when the result arrives, not when the
            // ad starts. A Show call made in between would change what is sent.
            AdsMgr.Instance.Show(m_eAdsType, (result) =>
            {
                if (result == true)
                {
                    // This runs only when the ad reports success. A false result sends nothing.
                    NetworkManager.instance.networkSender.SendTakeFreeGiftReq((byte)m_eAdsType, m_FreeGiftInfo);
                    Debug.Log("#### UI_FreeGiftPopup dropType = " + m_DropType);
                }
            });
        }
        else if (m_eTYPE == eTYPE.GET)
        {
            ClickCancel();
        }
    }

    /// <summary>
    /// Reopens the popup in GET mode with a new drop type and value, keeping the ad type and OK
    /// callback from the last Show. The cancel callback is reset to null through the default
    /// parameter.
    /// </summary>
    public void SetTakeFreeGift_Show(eDROP_TYPE dropType, double value)
    {
        Show(eTYPE.GET,
            dropType,
            value,
            m_eAdsType,
            m_onOK);
    }

    /// <summary>
    /// Always hides first. In CONFIRM it runs only m_onCancel. In GET it runs m_onOK, then
    /// refreshes the top info and the three potion buttons so they show the counts after the
    /// reward.
    /// </summary>
    public void ClickCancel()
    {
        Hide();

        if (m_eTYPE == eTYPE.CONFIRM)
        {
            if (m_onCancel != null)
                m_onCancel();
        }
        else if (m_eTYPE == eTYPE.GET)
        {
            if (m_onOK != null)
                m_onOK();

            InGameManager.instance.m_uiInGameTopInfo.RefleshAll();
            // The potion buttons may be absent, and in that case only the top info is refreshed.
            if (InGameManager.instance.m_uiPotionButtons != null)
            {
                InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.HEAL);
                InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.ATTACK);
                InGameManager.instance.m_uiPotionButtons.Refresh(PotionData.ePOTION_KIND.GAME_SPEED);
            }
        }
    }

    public void Show(eTYPE _type, eDROP_TYPE _drop_type,
        double _value, AdsMgr.eTYPE _ads_type, System.Action _onOK, System.Action _onCancel = null)
    {
        // This is captured before activating, so the layer change at the end happens only when the
        // popup goes from hidden to shown.
        bool bNeedLayerChange = gameObject.activeSelf == false;
        gameObject.SetActive(true);

        m_eTYPE = _type;

        if (m_FreeGiftInfo == null)
            m_FreeGiftInfo = new FreeGiftInfo();

        m_FreeGiftInfo.drop_type = (long)_drop_type;
        m_FreeGiftInfo.drop_value = _value;

        m_DropType = _drop_type;
        m_nDropValue = _value;
        m_eAdsType = _ads_type;
        m_onOK = _onOK;
        m_onCancel = _onCancel;

        // Both reward visuals are switched off first, and the branch below turns back on only the
        // one it needs, so nothing from an earlier Show stays visible.
        m_spIcon.gameObject.SetActive(false);
        m_goAutoSkill.SetActive(false);

        // The auto-skill reward is chosen by ad type, not by drop type. It shows the AutoSkill
        // object with no icon. The count label is a child of the icon, so it stays hidden too.
        if (_ads_type == AdsMgr.eTYPE.AUTO_SKILL)
        {
            m_goAutoSkill.SetActive(true);

            if (_type == eTYPE.GET)
                m_lbTitle.text = string.Format(CDataManager.m_LocalText["get_reward"], CDataManager.m_LocalText["auto_skill_en"], UI_Menu.NumToUnitStr(_value));

        }
        else
        {
            m_spIcon.gameObject.SetActive(true);
            // Drop types not listed here leave the sprite, and in GET mode the title, as an
            // earlier Show left them.
            switch (_drop_type)
            {
                case eDROP_TYPE.GOLD:       // 보스-골드
                case eDROP_TYPE.GOLD_AD:    // Ads-골드
                    if (_type == eTYPE.GET)
                        m_lbTitle.text = string.Format(CDataManager.m_LocalText["get_reward"], UI_Menu.GetGoodsName(eMISSION_REWARD_TYPE.eGOLD), UI_Menu.NumToUnitStr(_value));

                    m_spIcon.spriteName = UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eGOLD);
                    m_spIcon.MakePixelPerfect();
                    // MakePixelPerfect sets the sprite's native size, and it is then forced to
                    // 80×80 for currencies. Potion cases use 80 tall by 64 wide.
                    m_spIcon.height = 80;
                    m_spIcon.width = 80;
                    break;
                case eDROP_TYPE.COIN:       // 보스-AP
                case eDROP_TYPE.COIN_AD:    // Ads-AP
                    if (_type == eTYPE.GET)
                        m_lbTitle.text = string.Format(CDataManager.m_LocalText["get_reward"], UI_Menu.GetGoodsName(eMISSION_REWARD_TYPE.eAP), UI_Menu.NumToUnitStr(_value));
                    m_spIcon.spriteName = UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eAP);
                    m_spIcon.MakePixelPerfect();
                    m_spIcon.height = 80;
                    m_spIcon.width = 80;
                    break;
                case eDROP_TYPE.CASH:       // 보스-TP
                case eDROP_TYPE.CASH_AD:    // Ads-TP
                    if (_type == eTYPE.GET)
                        m_lbTitle.text = string.Format(CDataManager.m_LocalText["get_reward"], UI_Menu.GetGoodsName(eMISSION_REWARD_TYPE.eCASH), UI_Menu.NumToUnitStr(_value));

                    m_spIcon.spriteName = UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.eCASH);
                    m_spIcon.MakePixelPerfect();
                    m_spIcon.height = 80;
                    m_spIcon.width = 80;
                    break;
                case eDROP_TYPE.POTION_HEAL:
                    if (_type == eTYPE.GET)
                        m_lbTitle.text = string.Format(CDataManager.m_LocalText["get_reward"], UI_Menu.GetGoodsName(eMISSION_REWARD_TYPE.ePOTION,UI_Menu.GetPotionID(PotionData.ePOTION_KIND.HEAL)), UI_Menu.NumToUnitStr(_value));

                    // Only the potion cases reset the icon's local scale before setting the
                    // sprite.
                    m_spIcon.transform.localScale = Vector3.one;

                    m_spIcon.spriteName = UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.ePOTION, UI_Menu.GetPotionID(PotionData.ePOTION_KIND.HEAL));
                    m_spIcon.MakePixelPerfect();

                    m_spIcon.height = 80;
                    m_spIcon.width = 64;
                    break;
                case eDROP_TYPE.POTION_ATTACK:
                    if (_type == eTYPE.GET)
                        m_lbTitle.text = string.Format(CDataManager.m_LocalText["get_reward"], UI_Menu.GetGoodsName(eMISSION_REWARD_TYPE.ePOTION, UI_Menu.GetPotionID(PotionData.ePOTION_KIND.ATTACK)), UI_Menu.NumToUnitStr(_value));

                    m_spIcon.transform.localScale = Vector3.one;

                    m_spIcon.spriteName = UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.ePOTION, UI_Menu.GetPotionID(PotionData.ePOTION_KIND.ATTACK));
                    m_spIcon.MakePixelPerfect();

                    m_spIcon.height = 80;
                    m_spIcon.width = 64;
                    break;
                case eDROP_TYPE.POTION_GAME_SPD:
                    if (_type == eTYPE.GET)
                        m_lbTitle.text = string.Format(CDataManager.m_LocalText["get_reward"], UI_Menu.GetGoodsName(eMISSION_REWARD_TYPE.ePOTION, UI_Menu.GetPotionID(PotionData.ePOTION_KIND.GAME_SPEED)), UI_Menu.NumToUnitStr(_value));

                    m_spIcon.transform.localScale = Vector3.one;

                    m_spIcon.spriteName = UI_Menu.GetRewardSpriteName(eMISSION_REWARD_TYPE.ePOTION, UI_Menu.GetPotionID(PotionData.ePOTION_KIND.GAME_SPEED));
                    m_spIcon.MakePixelPerfect();

                    m_spIcon.height = 80;
                    m_spIcon.width = 64;
                    break;
            }
            // The count label gets a plus sign before the unit-formatted value for every
            // non-auto-skill reward.
            m_lbRewardCnt.text = string.Format("+{0}", UI_Menu.NumToUnitStr(_value));
        }

        if (_type == eTYPE.GET)
        {
            m_goSpriteAnimation.SetActive(true);
            m_goButtonCancel.SetActive(false);
            m_tfButtonOK.localPosition = Vector3.zero;
        }
        else
        {
            m_goSpriteAnimation.SetActive(false);
            // This overrides any reward title set above, so CONFIRM always shows the ads-confirm
            // text.
            m_lbTitle.text = CDataManager.m_LocalText["view_ads_confirm"];
            m_goButtonCancel.SetActive(true);
            // OK moves 130 units right to sit beside cancel. In GET mode it is placed at the
            // origin instead.
            m_tfButtonOK.localPosition = new Vector3(130f, 0, 0f);
        }

        if (bNeedLayerChange == true)
        {
            // The whole hierarchy goes to the UIMenu layer while UI_Menu is active, and to Default
            // otherwise.
            if (UI_Menu.IsActive) UI_Menu.ChangeLayersRecursively(this.transform, LayerMask.NameToLayer("UIMenu"));
            else UI_Menu.ChangeLayersRecursively(this.transform, LayerMask.NameToLayer("Default"));
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetActive(bool _active)
    {
        gameObject.SetActive(_active);
    }
}
