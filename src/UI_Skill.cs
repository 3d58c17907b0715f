/*
 * Runs the skill screen for the first stance of the player's job. It shows a scrolling table of
 * skill slots, four attribute properties for the selected skill, current and next stat labels, and
 * a skill point counter. Awake builds the table, buttons, properties and labels, and SetSkill
 * later refreshes slot states and selects the first slot. Clicking a slot rebinds the four
 * properties to that skill, and clicking a property fills the stat labels and records
 * m_curProperty, which ClickPointUp sends to the server with the selected skill's code. Closing
 * re-applies saved attributes to the equipped skills before an update request is sent.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class UI_Skill : BaseUIComponent {

    /// <summary>
    /// Replaced in InitProperties by four components, where index i stands for attribute position i
    /// + 1.
    /// </summary>
    public UI_Skill_Property[] m_properties;
    /// <summary>
    /// Gets an entry only when InitContent first adds a UI_Skill_Slot to a table row, so its order
    /// is the order in which rows were first built; Refresh reads open levels by position in this
    /// list.
    /// </summary>
    public List<UI_Skill_Slot> m_contentsSkill;

    private UILabel m_lbSkillInfo;
    private UILabel m_lbCurStat;
    private UILabel m_lbNextStat;
    private UILabel m_lbSkillPoint;

    /// <summary>
    /// Selected slot, the one whose check sprite is shown; it stays null until SetFirstSkillSlot or
    /// a slot click, and ClickSkill and ClickPointUp expect it to be set.
    /// </summary>
    private UI_Skill_Slot m_curSkill;
    public UI_Skill_Property CurProperty { get { return m_curProperty; } }
    /// <summary>
    /// Set by SetProperty and ClickProperty; ClickPointUp reads its current attribute position as
    /// the upgrade target.
    /// </summary>
    private UI_Skill_Property m_curProperty;
    private UISprite m_InsertBlock;

    /// <summary>
    /// Visibility flag reported by GetActiveSkill, written by SetActiveSkill and SetSkillHide.
    /// </summary>
    private bool m_bActive;

    private ObteVex.KSTableUtil table_Skill;
    public UI_Skill_Equip m_EquipPopup;

    /// <summary>
    /// Only assigned here; lookups such as ClickInit and ClickInsert index stance data with
    /// (int)m_eCurTab - 1, while most other methods use stance index 0 directly.
    /// </summary>
    private StanceType m_eCurTab = StanceType.ST_ACTIVE_1;

    private int m_PrevSkillIndex;

	/// <summary>
	/// The table gets one row per active skill ID of the first stance. InitProperties must run
	/// before InitInfo, because InitInfo calls SetEachSlotAttribute, which loops over m_properties.
	/// InitInfo must run before SetSkillPointInfo, which writes to the m_lbSkillPoint label that
	/// InitInfo looks up.
	/// </summary>
	void Awake()
	{
        m_PrevSkillIndex = -1;
        // The table component is added at runtime to the UI_Table child, with InitContent as its
        // per-row callback.
        table_Skill = transform.Find("UI_Table").gameObject.AddComponent<ObteVex.KSTableUtil>();
        m_contentsSkill = new List<UI_Skill_Slot>();

        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];
        table_Skill.SetInit(InitContent,
            PlayerManager.instance.m_PlayerStanceData[(byte)playerInfo.jobType][0].m_nActiveSkillID.Length);

        InitButtons();
        InitProperties();
        InitInfo();

        SetSkillPointInfo();
	}
	
    /// <summary>
    /// Stores the tab as the playing character's stance type, then returns to the previous scene.
    /// </summary>
    public void Callback_ChangeStance()
    {
        UserManager.instance.m_CurPlayingCharInfo.playerInfo.m_eStanceType = m_eCurTab;
        SceneManager.instance.GoPrevScene();
    }

	/// <summary>
	/// Each slot's open level is taken by list position from the first stance's m_nOpenLevels, so
	/// the list must not hold more entries than that array; the point counter is then redrawn.
	/// </summary>
	public void Refresh(){
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];
        for(int i = 0 ; i < m_contentsSkill.Count ; i++)
        {
            int nLv = PlayerManager.instance.m_PlayerStanceData[(byte)playerInfo.jobType][0].m_nOpenLevels[i];
            m_contentsSkill[i].SetState(nLv);
        }
        SetRemainPoint(StanceType.ST_ACTIVE_1);
	}

    public void InitNewMark()
    {
    }
	
    /// <summary>
    /// Hiding first rebuilds every equipped skill's attack info from its saved attributes. With
    /// Close true, the panel object is left as it is while in-game UI is hidden and the server gets
    /// an update request. With Close false, only this panel is deactivated. Both hide paths restore
    /// the normal time scale.
    /// </summary>
    public void SetActiveSkill(bool bActive, bool Close){
        if(bActive == false){
            PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];
            for(int i = 0 ; i < playerInfo.curSkillSlots.Length ; i++){
                // An empty slot (0) holds no skill to re-apply.
                if (playerInfo.curSkillSlots[i] == 0) continue;
                int skill_Code = playerInfo.playerCharBase.m_AttackInfos[playerInfo.curSkillSlots[i]].skillinfo.skill_Code;
                List<SkillAttributeData> dataList = SkillDataManager.instance.GetMySkillAttribute(skill_Code);
                // Resets the attack info from the attributes first, and UpgradeSkillFromAtt then
                // applies the same list on top.
                SkillDataManager.instance.InitSkillFromAtt(playerInfo.playerCharBase.m_AttackInfos[playerInfo.curSkillSlots[i]], dataList);
                SkillDataManager.instance.UpgradeSkillFromAtt(playerInfo.playerCharBase.m_AttackInfos[playerInfo.curSkillSlots[i]], dataList);
            }
            if(m_curSkill != null){
                m_curSkill.m_spCheck.gameObject.SetActive(false);
            }

            if( Close ){
                InGameManager.instance.SetHideUI( true );
                NetworkManager.instance.networkSender.SendUpdateSkillReq();
            }
            else
            {
                m_bActive = bActive;
                base.gameObject.SetActive(m_bActive);
            }

            InGameManager.instance.SlowTimeScale( false );
        }else{
            m_bActive = bActive;
            base.gameObject.SetActive(m_bActive);
        }
    }

	/// <summary>
	/// Deactivates the object whatever bActive is; bActive only changes what GetActiveSkill
	/// reports.
	/// </summary>
	public void SetSkillHide(bool bActive){
        m_bActive = bActive;
		gameObject.SetActive(false);
	}

    public bool GetActiveSkill(){
        return m_bActive;
    }

    /// <summary>
    /// Works on the first active skill of the first stance. Each property reloads its attribute
    /// data and name, then takes its icon from its current attribute. The info label gets that
    /// skill's history text.
    /// </summary>
    public void SetEachSlotAttribute(){
        PlayerInfo playerInfo = UserManager.instance.m_CurPlayingCharInfo.playerInfo;

        // 각 슬롯 속성 처리
        int skillCode = PlayerManager.instance.m_PlayerStanceData[(byte)playerInfo.jobType][0].m_nActiveSkillID[0];
        SkillDataInfo.SkillInfo skillInfo = SkillDataManager.instance.Load(skillCode).skillinfo;

        for (int i = 0; i < m_properties.Length; i++)
        {
            m_properties[i].InitAttribute();

            m_properties[i].SetSkillAttribute();
            m_properties[i].SetAttributeName();
            // 아이콘
            m_properties[i].InitIcon(m_properties[i].SkillAttribute_Cur);
        }
        m_lbSkillInfo.text = skillInfo.skill_History;
    }

    /// <summary>
    /// Selects index 0 and shows its check sprite; nothing happens when no slot has been built yet.
    /// </summary>
    public void SetFirstSkillSlot(){
        if(m_contentsSkill != null && m_contentsSkill.Count > 0){
            m_curSkill = m_contentsSkill[0];
            m_curSkill.m_spCheck.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Counts the slots whose m_bRegist flag is set.
    /// </summary>
    private int GetOpenedSkillNum()
    {
        int answer = 0;
        for(int i = 0 ; i < m_contentsSkill.Count ; i++){
            if(m_contentsSkill[i].m_bRegist){
                answer++;
            }
        }
        return answer;
    }

    /// <summary>
    /// After Refresh, the block sprite on the insert button is shown only while at most four slots
    /// are registered. For example, five registered slots give a count of 5, bInsertOk becomes
    /// false and the block is hidden. The properties are then rebound to the first skill, and the
    /// first slot is selected.
    /// </summary>
    public void SetSkill(){
        bool bInsertOk = true;
        Refresh();

        if(GetOpenedSkillNum() > 4){
            bInsertOk = false;
        }
        m_InsertBlock.gameObject.SetActive(bInsertOk);

        PlayerInfo playerInfo = UserManager.instance.m_CurPlayingCharInfo.playerInfo;
        int skillCode = PlayerManager.instance.m_PlayerStanceData[(byte)playerInfo.jobType][0].m_nActiveSkillID[0];
        SkillDataInfo.SkillInfo skillInfo = SkillDataManager.instance.Load(skillCode).skillinfo;

        for (int i = 0; i < m_properties.Length; i++)
        {
            // The loop index is copied because a C# for-loop variable is shared by all closures;
            // capturing i directly would make every callback read m_properties[Length] and fail.
            int nIndex = i;
            m_properties[i].Init(skillInfo.skill_Code, i + 1,
                () => ClickProperty(skillInfo, m_properties[nIndex]));
        }

        SetEachSlotAttribute();
        SetFirstSkillSlot();
    }

    /// <summary>
    /// Total points are the purchased points plus level - 1. For example, level 10 with 3 purchased
    /// points shows "remaining/12".
    /// </summary>
    public void SetRemainPoint( StanceType eTab )
    {
        long remain_point_purchase = UserManager.instance.PurchaseSkillPoint;
        long remain_point_level = PlayerManager.instance.m_PlayerInfo[0].level - 1;

        long point = remain_point_purchase + remain_point_level;
        m_lbSkillPoint.text = string.Format("{0}/{1}", GetRemainPoint(eTab), point);
    }

    /// <summary>
    /// Same label logic as ClickProperty. It also asks the selected slot to redraw its spent
    /// points, so the slot must show the new m_curProperty afterwards.
    /// </summary>
    public void SetProperty(int nSkillId, UI_Skill_Property clickedProperty)
    {
        SkillDataInfo.SkillInfo skillInfo = SkillDataManager.instance.Load(nSkillId).skillinfo;
        m_lbCurStat.text = clickedProperty.SkillAttribute_Cur.AttributeText;
        if (clickedProperty.SkillAttribute_Next != null)
        {
            m_lbNextStat.text = clickedProperty.SkillAttribute_Next.AttributeText;
        }
        else if (clickedProperty.SkillAttribute_Next == null)
        {
            m_lbNextStat.text = CDataManager.m_LocalText["skill_max_limit"];
        }

        m_curProperty = clickedProperty;
        if (m_curSkill != null)
        {
            m_curSkill.SetCurSkillPoint();
        }
    }

    /// <summary>
    /// Caches the stat and point labels under Sp_Stats and Sp_SkillPoint, sets the point title from
    /// the localized "skill_point" text, and fills the property attributes.
    /// </summary>
    private void InitInfo()
    {
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];
        int nSkillCode = PlayerManager.instance.m_PlayerStanceData[(byte)playerInfo.jobType][0].m_nActiveSkillID[0];
        CAttackInfo skillData = SkillDataManager.instance.Load(nSkillCode);
        SkillDataInfo.SkillInfo skillInfo = skillData.skillinfo;

        m_lbSkillInfo = transform.Find("Sp_Stats/Lb_Info").GetComponent<UILabel>();
        m_lbCurStat = transform.Find("Sp_Stats/Lb_Current/Lb").GetComponent<UILabel>();
        m_lbNextStat = transform.Find("Sp_Stats/Lb_Next/Lb").GetComponent<UILabel>();
        m_lbSkillPoint = transform.Find("Sp_SkillPoint/Lb_Value").GetComponent<UILabel>();
        UILabel m_lbSkillPointTitle = transform.Find("Sp_SkillPoint/Lb").GetComponent<UILabel>();
        m_lbSkillPointTitle.text = CDataManager.m_LocalText["skill_point"];

        SetEachSlotAttribute();
    }

    /// <summary>
    /// Buttons are found by fixed child paths under UI_Buttons and Sp_SkillPoint. Close hides the
    /// panel through SetActiveSkill(false, true), which triggers the server update.
    /// </summary>
    private void InitButtons()
    {
        UIButton btInit = transform.Find("UI_Buttons/Bt_Init").GetComponent<UIButton>();
        EventDelegate.Set(btInit.onClick, () => ClickInit());

        UIButton btInsert = transform.Find("UI_Buttons/Bt_Insert").GetComponent<UIButton>();
        EventDelegate.Set(btInsert.onClick, () => ClickInsert());
        // The Sp_Block child of the insert button is the sprite that SetSkill toggles.
        m_InsertBlock = btInsert.transform.FindChild("Sp_Block").GetComponent<UISprite>();

        UIButton btClose = transform.Find("UI_Buttons/Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(btClose.onClick, () => SetActiveSkill(false, true));

        EventDelegate.Set(transform.Find("UI_Buttons/Bt_PointUp").GetComponent<UIButton>().onClick, () => ClickPointUp());
        EventDelegate.Set(transform.Find("Sp_SkillPoint/Bt_Buy").GetComponent<UIButton>().onClick, () => ClickBuy());

    }

    /// <summary>
    /// Called by the table for each row. A component is added and recorded only the first time a
    /// GameObject appears, so reused rows do not add duplicates to m_contentsSkill. Rows past the
    /// skill count get code 0, level 0 and no click handler.
    /// </summary>
    private void InitContent(GameObject go, int nWrapIndex, int nRealIndex)
    {
        UI_Skill_Slot content = go.GetComponent<UI_Skill_Slot>();
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];

        if (content == null)
        {
            content = go.AddComponent<UI_Skill_Slot>();
            m_contentsSkill.Add(content);
        }

        if (nRealIndex < PlayerManager.instance.m_PlayerStanceData[(byte)playerInfo.jobType][0].m_nActiveSkillID.Length)
        {
            int nSkillId = PlayerManager.instance.m_PlayerStanceData[(byte)playerInfo.jobType][0].m_nActiveSkillID[nRealIndex];
            int nLv = PlayerManager.instance.m_PlayerStanceData[(byte)playerInfo.jobType][0].m_nOpenLevels[nRealIndex];
            // nSkillId and content are locals of this call, so each row's closure keeps its own
            // skill and slot.
            content.Init(nSkillId, nLv, () => ClickSkill(nSkillId, content));
        }
        else
        {
            content.Init(0, 0, null);
        }
    }

    /// <summary>
    /// Creates four properties on children Sp_Stats/Tg_Stat0 to Tg_Stat3, all bound to the first
    /// skill with positions 1 to 4.
    /// </summary>
    private void InitProperties()
    {
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];
        m_properties = new UI_Skill_Property[4];
        for (int nIndex = 0; nIndex < m_properties.Length; nIndex++)
        {
            UI_Skill_Property property = transform.Find("Sp_Stats/Tg_Stat" + nIndex).
                gameObject.AddComponent<UI_Skill_Property>();

            m_properties[nIndex] = property;
            m_properties[nIndex].initSlot(PlayerManager.instance.m_PlayerStanceData[(byte)playerInfo.jobType][0].m_nActiveSkillID[0]
                , nIndex+1);
        }
    }

    /// <summary>
    /// Only ST_ACTIVE_1 has a stored remainder, and any other tab reports 0.
    /// </summary>
    private long GetRemainPoint(StanceType eTab)
    {
        if (eTab == StanceType.ST_ACTIVE_1)
        {
            return PlayerManager.instance.m_PlayerInfo[0].MySkillPoint;
        }
        return 0;
    }

    /// <summary>
    /// The check sprite moves only when the codes differ, so clicking the selected slot again keeps
    /// its check visible. The properties are then rebound to the clicked skill, and the first
    /// property is shown as the selected one.
    /// </summary>
    private void ClickSkill(int nSkillId, UI_Skill_Slot clickedSkill)
    {
        if (m_curSkill.m_SkillCode != clickedSkill.m_SkillCode)
        {
            clickedSkill.m_spCheck.gameObject.SetActive(true);
            m_curSkill.m_spCheck.gameObject.SetActive(false);
        }

        m_curSkill = clickedSkill;
        SkillDataInfo.SkillInfo skill = SkillDataManager.instance.Load(nSkillId).skillinfo;
        for (int nIndex = 0; nIndex < m_properties.Length; nIndex++)
        {
            int i = nIndex;
            m_properties[nIndex].Init(skill.skill_Code, nIndex + 1,
                () => ClickProperty(skill, m_properties[i]));
        }

        // SetProperty also makes property 0 the current one, so a point-up right after switching
        // skills targets position 1.
        SetProperty(m_curSkill.m_SkillCode, m_properties[0]);
        m_properties[0].SetActive(true);
        for (int i = 1; i < m_properties.Length; i++)
        {
            m_properties[i].SetActive(false);
        }

        m_lbSkillInfo.text = skill.skill_History;
    }

    /// <summary>
    /// With no next attribute, the next-stat label shows the localized max-limit text.
    /// </summary>
    private void ClickProperty(SkillDataInfo.SkillInfo skillInfo, UI_Skill_Property clickedProperty)
    {
        m_lbCurStat.text = clickedProperty.SkillAttribute_Cur.AttributeText;
        if (clickedProperty.SkillAttribute_Next != null)
        {
            m_lbNextStat.text = clickedProperty.SkillAttribute_Next.AttributeText;
        }
        else if (clickedProperty.SkillAttribute_Next == null)
        {
            m_lbNextStat.text = CDataManager.m_LocalText["skill_max_limit"];
        }

        m_curProperty = clickedProperty;
    }

    private void ClickBuy()
    {
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BuySkillPoint);
    }

    /// <summary>
    /// Shows a cancel/ok popup with the stance name put into the localized text; only ok runs
    /// InitAllSkillAttributeData.
    /// </summary>
    private void ClickInit()
    {
        PlayerInfo playerInfo = UserManager.instance.m_CurPlayingCharInfo.playerInfo;
        string stanceName = PlayerManager.instance.m_PlayerStanceData[(byte)playerInfo.jobType][(int)m_eCurTab - 1].m_strStanceName;
        // 문구 : 스킬 포인트를 전부 초기화시킬까요?
        string strInit = string.Format(CDataManager.m_LocalText["skill_initpoint"], stanceName);
        PopupManager.instance.ShowPopupTwoButton(strInit, CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"], null
            , () => InitAllSkillAttributeData(), string.Empty);
    }

    /// <summary>
    /// Works on the player's current stance type, not on m_eCurTab. For each skill sorted by slot,
    /// it rebuilds the attack info from the saved attributes and zeroes the four spent counters.
    /// Points are then reset to purchased plus level - 1, so a level 1 player with no purchases
    /// gets 0. After the server reset request, the slots and properties are redrawn.
    /// </summary>
    private void InitAllSkillAttributeData()
    {
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];
        int stanceId = (int)playerInfo.m_eStanceType - 1;
        PlayerStanceInfo stanceInfo = PlayerManager.instance.m_PlayerStanceData[(byte)playerInfo.jobType][stanceId];
        Dictionary<long, SkillInfo> skills = SkillDataManager.instance.SortSkillBySlot(stanceInfo);

        Dictionary<long, SkillInfo>.Enumerator enu = skills.GetEnumerator();

        while (enu.MoveNext())
        {
            SkillInfo skill = enu.Current.Value;
            // The skill id also serves as the key into m_AttackInfos.
            int skillCode = (int)skill.id;
            List<SkillAttributeData> lists = SkillDataManager.instance.GetMySkillAttribute(skillCode);
            SkillDataManager.instance.InitSkillFromAtt(playerInfo.playerCharBase.m_AttackInfos[skillCode], lists);
            InitUsedSkillPoint(skill);
        }

        long remain_point_purchase = UserManager.instance.PurchaseSkillPoint;
        long remain_point_level = PlayerManager.instance.m_PlayerInfo[0].level - 1;

        PlayerManager.instance.m_PlayerInfo[0].MySkillPoint= (int)(remain_point_purchase + remain_point_level);
        NetworkManager.instance.networkSender.SendResetSkillReq(playerInfo.m_eStanceType);

        Refresh();

        for (int i = 0; i < m_contentsSkill.Count; i++)
        {
            m_contentsSkill[i].Refresh();
            m_contentsSkill[i].SetCurSkillPoint();
        }
        for (int i = 0; i < m_properties.Length; i++)
        {
            m_properties[i].Refresh();
        }
    }

    /// <summary>
    /// Returns true only when the code is in the first stance's list and the playing character's
    /// level is at least that entry's open level. For example, with an open level of 15, level 14
    /// returns false, and ClickPointUp shows a warning.
    /// </summary>
    private bool CheckCanUpSkillPoint(int skillCode)
    {
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];
        PlayerStanceInfo stanceInfo = PlayerManager.instance.m_PlayerStanceData[(byte)playerInfo.jobType][0];
        for (int i = 0; i < stanceInfo.m_nActiveSkillID.Length; i++)
        {
            if (stanceInfo.m_nActiveSkillID[i] == skillCode &&
                UserManager.instance.m_CurPlayingCharInfo.playerInfo.level >= stanceInfo.m_nOpenLevels[i])
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sums the points spent on the four attribute positions, for example 2 + 1 + 0 + 3 = 6.
    /// </summary>
    private int GetReturnSkillPoint(SkillInfo skill)
    {
        long answer = 0;
        answer += skill.first;
        answer += skill.second;
        answer += skill.third;
        answer += skill.fourth;

        return (int)answer;
    }
    /// <summary>
    /// Zeroes the spent counters of all four attribute positions.
    /// </summary>
    private void InitUsedSkillPoint(SkillInfo skill)
    {
        skill.first = 0L;
        skill.second = 0L;
        skill.third = 0L;
        skill.fourth = 0L;
    }

    /// <summary>
    /// Sends the upgrade request for the selected skill and property position without changing any
    /// local state here; a locked skill gets a one-button warning instead.
    /// </summary>
    private void ClickPointUp()
    {
        long skillCode = m_curSkill.SkillInfo.skill_Code;
        long attributePos = m_curProperty.SkillAttribute_Cur.AttributePos;

        if( CheckCanUpSkillPoint(m_curSkill.SkillInfo.skill_Code) )
            NetworkManager.instance.networkSender.SendUpgradeSkillReq(skillCode, attributePos);
        else
        {
            PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["skill_warn_get"], 
                CDataManager.m_LocalText["ok"], null, false);
        }
    }

    /// <summary>
    /// True only when every slot is registered, and also when the list is empty.
    /// </summary>
    private bool CanOpenEquip()
    {
        for (int i = 0; i < m_contentsSkill.Count; i++)
        {
            if (m_contentsSkill[i].m_bRegist == false)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Opens the equip popup for the tab's stance and keeps a reference so that CloseEquipPopup can
    /// close it later.
    /// </summary>
    private void ClickInsert()
    {
        PlayerInfo playerInfo = UserManager.instance.m_CurPlayingCharInfo.playerInfo;
        PlayerStanceInfo stanceInfo = PlayerManager.instance.m_PlayerStanceData[(byte)playerInfo.jobType][(int)m_eCurTab - 1];
        m_EquipPopup = (UI_Skill_Equip)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Skill_Equip);
        m_EquipPopup.Init(stanceInfo);
    }

    public void CloseEquipPopup()
    {
        if (m_EquipPopup != null)
        {
            m_EquipPopup.ClickClose();
        }
    }

    private void ClickInfo()
    {
        PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["info"], CDataManager.m_LocalText["ok"], null, false);
    }

    public void SetSkillPointInfo()
    {
        SetRemainPoint(StanceType.ST_ACTIVE_1);
    }

    /// <summary>
    /// The point value is stored only for the ST_ACTIVE_1 tab.
    /// </summary>
    private void UpdateSkillPoint(long lPoint)
    {
        if( m_eCurTab == StanceType.ST_ACTIVE_1 )
        {
            PlayerManager.instance.m_PlayerInfo[0].MySkillPoint = (int)lPoint;
        }
    }
}
