/*
 * Runs the summon detail screen. It builds three equip-slot widgets and one list widget per owned
 * summon from NpcManager's parallel summon lists. It also fills a detail popup (name, grade stars,
 * exp and piece gauges, stats, skill icons, a 3D preview model) for whichever index was last
 * selected. Init must be called before any other member: it allocates the slot arrays and the
 * skill icon list, then finds child objects by fixed paths. Clicking a widget calls SummonPopup,
 * which sets m_SelectSummonIndex, the index that the equip, unequip, grade-up and refresh paths
 * all read. The buttons only send network requests; SetEquipSummon, RemoveSummon and
 * ConfirmGradelUp are the public methods that change local summon state.
 */
using System.Collections.Generic;
using blame_messages;
using ObteVex;
using UnityEngine;

public class UI_SummonInfo : BaseUIComponent
{
    // Summon
    bool m_bActive = false;
    /// <summary>
    /// Root of the preview rig; its "Camera" and "Md_Summon" children are looked up in
    /// Ui_SummonCharacterInit.
    /// </summary>
    private GameObject m_UiSummonCharacter;
    /// <summary>
    /// Parent transform that each preview model is attached to by LoadPlayerSummonPrefabObj.
    /// </summary>
    public GameObject m_MdSummon;
    private GameObject m_PlayerSummonObj;
    private Camera m_SummonCharCam;
    private List<UI_SummonSkillIcon> m_uiSummonSkillIconList;
    private UILabel m_lbTitleNamel;
    private UILabel m_lbSubTitleNamel;
    /// <summary>
    /// Index into NpcManager.m_PlayerSummonProp, m_PlayerSummonModelList and contents for the
    /// summon shown in the popup. Only SummonPopup assigns it, and equip, unequip and grade-up all
    /// act on it.
    /// </summary>
    public int m_SelectSummonIndex = 0;
    /// <summary>
    /// First equip slot found occupied while the slots are built, or -1 when none was.
    /// </summary>
    int m_SummonEquipIndex = -1;
    /// <summary>
    /// Set to true when a slot is filled at init or by SetEquipSummon. SetHideSummoninfo reads it
    /// to decide whether to look through the equip slots for the summon to show.
    /// </summary>
    bool m_SummonEquipSlot = false;
    /// <summary>
    /// One widget per "Equip_Slot_i", three in all. A widget whose m_nContentIndex is -1 counts as
    /// a free slot in SetEquipSendSummon and SetEquipSummon.
    /// </summary>
    public UI_Summon_Contents[] Equipscontents { get; private set; }
    /// <summary>
    /// List widgets in summon order. InitContent gives entry i the content index i, so contents[i]
    /// pairs with m_PlayerSummonProp[i].
    /// </summary>
    public List<UI_Summon_Contents> contents { get; private set; }
    public UI_Summon_Contents m_content { get; private set; }
    GameObject[] m_isEquip_slot = new GameObject[3];

    // 업그레이드 팝업관련
    public delegate void Callback_SummonPopup();

    // 스킬 표시 버튼
    GameObject[] m_goSkillIcon = new GameObject[5];
    UI_SummonSkillIcon[] m_uiSummonSkillIcon = new UI_SummonSkillIcon[5];
    /// <summary>
    /// RemoveSummonPrefab stops the preview coroutine only while this is true; nothing in this
    /// class sets it.
    /// </summary>
    public bool m_coroutine_is_running=false;
    #region Detail Popup
    // 뒤로가기 버튼
    public UIButton m_backButton;
    // 정보 표시 팝업
    public GameObject m_goSummonDetailPopup;
    private UILabel m_lbSummonName;
    private UILabel m_lbSummonExpLavelTxt;
    private UILabel m_lbSummonExpTxt;
    private UISlider m_slExpGage;
    private UILabel m_lbAttackTxt;
    private UILabel m_lbAttackNum;
    private UILabel m_lbDefenseTxt;
    private UILabel m_lbDefenseNum;
    private UILabel m_lbStrengthTxt;
    private UILabel m_lbStrengthNum;
    private UILabel m_kCriticalRateLabel;
    private UILabel m_kCriticalPowerLabel;


    //레벨업관련 
    private UILabel m_lbGradePieceNum;
    private UISlider m_slGradeGage;
    private UISprite m_lbGradeSummonIcon;
    /// <summary>
    /// Holds m_SummonMaxGrade - 1 labels, one per grade above the first. GradeInfo writes indexes 0
    /// to 3.
    /// </summary>
    private List<UILabel> m_lbGradeProperty;
    private UILabel m_lbSkillTxt;
    private UISprite m_spSkillIcon;

    /// <summary>
    /// One star per grade, parallel to the two tween lists below, so index i is the same star in
    /// all three.
    /// </summary>
    private List<UISprite> m_spGradeStar;

    private UILabel m_lbGrade;
    private List<TweenScale> m_twGradeStar;
    private List<TweenRotation> m_twRGradeStar;

    public int m_NextGrade_PieceCount = 0; //다음 등급 업 최대갯수
    //right
    private UIButton m_btGradeLevelUp;
    private GameObject m_btGradeLevelUp_Block;
    private UILabel m_lbGradeLevelUp;

    private GameObject m_btGradeUp_fx;


    private GameObject m_goSummonShop;
    private UILabel m_lbSummonShopTxt;
    private UIButton m_btSummonShop;

    //골드에 따른 레벨업 관련 리스트
    public Dictionary<int, int> m_PutSummonGoldLvUp = new Dictionary<int, int>();


    // 소환수 편성 버튼
    public UIButton m_btSummonEquip;
    private UILabel m_btSummonEquipTxt;


    // 소환수 취소 버튼
    private UIButton m_btSummonEquipCancel;
    private UILabel m_btSummonEquipCancelTxt;
    private GameObject m_btSummonEquip_Block;

    /// <summary>
    /// m_Aniclip, m_ani and m_SummonObj describe the current preview model; RemoveSummonPrefab
    /// clears all three.
    /// </summary>
    private AnimationClip m_Aniclip;
    private Animation m_ani;
    private GameObject m_SummonObj;
    private KSTableUtil m_tableUtill;

    #endregion

    // Use this for initialization
    void Awake()
    {

        // Lists are created here, not in Init, because SummonPopupInit appends to them and must
        // find them already allocated.
        m_SummonEquipSlot = false;
        m_SummonEquipIndex = -1;
        m_levelMedal = 0;
        m_levelGold = 0;

        m_lbGradeProperty = new List<UILabel>();
        m_spGradeStar = new List<UISprite>();
        m_twGradeStar = new List<TweenScale>();
        m_twRGradeStar = new List<TweenRotation>();
        m_PutSummonGoldLvUp = new Dictionary<int, int>();
    }

    void OnDestroy()
    {
        // Destroys any preview model still parented under Md_Summon.
        RemoveSummonPrefab();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_goSummonDetailPopup.activeSelf)
        {
        }
    }

    /// <summary>
    /// Set to 1 at the end of Init.
    /// </summary>
    public int SummonMenuStep = 0;
    long m_levelMedal = 0;
    long m_levelGold = 0;
    double m_NextlevelUpExp;
    /// <summary>
    /// The order is required. The skill icon list, Equipscontents and contents are created before
    /// the slot and popup setup that fills them. The equip slots are built before the list, and
    /// SummonPopupInit runs last because its SetButtonGroup adds to m_uiSummonSkillIconList.
    /// </summary>
    public void Init()
    {
        m_uiSummonSkillIconList = new List<UI_SummonSkillIcon>();
        Equipscontents = new UI_Summon_Contents[3];
        for (int i = 0; i < Equipscontents.Length; i++)
        {
            // Every equip slot starts null and is replaced by a widget in
            // InitEquipSummonSlotGroup.
            Equipscontents[i] = null;
        }
        contents = new List<UI_Summon_Contents>();

        InitEquipSummonSlotGroup();

        InitSummonListBook();

        Ui_SummonCharacterInit();

        SummonPopupInit();
        SummonMenuStep = 1;
    }

    /// <summary>
    /// Builds one widget per entry of Equipscontents under "Equip_SumonSlotGroup", which also
    /// records m_SummonEquipSlot and m_SummonEquipIndex.
    /// </summary>
    private void InitEquipSummonSlotGroup()
    {
        GameObject m_temp = gameObject.transform.Find("Equip_SumonSlotGroup").gameObject;

        for (int i = 0; i < Equipscontents.Length; i++)
        {
            InitContent(m_temp, i, true);
        }
    }
    /// <summary>
    /// Finds every popup child by its fixed path, binds the back button and sets the localized
    /// captions. With m_SummonMaxGrade 5 it collects stars "Sp_Star (0)" to "Sp_Star (4)" and
    /// property labels "GradPropertyinfo (0)" to "(3)".
    /// </summary>
    private void SummonPopupInit()
    {
        m_backButton = transform.Find("bt_BackButton").GetComponent<UIButton>();
        EventDelegate.Set(m_backButton.onClick, BackButton);
        m_goSummonDetailPopup = transform.Find("Summon_DetailInfoPopup").gameObject;
        for (int i = 0; i < PetManager.Instance.m_SummonMaxGrade; i++)
        {
            m_spGradeStar.Add(m_goSummonDetailPopup.transform.Find("TopIcoStar/Sp_Star (" + i + ")").GetComponent<UISprite>());
            // Tweeners are taken from the star just added, keeping the tween lists aligned with
            // m_spGradeStar.
            m_twGradeStar.Add(UI_Menu.GetTweener<TweenScale>(m_spGradeStar[m_spGradeStar.Count - 1].transform));
            m_twRGradeStar.Add(UI_Menu.GetTweener<TweenRotation>(m_spGradeStar[m_spGradeStar.Count - 1].transform));
        }
        m_lbGrade = m_goSummonDetailPopup.transform.Find("TopIcoStar/Lb_Grade").GetComponent<UILabel>();
        m_lbGrade.text = CDataManager.m_LocalText["rank_grade"];
        m_lbSummonName = m_goSummonDetailPopup.transform.Find("Lb_SummonName").GetComponent<UILabel>();


        m_lbSummonExpLavelTxt = m_goSummonDetailPopup.transform.Find("SummonLevelInfo/Lb_Level").GetComponent<UILabel>();
        m_slExpGage = m_goSummonDetailPopup.transform.Find("SummonLevelInfo/Exp_GageBackund").GetComponent<UISlider>();
        m_lbSummonExpTxt = m_goSummonDetailPopup.transform.Find("SummonLevelInfo/Exp_GageBackund/Lb_Piece").GetComponent<UILabel>();
        m_lbAttackTxt = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/AbilityAttack/Lb_AttackTxt").GetComponent<UILabel>();
        m_lbAttackTxt.text = CDataManager.m_LocalText["status_attack"];
        m_lbAttackNum = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/AbilityAttack/Lb_AttackNum").GetComponent<UILabel>();
        m_lbDefenseTxt = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/AbilityDefense/Lb_DefenseTxt").GetComponent<UILabel>();
        m_lbDefenseTxt.text = CDataManager.m_LocalText["status_defense"];
        m_lbDefenseNum = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/AbilityDefense/Lb_DefenseNum").GetComponent<UILabel>();
        m_lbStrengthTxt = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/AbilityStrength/Lb_StrengthTxt").GetComponent<UILabel>();
        m_lbStrengthTxt.text = CDataManager.m_LocalText["status_hp"];
        m_lbStrengthNum = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/AbilityStrength/Lb_StrengthNum").GetComponent<UILabel>();

        Transform kTempTr = null;
        kTempTr = m_goSummonDetailPopup.transform;

        m_kCriticalRateLabel = kTempTr.Find("Summon_AbilityBox/AbilityCri_rate/Lb_StrengthNum").GetComponent<UILabel>();
        m_kCriticalPowerLabel = kTempTr.Find("Summon_AbilityBox/AbilityCri_Damage/Lb_StrengthNum").GetComponent<UILabel>();
        m_slGradeGage = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/Sp_GageBackund").GetComponent<UISlider>();
        m_lbGradePieceNum = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/Sp_GageBackund/Lb_Piece").GetComponent<UILabel>();
        m_lbGradeSummonIcon = m_goSummonDetailPopup.transform.Find("Summon_AbilityBox/Sp_GageBackund/Sp_SummonIcon").GetComponent<UISprite>();

        // One label fewer than the grade count, since the first grade has no upgrade description.
        for (int i = 0; i < PetManager.Instance.m_SummonMaxGrade - 1; i++)
        {
            m_lbGradeProperty.Add(m_goSummonDetailPopup.transform.Find("GradeUp_infoBox/GradPropertyinfo (" + i + ")/Lb_Grade").GetComponent<UILabel>());
        }
        m_lbSkillTxt = m_goSummonDetailPopup.transform.Find("Lb_SkillTxt").GetComponent<UILabel>();

        m_lbSkillTxt.text = CDataManager.m_LocalText["MainSkill"];

        m_spSkillIcon = m_goSummonDetailPopup.transform.Find("Lb_SkillTxt/Sp_SkillIcon").GetComponent<UISprite>();
        m_btSummonEquipTxt = m_goSummonDetailPopup.transform.Find("Bt_SummonEquip/Lb_SummonEquipTxt").GetComponent<UILabel>();
        m_btSummonEquipTxt.text = CDataManager.m_LocalText["equip"];
        m_btSummonEquipCancelTxt = m_goSummonDetailPopup.transform.Find("Bt_SummonEquipCancel/Lb_SummonEquipCancelTxt").GetComponent<UILabel>();
        m_btSummonEquipCancelTxt.text = CDataManager.m_LocalText["release"];
        m_lbSummonShopTxt = m_goSummonDetailPopup.transform.Find("Bt_SummonShop/Lb_SummonShop").GetComponent<UILabel>();
        m_lbSummonShopTxt.text = CDataManager.m_LocalText["summon_gacha"];

        // Needs m_goSummonDetailPopup, found above, because every button path is relative to it.
        SetButtonGroup();
    }

    /// <summary>
    /// One list widget per entry of m_PlayerSummonProp, found as "Summon_Slot (i)" under the scroll
    /// grid.
    /// </summary>
    private void InitSummonListBook()
    {
        GameObject m_temp = gameObject.transform.Find("SummonSlotInfo_scroolView/Scroll View/GridContents").gameObject;
        for (int i = 0; i < NpcManager.instance.m_PlayerSummonProp.Count; i++)
        {
            InitContent(m_temp, i, false);
        }
    }


    private void Ui_SummonCharacterInit()
    {
        m_UiSummonCharacter = gameObject.transform.Find("UI_SummonCharacter").gameObject;
        m_SummonCharCam = m_UiSummonCharacter.transform.Find("Camera").GetComponent<Camera>();
        m_MdSummon = m_UiSummonCharacter.transform.Find("Md_Summon").gameObject;
    }

    /// <summary>
    /// Binds the grade-up, equip, release and shop buttons and creates the five skill icon
    /// components. The equip, release and shop buttons and the block overlays start hidden until
    /// SetSummonEquipOnOff decides their state.
    /// </summary>
    void SetButtonGroup()
    {
        #region Grade Up Button
        m_btGradeUp_fx = m_goSummonDetailPopup.transform.Find("Bt_GradeUp/FX_UI_Button").gameObject;
        m_btGradeLevelUp = m_goSummonDetailPopup.transform.Find("Bt_GradeUp/Bt_BackGround").GetComponent<UIButton>();
        // EventDelegate.Set replaces any handlers already on the button, so calling this again
        // does not stack clicks.
        EventDelegate.Set(m_btGradeLevelUp.onClick, ClickGradeLevelUp);
        m_btGradeLevelUp.gameObject.SetActive(true);
        m_btGradeLevelUp_Block = m_goSummonDetailPopup.transform.Find("Bt_GradeUp/Bt_GradeUp_Block").gameObject;
        m_btGradeLevelUp_Block.SetActive(false);
        m_lbGradeLevelUp = m_goSummonDetailPopup.transform.Find("Bt_GradeUp/Bt_BackGround/Lb_GradeUp").GetComponent<UILabel>();
        m_lbGradeLevelUp.text = CDataManager.m_LocalText["GradeUpText"];



        #endregion
        #region Summon Bt_SummonEquip Button
        m_btSummonEquip = m_goSummonDetailPopup.transform.Find("Bt_SummonEquip").GetComponent<UIButton>();
        // Both equip buttons route to ClickEquipOnOff: true sends an equip request and false sends
        // an unequip request.
        EventDelegate.Set(m_btSummonEquip.onClick, ()
            => { ClickEquipOnOff(true); }
            );
        m_btSummonEquip.gameObject.SetActive(false);
        m_btSummonEquipCancel = m_goSummonDetailPopup.transform.Find("Bt_SummonEquipCancel").GetComponent<UIButton>();
        EventDelegate.Set(m_btSummonEquipCancel.onClick, ()
            => { ClickEquipOnOff(false); }
            );
        m_btSummonEquip.gameObject.SetActive(false);
        m_btSummonEquip_Block = m_goSummonDetailPopup.transform.Find("Bt_SummonEquip_Block").gameObject;
        m_btSummonEquip_Block.SetActive(false);


        #endregion
        #region Summon Bt_SummonShop Button
        m_goSummonShop = m_goSummonDetailPopup.transform.Find("Bt_SummonShop").gameObject;
        m_goSummonShop.gameObject.SetActive(false);
        m_btSummonShop = m_goSummonDetailPopup.transform.Find("Bt_SummonShop/Bt_BackGround").GetComponent<UIButton>();
        EventDelegate.Set(m_btSummonShop.onClick, ClickSummonShopButton);


        #endregion
        #region 스킬설명 버튼
        List<UI_SummonSkillIcon> temp_summon = new List<UI_SummonSkillIcon>();
        // Adds a UI_SummonSkillIcon to each "Bt_SkillIcon (i)". The count comes from
        // m_goSkillIcon.Length, and the order matches the slot order that SetSummonSkill fills.
        for (int i = 0; i < m_goSkillIcon.Length; i++)
        {
            UI_SummonSkillIcon ui_temp = m_goSummonDetailPopup.transform.Find("Bt_SkillIcon/Bt_SkillIcon (" + i + ")").gameObject.AddComponent<UI_SummonSkillIcon>();
            ui_temp.InitSkillIcon();
            m_uiSummonSkillIconList.Add(ui_temp);
        }
        #endregion
    }
    /// <summary>
    /// Reuses a UI_Summon_Contents already on the slot object or adds one. The widget's click
    /// callback always opens the popup for that widget with Select true.
    /// </summary>
    private void InitContent(GameObject go, int ContentIndex, bool Equip)
    {
        if (Equip)
        {
            UI_Summon_Contents content = null;
            content = go.transform.Find("Equip_Slot_" + ContentIndex).GetComponent<UI_Summon_Contents>();
            if (content == null)
            {
                content = go.transform.Find("Equip_Slot_" + ContentIndex).gameObject.AddComponent<UI_Summon_Contents>();
            }
            content.InitComponents(true);
            // An equip slot is bound to m_PlayerEquipSummonProp at the same index; a null entry
            // gives an empty slot.
            if (NpcManager.instance.m_PlayerEquipSummonProp[ContentIndex] != null)
            {
                content.Init(NpcManager.instance.m_PlayerEquipSummonProp[ContentIndex], true, () => SummonPopup(content, true));
                m_SummonEquipSlot = true;
                // Only the lowest occupied slot index is kept.
                if (m_SummonEquipIndex == -1)
                {
                    m_SummonEquipIndex = ContentIndex;
                }
            }
            else
            {
                // An empty slot still gets a click callback, but SummonPopup returns at once when
                // the widget's index is -1.
                content.Init(null, true, () => SummonPopup(content, true));
            }
            Equipscontents[ContentIndex] = content;
        }
        else
        {
            UI_Summon_Contents content = null;
            content = go.transform.Find("Summon_Slot (" + ContentIndex + ")").GetComponent<UI_Summon_Contents>();
            if (content == null)
            {
                content = go.transform.Find("Summon_Slot (" + ContentIndex + ")").gameObject.AddComponent<UI_Summon_Contents>();
            }
            content.InitComponents(false);

            content.Init(NpcManager.instance.m_PlayerSummonProp[ContentIndex], false, () => SummonPopup(content, true));
            // The summon's prop and its widget both get the list index, linking the prop back to
            // contents.
            NpcManager.instance.m_PlayerSummonProp[ContentIndex].Summon_nContentIndex = content.m_nContentIndex = ContentIndex;
            contents.Add(content);

        }
    }

    /// <summary>
    /// During the tutorial, on floor 7 before any rebirth and at a UI-button step, back does
    /// nothing while the tutorial step is 0 and the floor sub-step is not 3. Otherwise it advances
    /// the tutorial before closing.
    /// </summary>
    private void BackButton()
    {
        if (!TutorialManager.instance.m_CompleteTutoria && PlayerManager.instance.playerInfoList[0].m_CurFloor == 7 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0
            && TutorialManager.instance.m_TutorialStepType == eTUTORIAL_STEP.UIBUTTON)
        {
            if (TutorialManager.instance.m_TutoriaStep == 0 && TutorialManager.instance.m_FoorStepInStep != 3)
            {
                return;
            }
            TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
        }
        // Clears every new-acquire marker and queues those summons before the screen is hidden.
        Set_isNewAcquire();
        InGameManager.instance.SetHideSummon(false);
        InGameManager.instance.SetHideUI(true);
        m_bActive = false;
        // The screen closes as the back key closes it (the fight's time scale back).
        InGameManager.instance.m_uiSummon.SetActivePlayerSummonInfo(false);
    }

    /// <summary>
    /// An index of -1 marks an empty equip slot, so nothing is shown. Otherwise the popup is filled
    /// in a fixed order: name, stars, exp, piece gauge, buttons, stats, grade texts, preview model,
    /// new-acquire handling, skills.
    /// </summary>
    private void SummonPopup(UI_Summon_Contents content, bool Select)
    {
        if (content.m_nContentIndex == -1)
        {
            return;
        }
        m_SelectSummonIndex = content.m_nContentIndex;
        if (!m_goSummonDetailPopup.activeSelf)
        {
            m_goSummonDetailPopup.SetActive(true);
        }
        m_lbSummonName.text = content.m_lbSummonName;
        setGradeStar(m_SelectSummonIndex);
        SetExpLevel(NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex]);
        // Must run before SetSummonEquipOnOff, which compares the piece count with the
        // content.m_NextGrade_PieceCount that this call refreshes.
        SetGradeUpPiece(content, m_SelectSummonIndex);
        m_lbGradeSummonIcon.spriteName = NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_IconPathName;
        SetSummonEquipOnOff(content);
        GradeAbility(m_SelectSummonIndex);
        GradeInfo(m_SelectSummonIndex);

        // The old preview is removed first so only one model sits under Md_Summon.
        RemoveSummonPrefab();
        // The path is the model route and prefab name joined by "/". For example, "A" and "B" give
        // "A/B", and the loader then appends "_PET".
        string modelPath = NpcManager.instance.m_PlayerSummonModelList[m_SelectSummonIndex].Model_Data_route + "/" + NpcManager.instance.m_PlayerSummonModelList[m_SelectSummonIndex].Model_Prefabs_Name;
        LoadPlayerSummonPrefabObj(modelPath, NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex], NpcManager.instance.m_PlayerSummonModelList[m_SelectSummonIndex]);

        //새로 획득한 소환수를 선택했으면 확인 처리
        if (Select && NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_Check_isAcquire)
        {
            // Only an explicit selection (Select true) clears the marker; SetHideSummoninfo passes
            // false so opening the screen leaves markers alone. The flag is cleared in both the
            // list and the prop, and the index is queued in m_PutSummonGoldLvUp.
            contents[m_SelectSummonIndex].is_NewAcquire(false);
            NpcManager.instance.m_PlayerSummonList[m_SelectSummonIndex].isAcquire = NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_Check_isAcquire = false;
            PutSummonGoldLvUp(m_SelectSummonIndex);
        }
        SetSummonSkill(content);
    }

    /// <summary>
    /// Fills the level label, exp text and exp gauge. A rate of 0.25 shows "25.00%" after the two
    /// amounts and sets the slider to 0.25. A summon not yet acquired shows an empty level, "0 / 0
    /// (0%)" and an empty gauge.
    /// </summary>
    private void SetExpLevel(NpcInfo.NpcProp nProp)
    {
        double expRate = nProp.SummonExp / nProp.SummonLevelMaxExp;
        string curExp = UI_Menu.NumToUnitStr(nProp.SummonExp);
        string maxExp = UI_Menu.NumToUnitStr(nProp.SummonLevelMaxExp);
        string expPercent = string.Format("{0:f2}", expRate * 100d);

        if (!nProp.Summon_Check_Acquire)
        {
            m_lbSummonExpLavelTxt.text = string.Format("{0} {1}", CDataManager.m_LocalText["level_short"], string.Empty);
            m_lbSummonExpTxt.text = "0 / 0 (0%)";
            m_slExpGage.value = 0f;
        }
        else
        {
            m_lbSummonExpLavelTxt.text = string.Format("{0} {1}", CDataManager.m_LocalText["level_short"], nProp.SummonExpLevel);
            m_lbSummonExpTxt.text = string.Format("{0} / {1} ({2}%)", curExp, maxExp, expPercent);
            m_slExpGage.value = (float)expRate;
        }
    }

    /// <summary>
    /// Turns the grade-up marker on for each acquired summon whose pieces reach the next-grade need
    /// and whose grade is not 5. For example, 12 pieces against a need of 10 at grade 3 turns it
    /// on. The method never turns a marker off.
    /// </summary>
    public void SetContent_GradeNoti()
    {
        int needPiece;
        int iTempNumber;
        NpcInfo.NpcProp nTempSummonProp;
        for (int i = 0; i < contents.Count; i++)
        {
            iTempNumber = contents[i].m_nContentIndex;
            nTempSummonProp = NpcManager.instance.m_PlayerSummonProp[iTempNumber];
            needPiece = NpcManager.instance.NextGradePieceCount(nTempSummonProp);
            if (nTempSummonProp.Summon_Check_Acquire == false)
                continue;
            if (nTempSummonProp.Summon_nCount >= needPiece && nTempSummonProp.Grade != 5)
            {
                contents[i].SetGradeUpNoti(true);
                continue;
            }
        }


    }
    /// <summary>
    /// At or above the max grade the gauge is full and the text reads count / the localized "Max".
    /// Otherwise the content recomputes its next-grade need, and the gauge and text use it. For
    /// example, 4 pieces with a need of 10 reads "4 / 10".
    /// </summary>
    void SetGradeUpPiece(UI_Summon_Contents content, int m_SelectSummonIndex)
    {
        if (NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Grade >= PetManager.Instance.m_SummonMaxGrade)
        {
            m_slGradeGage.value = 1f;
            m_lbGradePieceNum.text = string.Format("{0} / {1}", NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_nCount, CDataManager.m_LocalText["Max"]);
        }
        else
        {
            content.Update_NextGradePiceCount(NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex]);
            SetGradeGage(m_SelectSummonIndex, content.m_NextGrade_PieceCount);
            m_lbGradePieceNum.text = string.Format("{0} / {1}", NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_nCount, content.m_NextGrade_PieceCount);
        }
    }

    /// <summary>
    /// Fills the gauge in proportion to pieces over need and caps it at 1. For example, 3 of 10
    /// gives 0.3. With a need of 0 and a non-negative count the first branch is taken, so the
    /// division is not reached.
    /// </summary>
    void SetGradeGage(int m_SelectSummonIndex, int NextGrade_PieceCount)
    {
        if (NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_nCount >= NextGrade_PieceCount)
        {
            m_slGradeGage.value = 1f;
        }
        else
        {
            m_slGradeGage.value = ((1f / NextGrade_PieceCount) * NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_nCount);
        }
    }
    /// <summary>
    /// Attack and defense are scaled by the pet's percentage bonus, and critical rate and power
    /// have the bonus added. HP is shown floored from the prop with no bonus. The pet is fetched
    /// with the same index as the summon list.
    /// </summary>
    private void GradeAbility(int nSelectSummonIndex)
    {
        NpcInfo.NpcProp nSummonInfo = NpcManager.instance.m_PlayerSummonProp[nSelectSummonIndex];
        Pet kPetInfo = PetManager.Instance.GetPet(nSelectSummonIndex);
        PetAbilityData kLinkData = kPetInfo.GetDirectAbillityData();
        m_lbAttackNum.text = GetStatusText(nSummonInfo.Npc_AttackValue, kLinkData.TotalPhysicalAttackRatio, false);
        m_lbDefenseNum.text = GetStatusText(nSummonInfo.Npc_DefenseValue, kLinkData.TotalDefense, false);
        m_lbStrengthNum.text = UI_Menu.NumToUnitStr(Mathf.Floor(NpcManager.instance.m_PlayerSummonProp[nSelectSummonIndex].Npc_HPValue));

        m_kCriticalRateLabel.text = GetStatusText(nSummonInfo.Critical_Rate,
                                                              kLinkData.TotalCriticalRate, true);
        m_kCriticalPowerLabel.text = GetStatusText(nSummonInfo.Critical_Power,
                                                               kLinkData.TotalCriticalPower, true);
    }

    /// <summary>
    /// With no bonus it returns the floored base value. Otherwise it shows the boosted value and
    /// the bonus as "value (+bonus%)". For example, base 200 with bonus 50 and bAdd false gives
    /// floor(200 * 1.5) = 300 and "300 (+50%)". With bAdd true, base 5 and bonus 10 gives 15 and
    /// "15 (+10%)". The suffix always reads as a percent, even when the bonus was added as a flat
    /// amount.
    /// </summary>
    private string GetStatusText(float fSummonValue, float fAbillityValue, bool bAdd = false)
    {
        float kStat = 0;
        string kBefore = string.Empty;
        string kReturn = string.Empty;

        if (fAbillityValue == 0)
        {
            kStat = Mathf.Floor(fSummonValue);
            kReturn = UI_Menu.NumToUnitStr(kStat);
        }
        else
        {
            if (bAdd == true)
            {
                kStat = Mathf.Floor(fSummonValue + fAbillityValue);
            }
            else
            {
                kStat = Mathf.Floor(fSummonValue * (1 + (fAbillityValue * 0.01f)));
            }

            kBefore = UI_Menu.NumToUnitStr(kStat);
            kReturn = string.Format("{0} (+{1}%)", kBefore, fAbillityValue);
        }
        return kReturn;
    }

    /// <summary>
    /// At grade g the first g-1 property labels are drawn in the highlight color and the rest in
    /// grey. For example, grade 3 highlights labels 0 and 1. Grades outside 1 to 5 leave the colors
    /// unchanged, while the four texts are always set.
    /// </summary>
    private void GradeInfo(int m_SelectSummonIndex)
    {
        switch (NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Grade)
        {
            case 1:
                m_lbGradeProperty[0].color = new Color(0.5f, 0.5f, 0.5f);
                m_lbGradeProperty[1].color = new Color(0.5f, 0.5f, 0.5f);
                m_lbGradeProperty[2].color = new Color(0.5f, 0.5f, 0.5f);
                m_lbGradeProperty[3].color = new Color(0.5f, 0.5f, 0.5f);

                break;
            case 2:
                m_lbGradeProperty[0].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[1].color = new Color(0.5f, 0.5f, 0.5f);
                m_lbGradeProperty[2].color = new Color(0.5f, 0.5f, 0.5f);
                m_lbGradeProperty[3].color = new Color(0.5f, 0.5f, 0.5f);

                break;
            case 3:
                m_lbGradeProperty[0].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[1].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[2].color = new Color(0.5f, 0.5f, 0.5f);
                m_lbGradeProperty[3].color = new Color(0.5f, 0.5f, 0.5f);


                break;
            case 4:
                m_lbGradeProperty[0].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[1].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[2].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[3].color = new Color(0.5f, 0.5f, 0.5f);


                break;
            case 5:
                m_lbGradeProperty[0].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[1].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[2].color = new Color(0.85f, 1f, 0.45f);
                m_lbGradeProperty[3].color = new Color(0.85f, 1f, 0.45f);


                break;
        }
        m_lbGradeProperty[0].text = NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_TwoStartHis;
        m_lbGradeProperty[1].text = NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_ThreeStartHis;
        m_lbGradeProperty[2].text = NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_FourStartHis;
        m_lbGradeProperty[3].text = NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_FiveStartHis;

    }

    /// <summary>
    /// Goes through up to five skill ids. It skips ids whose decimal text starts with "9" and ids
    /// whose icon index is 0, and packs the kept ones into icons from slot 0. For example, ids 101,
    /// 905, 102 fill icons 0 and 1, and icons 2 to 4 are hidden by the loop below.
    /// </summary>
    private void SetSummonSkill(UI_Summon_Contents content)
    {
        int setCount = 0;
        for (int i = 0; i < m_goSkillIcon.Length; i++)
        {
            if (i < NpcManager.instance.m_PlayerSummonProp[content.m_nContentIndex].Npc_skill_Id.Length)
            {
                string strCode = NpcManager.instance.m_PlayerSummonProp[content.m_nContentIndex].Npc_skill_Id[i].ToString();

                int iCodeLenth = strCode.Length;
                if (!strCode.StartsWith("9"))
                {
                    int localIconIndex = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_ICON(SkillDataManager.instance.m_SkillCodeDic[NpcManager.instance.m_PlayerSummonProp[content.m_nContentIndex].Npc_skill_Id[i]]);
                    if(localIconIndex == 0)
                    {
                        continue;
                    }
                    // The skill table gives an icon index, which dyIconListSequenceIndex maps to
                    // the icon table row that holds the sprite name.
                    int excelIconIndex = CDataManager.dyIconListSequenceIndex[(uint)localIconIndex];
                    string iconName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetSPRITE_NAME(excelIconIndex);
                    string describe = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_HISTORY(SkillDataManager.instance.m_SkillCodeDic[NpcManager.instance.m_PlayerSummonProp[content.m_nContentIndex].Npc_skill_Id[i]]);
                    
                    m_uiSummonSkillIconList[setCount].Set_btSkillIconInit(NpcManager.instance.m_PlayerSummonProp[content.m_nContentIndex].Npc_skill_Id[i], iconName, describe);


                    if (!m_uiSummonSkillIconList[setCount].go_SkillIcon.activeSelf)
                    {
                        m_uiSummonSkillIconList[setCount].go_SkillIcon.SetActive(true);
                    }

                    // Removing before adding keeps exactly one PressSkillIcon handler, however
                    // many times the popup is refreshed.
                    UIEventListener.Get(m_uiSummonSkillIconList[setCount].go_SkillIcon).onPress -= new UIEventListener.BoolDelegate(PressSkillIcon);
                    UIEventListener.Get(m_uiSummonSkillIconList[setCount].go_SkillIcon).onPress += new UIEventListener.BoolDelegate(PressSkillIcon);
                    setCount++;

                }

            }





        }


        // Hides every icon slot left unused after packing.
        for (int i = setCount; i < m_goSkillIcon.Length; i++)
        {
            m_uiSummonSkillIconList[i].go_SkillIcon.SetActive(false);
        }


    }

    private void SetSummonSkillInfoPopup(string skillExplanationStr)
    {
        PopupManager.instance.ShowTipPopup(skillExplanationStr);
    }



    /// <summary>
    /// For a widget that is not the selected summon, only its dead marker is updated. For the
    /// selected one, the stats, buttons and grade colors are redrawn; stars, exp and skills are not
    /// touched.
    /// </summary>
    public void SummonPopupRefresh(UI_Summon_Contents content)
    {

        if (content.m_nContentIndex != m_SelectSummonIndex)
        {
            content.SetDie(NpcManager.instance.m_PlayerSummonProp[content.m_nContentIndex].Summon_Check_Die);
            return;
        }
        GradeAbility(m_SelectSummonIndex);
        SetSummonEquipOnOff(content);
        GradeInfo(m_SelectSummonIndex);
    }

    /// <summary>
    /// Calls SetActive only when the state actually changes.
    /// </summary>
    public void SetButton(GameObject go, bool Active)
    {
        if (go.activeSelf != Active)
        {
            go.SetActive(Active);
        }
    }

    /// <summary>
    /// When the summon is acquired and alive, either equip or release is shown depending on the
    /// equipped flag, with the block off. When acquired but dead, release is shown under the block
    /// overlay and the widget is marked dead. In both cases the grade button state follows. When
    /// not acquired, grade-up is blocked, its effect is off, and equip is shown under the block
    /// overlay.
    /// </summary>
    public void SetSummonEquipOnOff(UI_Summon_Contents content)
    {
        SetSummonShop_Active(); //튜토리얼에 따른 버튼 셋팅
        //소환수가 획득 했을 경우
        if (NpcManager.instance.m_PlayerSummonProp[content.m_nContentIndex].Summon_Check_Acquire)
        {
            //소환수가 사망하지 않았으면
            if (!NpcManager.instance.m_PlayerSummonProp[content.m_nContentIndex].Summon_Check_Die)
            {
                //소환수를 장착했으면
                if (NpcManager.instance.m_PlayerSummonProp[content.m_nContentIndex].Summon_Check_equip)
                {
                    m_btSummonEquip.gameObject.SetActive(false);
                    m_btSummonEquipCancel.gameObject.SetActive(true);
                }
                else
                {
                    m_btSummonEquip.gameObject.SetActive(true);
                    m_btSummonEquipCancel.gameObject.SetActive(false);
                }
                m_btSummonEquip_Block.SetActive(false);
            }
            else
            {
                m_btSummonEquip.gameObject.SetActive(false);
                m_btSummonEquipCancel.gameObject.SetActive(true);
                m_btSummonEquip_Block.SetActive(true);
                content.SetDie(NpcManager.instance.m_PlayerSummonProp[content.m_nContentIndex].Summon_Check_Die);
            }
            //grade up button set
            SetGradeActiveButton(content);
        }
        //소환수가 미획득 했을 경우
        else
        {
            SetButton(m_btGradeLevelUp_Block, true);
            SetButton(m_btGradeUp_fx, false);
            m_btSummonEquip.gameObject.SetActive(true);
            m_btSummonEquipCancel.gameObject.SetActive(false);
            m_btSummonEquip_Block.SetActive(true);
        }
    }

    /// <summary>
    /// The shop button stays hidden while the tutorial is unfinished, the floor is below 10 and
    /// there has been no rebirth. For example, floor 8 with no rebirth hides it, while floor 10 or
    /// one rebirth shows it.
    /// </summary>
    private void SetSummonShop_Active()
    {
        if (!TutorialManager.instance.m_CompleteTutoria)
        {
            if (PlayerManager.instance.playerInfoList[0].m_CurFloor < 10 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0)
            {
                SetButton(m_goSummonShop.gameObject, false);
            }
            else
            {
                SetButton(m_goSummonShop.gameObject, true);
            }
        }
        else
        {
            SetButton(m_goSummonShop.gameObject, true);
        }
    }

    /// <summary>
    /// Reads content.m_NextGrade_PieceCount, which SetGradeUpPiece refreshes, so that call should
    /// come first. At max grade, or with too few pieces, the button is blocked and the list marker
    /// is cleared. With enough pieces it is unblocked with its effect on.
    /// </summary>
    private void SetGradeActiveButton(UI_Summon_Contents content)
    {
        if (NpcManager.instance.m_PlayerSummonProp[content.m_nContentIndex].Grade >= PetManager.Instance.m_SummonMaxGrade)	//최대 등급이면
        {
            SetButton(m_btGradeLevelUp_Block, true);
            // Indexes contents by the summon's content index, so the list widget's marker is
            // cleared even when the popup came from an equip slot.
            contents[content.m_nContentIndex].SetGradeUpNoti(false);
            SetButton(m_btGradeUp_fx, false);
        }
        else if (NpcManager.instance.m_PlayerSummonProp[content.m_nContentIndex].Summon_nCount >= content.m_NextGrade_PieceCount) //그레이드 업에 필요한 갯수보다 소지하고있는 갯수가 많으면
        {
            SetButton(m_btGradeLevelUp_Block, false);
            SetButton(m_btGradeUp_fx, true);
        }
        else
        {
            SetButton(m_btGradeLevelUp_Block, true);
            contents[content.m_nContentIndex].SetGradeUpNoti(false);
            SetButton(m_btGradeUp_fx, false);
        }
    }

    /// <summary>
    /// Showing picks the first occupied equip slot's summon, or contents[0] when no slot is filled.
    /// It also refreshes the dead marker on each occupied slot. It needs at least one list widget.
    /// Hiding stops the preview coroutine, hides the popup and closes any tip.
    /// </summary>
    public void SetHideSummoninfo(bool bActive)
    {
        int tempIndex = -1;
        if (bActive)
        {
            if (!m_goSummonDetailPopup.activeSelf)
                m_goSummonDetailPopup.SetActive(bActive);
            if (!m_SummonEquipSlot) // 장착 안했을때
            {
                //소환수 상세보기
                SummonPopup(contents[0], false);
            }
            else   // 장착했을때
            {
                //장착된 소환수활성화,
                for (int i = 0; i < Equipscontents.Length; i++)
                {
                    if (NpcManager.instance.m_PlayerEquipSummonProp[i] != null)
                    {
                        if (tempIndex == -1)
                        {
                            // An equip slot widget's content index is the list index, so it
                            // selects the matching entry in contents.
                            tempIndex = Equipscontents[i].m_nContentIndex;
                        }
                        Equipscontents[i].SetDie(NpcManager.instance.m_PlayerEquipSummonProp[i].Summon_Check_Die);
                    }
                }
                //소환수 상세보기
                if (tempIndex == -1)
                {
                    SummonPopup(contents[0], false);
                }
                else
                {
                    SummonPopup(contents[tempIndex], false);
                }
            }
        }
        else
        {

            NpcManager.instance.PetMenuStopCoroutine();
            m_goSummonDetailPopup.SetActive(bActive);
            PopupManager.instance.TipPopupClose();
        }
    }

    /// <summary>
    /// Only turns markers on: the equip mark for summons with a slot index, the new-acquire visuals
    /// with refreshed stars and level, and removal of the not-acquired background. Markers already
    /// on are never turned off here.
    /// </summary>
    public void SetShow_SummonBook_Sp()
    {
        for (int i = 0; i < NpcManager.instance.m_PlayerSummonProp.Count; i++)
        {
            if (NpcManager.instance.m_PlayerSummonProp[i].Summon_EquipIndex != -1)
            {
                contents[i].m_goEquip_Mark.SetActive(true);
            }
            if (NpcManager.instance.m_PlayerSummonProp[i].Summon_Check_isAcquire)
            {
                contents[i].m_spSummonAcquire.gameObject.SetActive(true);
                contents[i].m_spSummonAcquireFx.gameObject.SetActive(true);
                contents[i].m_spSummonBackAcquireOff.gameObject.SetActive(false);
                contents[i].Update_SetGradeStart(NpcManager.instance.m_PlayerSummonProp[i]);
                contents[i].Update_SetExpLevel(NpcManager.instance.m_PlayerSummonProp[i]);
            }

            if (NpcManager.instance.m_PlayerSummonProp[i].Summon_Check_Acquire)
            {
                contents[i].m_spSummonBackAcquireOff.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Matches the pressed object to an icon by GameObject name and shows that icon's explanation
    /// as a tip. Releasing closes the tip.
    /// </summary>
    private void PressSkillIcon(GameObject _obj, bool isPressed)
    {
        if (isPressed == true)
        {
            for (int i = 0; i < m_uiSummonSkillIconList.Count; i++)
            {
                if (_obj.name.Equals(m_uiSummonSkillIconList[i].go_SkillIcon.name))
                {
                    PopupManager.instance.ShowTipPopup(m_uiSummonSkillIconList[i].m_skillExplanation);
                }
            }
        }
        else if (isPressed == false)
        {
            PopupManager.instance.TipPopupClose();
        }

    }

    #region TEST..
    //돌파
    void ClickGradeLevelUp()
    {
        // Grade-up is handled by PutGradeLevelUp.
        PutGradeLevelUp();
    }
    /// <summary>
    /// Does nothing while the Indicator UI component exists. Otherwise it builds the selected
    /// summon's PetInfo and sends a grade-up request; no local state changes here.
    /// </summary>
    void PutGradeLevelUp()
    {
        if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Indicator) != null)
        {
            return;
        }
        PetInfo pet = NetworkManager.instance.networkSender.GetMyPetInfoLevelUpForSending(m_SelectSummonIndex);
        NetworkManager.instance.networkSender.SendPetGradeUpReq(pet);
    }
    /// <summary>
    /// Copies every field of the returned PetInfo into the list entry at cont_index, converting
    /// numbers to int. SetGradeUp then carries the new level, grade and count into the prop and the
    /// scene.
    /// </summary>
    public void ConfirmGradelUp(PetInfo mypets)
    {
        int SummonIndex = (int)mypets.cont_index;
        NpcManager.instance.m_PlayerSummonList[SummonIndex].ExpLevel = (int)mypets.exp_level;
        NpcManager.instance.m_PlayerSummonList[SummonIndex].Exp = (int)mypets.exp;
        NpcManager.instance.m_PlayerSummonList[SummonIndex].Grade = (int)mypets.grade;
        NpcManager.instance.m_PlayerSummonList[SummonIndex].Equip = mypets.is_equip;
        NpcManager.instance.m_PlayerSummonList[SummonIndex].EquipIdx = (int)mypets.equip_index;
        NpcManager.instance.m_PlayerSummonList[SummonIndex].Acquire = mypets.acquire;
        NpcManager.instance.m_PlayerSummonList[SummonIndex].isAcquire = mypets.is_acquire;
        NpcManager.instance.m_PlayerSummonList[SummonIndex].Die = mypets.is_die;
        NpcManager.instance.m_PlayerSummonList[SummonIndex].nCount = (int)mypets.count;
        NpcManager.instance.m_PlayerSummonList[SummonIndex].nContentIndex = (int)mypets.cont_index;
        SetGradeUp(SummonIndex);
    }
    /// <summary>
    /// For each 0-based star i, the popup star and the list star are shown when the summon is
    /// acquired and its grade is at least i + 1. The equip-slot star follows when the summon has a
    /// slot. For example, grade 3 of 5 lights stars 0 to 2. A summon not yet acquired hides the
    /// popup and list stars and leaves equip-slot stars alone.
    /// </summary>
    void setGradeStar(int SummonIndex)
    {
        for (int i = 0; i < PetManager.Instance.m_SummonMaxGrade; i++)
        {
            if (NpcManager.instance.m_PlayerSummonProp[SummonIndex].Summon_Check_Acquire)
            {
                if (NpcManager.instance.m_PlayerSummonProp[SummonIndex].Grade >= i + 1)
                {
                    SetActiveStarIcon(NpcManager.instance.m_PlayerSummonProp[SummonIndex], false, true, i);
                    contents[SummonIndex].m_spGradeStar[i].gameObject.SetActive(true);
                    if (NpcManager.instance.m_PlayerSummonProp[SummonIndex].Summon_EquipIndex != -1)
                    {
                        Equipscontents[NpcManager.instance.m_PlayerSummonProp[SummonIndex].Summon_EquipIndex].m_spGradeStar[i].gameObject.SetActive(true);
                    }

                }
                else
                {
                    SetActiveStarIcon(NpcManager.instance.m_PlayerSummonProp[SummonIndex], false, false, i);
                    contents[SummonIndex].m_spGradeStar[i].gameObject.SetActive(false);
                    if (NpcManager.instance.m_PlayerSummonProp[SummonIndex].Summon_EquipIndex != -1)
                    {
                        Equipscontents[NpcManager.instance.m_PlayerSummonProp[SummonIndex].Summon_EquipIndex].m_spGradeStar[i].gameObject.SetActive(false);
                    }



                }
            }
            else
            {
                SetActiveStarIcon(NpcManager.instance.m_PlayerSummonProp[SummonIndex], false, false, i);
                contents[SummonIndex].m_spGradeStar[i].gameObject.SetActive(false);
            }



        }
    }
    /// <summary>
    /// The scale and rotation tweens play when asked or when the summon is still marked newly
    /// acquired. Each completion callback sets the star's local scale back to one.
    /// </summary>
    void SetActiveStarIcon(NpcInfo.NpcProp nProp, bool nTweenStart, bool nActive, int nIndex)
    {
        bool nStartTween = nTweenStart;
        if (nProp.Summon_Check_isAcquire)
        {
            nStartTween = true;
        }
        m_spGradeStar[nIndex].gameObject.SetActive(nActive);
        if (nStartTween)
        {
            UI_Menu.PlayTweenScale(m_twGradeStar[nIndex], () => {
                m_twGradeStar[nIndex].transform.localScale = Vector3.one;
            });
            UI_Menu.PlayTweenRotation(m_twRGradeStar[nIndex], () => {
                m_twRGradeStar[nIndex].transform.localScale = Vector3.one;
            });
        }
    }

    /// <summary>
    /// The list values are copied into the prop and exp abilities are recomputed. Link skills are
    /// then reset, rebuilt for levels 0 to 3 and sorted before anything reads them. After that the
    /// star for the new grade animates, and the spawned object is rebuilt from the updated prop.
    /// The slot widgets and the popup are refreshed last.
    /// </summary>
    void SetGradeUp(int SummonIndex)
    {
        NpcManager.instance.m_PlayerSummonProp[SummonIndex].SummonExpLevel = (uint)NpcManager.instance.m_PlayerSummonList[SummonIndex].ExpLevel;
        NpcManager.instance.m_PlayerSummonProp[SummonIndex].Grade = NpcManager.instance.m_PlayerSummonList[SummonIndex].Grade;
        NpcManager.instance.m_PlayerSummonProp[SummonIndex].Summon_nCount = NpcManager.instance.m_PlayerSummonList[SummonIndex].nCount; //현재 갯수
        NpcManager.instance.Set_SummonExpAbility(NpcManager.instance.m_PlayerSummonProp[SummonIndex]);

		NpcInfo.NpcProp kProp = NpcManager.instance.m_PlayerSummonProp[SummonIndex];
		PetAbility.ResetPetAbillityLinkSkill(kProp);

		for (int linkLevel = 0; linkLevel < 4; ++linkLevel)
		{
			PetAbility.SetPetAbilityLinkSkill(kProp, null, linkLevel);
		}
		PetAbility.PetAbilityLinkSkillLevelSorting(kProp);

		// The star index is grade - 1, so reaching grade 4 animates star 3 of the selected summon.
		SetActiveStarIcon(NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex], true, true, NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Grade - 1);
        // Only the first spawned object whose content index matches is rebuilt, because the loop
        // breaks after it.
        for (int kCharObjIndex = 0; kCharObjIndex < NpcManager.instance.m_PlayerSummonObjs.Count; ++kCharObjIndex)
        {
            if (NpcManager.instance.m_PlayerSummonObjs[kCharObjIndex].m_CharAi.GetNpcProp().Summon_nContentIndex ==
                NpcManager.instance.m_PlayerSummonProp[SummonIndex].Summon_nContentIndex)
            {
                NpcManager.instance.m_PlayerSummonObjs[kCharObjIndex].damageCalculationData.DataSetting
                (
                    NpcManager.instance.m_PlayerSummonObjs[kCharObjIndex].m_CharAi.GetNpcProp(),
                NpcManager.instance.m_PlayerSummonObjs[kCharObjIndex].m_BuffController, NpcManager.instance.m_PlayerSummonObjs[kCharObjIndex].m_CharacterType);

                PetManager.Instance.PetGradeUp(NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex], NpcManager.instance.m_PlayerSummonObjs[kCharObjIndex].damageCalculationData);
				EffectSkillManager effectMgr = NpcManager.instance.m_PlayerSummonObjs[kCharObjIndex].m_MyObj.gameObject.GetComponent<EffectSkillManager>();

				// The attack info list is emptied before InitAttackInfo_Npc so it holds only
				// entries built from the new grade.
				NpcManager.instance.m_PlayerSummonObjs[kCharObjIndex].m_AttackInfos.Clear();
				NpcManager.instance.m_PlayerSummonObjs[kCharObjIndex].InitAttackInfo_Npc(ref effectMgr);
                break;
                }
        }

        contents[SummonIndex].Update_SetGradeStart(NpcManager.instance.m_PlayerSummonProp[SummonIndex]);
        SetGradeUpPiece(contents[SummonIndex], SummonIndex);
        if (NpcManager.instance.m_PlayerSummonProp[SummonIndex].Summon_EquipIndex != -1)
        {
            Equipscontents[NpcManager.instance.m_PlayerSummonProp[SummonIndex].Summon_EquipIndex].Update_SetGradeStart(NpcManager.instance.m_PlayerSummonProp[SummonIndex]);
        }
        SummonPopupRefresh(contents[SummonIndex]);

    }
    /// <summary>
    /// Used as a set of summon indexes, with key and value equal. An index already queued is
    /// ignored.
    /// </summary>
    public void PutSummonGoldLvUp(int selectIndex)
    {
        if (!m_PutSummonGoldLvUp.ContainsKey(selectIndex))
        {
            m_PutSummonGoldLvUp.Add(selectIndex, selectIndex);
        }
    }
    /// <summary>
    /// Sends the queued request; the dictionary is not read or cleared here.
    /// </summary>
    public void SendPutGoldLvUp()
    {
        NetworkManager.instance.networkSender.SendPutInPet();
    }
    /// <summary>
    /// Opens the shop in its gacha state, or switches an open shop to it, and slows the game time
    /// scale.
    /// </summary>
    void ClickSummonShopButton()
    {
        if (!InGameManager.instance.m_uiShop.gameObject.activeSelf)
        {
            InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.GACHA);
        }
        else
        {
            InGameManager.instance.m_uiShop.SetState(UI_Shop.eSTATE.GACHA);
        }
        InGameManager.instance.SlowTimeScale(true);
    }


    void ClickEquipOnOff(bool EquipOnOff)
    {
        if (EquipOnOff)
        {
            SetEquipSendSummon();
        }
        else
        {
            RemoveSendSummon();
        }
    }


    /// <summary>
    /// Finds the first free equip slot (content index -1) and sends an equip request with the
    /// summon's content index and that slot. For example, slots holding 4, -1, -1 send slot 1. The
    /// floor 7 tutorial sub-step 2 is completed on the way. With no free slot a popup says so and
    /// nothing is sent.
    /// </summary>
    public void SetEquipSendSummon()
    {
        bool tempLodingCheck = false;
        for (int i = 0; i < Equipscontents.Length; i++)
        {
            if (Equipscontents[i].m_nContentIndex == -1)
            {
                tempLodingCheck = true;
                //튜토리얼 스텝 2 (첫 소환수 배치시 스텝완료 시키기)
                if (!TutorialManager.instance.m_CompleteTutoria && PlayerManager.instance.playerInfoList[0].m_CurFloor == 7 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0
                    && TutorialManager.instance.m_FoorStepInStep == 2)
                {
                    TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
                }
                NetworkManager.instance.networkSender.SendEquipPet(NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_nContentIndex, i);
                break;
            }
        }
        if (!tempLodingCheck)
        {
            PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["petEquip_notSlot"], CDataManager.m_LocalText["ok"],null, false);
        }
    }
    /// <summary>
    /// Applies an equip locally to the first free slot. It sets the slot and prop indexes, updates
    /// the flags in both lists, stores the prop in m_PlayerEquipSummonProp, re-binds the slot
    /// widget, swaps the buttons, makes sure a scene object exists and updates the in-game summon
    /// UI.
    /// </summary>
    public void SetEquipSummon()
    {
        bool tempLodingCheck = false;
        for (int i = 0; i < Equipscontents.Length; i++)
        {
            if (Equipscontents[i].m_nContentIndex == -1)
            {
                //튜토리얼 스텝 2 (첫 소환수 배치시 스텝완료 시키기)
                if (!TutorialManager.instance.m_CompleteTutoria && PlayerManager.instance.playerInfoList[0].m_CurFloor == 7 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0
                    && TutorialManager.instance.m_FoorStepInStep == 2)
                {
                    TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);
                }
                NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_nContentIndex
                   = Equipscontents[i].m_nContentIndex = m_SelectSummonIndex;
                SetSummonEquip(m_SelectSummonIndex, i, true);
                NpcManager.instance.m_PlayerEquipSummonProp[i] = NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex];
                // The lambda captures the loop variable i, and the break below stops the loop, so
                // i keeps this slot's value when the callback runs.
                Equipscontents[i].Init(NpcManager.instance.m_PlayerEquipSummonProp[i], true, () => SummonPopup(Equipscontents[i], true));

                contents[m_SelectSummonIndex].m_goEquip_Mark.SetActive(true);
                m_btSummonEquipCancel.gameObject.SetActive(true);
                m_btSummonEquip.gameObject.SetActive(false);
                SetSummonLoadCheck(Equipscontents[i], i);

                tempLodingCheck = true;
                m_SummonEquipSlot = true;
               InGameManager.instance.UiSetEquipSummon(NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex]);
                break;
            }
        }
    }
    /// <summary>
    /// Sends an unequip request only when the selected summon's content index is found in an equip
    /// slot; otherwise nothing is sent.
    /// </summary>
    public void RemoveSendSummon()
    {
        for (int i = 0; i < Equipscontents.Length; i++)
        {
            if (Equipscontents[i].m_nContentIndex == contents[m_SelectSummonIndex].m_nContentIndex)
            {
                NetworkManager.instance.networkSender.SendUnEquipPet(NpcManager.instance.m_PlayerSummonProp[m_SelectSummonIndex].Summon_nContentIndex);
                break;
            }
        }

    }
    /// <summary>
    /// Applies an unequip locally. It clears the flags and slot index, empties the slot widget and
    /// m_PlayerEquipSummonProp entry, and swaps the buttons. It then stops the matching scene
    /// object, removes its pet abilities and resets that in-game slot.
    /// </summary>
    public void RemoveSummon()
    {
        for (int i = 0; i < Equipscontents.Length; i++)
        {

			if (Equipscontents[i].m_nContentIndex == contents[m_SelectSummonIndex].m_nContentIndex)
			{
				SetSummonEquip(m_SelectSummonIndex, i, false);
				// As in SetEquipSummon, the captured i keeps this slot's value because the loop
				// breaks right after.
				Equipscontents[i].Init(null, true, () => SummonPopup(Equipscontents[i], true));
				NpcManager.instance.m_PlayerEquipSummonProp[i] = null;
				m_btSummonEquip.gameObject.SetActive(true);
				m_btSummonEquipCancel.gameObject.SetActive(false);
				contents[m_SelectSummonIndex].m_goEquip_Mark.SetActive(false);
				for (int j = 0; j < NpcManager.instance.m_PlayerSummonObjs.Count; j++)
				{
					if (NpcManager.instance.m_PlayerSummonObjs[j].m_CharAi.GetNpcProp().Summon_nContentIndex == contents[m_SelectSummonIndex].m_nContentIndex)
					{
						NpcManager.instance.SetSummonStop(NpcManager.instance.m_PlayerSummonObjs[j]);

						PetManager.Instance.EquipPet(NpcManager.instance.m_PlayerSummonObjs[j].m_CharAi.GetNpcProp(), null, false);
						InGameManager.instance.m_uiIngameSummonInfo.SummonSlotInit(i);
						break;
					}
				}
				break;
			}
        }
    }

    /// <summary>
    /// Reuses a spawned summon whose m_SummonSlotIndex equals the widget's content index and
    /// refreshes it. If none is found, a new one is loaded from the selected summon's model data
    /// and the slot's prop. Either way the pet is equipped with that object's damage data.
    /// </summary>
    void SetSummonLoadCheck(UI_Summon_Contents content, int NPropSummonEquipIndex)
    {
        bool summonCheck = false;
        string m_path;
        CharacterBase temp_player = null;
        #region 로딩되어있는지
        for (int i = 0; i < NpcManager.instance.m_PlayerSummonObjs.Count; i++)
        {
            if (NpcManager.instance.m_PlayerSummonObjs[i] != null)
            {
                if (NpcManager.instance.m_PlayerSummonObjs[i].m_SummonSlotIndex == content.m_nContentIndex)
                {
                    NpcManager.instance.SetEquipRefresh(NpcManager.instance.m_PlayerSummonObjs[i]);
                    summonCheck = true;
                    temp_player = NpcManager.instance.m_PlayerSummonObjs[i];
                    break;
                }
            }
        }
        #endregion

        //되어있지 않았다면 로딩시켜준다.
        if (!summonCheck)
        {
            m_path = NpcManager.instance.m_PlayerSummonModelList[m_SelectSummonIndex].Model_Data_route + "/" + NpcManager.instance.m_PlayerSummonModelList[m_SelectSummonIndex].Model_Prefabs_Name;
            NpcManager.instance.LoadPlayerSummonPrefabObj(m_path, NpcManager.instance.m_PlayerEquipSummonProp[NPropSummonEquipIndex],
  NpcManager.instance.m_PlayerSummonModelList[m_SelectSummonIndex], Equipscontents[NPropSummonEquipIndex].m_nContentIndex, false, null);
            // The newly loaded summon is taken as the last entry of m_PlayerSummonObjs.
            NpcManager.instance.m_PlayerSummonObjs[NpcManager.instance.m_PlayerSummonObjs.Count - 1].gameObject.SetActive(true);
            temp_player = NpcManager.instance.m_PlayerSummonObjs[NpcManager.instance.m_PlayerSummonObjs.Count - 1];

        }
        AI ai = temp_player.m_CharAi;
        NpcInfo.NpcProp m_Prop = ai.GetNpcProp();
        PetManager.Instance.EquipPet(m_Prop, temp_player.damageCalculationData, true);

    }
    /// <summary>
    /// Keeps the equip flag and equip slot index in step between m_PlayerSummonList and
    /// m_PlayerSummonProp. Equipping also copies the dead flag into the list, and unequipping sets
    /// the slot index to -1.
    /// </summary>
    void SetSummonEquip(int selectIndex, int EquipslotIndex, bool Equip)
    {
        NpcManager.instance.m_PlayerSummonList[selectIndex].Equip = NpcManager.instance.m_PlayerSummonProp[selectIndex].Summon_Check_equip = Equip;
        if (Equip)
        {
            NpcManager.instance.m_PlayerSummonList[selectIndex].Die = NpcManager.instance.m_PlayerSummonProp[selectIndex].Summon_Check_Die;
            NpcManager.instance.m_PlayerSummonList[selectIndex].EquipIdx = NpcManager.instance.m_PlayerSummonProp[selectIndex].Summon_EquipIndex = EquipslotIndex;
        }
        else
        {
            NpcManager.instance.m_PlayerSummonList[selectIndex].EquipIdx = NpcManager.instance.m_PlayerSummonProp[selectIndex].Summon_EquipIndex = -1;
        }
    }

    //소환수 획득 
    public void Set_isNewAcquire()
    {
        // Clears the new-acquire flag for every summon in the prop, the list and the widget, and
        // queues each such index in m_PutSummonGoldLvUp.
        for (int i = 0; i < NpcManager.instance.m_PlayerSummonProp.Count; ++i)
        {
            if (NpcManager.instance.m_PlayerSummonProp[i].Summon_Check_isAcquire)
            {
                contents[i].is_NewAcquire(false);
                NpcManager.instance.m_PlayerSummonProp[i].Summon_Check_isAcquire = false;
                NpcManager.instance.m_PlayerSummonList[i].isAcquire = NpcManager.instance.m_PlayerSummonProp[i].Summon_Check_isAcquire;

                //골드 경험치 떡밥 넣기
                PutSummonGoldLvUp(i);
            }
        }

    }
    public void SetSummonSaveDataAcquire(int selectIndex)
    {
    }

    /// <summary>
    /// Marks the summon dead in both the prop and the list, then tells the in-game UI.
    /// </summary>
    public void SetSummonSaveDataDie(int selectIndex)
    {
        NpcManager.instance.m_PlayerSummonProp[selectIndex].Summon_Check_Die = true;
        NpcManager.instance.m_PlayerSummonList[selectIndex].Die = NpcManager.instance.m_PlayerSummonProp[selectIndex].Summon_Check_Die;
        InGameManager.instance.UISetEquipSummonDie(NpcManager.instance.m_PlayerSummonProp[selectIndex]);
    }

    #endregion


    /// <summary>
    /// Instantiates path + "_PET" from the asset bundle, so "A/B" loads "A/B_PET" named "B_PET".
    /// Shadows and probes are turned off on every renderer, except that boss and raid boss weapons
    /// keep simple reflection probes. A looping "Idle" clip is added, and the model is parented
    /// under Md_Summon at the origin, scaled and turned 180 degrees about Y. Its NavMeshAgent is
    /// destroyed and the idle coroutine is started.
    /// </summary>
    private GameObject LoadPlayerSummonPrefabObj(string path, NpcInfo.NpcProp prop, NpcInfo.NpcModelList NpcModeList)
    {
        string modelPath = path;
        string tempStr = NpcModeList.Model_Prefabs_Name + "_PET";
        string PrefabsPath = modelPath + "_PET";
        m_SummonObj = KSResource.AssetBundleInstantiate<GameObject>(PrefabsPath, false);
        UtilManager.instance.ResetShader(m_SummonObj);
        m_SummonObj.tag = "UI_SummonInfo";
        m_ani = m_SummonObj.GetComponent<Animation>();
        UtilManager.instance.ResetShader(m_SummonObj);
        m_SummonObj.name = tempStr;
        Renderer[] renderers = m_SummonObj.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            renderers[i].receiveShadows = false;
            renderers[i].useLightProbes = false;
            renderers[i].reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
            if (prop.Npc_Class == eNPC_CLASS.eBOSS || prop.Npc_Class == eNPC_CLASS.eRAIDBOSS)
            {
                if (renderers[i].CompareTag("Npc_Weapon"))
                {
                    renderers[i].reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Simple;
                }
            }
        }
        string AniPath = NpcModeList.Model_Data_route + "/Animations/Idle"; 
        m_Aniclip = KSResource.AssetBundleInstantiate<AnimationClip>(AniPath, true);
        if (m_Aniclip != null)
        {
            m_Aniclip.wrapMode = WrapMode.Loop;
        }
        #region Add Animation

        m_ani.AddClip(m_Aniclip, "Idle");

        #endregion
        m_SummonObj.transform.parent = m_MdSummon.transform;
        m_SummonObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        // The scale is read from the list entry at the prop's content index.
        float SummonScale = NpcManager.instance.m_PlayerSummonList[prop.Summon_nContentIndex].m_PlayerSummonScale;
        m_SummonObj.transform.localScale = new Vector3(SummonScale, SummonScale, SummonScale);
        m_SummonObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));

        NavMeshAgent net_temp = m_SummonObj.GetComponent<NavMeshAgent>();
        Object.Destroy(net_temp);
        NpcManager.instance.PetMenuStartCoroutine(m_ani, "Idle", false);

        return m_SummonObj;
    }

    /// <summary>
    /// Stops the preview coroutine when flagged, drops the clip, destroys the model and clears the
    /// Animation reference. With nothing loaded every check fails and it does nothing.
    /// </summary>
    void RemoveSummonPrefab()
    {
        if (m_Aniclip != null)
        {
            if (m_coroutine_is_running)
            {
                NpcManager.instance.PetMenuStopCoroutine();
            }

            m_Aniclip = null;
            Resources.UnloadAsset(m_Aniclip);
        }
        if (m_SummonObj != null)
        {
            Object.Destroy(m_SummonObj);
            m_SummonObj = null;
        }

        if (m_ani != null)
        {
            m_ani = null;
        }

    }
}
