/*
 * Drives one attribute row of a skill's upgrade panel. The row is bound to a skill code and one of
 * four slots, shows the points invested in that slot out of 5, and lets the player spend or refund
 * skill points with plus and minus buttons. Point counts are read from SkillDataManager.MySkills,
 * and the matching current and next attribute rows come from SkillDataManager.AttributeDatas. Each
 * change updates the player's free points, saves the character locally, and asks the Skill UI to
 * refresh its remaining points and property view. Init must run after Awake, which finds the
 * widgets Init uses.
 */
using blame_messages;
using UnityEngine;

using System.Collections.Generic;


public class UI_Skill_Property : MonoBehaviour {
    /// <summary>
    /// Attribute row for the slot's current point count; null when no row in AttributeDatas matches
    /// that slot and level.
    /// </summary>
    public SkillAttributeData SkillAttribute_Cur { get; private set; }
    /// <summary>
    /// Row for one point above the current count, so at 5 points it looks up level 6 and is null
    /// unless the table holds such a row.
    /// </summary>
    public SkillAttributeData SkillAttribute_Next { get; private set; }

    private UIToggle m_tg;
    private UISprite m_spIcon;
    private UIPlayTween m_playTween;
    private UILabel m_lbName;
    private UILabel m_lbValue;

    /// <summary>
    /// Key into both MySkills and AttributeDatas.
    /// </summary>
    private int m_nSkillCode;
    /// <summary>
    /// Slot number 1 to 4, selecting the first, second, third or fourth point count of the skill.
    /// </summary>
    private int m_nSlot;

    public UIButton btPlus;

    /// <summary>
    /// Resolves child widgets by fixed hierarchy paths and wires the plus and minus buttons; a
    /// missing child makes Find return null and the lookup throw.
    /// </summary>
    private void Awake() {
        m_tg = GetComponent<UIToggle>();

        m_spIcon = transform.Find("Sp_Icon").GetComponent<UISprite>();
        m_playTween = GetComponent<UIPlayTween>();


        m_lbName = transform.Find("Lb_Name").GetComponent<UILabel>();


        m_lbValue = transform.Find("Sp_Value/Lb").GetComponent<UILabel>();

        btPlus = transform.Find("Sp_Value/bt_Plus").GetComponent<UIButton>();
        EventDelegate.Set(btPlus.onClick, () => AddPoint());

        UIButton bt_Minus = transform.Find("Sp_Value/bt_Minus").GetComponent<UIButton>();
        EventDelegate.Set(bt_Minus.onClick, () => TakeAwayPoint());
    }
    /// <summary>
    /// Code and slot are stored first because SetSkillAttribute reads them; SetAttributeName and
    /// InitIcon read SkillAttribute_Cur, so they must come after SetSkillAttribute.
    /// </summary>
    public void Init(int nSkillCode, int nSlot, EventDelegate.Callback callback) {
        m_nSkillCode = nSkillCode;
        m_nSlot = nSlot;

        long nPoint = GetCurPoint(nSkillCode, nSlot);

        SetSkillAttribute();

        SetAttributeName();

        UI_Skill ui_Skill = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Skill) as UI_Skill;

        if (ui_Skill != null) {
            ui_Skill.SetRemainPoint(StanceType.Normal);
            ui_Skill.SetProperty(m_nSkillCode, this);
        }

        // The handler captures the Skill UI found at Init time, so toggling this row later makes
        // that UI show this row's skill again; Set replaces any earlier handler, so repeated Init
        // calls do not stack handlers.
        EventDelegate.Set(m_tg.onChange, () => {
            if (ui_Skill != null) {
                ui_Skill.SetProperty(m_nSkillCode, this);
            }
        });

        SetValue(nPoint);

        InitIcon(SkillAttribute_Cur);
    }

    /// <summary>
    /// Reads the stored slot's count and fetches the matching current and next attribute rows.
    /// </summary>
    public void SetSkillAttribute() {
        long nPoint = GetCurPoint(m_nSkillCode, m_nSlot);

        SkillAttribute_Cur = GetAttributeData(m_nSkillCode, m_nSlot, nPoint);
        SkillAttribute_Next = GetAttributeData(m_nSkillCode, m_nSlot, nPoint + 1);
    }

    public void SetAttributeName() {
        m_lbName.text = SkillAttribute_Cur.AttributeName;
    }



    /// <summary>
    /// Only rebinds code and slot; labels and attribute rows keep their old values until
    /// InitAttribute or Refresh runs.
    /// </summary>
    public void initSlot(int code, int slotIdx) {
        m_nSkillCode = code;
        m_nSlot = slotIdx;
    }

    // 하나의 스킬이 갖고 있는 포인트들의 합을 나타낸다.
    private int GetSkillPoint() {
        // Sums the four slot counts and narrows the result to int; for example counts 5, 3, 0, 0
        // give 8.
        int totalPoint = (int)(SkillDataManager.instance.MySkills[m_nSkillCode].first
                             + SkillDataManager.instance.MySkills[m_nSkillCode].second
                             + SkillDataManager.instance.MySkills[m_nSkillCode].third
                             + SkillDataManager.instance.MySkills[m_nSkillCode].fourth);

        return totalPoint;
    }

    // 스킬 포인트를 추가 할 수있는지 체크한다.
    private bool CanAddPoint() {
        // 스킬 포인트가 0이면 추가 할 수없다.
        if (PlayerManager.instance.m_PlayerInfo[0].MySkillPoint < 1) return false;

        return true;
    }

    // 해당 스킬 포인트를 차감 할 수있는지 체크한다.
    private bool CanTakeAwayPoint() {
        // 스킬이 가진 모든 포인트가 0이하면 차감 할 수 없다.
        if (this.GetSkillPoint() <= 0) return false;

        return true;
    }

    // 현재 스킬 포인트에 따른 정보 초기화
    public void InitAttribute() {
        SkillInfo skillInfo = SkillDataManager.instance.MySkills[m_nSkillCode];

        // Unlike GetCurPoint, a slot outside 1 to 4 leaves the count at 0 here; after updating the
        // row this method also refreshes the Skill UI's remaining points and property view.
        long nPoint = 0;

        if (m_nSlot == 1) {
            nPoint = skillInfo.first;
        }
        else if (m_nSlot == 2) {
            nPoint = skillInfo.second;
        }
        else if (m_nSlot == 3) {
            nPoint = skillInfo.third;
        }
        else if (m_nSlot == 4) {
            nPoint = skillInfo.fourth;
        }

        SkillAttribute_Cur = GetAttributeData(m_nSkillCode, m_nSlot, nPoint);
        SkillAttribute_Next = GetAttributeData(m_nSkillCode, m_nSlot, nPoint + 1);

        SetValue(nPoint);

        UI_Skill ui_Skill = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Skill) as UI_Skill;

        if (ui_Skill != null) {
            ui_Skill.SetRemainPoint(StanceType.Normal);
            ui_Skill.SetProperty(m_nSkillCode, this);
        }
    }

    /// <summary>
    /// Spends one free skill point on this slot. Checks run in order: tutorial step, the skill's
    /// open level, free points, then the per-slot cap of 5, and a failed check returns before
    /// anything changes. Example: slot 2 at 3 with 4 free points becomes 4, the label reads 4/5,
    /// free points drop to 3, the character is saved, and the Skill UI and toggle handlers refresh.
    /// </summary>
    public void AddPoint() {
        UI_Skill uiSkill = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Skill) as UI_Skill;

        PlayerInfo pInfo = PlayerManager.instance.m_PlayerInfo[0];

        // Runs before any other check, so a click during tutorial step 3 on floor 5, with no
        // rebirth yet, advances the tutorial even when no point is added afterwards.
        if (!TutorialManager.instance.m_CompleteTutoria && PlayerManager.instance.playerInfoList[0].m_CurFloor == 5 && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0 && TutorialManager.instance.m_FoorStepInStep == 3)
            TutorialManager.instance.Check_CompleteTutorial(PlayerManager.instance.playerInfoList[0].m_CurFloor);

        //차원 스킬 특성 오픈 레벨 체크한다.
        for (int i = 0; i < uiSkill.m_contentsSkill.Count; i++) {
            // The skill's index in the Skill UI list selects its open level from the first stance
            // entry for the player's job; below that level a popup is shown and nothing changes.
            if (uiSkill.m_contentsSkill[i].m_SkillCode == m_nSkillCode) {
                int OpenLevel = PlayerManager.instance.m_PlayerStanceData[(int)pInfo.jobType][0].m_nOpenLevels[i];

                if (UserManager.instance.m_CurPlayingCharInfo.playerInfo.level < OpenLevel) {
                    UI_Menu.ShowPopupOK(CDataManager.m_LocalText["not_skill"]);
                    return;
                }
            }
        }

        // Requires at least one free point.
        if (CanAddPoint() == false) return;

        SkillInfo skillInfo = SkillDataManager.instance.MySkills[m_nSkillCode];

        int nTotalAddPoint = 0;
        long nCurPoint = 0;
        long nSlotPoint = 0;

        if (m_nSlot == 1) {
            // Five points per slot is the cap, matching the x/5 label.
            if (skillInfo.first >= 5) return;
            nCurPoint = skillInfo.first = ++skillInfo.first;
            nSlotPoint = nCurPoint;
        }
        else if (m_nSlot == 2) {
            if (skillInfo.second >= 5) return;
            nCurPoint = skillInfo.second = ++skillInfo.second;
            nSlotPoint = nCurPoint;
        }
        else if (m_nSlot == 3) {
            if (skillInfo.third >= 5) return;
            nCurPoint = skillInfo.third = ++skillInfo.third;
            nSlotPoint = nCurPoint;
        }
        else if (m_nSlot == 4) {
            if (skillInfo.fourth >= 5) return;
            nCurPoint = skillInfo.fourth = ++skillInfo.fourth;
            nSlotPoint = nCurPoint;
        }

        // Each click moves exactly one point, so this is 1 here.
        nTotalAddPoint++;

        SkillAttribute_Cur = GetAttributeData(m_nSkillCode, m_nSlot, nSlotPoint);
        SkillAttribute_Next = GetAttributeData(m_nSkillCode, m_nSlot, nSlotPoint + 1);

        SetValue(nCurPoint);

        // 스킬 포인트 차감
        PlayerManager.instance.m_PlayerInfo[0].MySkillPoint -= nTotalAddPoint;

        // 스킬 포인트 저장 
        LocalDBManager.instance.PutCharacterData(PlayerManager.instance.playerInfoList[0]);

        uiSkill.SetRemainPoint(StanceType.Normal);
        uiSkill.SetProperty(m_nSkillCode, this);

        // Fires the toggle handler so the Skill UI shows this row even if the toggle was not
        // selected.
        EventDelegate.Execute(m_tg.onChange);
    }

    /// <summary>
    /// Refunds one point from this slot, with the same open-level check as AddPoint.
    /// CanTakeAwayPoint looks at the sum of all four slots, so the per-slot test below still
    /// matters: with counts 0, 2, 0, 0, a minus on slot 1 passes the first check but returns at the
    /// slot test without refunding.
    /// </summary>
    public void TakeAwayPoint() {
        UI_Skill uiSkill = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Skill) as UI_Skill;
        PlayerInfo pInfo = PlayerManager.instance.m_PlayerInfo[0];

        //차원 스킬 특성 오픈 레벨 체크한다.
        for (int i = 0; i < uiSkill.m_contentsSkill.Count; i++) {
            if (uiSkill.m_contentsSkill[i].m_SkillCode == m_nSkillCode) {
                int OpenLevel = PlayerManager.instance.m_PlayerStanceData[(int)pInfo.jobType][0].m_nOpenLevels[i];

                if (UserManager.instance.m_CurPlayingCharInfo.playerInfo.level < OpenLevel) {
                    UI_Menu.ShowPopupOK(CDataManager.m_LocalText["not_skill"]);
                    return;
                }
            }
        }

        if (CanTakeAwayPoint() == false) return;

        SkillInfo skillInfo = SkillDataManager.instance.MySkills[m_nSkillCode];

        int nTotalTakeAwayPoint = 0;
        long nCurPoint = 0;
        long nSlotPoint = 0;

        if (m_nSlot == 1) {
            if (skillInfo.first <= 0) return;
            nCurPoint = skillInfo.first = --skillInfo.first;
            nSlotPoint = nCurPoint;
        }
        else if (m_nSlot == 2) {
            if (skillInfo.second <= 0) return;
            nCurPoint = skillInfo.second = --skillInfo.second;
            nSlotPoint = nCurPoint;
        }
        else if (m_nSlot == 3) {
            if (skillInfo.third <= 0) return;
            nCurPoint = skillInfo.third = --skillInfo.third;
            nSlotPoint = nCurPoint;
        }
        else if (m_nSlot == 4) {
            if (skillInfo.fourth <= 0) return;
            nCurPoint = skillInfo.fourth = --skillInfo.fourth;
            nSlotPoint = nCurPoint;
        }

        nTotalTakeAwayPoint++;

        SkillAttribute_Cur = GetAttributeData(m_nSkillCode, m_nSlot, nSlotPoint);
        SkillAttribute_Next = GetAttributeData(m_nSkillCode, m_nSlot, nSlotPoint + 1);

        SetValue(nCurPoint);

        // Returns the freed point to the player's pool before the character is saved.
        PlayerManager.instance.m_PlayerInfo[0].MySkillPoint += nTotalTakeAwayPoint;

        LocalDBManager.instance.PutCharacterData(PlayerManager.instance.playerInfoList[0]);

        uiSkill.SetRemainPoint(StanceType.Normal);
        uiSkill.SetProperty(m_nSkillCode, this);

        EventDelegate.Execute(m_tg.onChange);
    }

    /// <summary>
    /// Rereads the slot's count from MySkills and redraws. The toggle handler fires only when this
    /// row is selected, so rows that are not selected don't take over the Skill UI's property view.
    /// </summary>
    public void Refresh() {
        SkillInfo skillInfo = SkillDataManager.instance.MySkills[m_nSkillCode];

        long nPoint = 0;

        if (m_nSlot == 1) {
            nPoint = skillInfo.first;
        }
        else if (m_nSlot == 2) {
            nPoint = skillInfo.second;
        }
        else if (m_nSlot == 3) {
            nPoint = skillInfo.third;
        }
        else if (m_nSlot == 4) {
            nPoint = skillInfo.fourth;
        }

        SkillAttribute_Cur = GetAttributeData(m_nSkillCode, m_nSlot, nPoint);
        SkillAttribute_Next = GetAttributeData(m_nSkillCode, m_nSlot, nPoint + 1);

        SetValue(nPoint);

        // 선택된 토글을 새로고침 하기 위해 호출
        if (m_tg.value)
            EventDelegate.Execute(m_tg.onChange);
    }

    /// <summary>
    /// AffectIcon keys into dyIconListSequenceIndex, which gives a row of the icon table; that
    /// row's atlas and sprite names set the icon.
    /// </summary>
    public void InitIcon(SkillAttributeData attribute) {
        int nIconIndex = CDataManager.dyIconListSequenceIndex[attribute.AffectIcon];

        string strAtlasName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetATLAS_NAME(nIconIndex);
        UIAtlas atlas = ResourceManager.instance.GetAtlas(strAtlasName);

        string strSpriteName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetSPRITE_NAME(nIconIndex);

        m_spIcon.atlas = atlas;
        m_spIcon.spriteName = strSpriteName;
    }

    /// <summary>
    /// The cap of 5 is fixed in the text, for example 3 shows "3/5".
    /// </summary>
    private void SetValue(long lPoint) {
        m_lbValue.text = lPoint + "/5";
        
    }

    /// <summary>
    /// Selecting fires the toggle handler and plays the tween forward; deselecting only clears the
    /// toggle, without firing handlers.
    /// </summary>
    public void SetActive(bool bActive) {
        m_tg.value = bActive;

        if (bActive) {
            EventDelegate.Execute(m_tg.onChange);
            m_playTween.Play(true);
        }
    }

    // 현재까지 찍힌 포인트를 얻어온다.
    private long GetCurPoint(int nSkillCode, int nSlot) {
        // 현재 캐릭터가 보유한 모든 스킬 정보.
        SkillInfo skillInfo = SkillDataManager.instance.MySkills[nSkillCode];

        // Any slot other than 1, 2 or 3 falls through to the fourth count.
        if (nSlot == 1)
            return skillInfo.first;
        else if (nSlot == 2)
            return skillInfo.second;
        else if (nSlot == 3)
            return skillInfo.third;

        return skillInfo.fourth;
    }

    // 해당 스킬의 포인트에 따른 속성 정보를 얻어온다.
    private SkillAttributeData GetAttributeData(long nSkillCode, int nSlot, long nLevel) {
        // Scans the skill's rows in order and returns the first whose AttributePos equals the slot
        // and whose AttributeLevel equals the level; returns null when none matches, so callers
        // must expect null for levels outside the table.
        Dictionary<int, List<SkillAttributeData>> attributes = SkillDataManager.instance.AttributeDatas;

        for (int i = 0; i < attributes[(int)nSkillCode].Count; i++) {
            if (attributes[(int)nSkillCode][i].AttributePos == nSlot && attributes[(int)nSkillCode][i].AttributeLevel == nLevel) {
                return attributes[(int)nSkillCode][i];
            }
        }

        return null;
    }
}
