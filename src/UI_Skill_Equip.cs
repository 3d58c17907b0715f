/*
 * Runs a popup for swapping equipped skills. A left table lists the first stance's skills, and
 * four right buttons show the equipped skills for slot numbers 1 to 4. A left click marks a skill
 * and, if the player's level has reached its open level, makes the right buttons pulse. A right
 * click then sends a slot change request for two different codes and remembers both.
 * ReceiveFromServer must follow that request: it swaps their slot numbers locally, clears the
 * selection, and rebuilds the right buttons and in-game skill buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class UI_Skill_Equip : BaseUIComponent
{
    private List<UI_Skill_Slot> m_contentsSkill;
    /// <summary>
    /// Last clicked left slot; right clicks do nothing while it is null.
    /// </summary>
    private UI_Skill_Slot m_SelectSkill;
    private EquipedSkill[] m_rightSkills;
    /// <summary>
    /// This pair is recorded when the change request is sent, and ReceiveFromServer reads it.
    /// </summary>
    private UI_Skill_Slot m_seletedLeftSkill;
    private EquipedSkill m_seletedRightSkill;
    private PlayerStanceInfo m_stanceInfo;

    /// <summary>
    /// Check sprite of the selected left slot; it is hidden when another slot is clicked.
    /// </summary>
    private UISprite m_SpCheck;

    /// <summary>
    /// Must be called before any click, because the stored stance info drives level checks and
    /// Refresh. The right buttons are built after the table.
    /// </summary>
    public void Init(PlayerStanceInfo stanceInfo)
    {
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];
        m_contentsSkill = new List<UI_Skill_Slot>();

        ObteVex.KSTableUtil table_Skill = transform.Find("UI_Table").gameObject.AddComponent<ObteVex.KSTableUtil>();
        m_stanceInfo = stanceInfo;
        table_Skill.SetInit(InitContent, PlayerManager.instance.m_PlayerStanceData[(byte)playerInfo.jobType][0].m_nActiveSkillID.Length);

        UIButton btClose = transform.Find("UI_Buttons/Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(btClose.onClick, () => ClickClose());

        m_rightSkills = InitRightSkills(stanceInfo);
    }

    /// <summary>
    /// Table row callback; a component is added and listed only the first time a row object
    /// appears. Rows past the skill count get code 0 and no handler.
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
            content.Init(nSkillId, nLv, () => ClickSkill(nSkillId, content));
        }
        else
        {
            content.Init(0, 0, null);
        }
    }

    /// <summary>
    /// Swaps the slot numbers of the two recorded skills. For example, a left skill in slot 5 and a
    /// right skill in slot 2 end up in slots 2 and 5. Both recorded entries and m_SpCheck must be
    /// set, and all of them are cleared afterwards.
    /// </summary>
    public void ReceiveFromServer()
    {
        SkillInfo newSkill = SkillDataManager.instance.MySkills[m_seletedLeftSkill.SkillInfo.skill_Code];
        SkillInfo oldSkill = SkillDataManager.instance.MySkills[m_seletedRightSkill.SkillInfo.skill_Code];
        long nSwapSlot = newSkill.slot_no;
        newSkill.slot_no = oldSkill.slot_no;
        oldSkill.slot_no = nSwapSlot;

        SetSkillSlot(false);
        m_seletedRightSkill = null;
        m_seletedLeftSkill = null;
        m_SelectSkill = null;
        m_SpCheck.gameObject.SetActive(false);
        m_SpCheck = null;
        Refresh(m_stanceInfo, newSkill, oldSkill);
    }

    /// <summary>
    /// Looks up keys 1 to 4 in the slot-sorted dictionary, so each of those slots must exist or
    /// Dictionary throws KeyNotFoundException.
    /// </summary>
    private void Refresh(PlayerStanceInfo stanceInfo, SkillInfo newSkill, SkillInfo oldSkill)
    {
        Dictionary<long, SkillInfo> skills = SkillDataManager.instance.SortSkillBySlot(stanceInfo);
        for (int i = 0; i < m_rightSkills.Length; i++)
        {
            EquipedSkill skill = m_rightSkills[i];
            int nSkillId = (int)skills[(long)(i + 1)].id;
            m_rightSkills[i].Init(nSkillId, () => ClickRightSkill(skill));
        }
        // Re-sorts the current slot data and rebuilds the in-game buttons (the fight's only) so the
        // battle HUD matches the new order.
        SkillDataManager.instance.SetSortCurrentSkillSlot(stanceInfo);
        if (PlayerManager.instance.m_inGameButtons != null)
            PlayerManager.instance.m_inGameButtons.m_ButtonGroup.SetSkill(PlayerManager.instance.m_PlayerInfo[0].playerCharBase, true);

        for (int i = 0; i < m_contentsSkill.Count; i++)
        {
            m_contentsSkill[i].Refresh();
        }
    }

    /// <summary>
    /// Adds an EquipedSkill to each child Sp_Equiped/Bt_Slot0 to Bt_Slot3 and binds it to the skill
    /// in slot nIndex + 1.
    /// </summary>
    private EquipedSkill[] InitRightSkills(PlayerStanceInfo stanceInfo)
    {
        Dictionary<long, SkillInfo> skills = SkillDataManager.instance.SortSkillBySlot(stanceInfo);
        EquipedSkill[] rightSkills = new EquipedSkill[4];
        for (int nIndex = 0; nIndex < rightSkills.Length; nIndex++)
        {
            EquipedSkill skill = transform.Find("Sp_Equiped/Bt_Slot" + nIndex).
                gameObject.AddComponent<EquipedSkill>();
            int nSkillId = (int)skills[(long)(nIndex + 1)].id;
            // skill is declared inside the loop, so each closure targets its own button.
            skill.Init(nSkillId, () => ClickRightSkill(skill));
            rightSkills[nIndex] = skill;
        }

        return rightSkills;
    }

    /// <summary>
    /// Deletes this popup, then refreshes the main skill screen so its slot states match.
    /// </summary>
    public void ClickClose()
    {
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Skill_Equip);
        UI_Skill refreshSkill = (UI_Skill)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Skill);
        refreshSkill.Refresh();
        SoundManager.instance.PlayFx("Button_Menu_Close", new Vector3(0.0f, 0.0f, 0.0f));
    }

    /// <summary>
    /// Finds the selected left skill in the stance list. It returns without a sound if that skill
    /// is still locked. It sends a request only when the two codes differ, so clicking the same
    /// skill sends nothing.
    /// </summary>
    private void ClickRightSkill(EquipedSkill equipedSkill)
    {
        for (int index = 0; index < m_stanceInfo.m_nActiveSkillID.Length; index++)
        {
            if (m_SelectSkill == null)
                continue;
            if (m_stanceInfo.m_nActiveSkillID[index] == m_SelectSkill.SkillInfo.skill_Code)
            {
                if (UserManager.instance.m_CurPlayingCharInfo.playerInfo.level < m_stanceInfo.m_nOpenLevels[index])
                {
                    return;
                }
                if ( m_SelectSkill != null
                    && m_SelectSkill.SkillInfo.skill_Code != equipedSkill.SkillInfo.skill_Code )
                {
                    m_seletedLeftSkill = m_SelectSkill;
                    m_seletedRightSkill = equipedSkill;
                    NetworkManager.instance.networkSender.SendChangeSkillSlotReq(m_seletedLeftSkill.SkillInfo.skill_Code, equipedSkill.SkillInfo.skill_Code);
                }
            }
            SoundManager.instance.PlayFx("Button_Normal", new Vector3(0.0f, 0.0f, 0.0f));
        }
    }

    /// <summary>
    /// Moves the check sprite to the clicked slot. The right buttons pulse only when the player's
    /// level meets the skill's open level, and a code missing from the list leaves the pulse as it
    /// was.
    /// </summary>
    private void ClickSkill(int nSkillId, UI_Skill_Slot clickedSkill)
    {
        if (m_SpCheck != null)
        {
            m_SpCheck.gameObject.SetActive(false);
            m_SpCheck = null;
        }
        m_SpCheck = clickedSkill.transform.FindChild("Sp_Check").GetComponent<UISprite>();
        m_SpCheck.gameObject.SetActive(true);

        m_SelectSkill = clickedSkill;

        for (int i = 0; i < m_stanceInfo.m_nActiveSkillID.Length; i++)
        {
            if (m_stanceInfo.m_nActiveSkillID[i] == nSkillId)
            {
                if (UserManager.instance.m_CurPlayingCharInfo.playerInfo.level >= m_stanceInfo.m_nOpenLevels[i])
                {
                    SetSkillSlot(true);
                    break;
                }
                SetSkillSlot(false);
                break;
            }
        }
    }

    private void SetSkillSlot(bool bActive)
    {
        for (int index = 0; index < m_rightSkills.Length; index++)
        {
            m_rightSkills[index].SetEffect(bActive);
        }
    }

    /// <summary>
    /// Right-side equipped button. Awake caches its parts and hides the effect, and Init loads the
    /// skill, takes the icon from the skill's atlas name with the _FOR_INGAME_A suffix, and
    /// replaces the click callback.
    /// </summary>
    public class EquipedSkill : MonoBehaviour
    {
        public SkillDataInfo.SkillInfo SkillInfo
        {
            get;
            private set;
        }
        private UIButton m_bt;
        private UISprite m_spIcon;
        private TweenAlpha m_ta;

        private void Awake()
        {
            m_bt = transform.GetComponent<UIButton>();
            m_spIcon = transform.Find("Sp_Icon").GetComponent<UISprite>();
            m_ta = transform.Find("Sp_Effect").GetComponent<TweenAlpha>();
            m_ta.gameObject.SetActive(false);
        }

        public void Init(int nSkillCode, EventDelegate.Callback callback)
        {
            CAttackInfo nSkillInfo = SkillDataManager.instance.Load(nSkillCode);
            SkillInfo = nSkillInfo.skillinfo;

            m_spIcon.atlas = ResourceManager.instance.GetAtlas(SkillInfo.strAtlasName + "_FOR_INGAME_A");
            m_spIcon.spriteName = SkillInfo.strSpriteName;
            EventDelegate.Set(m_bt.onClick, callback);
        }

        /// <summary>
        /// Every activation restarts the alpha tween from its beginning.
        /// </summary>
        public void SetEffect(bool bActive)
        {
            m_ta.gameObject.SetActive(bActive);
            if (bActive)
            {
                m_ta.ResetToBeginning();
                m_ta.PlayForward();
            }
        }
    }


}
