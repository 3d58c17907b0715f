/*
 * Shows one skill entry in the skill list: its icon and name, a used-points label out of 20, and
 * one of three state panels for equipped, unlocked but not equipped, or locked below an open
 * level. Awake caches the widgets and fills in fixed localized texts. Init then binds a skill
 * code, wires the click callback and sets the state. The first time the open level is reached, the
 * skill is marked open in MySkills and an acquire notice may be raised.
 */
using blame_messages;
using UnityEngine;
public class UI_Skill_Slot : MonoBehaviour {
    public SkillDataInfo.SkillInfo SkillInfo { get; private set; }

    private UIToggle m_tg;
    private UISprite m_spIcon;
    private UILabel m_lbName;

    private GameObject m_goState0;
    private GameObject m_goState1;
    private GameObject m_goState2;
    /// <summary>
    /// Level needed to unlock; kept so Refresh can evaluate the state again.
    /// </summary>
    private int m_nOpenLevel;

    private UILabel m_lbOpenLevel;
    private UILabel m_lbUsingPoint0;
    private UILabel m_lbUsingPoint1;
    /// <summary>
    /// Set only when Init gets a non-zero code.
    /// </summary>
    public int m_SkillCode;
    /// <summary>
    /// Set true once the player's level reaches the open level; nothing in this class sets it back
    /// to false.
    /// </summary>
    public bool m_bRegist;

    public UISprite m_spCheck;

    // Awake에서 컴포넌트 세팅을 한다 
    private void Awake()
    {
        m_tg = GetComponent<UIToggle>();
        m_spIcon = transform.Find("Sp_Icon/Sp_Icon").GetComponent<UISprite>();

        m_lbName = transform.Find("Lb_Name").GetComponent<UILabel>();

        m_goState0 = transform.Find("UI_State0").gameObject;
        UILabel lbState = m_goState0.transform.FindChild("Lb_State").GetComponent<UILabel>();
        lbState.text = CDataManager.m_LocalText["skill_state_equip"];

        UILabel lbGetPoint = m_goState0.transform.FindChild("Lb_SkillPoint").GetComponent<UILabel>();
        lbGetPoint.text = CDataManager.m_LocalText["skill_point_en"];

        m_lbUsingPoint0 = m_goState0.transform.FindChild("Lb_UsingPoint").GetComponent<UILabel>();

        m_goState1 = transform.Find("UI_State1").gameObject;
        lbState = m_goState1.transform.FindChild("Lb_State").GetComponent<UILabel>();
        lbState.text = CDataManager.m_LocalText["skill_state_notuse"];

        lbGetPoint = m_goState1.transform.FindChild("Lb_SkillPoint").GetComponent<UILabel>();
        lbGetPoint.text = CDataManager.m_LocalText["skill_point_en"];

        m_lbUsingPoint1 = m_goState1.transform.FindChild("Lb_UsingPoint").GetComponent<UILabel>();

        m_goState2 = transform.Find("UI_State2").gameObject;
        lbState = m_goState2.transform.FindChild("Lb_State").GetComponent<UILabel>();
        lbState.text = CDataManager.m_LocalText["skill_state_not"];

        m_lbOpenLevel = m_goState2.transform.FindChild("Lb_GetLv").GetComponent<UILabel>();

        m_spCheck = transform.Find("Sp_Check").GetComponent<UISprite>();
    }

    // Init은 Awake 이후에 호출된다 
    public void Init(int nSkillCode, int nOpenLevel, EventDelegate.Callback callback) {
        // Code 0 marks an empty entry and hides the whole object instead of filling it.
        if (nSkillCode != 0) {
            UIButton button = transform.GetComponent<UIButton>();
            EventDelegate.Set(button.onClick, callback);

            m_SkillCode = nSkillCode;

            SkillInfo = SkillDataManager.instance.Load(nSkillCode).skillinfo;
            m_nOpenLevel = nOpenLevel;

            // The in-game atlas name is the skill's atlas name with the _FOR_INGAME_A suffix
            // added.
            m_spIcon.atlas = ResourceManager.instance.GetAtlas(SkillInfo.strAtlasName + "_FOR_INGAME_A");
            m_spIcon.spriteName = SkillInfo.strSpriteName;
            m_lbName.text = SkillInfo.skill_Name;

            m_spCheck.gameObject.SetActive(false);

            SetPoint();
            SetCurSkillPoint();
            SetState(nOpenLevel);
        }
        else {
            gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Deselecting only clears the toggle; selecting also fires its handlers.
    /// </summary>
    public void SetActive(bool bActive) {
        m_tg.value = bActive;

        if (bActive) {
            EventDelegate.Execute(m_tg.onChange);
        }
    }

    // 정보를 새로고침 한다.
    public void Refresh() {
        // Does not update the n/20 label; SetCurSkillPoint does that.
        this.SetPoint();
        this.SetState(m_nOpenLevel);
    }
    public bool IsActive() {
        return m_tg.value;
    }
    private void SetPoint() {
        SkillInfo skillInfo = SkillDataManager.instance.MySkills[SkillInfo.skill_Code];
        long nCurPoint = skillInfo.first + skillInfo.second + skillInfo.third + skillInfo.fourth;
    }
    /// <summary>
    /// All three panels are hidden first so exactly one ends up visible. Example: open level 10 at
    /// player level 7 shows the locked panel, with 10 placed in the skill_get_lv text.
    /// </summary>
    public void SetState(int nOpenLevel) {
        m_goState0.SetActive(false);
        m_goState1.SetActive(false);
        m_goState2.SetActive(false);

        if (UserManager.instance.m_CurPlayingCharInfo.playerInfo.level < nOpenLevel) {
            m_lbOpenLevel.text = string.Format(CDataManager.m_LocalText["skill_get_lv"], nOpenLevel);
            m_goState2.SetActive(true);
        }
        else {
            if (IsEquiped())
                m_goState0.SetActive(true);
            else
                m_goState1.SetActive(true);

            m_bRegist = true;

            // The isopen flag makes the acquire notice fire only on the first unlock; the flag is
            // set whether or not the notice UI exists.
            if (!SkillDataManager.instance.MySkills[m_SkillCode].isopen) {
                SkillDataManager.instance.MySkills[m_SkillCode].isopen = true;
                if (InGameManager.instance.m_uiNotice != null) {
                    InGameManager.instance.m_uiNotice.Set_SkillAcquireNotic(SkillInfo.skill_Name, SkillInfo.strSpriteName);
                    InGameManager.instance.m_uiNotice.SetActive_SkillAcquire(true);
                }
            }
        }
    }
    /// <summary>
    /// Slot numbers 1 to 4 mean the skill is placed in a slot; 0 or any other value counts as not
    /// equipped.
    /// </summary>
    private bool IsEquiped() {
        long nSoltNo = SkillDataManager.instance.MySkills[SkillInfo.skill_Code].slot_no;

        if (1 <= nSoltNo && nSoltNo <= 4) return true;

        return false;
    }

    public void SetCurSkillPoint() {
        // 20 is four slots at five points each; for example counts 5, 3, 0, 0 write 8/20 to both
        // state labels.
        long MaxPoint = 20L;
        long totalPoint = (int)(SkillDataManager.instance.MySkills[m_SkillCode].first + SkillDataManager.instance.MySkills[m_SkillCode].second + SkillDataManager.instance.MySkills[m_SkillCode].third + SkillDataManager.instance.MySkills[m_SkillCode].fourth);
        m_lbUsingPoint1.text = m_lbUsingPoint0.text = string.Format("{0}/{1}", totalPoint, MaxPoint);
    }
}
