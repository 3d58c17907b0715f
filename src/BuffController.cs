/*
 * Keeps the buffs, debuffs and hit reactions on one character and governs how they are admitted,
 * stacked, counted and removed. The static factories draw BuffData objects from this controller's
 * two pools and fill them from skill data or from one shared SkillInfo template. AddBuff screens
 * each incoming buff through resistance and reaction-ordering rules before it inserts and starts
 * it. PushBuffDataValue and PopBuffDataValue keep running totals per affect code and action-lock
 * counters, which GetBuffDataValue and GetCharDisable read back. UpdateBuff runs once per frame:
 * it counts lifetimes down and removes ended buffs, and every removal returns the object to its
 * pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One instance serves one character. m_BuffDatas is kept newest-first, because every successful
/// add inserts at index 0. The forward searches therefore find the most recent match, and the
/// backward searches find the earliest.
/// </summary>
public class BuffController
{

    /// <summary>
    /// This is the cap for each visible list. When an add brings the buff list or the debuff list
    /// to this count, the private AddBuff ends and removes entries of that type, and the buff it
    /// just inserted at index 0 is the first one removed.
    /// </summary>
    public const int m_iMaxVisibleBuff = 8;


    /// <summary>
    /// DelBuffCondition has no branch for eLOGOUT. Passing it to non-reaction buffs only resets the
    /// tick timers of count-style buffs and ends nothing.
    /// </summary>
    public enum eBuffDeleteCondition
    {
        eDEAD,
        eLOGOUT,
        eSTAGEOUT,
        eHit,
    }

    /// <summary>
    /// eMAX sizes m_CharDisable and bounds the loops in PushBuffDataValue and PopBuffDataValue. Any
    /// new action entry must sit before eMAX, or it will never be counted.
    /// </summary>
    public enum eBuffCharDisable
    {
        eATTACK, eMOVE, eITEM, eSKILL, eMAX
    }

    /// <summary>
    /// AddBuff returns eNONE for null input, for a reaction the current reaction does not allow,
    /// and for a buff that the visible-cap purge removed at once. eRESIST comes only from a failed
    /// CheckAddAble.
    /// </summary>
    public enum eBuffResult
    {
        eNONE,
        eSUCCESS,
        eRESIST,
    }

    /// <summary>
    /// This is the owning character. CheckAddAble reads its type, AI and damage data, and the
    /// change callbacks are sent to it. It is nulled in DestroyBuffController, after which most
    /// methods here will throw.
    /// </summary>
    public CharacterBase m_CharBase;
    /// <summary>
    /// CreateBuffFactory and CreateOnceBuffFactory draw calculation buffs from this pool, and
    /// FreeBuff returns BUFF_STYLE_COUNT buffs to it.
    /// </summary>
    public ObjectPool<BuffData_Calculation> m_pBuffPoolCalculation;
    /// <summary>
    /// Reaction and crowd-control buffs come from this pool, and FreeBuff returns
    /// BUFF_STYLE_REACTION buffs to it.
    /// </summary>
    public ObjectPool<BuffData_ReAction> m_pBuffPoolReAction;
    /// <summary>
    /// The private AddBuff stamps this serial onto each buff it inserts, then increments it. In
    /// C#'s default unchecked context the uint wraps to 0 after its maximum.
    /// </summary>
    public uint m_uiBuffIndexer;
    public bool m_AddBuffFlag;

    /// <summary>
    /// This list owns the lifetime of every live entry: entries leave it only through RemoveBuff,
    /// RemoveDeBuff or End, and each of those also returns the object to its pool.
    /// </summary>
    private List<BuffData> m_BuffDatas = new List<BuffData>(); // 전체 버프

    /// <summary>
    /// Entries here are also in m_BuffDatas. RemoveBuff takes them out of this list before it frees
    /// them, so a freed buff does not stay on display.
    /// </summary>
    private List<BuffData> m_VisibleBuffDatas = new List<BuffData>(); // UI버프창에 보여질 아이들 갯수를 따로 관리한다.
    private List<BuffData> m_DeBuffDatas = new List<BuffData>();
    private List<BuffData> m_VisibleDeBuffDatas = new List<BuffData>();

    /// <summary>
    /// These are running totals indexed by (int)eAffectCode, so every affect code pushed or popped
    /// must be below 90 or the index throws. PushBuffDataValue adds each buff's value and
    /// PopBuffDataValue subtracts it.
    /// </summary>
    private long[] m_BuffAffectData = new long[90]; // 버프 영향 받는 수치

    /// <summary>
    /// These are per-action reference counts, not flags. For example, two buffs that each lock
    /// movement push the count to 2, and popping one leaves 1, so the count reaches 0 only after
    /// every locking buff has popped.
    /// </summary>
    int[] m_CharDisable = new int[(int)eBuffCharDisable.eMAX];

    /// <summary>
    /// The factories need both pools from the moment the controller exists, so the constructor
    /// builds them up front. The second constructor argument differs per pool: 24 for calculation
    /// buffs, 8 for reactions.
    /// </summary>
    public BuffController(CharacterBase p_CharBase)
    {
        m_CharBase = p_CharBase;

        m_pBuffPoolCalculation = new ObjectPool<BuffData_Calculation>(
            () => { return new BuffData_Calculation(); }, 24);

        m_pBuffPoolReAction = new ObjectPool<BuffData_ReAction>(
            () => { return new BuffData_ReAction(); }, 8);
    }

    /// <summary>
    /// Drops the owner, the main lists, the affect totals and both pools. After this, any AddBuff,
    /// UpdateBuff or query that touches them fails, so it must be the last call made on the
    /// controller.
    /// </summary>
    public void DestroyBuffController()
    {
        if (m_CharBase != null)
            m_CharBase = null;

        if (m_BuffDatas != null)
        {
            m_BuffDatas.Clear();
            m_BuffDatas = null;
        }
        if (m_DeBuffDatas != null)
        {
            m_DeBuffDatas.Clear();
            m_DeBuffDatas = null;
        }

        if (m_BuffAffectData != null)
            m_BuffAffectData = null;

        if (m_pBuffPoolCalculation != null)
        {
            m_pBuffPoolCalculation.Clear();
            m_pBuffPoolCalculation = null;
        }

        if (m_pBuffPoolReAction != null)
        {
            m_pBuffPoolReAction.Clear();
            m_pBuffPoolReAction = null;
        }

        // pNewSkill is static and shared by every controller, so nulling it here affects them all.
        // The next factory call on any controller rebuilds it from scratch.
        if (pNewSkill != null)
            pNewSkill = null;
    }

    /// <summary>
    /// Returns the live list rather than a copy, so later adds and removals show up in whatever the
    /// caller holds.
    /// </summary>
    public List<BuffData> GetUIBuffData()
    {
        return m_VisibleBuffDatas;
    }

    public List<BuffData> GetUIDeBuffData()
    {
        return m_VisibleDeBuffDatas;
    }

    /// <summary>
    /// Decides whether a buff may land on this character; false means it was resisted. Player
    /// classes and NPCs follow separate rules, and any other character type falls through to true.
    /// When a resistance roll is used, fRate is a percentage passed to RandomPercent.
    /// </summary>
    public bool CheckAddAble(BuffData p_kBuffInfo)
    {
        float fRate = 0f;

        switch (m_CharBase.m_CharacterType)
        {
            case eCharacter.eWarrior:
            case eCharacter.eWizard:
            case eCharacter.eArcher:
                {
                    // Beneficial and active buffs always land on players. Only the remaining
                    // types, such as debuffs, reach the resistance roll.
                    if( p_kBuffInfo.m_iType == eBuffType.eBUFF || p_kBuffInfo.m_iType == eBuffType.eACTIVE )
                        return true;
                    
                    DamageCalculationData calData = m_CharBase.damageCalculationData;

                    // Every listed trait group reads the same total resist rate. A trait not
                    // listed here leaves fRate at 0, so its roll passes 0.
                    switch (p_kBuffInfo.m_eTrait)
                    {
                        case eBuff_Trait.eKNOCKBACK:
                        case eBuff_Trait.eAIRBORNE:
                        case eBuff_Trait.eDOWN:
                        case eBuff_Trait.ePULLING:
                            fRate = calData.fTOTAL_DEBUFF_RESIST_RATE;
                            break;

                        case eBuff_Trait.eBLEEDING:
                        case eBuff_Trait.eBURN:
                        case eBuff_Trait.ePOISION:
                            fRate = calData.fTOTAL_DEBUFF_RESIST_RATE;
                            break;

                        case eBuff_Trait.ePAIN:
                            fRate = calData.fTOTAL_DEBUFF_RESIST_RATE;
                            break;

                        case eBuff_Trait.eSTUNNED:
                        case eBuff_Trait.ePANIC:
                        case eBuff_Trait.eSLEEP:
                        case eBuff_Trait.eMOVEIMPAIR:
                        case eBuff_Trait.eTAUNT:
                            fRate = calData.fTOTAL_DEBUFF_RESIST_RATE;
                            break;
                    }


                    // The cast to int drops the fraction, so a rate of 37.9 is rolled as 37. A
                    // true result means the buff is resisted.
                    if (UtilManager.instance.RandomPercent((int)fRate))
                    {
                        return false;
                    }
                }
                break;

            case eCharacter.eNPC:
                {
                    // Destroyable objects skip this shortcut. Their buffs and actives go on
                    // through the checks below and are normally rejected at the final test.
                    if (m_CharBase.m_CharAi.GetNpcProp().Npc_Type != eNPC_TYPE.eDESTROYABLE_OBJ)
                        if (p_kBuffInfo.m_iType == eBuffType.eBUFF ||
                            p_kBuffInfo.m_iType == eBuffType.eACTIVE)
                            return true;

                    // A debuff whose source is this same NPC is always accepted. This comes before
                    // the groggy and super-armor checks, so those cannot block it.
                    if (p_kBuffInfo.m_iType == eBuffType.eDEBUFF && p_kBuffInfo.m_SourceChar == m_CharBase)
                        return true;

                    // While any groggy buff (matched by affect code) is present, nothing else that
                    // reaches this point can land.
                    if (FindGroggy()) return false;
                    // Super armor blocks everything except groggy. Each blocked attempt also sets
                    // the character's boss super-armor flag before returning false.
                    if (FindSuperArmor() && p_kBuffInfo.m_eTrait != eBuff_Trait.eGROGGY)
                    {
                        m_CharBase.m_bBossSuperArmor = true;

                        return false;
                    }

                    // This switch picks the resist rate by trait. eNONE and eATTACKED keep fRate
                    // at 0, so they go to the roll with no resistance.
                    switch (p_kBuffInfo.m_eTrait)
                    {
                        case eBuff_Trait.eNONE:
                        case eBuff_Trait.eATTACKED:
                            break;
                        case eBuff_Trait.ePULLING:
                            // Normal and elite NPCs get 0 against pulling, while bosses and raid
                            // bosses get 100. Any class not listed keeps 0.
                            switch (m_CharBase.m_CharAi.GetNpcProp().Npc_Class)
                            {
                                case eNPC_CLASS.eNONE:
                                case eNPC_CLASS.eNORMAL:
                                case eNPC_CLASS.eELITE:
                                    fRate = 0f;
                                    break;
                                case eNPC_CLASS.eBOSS:
                                case eNPC_CLASS.eRAIDBOSS:
                                    fRate = 100f;
                                    break;
                            }

                            break;
                        case eBuff_Trait.eTAUNT: // 도발
                            fRate = 0f;
                            break;
                        case eBuff_Trait.eRESURRECTION:
                            fRate = 0f;
                            break;
                        // Groggy returns true here, so it bypasses both the AI-pattern lock and
                        // the destroyable-object rejection below.
                        case eBuff_Trait.eGROGGY:
                            return true;
                        default:
                            // All other traits use the NPC's own configured debuff resistance as
                            // the percentage.
                            fRate = m_CharBase.m_CharAi.GetNpcProp().DeBuffResist;
                            break;
                    }

                    // While the current AI pattern reports it cannot be cancelled, no trait that
                    // reaches this check lands, whatever its rate.
                    if ((m_CharBase.m_CharAi as NpcAI).m_NpcAI_Pattern != null)
                        if (!((NpcAI)m_CharBase.m_CharAi).m_NpcAI_Pattern.IsCancelAble())
                            return false;




                    // A destroyable object rejects every buff that reaches this point, whatever
                    // the roll.
                    if (UtilManager.instance.RandomPercent((int)fRate) || m_CharBase.m_CharAi.GetNpcProp().Npc_Type == eNPC_TYPE.eDESTROYABLE_OBJ) // 파괴불능 오브젝트 처리.
                    {
                        return false;
                    }
                }
                break;
        }

        return true;
    }

    /// <summary>
    /// This SkillInfo template is shared by CreateAttackReActionFactory and CreateOnceBuffFactory
    /// across all controllers. It is refilled on every call, so its contents reflect only the
    /// latest call.
    /// </summary>
    static SkillDataInfo.SkillInfo pNewSkill = null;

    /// <summary>
    /// Main entry for applying a buff. On every rejection path the incoming buff is marked failed
    /// and returned to its pool, so the caller must not reuse it after a non-success result. With
    /// p_bCheck set, the rules run and the buff is freed without being added. Even so, the frozen
    /// restart below still changes the existing buff, and the guard-break branch only runs when
    /// p_bCheck is false.
    /// </summary>
    public eBuffResult AddBuff(BuffData p_kBuffInfo, bool p_bCheck = false)
    {
        if (p_kBuffInfo == null)
            return eBuffResult.eNONE;

        // The position is always 0, so the newest buff is at the front of m_BuffDatas.
        int iInsertPos = 0;

        // 저항 에러.!!!!!
        if (p_kBuffInfo.m_bDontprevent == false)
        {
            // Taunt and silence buffs from CreateBuffFactory set m_bDontprevent, so they skip this
            // resistance check entirely.
            if (CheckAddAble(p_kBuffInfo) == false)
            {
                p_kBuffInfo.Fail();
                FreeBuff(p_kBuffInfo);
                return eBuffResult.eRESIST;
            }
        }

        // The cast on the next line assumes every BUFF_STYLE_REACTION buff is a BuffData_ReAction,
        // which holds for buffs drawn from m_pBuffPoolReAction.
        if (p_kBuffInfo.m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_REACTION)
        {
            if (((BuffData_ReAction)p_kBuffInfo).m_iReActionType == BuffData_ReAction.eReActionType.REACTION)
            {
                BuffData_ReAction pFrontReAction = null;

                // 제일 최근 리액션 버프
                pFrontReAction = FindFrontReActionBuff(p_kBuffInfo, BuffData_ReAction.eReActionType.REACTION);

                if (pFrontReAction != null)
                {
                    bool bProceed = false;

                    // This table lists which reactions may interrupt the running one. For example,
                    // with KNOCK_BACK_N running, AIRBORNE_N proceeds, while with AIRBORNE_N
                    // running, an incoming DOWN_N is failed and eNONE is returned. A running code
                    // that has no case here rejects every incoming reaction.
                    switch (pFrontReAction.m_AffectCode)
                    {
                        case eAffectCode.eKNOCKBACK_INT_2:
                            switch (p_kBuffInfo.m_AffectCode)
                            {
                                case eAffectCode.ePULLING_N:
                                case eAffectCode.eSCREW:
                                case eAffectCode.eFROZEN_N:
                                case eAffectCode.eSTANDUP:
                                    bProceed = true;
                                    break;
                            }
                            break;

                        case eAffectCode.eKNOCK_BACK_N:
                            switch (p_kBuffInfo.m_AffectCode)
                            {
                                case eAffectCode.eAIRBORNE_N:
                                case eAffectCode.eDOWN_N:
                                case eAffectCode.ePULLING_N:
                                case eAffectCode.eFROZEN_N:
                                case eAffectCode.eKNOCKBACK_INT_2:
                                case eAffectCode.eSCREW:
                                case eAffectCode.eSTANDUP:
                                    bProceed = true;
                                    break;
                            }
                            break;

                        case eAffectCode.eDOWN_N:
                            switch (p_kBuffInfo.m_AffectCode)
                            {
                                case eAffectCode.eAIRBORNE_N:
                                case eAffectCode.ePULLING_N:
                                case eAffectCode.eFROZEN_N:
                                case eAffectCode.eSCREW:
                                case eAffectCode.eSTANDUP:
                                    bProceed = true;
                                    break;
                            }
                            break;

                        case eAffectCode.eAIRBORNE_N:
                            switch (p_kBuffInfo.m_AffectCode)
                            {
                                case eAffectCode.ePULLING_N:
                                case eAffectCode.eFROZEN_N:
                                case eAffectCode.eSCREW:
                                    bProceed = true;
                                    break;
                            }
                            break;

                        case eAffectCode.ePULLING_N:
                            switch (p_kBuffInfo.m_AffectCode)
                            {
                                case eAffectCode.eDOWN_N:
                                case eAffectCode.eAIRBORNE_N:
                                case eAffectCode.eKNOCK_BACK_N:
                                case eAffectCode.eFROZEN_N:
                                case eAffectCode.eKNOCKBACK_INT_2:
                                case eAffectCode.eSCREW:
                                    bProceed = true;
                                    break;
                            }
                            break;

                        case eAffectCode.eSTANDUP:
                            switch (p_kBuffInfo.m_AffectCode)
                            {
                                case eAffectCode.eAIRBORNE_N:
                                case eAffectCode.eDOWN_N:
                                case eAffectCode.eKNOCK_BACK_N:
                                case eAffectCode.ePULLING_N:
                                case eAffectCode.eFROZEN_N:
                                case eAffectCode.eKNOCKBACK_INT_2:
                                case eAffectCode.eSCREW:
                                    bProceed = true;
                                    break;
                            }
                            break;

                        // A running push can be interrupted by any reaction except another push.
                        case eAffectCode.ePUSHING:
                            if (p_kBuffInfo.m_AffectCode != eAffectCode.ePUSHING)
                                bProceed = true;
                            break;

                        // While a screw reaction runs, bProceed stays false, so every incoming
                        // reaction is rejected.
                        case eAffectCode.eSCREW:
                            break;

                        // A running guard break releases the shield guard and lets any reaction
                        // through.
                        case eAffectCode.eGUARDBREAK:
                            m_CharBase.m_bGuardPress = false;
                            m_CharBase.ShieldGuard_Unlock();

                            bProceed = true;
                            break;

                        // With frozen running, an existing buff that has the incoming buff's
                        // affect code is restarted with the new values instead of being stacked.
                        // An incoming frozen therefore refreshes the running one, and the
                        // duplicate is freed with a success result.
                        case eAffectCode.eFROZEN_N:
                            for (int i = 0; i < m_BuffDatas.Count; i++)
                            {
                                if (m_BuffDatas[i].m_AffectCode == p_kBuffInfo.m_AffectCode)
                                {
                                    m_BuffDatas[i].ReStart(p_kBuffInfo); // 새로 들어오는 값으로 초기화..

                                    FreeBuff(p_kBuffInfo); // 버프 해제..

                                    return eBuffResult.eSUCCESS;
                                }
                            }
                            bProceed = true;
                            break;
                    }

                    // A rejected reaction returns eNONE, not eRESIST, so callers can tell an
                    // ordering rejection from a resistance roll.
                    if (!bProceed)
                    {
                        p_kBuffInfo.Fail();
                        FreeBuff(p_kBuffInfo); // 버프 해제..
                        return eBuffResult.eNONE;
                    }
                }
                else
                {
                    // When no reaction is running, a displacing reaction against a guarding
                    // character is turned into a guard break instead.
                    if (!p_bCheck)
                    {
                        switch (p_kBuffInfo.m_AffectCode)
                        {
                            case eAffectCode.eAIRBORNE_N:
                            case eAffectCode.eDOWN_N:
                            case eAffectCode.ePULLING_N:
                            case eAffectCode.ePUSHING:
                            case eAffectCode.eSCREW:
                            case eAffectCode.eFROZEN_N:
                            case eAffectCode.eKNOCK_BACK_N:
                            case eAffectCode.eKNOCKBACK_INT_2:
                                // Which side applies the break depends on the session. It happens
                                // offline; or when an NPC source hits while this client hosts
                                // play; or when a non-NPC source has a unique id of 0.
                                if (m_CharBase.m_GuardState == SHIELDGUARD_STATE.eGUARDING)
                                {
                                    if (
                                        InGameManager.instance.m_bOffLine ||
                                        (p_kBuffInfo.m_SourceChar.m_CharacterType == eCharacter.eNPC && InGameManager.instance.m_bHostPlay == true) || 
                                        (p_kBuffInfo.m_SourceChar.m_CharacterType != eCharacter.eNPC && p_kBuffInfo.m_SourceChar.charUniqID == 0)
                                    )
                                    {
                                        p_kBuffInfo.Fail();
                                        FreeBuff(p_kBuffInfo); // 버프 해제..

                                        m_CharBase.m_GuardState = SHIELDGUARD_STATE.eBREAK;
                                        m_CharBase.StopMagicianGuardEff();
                                        m_CharBase.m_bGuardPress = false;
                                        m_CharBase.m_currSkillIndex = 0;

                                        // The replacement guard-break buff goes through the full
                                        // AddBuff again. The recursion stops after one level,
                                        // because the guard state is now eBREAK and GUARDBREAK is
                                        // not in the displacement list above.
                                        return AddBuff(CreateAttackReActionFactory(p_kBuffInfo.m_SourceChar, this, eAffectCode.eGUARDBREAK), p_bCheck); 
                                    }
                                }
                                break;
                        }
                    }
                }
            }
            else
            {
                // This branch handles crowd-control reactions. A match here does not stop the add:
                // the incoming buff is still inserted below.
                BuffData_ReAction pSameCurBuff = null;
                BuffData_ReAction pFrontReAction = null;

                pSameCurBuff = (BuffData_ReAction)FindSameReActionBuff(p_kBuffInfo);
                pFrontReAction = FindFrontReActionBuff(p_kBuffInfo, BuffData_ReAction.eReActionType.REACTION);

                // ANGLE 반응 중에 같은 반응이 또 들어온다면, 다시 보내줘야 함..
                if (pSameCurBuff != null ||
                    (pFrontReAction != null && p_kBuffInfo.m_fLifeTime == 0f) )
                {
                    // 원거리의 같은 공격에 대한 처리..
                    if (pSameCurBuff != null && pSameCurBuff.m_AffectCode == eAffectCode.eATTACKED)
                    {
                        // A repeated ATTACKED reaction, such as a second ranged hit of the same
                        // kind, resets the existing buff to START and fires the change callback
                        // again.
                        pSameCurBuff.m_BuffState = BuffData.eBuffState.eSTART;
                        ReActionPlay(pSameCurBuff);
                    }
                }
            }
        }

        // Check mode ends here: the rules ran, but the buff is freed and never inserted or
        // started.
        if (p_bCheck)
        {
            FreeBuff(p_kBuffInfo); // 버프 해제..
            return eBuffResult.eSUCCESS;
        }

        AddBuff(iInsertPos, p_kBuffInfo);
        // The visible-cap purge inside the private AddBuff may have removed the buff just
        // inserted. In that case it is already ended and freed, so it must not be started.
        if (!m_BuffDatas.Contains(p_kBuffInfo))
            return eBuffResult.eNONE;
        // Start runs only after insertion, so a buff that pushes values during Start is already in
        // m_BuffDatas.
        p_kBuffInfo.Start();
        


        return eBuffResult.eSUCCESS;
    }

    public bool InsertBuff()
    {
        return false;
    }

    /// <summary>
    /// Applies a delete event such as death or leaving the stage. Ending a buff here does not take
    /// it out of m_BuffDatas; UpdateBuff removes entries whose state is END or FAIL on a later
    /// frame. The loop walks backward, and the method always returns false.
    /// </summary>
    public bool DelBuffCondition(eBuffDeleteCondition p_eDeleteCondition)
    {
        for (int i = m_BuffDatas.Count - 1; i >= 0; i--)
        {
            // REACTION-type reactions are handled by reaction kind, whatever the delete condition
            // is.
            if (m_BuffDatas[i].m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_REACTION &&
                ((BuffData_ReAction)m_BuffDatas[i]).m_iReActionType == BuffData_ReAction.eReActionType.REACTION)
            {
                // Displacement kinds are left running; stun, knockdown and panic lose their
                // special time; stand-up, screw and frozen end outright.
                switch (SkillDataManager.instance.GetReactionType(m_BuffDatas[i].m_AffectCode))
                {
                    case eREACTION_TYPE.eKNOCKBACK:
                    case eREACTION_TYPE.eKNOCKBACK_INT_2:
                    case eREACTION_TYPE.eAIRBONE:
                    case eREACTION_TYPE.ePULLING:
                    case eREACTION_TYPE.ePUSHING:
                    case eREACTION_TYPE.eGUARDBREAK:
                        break;

                    case eREACTION_TYPE.eSTUNNED:
                    case eREACTION_TYPE.eKNOCKDOWN:
                    case eREACTION_TYPE.ePANIC:
                        {
                            m_BuffDatas[i].m_fSpecialTime = 0;
                        }
                        break;

                    case eREACTION_TYPE.eSTANDUP:
                    case eREACTION_TYPE.eSCREW:
                    case eREACTION_TYPE.eFROZEN:
                        {
                            BuffEnd(m_BuffDatas[i]);
                        }
                        break;
                }
            }
            else
            {
                // For every non-reaction buff, including crowd-control reactions, a count-style
                // buff's tick timer is reset to 0 before the condition is checked.
                if (m_BuffDatas[i].m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_COUNT)
                    m_BuffDatas[i].m_fTicTime = 0;

                // Each condition ends only the buffs whose matching remove flag equals exactly 1.
                switch (p_eDeleteCondition)
                {
                    case eBuffDeleteCondition.eDEAD:
                        if (m_BuffDatas[i].m_iRemoveDead == 1)
                        {
                            BuffEnd(m_BuffDatas[i]);
                        }
                        break;

                    case eBuffDeleteCondition.eSTAGEOUT:
                        if (m_BuffDatas[i].m_iRemoveStageOut == 1)
                        {
                            BuffEnd(m_BuffDatas[i]);
                        }
                        break;

                    case eBuffDeleteCondition.eHit:
                        if (m_BuffDatas[i].m_iRemoveHit == 1)
                        {
                            BuffEnd(m_BuffDatas[i]);
                        }
                        break;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Matches by reference, scanning from the end, and removes at most one entry through
    /// RemoveBuff. The buff is ended and returned to its pool, so the caller must drop its
    /// reference.
    /// </summary>
    public void DelBuff(BuffData p_BuffData)
    {
        for (int i = m_BuffDatas.Count - 1; i >= 0; i--)
        {
            if (m_BuffDatas[i] == p_BuffData)
            {
                RemoveBuff(i, m_BuffDatas[i], m_BuffDatas[i].m_iType);
                return;
            }
        }
    }

    /// <summary>
    /// Ends and frees every buff, then clears the list and the visible lists.
    /// </summary>
    public void End()
    {
        // Entries are freed but stay in the list until the Clear below, so nothing may read them
        // between the two steps.
        for (int i = 0; i < m_BuffDatas.Count; i++)
        {
            BuffEnd(m_BuffDatas[i]);
            FreeBuff(m_BuffDatas[i]);
        }
        m_BuffDatas.Clear();
        m_VisibleBuffDatas.Clear();
        m_VisibleDeBuffDatas.Clear();

        // A null argument tells the character that the whole buff set changed, not any single
        // buff.
        m_CharBase.BuffDataChangeCallBack(null);
    }

    /// <summary>
    /// Returns the first entry, and so the newest, that matches type, group and affect code. The
    /// style is not checked, so any kind of buff can match.
    /// </summary>
    private BuffData FindSameReActionBuff(BuffData p_CurBuffData)
    {
        for (int i = 0; i < m_BuffDatas.Count; i++)
        {
            if (p_CurBuffData.m_iType == m_BuffDatas[i].m_iType &&
                p_CurBuffData.m_iGroup == m_BuffDatas[i].m_iGroup &&
                p_CurBuffData.m_AffectCode == m_BuffDatas[i].m_AffectCode)
                return m_BuffDatas[i];
        }

        return null;
    }

    /// <summary>
    /// p_CurBuffData is only used to skip itself, so passing null excludes nothing. Entries whose
    /// state is END or FAIL are ignored, because they may still sit in the list until UpdateBuff
    /// removes them.
    /// </summary>
    private BuffData_ReAction FindFrontReActionBuff(BuffData p_CurBuffData, BuffData_ReAction.eReActionType p_eReActionType)
    {
        for (int i = 0; i < m_BuffDatas.Count; i++)
        {
            if (p_CurBuffData != m_BuffDatas[i] &&
                m_BuffDatas[i].m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_REACTION &&
                ((BuffData_ReAction)m_BuffDatas[i]).m_iReActionType == p_eReActionType &&
                m_BuffDatas[i].m_BuffState != BuffData.eBuffState.eEND &&
                m_BuffDatas[i].m_BuffState != BuffData.eBuffState.eFAIL)
            {
                return (BuffData_ReAction)m_BuffDatas[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the newest buff with this trait. When p_Char is given, only buffs whose source is
    /// that character count. Null entries are skipped.
    /// </summary>
    public BuffData FindBuff(eBuff_Trait p_eBuffTrait, CharacterBase p_Char = null)
    {
        for (int i = 0; i < m_BuffDatas.Count; i++)
        {
            if (m_BuffDatas[i] != null && m_BuffDatas[i].m_eTrait == p_eBuffTrait)
            {
                if (p_Char == null)
                    return m_BuffDatas[i];
                else
                {
                    if (p_Char == m_BuffDatas[i].m_SourceChar)
                    {
                        return m_BuffDatas[i];
                    }
                    else
                    {
                        continue;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Uses the same matching as FindBuff but collects all matches, newest first. A fresh array is
    /// allocated on each call, and it is empty when nothing matches.
    /// </summary>
    public void FindBuffs(eBuff_Trait p_eBuffTrait, out BuffData[] p_Buffs, CharacterBase p_Char = null)
    {
        List<BuffData> pList = new List<BuffData>();

        for (int i = 0; i < m_BuffDatas.Count; i++)
        {
            if (m_BuffDatas[i] != null && m_BuffDatas[i].m_eTrait == p_eBuffTrait)
            {
                if (p_Char == null)
                    pList.Add(m_BuffDatas[i]);
                else
                {
                    if (p_Char == m_BuffDatas[i].m_SourceChar)
                    {
                        pList.Add(m_BuffDatas[i]);
                    }
                    else
                    {
                        continue;
                    }
                }
            }
        }

        p_Buffs = pList.ToArray();
    }

    /// <summary>
    /// Groggy is detected by affect code here, while CheckAddAble elsewhere tests the groggy trait
    /// of the incoming buff.
    /// </summary>
    private bool FindGroggy()
    {
        for (int i = 0; i < m_BuffDatas.Count; i++)
        {
            if (m_BuffDatas[i] != null && m_BuffDatas[i].m_AffectCode == eAffectCode.eGROGGY_N)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Super armor is detected by trait, so any buff with the super-armor trait counts, whatever
    /// its affect code.
    /// </summary>
    private bool FindSuperArmor()
    {
        for (int i = 0; i < m_BuffDatas.Count; i++)
        {
            if (m_BuffDatas[i] != null && m_BuffDatas[i].m_eTrait == eBuff_Trait.eSUPERARMOR)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Builds the buff for one hit of a skill, choosing the pool and class by the affect code at
    /// p_iHitIndex. It returns null when the index is past the end of the code list or the code has
    /// no case, and AddBuff treats null as eNONE.
    /// </summary>
    public static BuffData CreateBuffFactory(CharacterBase p_SourceChar, BuffController p_Controller, SkillDataInfo.SkillInfo p_kBuffInfo, int p_iHitIndex)
    {
        BuffData buff = null;

        if (p_kBuffInfo.system_Affect_Code.Count > p_iHitIndex)
        {
            switch (p_kBuffInfo.system_Affect_Code[p_iHitIndex])
            {
                case eAffectCode.ePHYSICAL_ATTACK_UP_RATIO:
                case eAffectCode.ePHYSICAL_ATTACK_UP_ADD:
                case eAffectCode.ePHYSICAL_DEFENSE_UP_RATIO:
                case eAffectCode.ePHYSICAL_DEFENSE_UP_ADD:

                case eAffectCode.eCRITICAL_RATE_RATIO:
                case eAffectCode.eCRITICAL_RATE_ADD:
                case eAffectCode.eCRITICAL_POWER_RATIO:
                case eAffectCode.eCRITICAL_POWER_ADD:
                case eAffectCode.eACCURACY_RATIO:
                case eAffectCode.eACCURACY_ADD:
                case eAffectCode.eDODGE_RATIO:
                case eAffectCode.eDODGE_ADD:

                case eAffectCode.eMAX_HP_RATIO:
                case eAffectCode.eMAX_HP_ADD:

                case eAffectCode.ePHYSICAL_DAMAGE_RATIO:
                case eAffectCode.ePHYSICAL_DAMAGE_ADD:
                case eAffectCode.eDEBUFF_RESIST_RATIO:
                case eAffectCode.eDEBUFF_RESIST_ADD:

                case eAffectCode.eROOTED_N:
                case eAffectCode.eDOT_DAMAGE_N:
                case eAffectCode.eTELEPORT_N:

                case eAffectCode.eSPECIAL_GUAGE_RATIO:
                case eAffectCode.eSPECIAL_GUAGE_ADD:
                case eAffectCode.eSPECIAL_GUAGE_RECHARGE_RATIO:
                case eAffectCode.eSPECIAL_GUAGE_RECHARGE_ADD:

                case eAffectCode.eATTACK_SPEED_UP_RATIO:
                case eAffectCode.eATTACK_SPEED_DOWN_RATIO:
                case eAffectCode.eMOVE_SPEED_UP_RATIO:
                case eAffectCode.eMOVE_SPEED_DOWN_RATIO:
                
                case eAffectCode.eHP_RECOVERY_RATIO:
                case eAffectCode.eHP_RECOVERY_ADD:

                case eAffectCode.eREDUCTION_DAMAGE_RATIO:

                case eAffectCode.eDOT_DAMAGE_RATIO:
                
                case eAffectCode.eGROGGY_N:
                
                case eAffectCode.ePHYSICAL_ATTACK_DOWN_RATIO:
                case eAffectCode.ePHYSICAL_DEFENSE_DOWN_RATIO:

                case eAffectCode.eSUMMON_NPC_N:

                    // Stat, damage-over-time, groggy and summon codes all become calculation buffs
                    // drawn from the target controller's pool.
                    buff = p_Controller.m_pBuffPoolCalculation.ObjectNew();
                    ((BuffData_Calculation)buff).SettingBuff(p_SourceChar, p_Controller, p_kBuffInfo, p_iHitIndex);
                    break;

                case eAffectCode.eTAUNT_N:
                case eAffectCode.eSILENCE_N:

                    // Taunt and silence are also calculation buffs, but they are flagged so
                    // AddBuff skips the resistance check.
                    buff = p_Controller.m_pBuffPoolCalculation.ObjectNew();
                    ((BuffData_Calculation)buff).SettingBuff(p_SourceChar, p_Controller, p_kBuffInfo, p_iHitIndex);
                    buff.m_bDontprevent = true;
                    break;

                case eAffectCode.eAIRBORNE_N:
                case eAffectCode.eDOWN_N:
                case eAffectCode.eFROZEN_N:
                case eAffectCode.eKNOCK_BACK_N:
                case eAffectCode.eKNOCKBACK_INT_2:
                    // Displacement codes become REACTION-type reaction buffs, which take part in
                    // the ordering rules in AddBuff.
                    buff = p_Controller.m_pBuffPoolReAction.ObjectNew();
                    ((BuffData_ReAction)buff).SettingBuff(p_SourceChar, p_Controller, p_kBuffInfo, p_iHitIndex, BuffData_ReAction.eReActionType.REACTION);
                    break;

                case eAffectCode.eSTUNNED_N:
                case eAffectCode.eSLEEP_N:
                case eAffectCode.ePANIC_N:
                    // Stun, sleep and panic become CROWDCONTROL-type reaction buffs, which AddBuff
                    // does not order against a running reaction.
                    buff = p_Controller.m_pBuffPoolReAction.ObjectNew();
                    ((BuffData_ReAction)buff).SettingBuff(p_SourceChar, p_Controller, p_kBuffInfo, p_iHitIndex, BuffData_ReAction.eReActionType.CROWDCONTROL);
                    break;

                case eAffectCode.ePULLING_N:
                case eAffectCode.ePUSHING:
                case eAffectCode.eSCREW:
                case eAffectCode.eSTANDUP:
                case eAffectCode.eRESURRECTION_N:
                case eAffectCode.eGUARDBREAK:
                    // These codes are rebuilt from the shared template with an affect value of 0,
                    // and the skill's own data is not used. The early return also skips the
                    // m_bOnce step below.
                    return CreateAttackReActionFactory(p_SourceChar, p_Controller, p_kBuffInfo.system_Affect_Code[p_iHitIndex]);

                case eAffectCode.eHP_DRAIN_RATIO:

                    // HP drain is drawn from and set up with the source character's controller,
                    // not p_Controller.
                    buff = p_SourceChar.m_BuffController.m_pBuffPoolCalculation.ObjectNew();
                    ((BuffData_Calculation)buff).SettingBuff(p_SourceChar, p_SourceChar.m_BuffController, p_kBuffInfo, p_iHitIndex);
                    break;
            }
        }

        // 패시브 또는 한번에 적용되는 액티브이면 한번에 쓰러지게 설정한다..
        if (buff != null)
        {
            // Only active buffs with zero lifetime and one of these codes become once-buffs.
            // UpdateBuff never counts a once-buff down, and PopBuffDataValue skips its change
            // callback.
            if (buff.m_eSkillType == eSkillActiveType.eACTIVE && buff.m_fLifeTime == 0f)
            {
                switch (buff.m_AffectCode)
                {
                    case eAffectCode.ePHYSICAL_ATTACK_UP_RATIO:
                    case eAffectCode.ePHYSICAL_ATTACK_UP_ADD:
                    case eAffectCode.ePHYSICAL_DAMAGE_RATIO:
                    case eAffectCode.ePHYSICAL_DAMAGE_ADD:
                    case eAffectCode.eSUMMON_NPC_N:
                        buff.m_bOnce = true;
                        break;
                }
            }
        }

        return buff;
    }

    /// <summary>
    /// Builds a reaction buff from the shared template for one affect code and value. Every path
    /// puts the code at index 0 and passes hit index 0 to SettingBuff. A code with no case returns
    /// null.
    /// </summary>
    public static BuffData CreateAttackReActionFactory(CharacterBase p_SourceChar, BuffController p_Controller, eAffectCode p_AffectCode, int p_AffectValue = 0)
    {
        BuffData buff = null;

        // The template is created on first use, or again after DestroyBuffController nulled it.
        // Later calls clear its two lists, so each built buff sees exactly one affect code and one
        // value.
        if (pNewSkill == null )
        {
            pNewSkill = new SkillDataInfo.SkillInfo();
            pNewSkill.buff_Time = new float[2];
            pNewSkill.system_Affect_Code = new List<eAffectCode>();
            pNewSkill.system_Affect_Value = new List<int>();
        }
        else
        {
            pNewSkill.system_Affect_Code.Clear();
            pNewSkill.system_Affect_Value.Clear();
        }

        switch (p_AffectCode)
        {
            // Damage codes become an ATTACKED crowd-control reaction with its dead, stage-out and
            // hit remove flags set to 1. DelBuffCondition checks these flags only on non-REACTION
            // buffs, which includes this one.
            case eAffectCode.ePHYSICAL_DAMAGE_RATIO:
            case eAffectCode.ePHYSICAL_DAMAGE_ADD:
                {
                    pNewSkill.buff_Type = eBuffType.eNONE;
                    pNewSkill.buff_Time[0] = 0f;
                    pNewSkill.buff_Time[1] = 0f;
                    pNewSkill.buff_Lv = 1;
                    pNewSkill.buff_Dead = 1;
                    pNewSkill.buff_Stage_Out = 1;
                    pNewSkill.buff_Hit_Cancel = 1;

                    pNewSkill.buff_trait = eBuff_Trait.eATTACKED;
                    pNewSkill.system_Affect_Code.Add(eAffectCode.eATTACKED);
                    pNewSkill.system_Affect_Value.Add(0);

                    buff = p_Controller.m_pBuffPoolReAction.ObjectNew();
                    ((BuffData_ReAction)buff).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.CROWDCONTROL);
                }
                break;

            case eAffectCode.eAIRBORNE_N:
                {
                    pNewSkill.buff_Type = eBuffType.eNONE;
                    pNewSkill.buff_Time[0] = 0f;
                    pNewSkill.buff_Time[1] = 0f;
                    pNewSkill.buff_Lv = 1;

                    pNewSkill.buff_trait = eBuff_Trait.eAIRBORNE;
                    pNewSkill.system_Affect_Code.Add(eAffectCode.eAIRBORNE_N);
                    pNewSkill.system_Affect_Value.Add(p_AffectValue);

                    buff = p_Controller.m_pBuffPoolReAction.ObjectNew();
                    ((BuffData_ReAction)buff).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                }
                break;

            case eAffectCode.eSTANDUP:
                {
                    pNewSkill.buff_Type = eBuffType.eNONE;
                    pNewSkill.buff_Time[0] = 0f;
                    pNewSkill.buff_Time[1] = 0f;
                    pNewSkill.buff_Lv = 1;

                    pNewSkill.system_Affect_Code.Add(eAffectCode.eSTANDUP);
                    pNewSkill.system_Affect_Value.Add(p_AffectValue);

                    buff = p_Controller.m_pBuffPoolReAction.ObjectNew();
                    ((BuffData_ReAction)buff).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                }
                break;

            case eAffectCode.eKNOCK_BACK_N:
                {
                    pNewSkill.buff_Type = eBuffType.eNONE;
                    // Both knockback variants set the first buff time to 1, while every other case
                    // here sets it to 0.
                    pNewSkill.buff_Time[0] = 1f;
                    pNewSkill.buff_Time[1] = 0f;
                    pNewSkill.buff_Lv = 1;

                    pNewSkill.buff_trait = eBuff_Trait.eKNOCKBACK;
                    pNewSkill.system_Affect_Code.Add(eAffectCode.eKNOCK_BACK_N);
                    pNewSkill.system_Affect_Value.Add(p_AffectValue);

                    buff = p_Controller.m_pBuffPoolReAction.ObjectNew();
                    ((BuffData_ReAction)buff).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                }
                break;
            case eAffectCode.eKNOCKBACK_INT_2:
                {
                    pNewSkill.buff_Type = eBuffType.eNONE;
                    pNewSkill.buff_Time[0] = 1f;
                    pNewSkill.buff_Time[1] = 0f;
                    pNewSkill.buff_Lv = 1;

                    pNewSkill.buff_trait = eBuff_Trait.eKNOCKBACK;
                    pNewSkill.system_Affect_Code.Add(eAffectCode.eKNOCKBACK_INT_2);
                    pNewSkill.system_Affect_Value.Add(p_AffectValue);

                    buff = p_Controller.m_pBuffPoolReAction.ObjectNew();
                    ((BuffData_ReAction)buff).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                }
                break;

            case eAffectCode.ePULLING_N:
                {
                    pNewSkill.buff_Type = eBuffType.eNONE;
                    pNewSkill.buff_Time[0] = 0f;
                    pNewSkill.buff_Time[1] = 0f;
                    pNewSkill.buff_Lv = 1;

                    pNewSkill.buff_trait = eBuff_Trait.ePULLING;
                    pNewSkill.system_Affect_Code.Add(eAffectCode.ePULLING_N);
                    pNewSkill.system_Affect_Value.Add(p_AffectValue);

                    buff = p_Controller.m_pBuffPoolReAction.ObjectNew();
                    ((BuffData_ReAction)buff).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                }
                break;

            case eAffectCode.ePUSHING:
                {
                    pNewSkill.buff_Type = eBuffType.eNONE;
                    pNewSkill.buff_Time[0] = 0f;
                    pNewSkill.buff_Time[1] = 0f;
                    pNewSkill.buff_Lv = 1;

                    pNewSkill.buff_trait = eBuff_Trait.ePUSHING;
                    pNewSkill.system_Affect_Code.Add(eAffectCode.ePUSHING);
                    pNewSkill.system_Affect_Value.Add(p_AffectValue);

                    buff = p_Controller.m_pBuffPoolReAction.ObjectNew();
                    ((BuffData_ReAction)buff).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                }
                break;

            case eAffectCode.eSCREW:
                {
                    pNewSkill.buff_Type = eBuffType.eNONE;
                    pNewSkill.buff_Time[0] = 0f;
                    pNewSkill.buff_Time[1] = 0f;
                    pNewSkill.buff_Lv = 1;

                    pNewSkill.buff_trait = eBuff_Trait.eSCREW;
                    pNewSkill.system_Affect_Code.Add(eAffectCode.eSCREW);
                    pNewSkill.system_Affect_Value.Add(p_AffectValue);

                    buff = p_Controller.m_pBuffPoolReAction.ObjectNew();
                    ((BuffData_ReAction)buff).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                }
                break;

            case eAffectCode.eGUARDBREAK:
                {
                    pNewSkill.buff_Type = eBuffType.eNONE;
                    pNewSkill.buff_Time[0] = 0f;
                    pNewSkill.buff_Time[1] = 0f;
                    pNewSkill.buff_Lv = 1;

                    pNewSkill.buff_trait = eBuff_Trait.eGUARDBREAK;
                    pNewSkill.system_Affect_Code.Add(eAffectCode.eGUARDBREAK);
                    pNewSkill.system_Affect_Value.Add(p_AffectValue);

                    buff = p_Controller.m_pBuffPoolReAction.ObjectNew();
                    ((BuffData_ReAction)buff).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                }
                break;

            case eAffectCode.eFROZEN_N:
                {
                    pNewSkill.buff_Type = eBuffType.eNONE;
                    pNewSkill.buff_Time[0] = 0f;
                    pNewSkill.buff_Time[1] = 0f;
                    pNewSkill.buff_Lv = 1;

                    pNewSkill.buff_trait = eBuff_Trait.eFROZEN;
                    pNewSkill.system_Affect_Code.Add(eAffectCode.eFROZEN_N);
                    pNewSkill.system_Affect_Value.Add(p_AffectValue);

                    buff = p_Controller.m_pBuffPoolReAction.ObjectNew();
                    ((BuffData_ReAction)buff).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                }
                break;

            case eAffectCode.eRESURRECTION_N:
                {
                    pNewSkill.buff_Type = eBuffType.eNONE;
                    pNewSkill.buff_Time[0] = 0f;
                    pNewSkill.buff_Time[1] = 0f;
                    pNewSkill.buff_Lv = 1;

                    pNewSkill.system_Affect_Code.Add(eAffectCode.eRESURRECTION_N);
                    pNewSkill.system_Affect_Value.Add(p_AffectValue);


                    buff = p_Controller.m_pBuffPoolReAction.ObjectNew();
                    ((BuffData_ReAction)buff).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0, BuffData_ReAction.eReActionType.REACTION);
                }
                break;
        }

        return buff;
    }

    /// <summary>
    /// Builds a calculation buff from the shared template for one affect code and value, always
    /// marked as a once-buff.
    /// </summary>
    public static BuffData CreateOnceBuffFactory(CharacterBase p_SourceChar, BuffController p_Controller, eAffectCode p_AffectCode, int p_AffectValue)
    {
        BuffData buff = null;

        // The buff is taken from the pool before the shared template is refilled; SettingBuff
        // below then reads the freshly filled template.
        buff = p_Controller.m_pBuffPoolCalculation.ObjectNew();

        if (pNewSkill == null)
        {
            pNewSkill = new SkillDataInfo.SkillInfo();
            pNewSkill.buff_Time = new float[2];
            pNewSkill.system_Affect_Code = new List<eAffectCode>();
            pNewSkill.system_Affect_Value = new List<int>();
        }
        else
        {
            pNewSkill.system_Affect_Code.Clear();
            pNewSkill.system_Affect_Value.Clear();
        }

        pNewSkill.buff_Type = eBuffType.eNONE;
        pNewSkill.buff_Time[0] = 0f;
        pNewSkill.buff_Time[1] = 0f;
        pNewSkill.buff_Lv = 1;

        pNewSkill.system_Affect_Code.Add(p_AffectCode);
        pNewSkill.system_Affect_Value.Add(p_AffectValue);
        ((BuffData_Calculation)buff).SettingBuff(p_SourceChar, p_Controller, pNewSkill, 0);
        buff.m_bOnce = true;

        return buff;
    }

    /// <summary>
    /// Adds a buff's effect to the shared totals and locks. The matching PopBuffDataValue must see
    /// the same m_AffectValue. For example, two attack-up buffs of 10 and 15 give a total of 25,
    /// popping the first leaves 15, and a value changed in between would leave the total off.
    /// </summary>
    public void PushBuffDataValue(BuffData p_Affect)
    {
        m_BuffAffectData[(int)p_Affect.m_AffectCode] += p_Affect.m_AffectValue;

        // Each action slot with a value of 2 or more adds one to that action's lock count.
        for (int i = 0; i < (int)eBuffCharDisable.eMAX; i++)
        {
            if (p_Affect.m_iCharDisable[i] >= 2) // 2 또는 4
            {
                SetCharDisable((eBuffCharDisable)i, true);
            }
        }

        // The character is notified before the effect checks, so a buff without a source or skill
        // still triggers the callback.
        m_CharBase.BuffDataChangeCallBack(p_Affect);
        
        if (p_Affect.m_SourceChar == null)
            return;

        if (p_Affect.m_SourceChar.m_currSkillIndex == 0)
            return;

        // Buff Hit FX를 여기서 관리
        if (p_Affect.m_BuffState == BuffData.eBuffState.eSTART)
        {
            // Effects are looked up in the source character's attack info at this skill code, so
            // the code must be a valid key there; a skill code of 0 skips all effects.
            int skillIdx = p_Affect.m_iSkillCode;
            if (skillIdx != 0)
            {
                // 버프도 켜있는 동김..
                if (p_Affect.m_iBuffEffectIndex.Count > 0)
                {
                    // Each effect plays for the longer of lifetime and special time. The last flag
                    // is true only for active-type buffs.
                    for (int i = 0; i < p_Affect.m_SourceChar.m_AttackInfos[skillIdx].skillinfo.effBuffInfo.Count; i++)
                    {
                        if (p_Affect.m_iType == eBuffType.eACTIVE)
                        {
                            m_CharBase.m_EffectSkillManager.FX_BUFF(m_CharBase, p_Affect.m_SourceChar.m_AttackInfos[skillIdx].skillinfo.effBuffInfo[i], Mathf.Max(p_Affect.m_fLifeTime, p_Affect.m_fSpecialTime), true, true);
                        }
                        else
                        {
                            m_CharBase.m_EffectSkillManager.FX_BUFF( m_CharBase, p_Affect.m_SourceChar.m_AttackInfos[skillIdx].skillinfo.effBuffInfo[i], Mathf.Max(p_Affect.m_fLifeTime, p_Affect.m_fSpecialTime), true, false);
                        }
                    }
                }

                // Hit effects play for a duration of -1 and only for indices above 0, so zero
                // entries act as empty slots.
                for (int i = 0; i < p_Affect.m_iBuffHitEffectIndex.Count; i++)
                {
                    if (p_Affect.m_iBuffHitEffectIndex[i] > 0)
                        m_CharBase.m_EffectSkillManager.FX_BUFF(m_CharBase, p_Affect.m_iBuffHitEffectIndex[i], -1f, true);
                }
            }
        }
    }

    /// <summary>
    /// Only frozen has special handling here; every other affect code is left unchanged.
    /// </summary>
    public void ReSetBuffDataValue(BuffData p_Affect)
    {
        switch (p_Affect.m_AffectCode)
        {
            case eAffectCode.eFROZEN_N:
                {
                    // Moving the lifetime into special time and setting the lifetime to 0 takes
                    // frozen out of UpdateBuff's countdown, so the timer no longer removes it.
                    p_Affect.m_fSpecialTime = p_Affect.m_fLifeTime;
                    p_Affect.m_fLifeTime = 0f;

                    int skillIdx = p_Affect.m_iSkillCode;

                    if (skillIdx != 0)
                    {
                        // This rewinds the non-looping effect objects of the source skill by
                        // resetting their play time. It changes the source character's shared
                        // effect data, not a copy owned by this buff.
                        for (int i = 0; i < p_Affect.m_SourceChar.m_AttackInfos[skillIdx].skillinfo.effBuffInfo.Count; i++)
                        {
                            for (int j = 0; j < p_Affect.m_SourceChar.m_AttackInfos[skillIdx].skillinfo.effBuffInfo[i].m_EffObjList.Count; j++)
                            {
                                if (!p_Affect.m_SourceChar.m_AttackInfos[skillIdx].skillinfo.effBuffInfo[i].m_EffObjList[j].m_bLooping)
                                {
                                    p_Affect.m_SourceChar.m_AttackInfos[skillIdx].skillinfo.effBuffInfo[i].m_EffObjList[j].m_fPlayTime = 0;
                                    
                                    if (p_Affect.m_SourceChar.m_AttackInfos[skillIdx].skillinfo.effBuffInfo[i].m_EffObjList[j].m_EffPrefab == null)
                                        continue;

                                    // Only prefabs tagged "BuffMat" get a material refresh, using
                                    // the prefab's parent transform and the effect object's
                                    // lifetime.
                                    if (p_Affect.m_SourceChar.m_AttackInfos[skillIdx].skillinfo.effBuffInfo[i].m_EffObjList[j].m_EffPrefab.CompareTag("BuffMat"))
                                    {
                                        p_Affect.m_SourceChar.m_AttackInfos[skillIdx].skillinfo.effBuffInfo[i].m_EffObjList[j].m_EffPrefab.GetComponent<AddMaterialOnHit>().UpdateMaterial(
                                            p_Affect.m_SourceChar.m_AttackInfos[skillIdx].skillinfo.effBuffInfo[i].m_EffObjList[j].m_EffPrefab.transform.parent,
                                            p_Affect.m_SourceChar.m_AttackInfos[skillIdx].skillinfo.effBuffInfo[i].m_EffObjList[j].m_fLifeTime);
                                    }
                                }
                            }
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Reverses PushBuffDataValue: it subtracts the value, lowers each lock count that the buff
    /// raised, and stops the buff's running effects.
    /// </summary>
    public void PopBuffDataValue(BuffData p_Affect)
    {
        m_BuffAffectData[(int)p_Affect.m_AffectCode] -= p_Affect.m_AffectValue;
        
        for (int i = 0; i < (int)eBuffCharDisable.eMAX; i++)
        {
            if (p_Affect.m_iCharDisable[i] >= 2) // 2 또는 4 
            {
                SetCharDisable((eBuffCharDisable)i, false);
            }
        }

        // Once-buffs do not send a change callback when popped.
        if (p_Affect.m_bOnce == false)
        {
            m_CharBase.BuffDataChangeCallBack(p_Affect);
        }

        #region Buff Effect
        // Only positive effect indices are stopped, matching the convention that 0 marks an empty
        // slot.
        for (int i = 0; i < p_Affect.m_iBuffEffectIndex.Count; i++)
        {
            if (p_Affect.m_iBuffEffectIndex[i] > 0)
            {
                m_CharBase.m_EffectSkillManager.StopPlayingEffect(p_Affect.m_iBuffEffectIndex[i]);
            }
        }
        #endregion
    }

    /// <summary>
    /// The long total is narrowed to int. In C#'s default unchecked context, totals beyond the int
    /// range wrap around.
    /// </summary>
    public int GetBuffDataValue(eAffectCode p_kCode)
    {
        int iValue = (int)m_BuffAffectData[(int)p_kCode];
        return iValue;
    }

    public void SetCharDisable(eBuffCharDisable p_eDisableCode, bool p_bPlus)
    {
        // The net effect is to add or subtract one from that action's count. No floor is applied,
        // so an unmatched pop can make the count negative.
        m_CharDisable[(int)p_eDisableCode] = p_bPlus ? m_CharDisable[(int)p_eDisableCode] += 1 : m_CharDisable[(int)p_eDisableCode] -= 1;
    }

    public int GetCharDisable(eBuffCharDisable p_eDisableCode)
    {
        return m_CharDisable[(int)p_eDisableCode];
    }

    /// <summary>
    /// Sends the buff to the owner's change callback without touching any totals, so an existing
    /// reaction can be replayed.
    /// </summary>
    public void ReActionPlay(BuffData p_CurBuff)
    {
        m_CharBase.BuffDataChangeCallBack(p_CurBuff);
    }

    /// <summary>
    /// Prefers the newest running REACTION-type reaction. If there is none, it returns the
    /// earliest-added running crowd-control reaction.
    /// </summary>
    public BuffData_ReAction FindFrontReActionBuff()
    {
        BuffData_ReAction pBuff = null;

        pBuff = FindFrontReActionBuff(null, BuffData_ReAction.eReActionType.REACTION);

        if (pBuff == null)
        {
            // This loop scans from the end, which in a newest-first list reaches the oldest entry
            // first.
            for (int i = m_BuffDatas.Count - 1; i >= 0; i--)
            {
                if (m_BuffDatas[i].m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_REACTION &&
                    ((BuffData_ReAction)m_BuffDatas[i]).m_iReActionType == BuffData_ReAction.eReActionType.CROWDCONTROL &&
                    m_BuffDatas[i].m_BuffState != BuffData.eBuffState.eEND &&
                    m_BuffDatas[i].m_BuffState != BuffData.eBuffState.eFAIL)
                {
                    pBuff = (BuffData_ReAction)m_BuffDatas[i];
                    break;
                }
            }
        }

        return pBuff;
    }

    /// <summary>
    /// The backward scan returns the earliest-added buff that is still running and has a poison,
    /// frozen or enraged trait.
    /// </summary>
    public BuffData FindNewEffectBuff()
    {
        for (int i = m_BuffDatas.Count - 1; i >= 0; i--)
        {
            if (IsBuffEffect(m_BuffDatas[i]))
            {
                if (m_BuffDatas[i].m_BuffState != BuffData.eBuffState.eEND && m_BuffDatas[i].m_BuffState != BuffData.eBuffState.eFAIL)
                {
                    return m_BuffDatas[i];
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Indices at or past the end return null. A negative index reaches the List indexer and throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public BuffData GetBuffDataAt(int p_iIndex)
    {
        if (p_iIndex >= m_BuffDatas.Count)
            return null;
        
        return m_BuffDatas[p_iIndex];
    }

    /// <summary>
    /// These three traits count as effect buffs for FindNewEffectBuff.
    /// </summary>
    public bool IsBuffEffect(BuffData p_BuffData)
    {
        switch (p_BuffData.m_eTrait)
        {
            case eBuff_Trait.ePOISION:
            case eBuff_Trait.eFROZEN:
            case eBuff_Trait.eENRAGED:
                return true;
        }
        return false;
    }

    /// <summary>
    /// Returns a buff to the pool that matches its style. The casts assume that style and class
    /// agree. A style with no case here is not returned to any pool.
    /// </summary>
    private void FreeBuff(BuffData p_Buff)
    {
        switch (p_Buff.m_eBuffStyle)
        {
            case BuffData.BUFF_STYLE.BUFF_STYLE_COUNT:
                m_pBuffPoolCalculation.ObjectDelete((BuffData_Calculation)p_Buff);
                break;
            case BuffData.BUFF_STYLE.BUFF_STYLE_REACTION:
                m_pBuffPoolReAction.ObjectDelete((BuffData_ReAction)p_Buff);
                break;
        }
    }

    /// <summary>
    /// Ends a buff without removing it from any list; null is ignored.
    /// </summary>
    public void BuffEnd(BuffData m_Buff)
    {
        if (m_Buff != null)
            m_Buff.End();
    }

    /// <summary>
    /// p_iIndex must be the position of p_Data in m_BuffDatas, because the entry is removed by
    /// index. The buff is taken off the matching visible list, ended, returned to its pool, and
    /// then removed.
    /// </summary>
    private void RemoveBuff(int p_iIndex, BuffData p_Data, eBuffType p_DataBuffType)
    {
        if (p_DataBuffType == eBuffType.eDEBUFF)
        {
            for (int i = 0; i < m_VisibleDeBuffDatas.Count; i++)
            {
                if (p_Data == m_VisibleDeBuffDatas[i])
                {
                    m_VisibleDeBuffDatas.RemoveAt(i);
                    break;
                }
            }
        }
        else
        {
            for (int i = 0; i < m_VisibleBuffDatas.Count; i++)
            {
                if (p_Data == m_VisibleBuffDatas[i])
                {
                    m_VisibleBuffDatas.RemoveAt(i);
                    break;
                }
            }
        }

        BuffEnd(p_Data);
        FreeBuff(p_Data);
        // Removal happens last, so the caller's index stays valid through the steps above. Callers
        // that loop backward can keep going at i - 1.
        m_BuffDatas.RemoveAt(p_iIndex);
    }

    /// <summary>
    /// Ends, frees and removes by index like RemoveBuff, but does not touch the visible lists.
    /// </summary>
    private void RemoveDeBuff(int p_iIndex, BuffData p_Data) // 일단 디버프 리스트는 쓰지 않게 되었슴.. 나중에 일단 구조는 남겨두겟음..
    {
        BuffEnd(p_Data);
        FreeBuff(p_Data);
        m_BuffDatas.RemoveAt(p_iIndex);
    }

    /// <summary>
    /// Inserts a buff and, when it qualifies, lists it for display.
    /// </summary>
    private void AddBuff(int p_iIndex, BuffData p_Data)
    {
        p_Data.m_uiBuffIndex = m_uiBuffIndexer++;

        // Inserting at index 0 shifts every other entry up by one, which is what keeps the list
        // newest-first.
        m_BuffDatas.Insert(p_iIndex, p_Data);

        // A buff is shown only when it has an atlas, a positive lifetime, is not a reaction and
        // does not have the stance trait.
        if (p_Data.m_strAtlas != null && p_Data.m_fLifeTime > 0f && p_Data.m_eBuffStyle != BuffData.BUFF_STYLE.BUFF_STYLE_REACTION && p_Data.m_eTrait != eBuff_Trait.eSTANCE)
        {
            if ( p_Data.m_iType == eBuffType.eBUFF )
            {
                p_Data.m_AddBuffFlag = true;
                m_VisibleBuffDatas.Add(p_Data);

                // When the eighth visible buff arrives, the purge starts at index 0, where the
                // buff just added sits, so that buff is ended and freed at once. AddBuff detects
                // this and returns eNONE.
                if (m_VisibleBuffDatas.Count >= m_iMaxVisibleBuff)
                {
                    for (int i = 0; i < m_BuffDatas.Count; i++)
                    {
                        if (m_BuffDatas[i].m_iType == eBuffType.eBUFF)
                        {
                            m_BuffDatas[i].End();
                            RemoveBuff(i, m_BuffDatas[i], m_BuffDatas[i].m_iType);
                        }
                    }
                }
            }
            else if (p_Data.m_iType == eBuffType.eDEBUFF)
            {
                m_VisibleDeBuffDatas.Add(p_Data);

                // Debuffs follow the same cap and purge as buffs, but without setting the add
                // flag.
                if (m_VisibleDeBuffDatas.Count >= m_iMaxVisibleBuff)
                {
                    for (int i = 0; i < m_BuffDatas.Count; i++)
                    {
                        if (m_BuffDatas[i].m_iType == eBuffType.eDEBUFF)
                        {
                            m_BuffDatas[i].End();
                            RemoveBuff(i, m_BuffDatas[i], m_BuffDatas[i].m_iType);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs once per frame. The loop walks backward so that RemoveBuff at index i never shifts the
    /// entries still waiting at lower indices.
    /// </summary>
    public void UpdateBuff()
    {
        // Range based for문에서는 배열 안에 들어있는 원소값을 순서대로 사냥해 나가므로 컨테이너의 원소가 지워지면 곤란
        for (int i = m_BuffDatas.Count - 1; i >= 0; i--)
        {
            // 버프가 실패하거나 끝나면 지워준다.
            if (m_BuffDatas[i].m_BuffState == BuffData.eBuffState.eFAIL || m_BuffDatas[i].m_BuffState == BuffData.eBuffState.eEND)
            {
                // Failed and ended buffs are removed before they can update, so Update never runs
                // on a buff in END or FAIL state.
                RemoveBuff( i, m_BuffDatas[i], m_BuffDatas[i].m_iType);
            }
            else
            {
                // This frame's deltaTime is passed to the buff's Update before its lifetime is
                // counted down.
                m_BuffDatas[i].Update(Time.deltaTime);

                // 유한한 시간이 설정된 버프만 시간 뺌..
                if (m_BuffDatas[i].m_bOnce == false && m_BuffDatas[i].m_fLifeTime > 0f)
                {
                    // Count-style passives never count down; every other non-once buff with a
                    // positive lifetime does. For example, a lifetime of 0.01 with a deltaTime of
                    // 0.016 becomes -0.006, and the buff is removed in the same frame.
                    if (m_BuffDatas[i].m_eBuffStyle != BuffData.BUFF_STYLE.BUFF_STYLE_COUNT ||
                        m_BuffDatas[i].m_eSkillType != eSkillActiveType.ePASSIVE)
                    {
                        m_BuffDatas[i].m_fLifeTime -= Time.deltaTime;

                        // A buff whose time is used up goes on that frame. (A lifetime of exactly 0
                        // is never counted down again, so it must not stay.)
                        if (m_BuffDatas[i].m_fLifeTime <= 0f)
                        {
                            RemoveBuff(i, m_BuffDatas[i], m_BuffDatas[i].m_iType);
                            continue;
                        }
                    }
                }

                // If the list has emptied during this step, the loop stops instead of reading
                // further entries.
                if (m_BuffDatas.Count == 0)
                    break;
            }
        }
    }
}
