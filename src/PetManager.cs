/*
 * Lazily created singleton that owns the player's summoned pets and folds the abilities of
 * equipped, living summons into totals inherited from PetAbilityData. Pets are keyed by content
 * index, both among all pets and among equipped ones. Equip, grade-up and down events
 * re-initialize a pet's abilities and then re-sum the totals by walking NpcManager's live summon
 * objects. AdditiveCharBuff and AdditiveInGameBuff apply those totals to caller-supplied values,
 * while a one-charge revival and an HP_ALL potion flag are tracked separately. Experience gains
 * queue level-ups, send a request, and apply the server's reply to pets and the in-game summon
 * panel. A static extension class maps eAffectCode values onto other enums by number.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetManager : PetAbilityData 
{
    public int m_SummonMaxGrade = 5;

    /// <summary>
    /// Created with new and initialized on first access to Instance; all collections exist only
    /// after Initialize.
    /// </summary>
    private static PetManager m_Instance;

    /// <summary>
    /// Every known pet, keyed by Summon_nContentIndex and filled by AddPet.
    /// </summary>
    private Dictionary<int, Pet> m_dicPets;
    /// <summary>
    /// The equipped subset; it holds the same Pet instances found in m_dicPets under the same key.
    /// </summary>
    private Dictionary<int, Pet> m_dicEquipPets;

    /// <summary>
    /// Pets that levelled up during GainSummonExp, waiting for GainSummonLevelUp_Send.
    /// </summary>
    private List<Pet> m_LevelUpPets;

    /// <summary>
    /// Revival charge: INVALID_CODE means none, RESURRECTION means ready and OVERUSED means spent.
    /// </summary>
    private EPetAbilityInGameBuff m_eAutoResurrection;
    /// <summary>
    /// Set to HP_ALL when any equipped, living summon carries that buff; UseAbility checks it.
    /// </summary>
    private EPetAbilityInGameBuff m_eHPAll;

    public static PetManager Instance 
    {
        get
        {
            if( m_Instance == null )
            {
                m_Instance = new PetManager();
				m_Instance.Initialize();
            }
          
            return m_Instance;
        }

    }


    public Dictionary<int, Pet> EquipPets
    {
        get { return m_dicEquipPets; }
    }

    public List<Pet> LevelUpPets
    {
        get { return m_LevelUpPets; }
    }

    void Initialize()
    {
        m_dicPets = new Dictionary<int, Pet>();
        m_dicEquipPets = new Dictionary<int, Pet>();
        m_LevelUpPets = new List<Pet>();

        m_listAbilitySkills = new List<EPetAbilityLinkSkillCode>(); 
        m_listAbilityInGameBuff = new List<EPetAbilityInGameBuff>();
    }


    /// <summary>
    /// Resets each pet before clearing both dictionaries; ResetConsumableAbility then also clears a
    /// spent revival.
    /// </summary>
    public void Reset()
    {
        Pet tempPet = null;
        foreach( KeyValuePair<int, Pet> tempPair in m_dicPets )
        {
            tempPet = tempPair.Value;
            tempPet.Reset();
        }

        m_dicPets.Clear();
        m_dicEquipPets.Clear();

        m_listAbilitySkills.Clear();
        m_listAbilityInGameBuff.Clear();

        ResetAbility();
        ResetCharBuff();
        ResetInGameBuff();
        ResetConsumableAbility();
    }

    //소환수 추가 , SummonData == AI , NpcInfo.NpcProp kNpcProp
    public void AddPet(SummonData kSummonData, NpcInfo.NpcProp kNpcProp)
    {
        // A second pet with the same content index is ignored; the first one stays.
        bool bCheck = m_dicPets.ContainsKey(kNpcProp.Summon_nContentIndex);
        if (bCheck == true)
        {
            return;
        }

        Pet kPet = new Pet(kSummonData, kNpcProp);
        m_dicPets.Add(kNpcProp.Summon_nContentIndex, kPet);
    }


    /// <summary>
    /// Equipping re-initializes the pet, which must already be in m_dicPets, and adds it;
    /// Dictionary.Add throws if that index is already equipped. Unequipping an absent index is a
    /// no-op. Totals are re-summed either way.
    /// </summary>
    public void EquipPet(NpcInfo.NpcProp kNpcProp, DamageCalculationData kDamageData, bool bEquip = true)
    {
        if (bEquip == true)
        {
            Pet kPet = ResetPetAbility(kNpcProp, kDamageData);
            m_dicEquipPets.Add(kNpcProp.Summon_nContentIndex, kPet);
        }
        else
        {
            m_dicEquipPets.Remove(kNpcProp.Summon_nContentIndex);
        }
        ReloadAllPetAbility();
    }


    /// <summary>
    /// Rebuilds the pet's abilities from the new data without changing whether it is equipped.
    /// </summary>
    public void PetGradeUp(NpcInfo.NpcProp kNpcProp, DamageCalculationData kDamageData)
    {
        ResetPetAbility(kNpcProp, kDamageData);
        ReloadAllPetAbility();
    }
          
    /// <summary>
    /// Initialize runs before SetAbility so the new data replaces old values instead of stacking on
    /// them, unlike AdditivePetAbility.
    /// </summary>
    private Pet ResetPetAbility(NpcInfo.NpcProp kNpcProp, DamageCalculationData kDamageData)
    {
        Pet kPet = m_dicPets[kNpcProp.Summon_nContentIndex];
        kPet.Initialize();
        kPet.SetAbility(kDamageData);

        return kPet;
    }


    public void ReloadAllPetAbility()
    {
        SumAllPetCharBuff();
        SumAllPetInGameBuff();
    }

    /// <summary>
    /// Re-arms each pet's auto-spell as well as the manager-level revival charge.
    /// </summary>
    public void ResetConsumableAllPetAbility()
    {
        Pet kPet = null;
        foreach (KeyValuePair<int, Pet> tempPair in m_dicPets)
        {
            kPet = tempPair.Value;
            kPet.ResetAutoSpell();
        }
        ResetConsumableAbility();
    }

    void ResetConsumableAbility()
    {
        // The only place a spent revival is cleared; the re-sum right after re-arms it if an
        // equipped, living summon still has RESURRECTION.
        m_eAutoResurrection = EPetAbilityInGameBuff.INVALID_CODE;
        SumAllPetInGameBuff();
    }

    /// <summary>
    /// Applies data on top of current abilities without Initialize and without re-summing totals.
    /// </summary>
    public void AdditivePetAbility(NpcInfo.NpcProp kNpcProp, DamageCalculationData kDamageData)
    {
        Pet kPet = m_dicPets[kNpcProp.Summon_nContentIndex];
        kPet.SetAbility(kDamageData);
    }

    public Pet GetPet(int nIndex)
    {
        // Throws KeyNotFoundException for an index that AddPet never stored.
        Pet kPet = m_dicPets[nIndex];
        return kPet;
    }

    public PetAbilityData GetPetAbillityData(int nIndex)
    {
        PetAbilityData kPet = m_dicPets[nIndex];
        return kPet;
    }

    public void SyncPlayerSummonListWithDicPets()
    {
        Pet tPet = null;
        SummonData tSummonData = null;
        // Assumes pets are keyed 0..count-1 in the same order as the summon list; a missing key
        // throws. Each entry's nContentIndex is rewritten to its list position.
        int count = NpcManager.instance.m_PlayerSummonList.Count;
        for (int i = 0; i < count; i++)
        {
            tPet = m_dicPets[i];
            tSummonData = NpcManager.instance.m_PlayerSummonList[i];
            tSummonData.ExpLevel = (int)tPet.KNpcProp.SummonExpLevel;
            tSummonData.Exp = tPet.KNpcProp.SummonExp;
            tSummonData.Grade = tPet.KNpcProp.Grade;
            tSummonData.Equip = tPet.KNpcProp.Summon_Check_equip;
            tSummonData.EquipIdx = tPet.KNpcProp.Summon_EquipIndex;
            tSummonData.Acquire = tPet.KNpcProp.Summon_Check_Acquire;
            tSummonData.isAcquire = tPet.KNpcProp.Summon_Check_isAcquire;
            tSummonData.Die = tPet.KNpcProp.Summon_Check_Die;
            tSummonData.nCount = tPet.KNpcProp.Summon_nCount;
            tSummonData.nContentIndex = i;
        }
    }

    /// <summary>
    /// Copies the same fields for one index but leaves nContentIndex unchanged.
    /// </summary>
    public void SyncPlayerSummonListWithDicPets(int nPetIndex)
    {
        Pet tPet = m_dicPets[nPetIndex];
        SummonData tSummonData = NpcManager.instance.m_PlayerSummonList[nPetIndex];
        tSummonData.ExpLevel = (int)tPet.KNpcProp.SummonExpLevel;
        tSummonData.Exp = tPet.KNpcProp.SummonExp;
        tSummonData.Grade = tPet.KNpcProp.Grade;
        tSummonData.Equip = tPet.KNpcProp.Summon_Check_equip;
        tSummonData.EquipIdx = tPet.KNpcProp.Summon_EquipIndex;
        tSummonData.Acquire = tPet.KNpcProp.Summon_Check_Acquire;
        tSummonData.isAcquire = tPet.KNpcProp.Summon_Check_isAcquire;
        tSummonData.Die = tPet.KNpcProp.Summon_Check_Die;
        tSummonData.nCount = tPet.KNpcProp.Summon_nCount;
    }

    private void SumAllPetCharBuff()
    {
        // Totals start from zero so repeated sums do not accumulate.
        ResetCharBuff();

        Pet kPet = null;
        Transform tfObj = null;
        GameObject gobjObj = null;
        AI ai = null;
        NpcInfo.NpcProp kNpcProp = null;

        List<CharacterBase> summonList = NpcManager.instance.m_PlayerSummonObjs;
        foreach(CharacterBase kNpc in summonList)
        {

            ai = kNpc.m_CharAi;
            kNpcProp = ai.GetNpcProp();
            tfObj = kNpc.m_MyObj;
            gobjObj = tfObj.gameObject;

            // Summon objects not equipped (index -1) or dead add nothing. An equipped one must
            // have its content index in m_dicEquipPets, or the lookup throws.
            if (kNpcProp.Summon_EquipIndex == -1)
                continue;

            if (kNpc.m_CharState == CHAR_STATE.DEATH)
                continue;

            kPet = m_dicEquipPets[kNpcProp.Summon_nContentIndex];

            // Totals add up over pets: attack shares 0.1 and 0.05 give 0.15.
            m_fCharTotalAttack         +=  kPet.CharTotalAttack;
            m_fCharTotalDefense        +=  kPet.CharTotalDefense;
            m_fCharTotalCriticalRate   +=  kPet.CharTotalCriticalRate;
            m_fCharTotalCriticalPower  +=  kPet.CharTotalCriticalPower;
		}  
    }

    /// <summary>
    /// Revival stays OVERUSED once spent, so re-summing cannot rearm it; only
    /// ResetConsumableAbility clears it. HP_ALL is cleared and set again on every re-sum.
    /// </summary>
    private void SumAllPetInGameBuff()
    {
        ResetInGameBuff();
        m_eHPAll = EPetAbilityInGameBuff.INVALID_CODE;
        if (m_eAutoResurrection != EPetAbilityInGameBuff.OVERUSED)
            m_eAutoResurrection = EPetAbilityInGameBuff.INVALID_CODE;

        Pet kPet = null;
        Transform tfObj = null;
        GameObject gobjObj = null;
        AI ai = null;
        NpcInfo.NpcProp kNpcProp = null;

        List<CharacterBase> summonList = NpcManager.instance.m_PlayerSummonObjs;
        foreach(CharacterBase kNpc in summonList)
        {

            ai = kNpc.m_CharAi;
            kNpcProp = ai.GetNpcProp();
            tfObj = kNpc.m_MyObj;
            gobjObj = tfObj.gameObject;

            if (kNpcProp.Summon_EquipIndex == -1) 
                continue;

            if (kNpc.m_CharState == CHAR_STATE.DEATH)
                continue;

            kPet = m_dicEquipPets[kNpcProp.Summon_nContentIndex];

            // Gold ratios add up across pets in the same way as the character totals.
            m_fInGameBuffGetGoldRatio += kPet.InGameBuffGetGoldRatio;
            m_fInGameBuffSellItemGoldRatio += kPet.InGameBuffSellItemGoldRatio;

            foreach (EPetAbilityInGameBuff eCode in kPet.ListAbilityInGameBuff)
            {
                switch (eCode)
                {
                    case EPetAbilityInGameBuff.RESURRECTION:
                        // Several pets with RESURRECTION still give a single charge, and a spent
                        // one stays spent.
                        if (m_eAutoResurrection == EPetAbilityInGameBuff.OVERUSED)
                            break;

                        m_eAutoResurrection = EPetAbilityInGameBuff.RESURRECTION;
                        break;
                    case EPetAbilityInGameBuff.HP_ALL:
                        m_eHPAll = EPetAbilityInGameBuff.HP_ALL;
                        break;
                }
            }
        }  
    }

    /// <summary>
    /// Attack and defense multiply fValue by CalcRatio of the total, while crit rate and crit power
    /// add the total; other codes leave fValue unchanged.
    /// </summary>
    public void AdditiveCharBuff(ref float fValue, EPetAbilityCharBuff eCode)
    {
        switch (eCode)
        {
            case EPetAbilityCharBuff.eCHAR_PHYSICAL_ATTACK_UP_RATIO:
                fValue = fValue * CalcRatio(m_fCharTotalAttack);
                break;
            case EPetAbilityCharBuff.eCHAR_PHYSICAL_DEFENSE_UP_RATIO:
                fValue = fValue * CalcRatio(m_fCharTotalDefense);
                break;
            case EPetAbilityCharBuff.eCHAR_CRITICAL_RATE_RATIO:
                fValue = fValue + m_fCharTotalCriticalRate;
                break;
            case EPetAbilityCharBuff.eCHAR_CRITICAL_POWER_RATIO:
                fValue = fValue + m_fCharTotalCriticalPower;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only GET_GOLD_RATIO alters fValue; every other code leaves it as passed.
    /// </summary>
    public void AdditiveInGameBuff(ref double fValue, EPetAbilityInGameBuff eCode)
    {
        switch (eCode)
        {
            case EPetAbilityInGameBuff.GET_GOLD_RATIO:
                fValue = fValue * CalcRatio(InGameBuffGetGoldRatio);
                break;
            case EPetAbilityInGameBuff.SELL_ITEM_GOLD_RATIO:
                break;
            default:
                break;
        }
    }

    //소환수 사망시 돌아오는 효과
    public bool UseConsumableAbility()
    {
        // Returns true once per charge; later calls return false until a consumable reset re-arms
        // it.
        bool bUse = m_eAutoResurrection == EPetAbilityInGameBuff.RESURRECTION;
        if (bUse == true)
        {
            m_eAutoResurrection = EPetAbilityInGameBuff.OVERUSED;
            return true;
        }

        return false;
    }

    /// <summary>
    /// When HP_ALL is active, applies the potion code and buff effect 197 to every active summon
    /// object, skipping inactive ones. It returns true even if none were active.
    /// </summary>
    public bool UseAbility( int nPosionCode ) // 물약 사용.
    {
        bool bUse = m_eHPAll == EPetAbilityInGameBuff.HP_ALL;
        if (bUse == true)
        {
            DamageCalculationData kDamage = null;
            Transform tfObj = null;
            GameObject gobjObj = null;
            List<CharacterBase> summonList = NpcManager.instance.m_PlayerSummonObjs;
            foreach(CharacterBase kNpc in summonList)
            {
                tfObj = kNpc.m_MyObj;
                gobjObj = tfObj.gameObject;
                if (false == gobjObj.activeSelf)
                    continue;

                kDamage = kNpc.damageCalculationData;

                // 물약 이펙트.
                kDamage.SetMyPotion(nPosionCode);
                SkillDataInfo.EffectResInfo effectResInfo = SkillDataManager.instance.GetEffectResInfoByEffID(197);
                kNpc.m_EffectSkillManager.FX_BUFF(kNpc, effectResInfo, -1f, true, false);
            }
            return true;
        }

        return false;
    }

    #region extendtion 
    public bool PetDown(NpcInfo.NpcProp kNpcProp, DamageCalculationData kDamageData)
    {
        Pet kPet = m_dicPets[kNpcProp.Summon_nContentIndex];
        // If the pet's auto-spell fires, the totals are left as they are; otherwise they are
        // re-summed from the current summon states.
        bool bUseCheck = kPet.UseConsumableAutoSpell(kDamageData);
        if (true == bUseCheck )
            return true;

        ReloadAllPetAbility();
        return false;
    }
    #endregion 
    public List<SummonData> GetEquipSummonData()
    {
        // A new list each call, in the dictionary's enumeration order.
        List<SummonData> kSummonDataList = new List<SummonData>();

        Pet tPet = null;
        foreach (KeyValuePair<int, Pet> tempPair in m_dicEquipPets)
        {
            tPet = tempPair.Value;
            kSummonDataList.Add(tPet.SummonData);
        }
        return kSummonDataList;
    }

    public bool GetNomalAtt(NpcInfo.SummonPropetyLinkskill kSummonPropetyLinkskill, bool bNormalAtt)
    {
        // True only for a normal attack whose link skill has the HP drain affect.
        bool bAbility = kSummonPropetyLinkskill.AffectCode == eAffectCode.eHP_DRAIN_RATIO;

        if ( bNormalAtt == true && bAbility == true)
        {
            return true;
        }

        return false;
    }

    public bool SummonGetTargetDieCheck( CharacterBase kCharbase)
    {
        AI tempAI = kCharbase.m_CharAi;
        NpcInfo.NpcProp kNpcProp = tempAI.GetNpcProp();

        // Exact type comparison, so a subclass of HeroNpcAI counts as a non-hero and returns true.
        bool bHeroNpc = typeof(HeroNpcAI) == tempAI.GetType();
        if (bHeroNpc == false)
            return true;

        // A hero summon counts as gone when it is dead or not equipped; false means it is still a
        // valid, living target.
        if (kCharbase.m_CharState == CHAR_STATE.DEATH || kNpcProp.Summon_Check_equip == false)
            return true;

        return false;
    }

    public int SummonAliveCount()
    {
        Pet kPet = null;
        NpcInfo.NpcProp kNpcProp = null;
        int iCount = 0;
        foreach (KeyValuePair<int, Pet> tempPair in m_dicEquipPets)
        {
            kPet = tempPair.Value;
            kNpcProp = kPet.KNpcProp;
            // Counts equipped pets whose stored die flag is false, independent of the live
            // objects' state.
            if (kNpcProp.Summon_Check_Die == false)
                iCount++;
        }

        return iCount;

    
    }


    /// <summary>
    /// Always equal to the number of equipped pets.
    /// </summary>
    public int SummonEquipCount()
    {
        Pet kPet = null;
        NpcInfo.NpcProp kNpcProp = null;
        int iCount = 0;
        foreach (KeyValuePair<int, Pet> tempPair in m_dicEquipPets)
        {
            kPet = tempPair.Value;
            kNpcProp = kPet.KNpcProp;
            iCount++;
        }

        return iCount;
    }

    public void GainSummonExp(double exp)
    {
        Pet kPet = null;
        NpcInfo.NpcProp kNpcProp = null;
        int iSummonIndex = 0;

        foreach (KeyValuePair<int, Pet> tempPair in m_dicEquipPets)
        {
            kPet = tempPair.Value;
            kNpcProp = kPet.KNpcProp;

            iSummonIndex = kNpcProp.Summon_nContentIndex;


            // 소환수가 사망중이면 경험치 획득 못함.
            bool isDie = kNpcProp.Summon_Check_Die;
            // Dead summons get no experience and are not queued.
            if (isDie)
                continue;


            // A true result queues the pet for the level-up request; otherwise only the exp bar is
            // refreshed.
            if (kPet.GainExp(exp))
            {
                m_LevelUpPets.Add(kPet);
                // 레벨업.
            }
            else
            {
                // 경험치 적용.
                IngameUISummonSetExp(kNpcProp, false);
            }
        }

        GainSummonLevelUp_Send();
    }

    void GainSummonLevelUp_Send()
    {
        // One request covers all queued pets; each one's exp is then set to 0 and its bar redrawn
        // from empty before the queue is cleared.
        if (m_LevelUpPets.Count > 0)
        {
            Debug.Log("  #### GainSummonLevelUp_Send");
            NetworkManager.instance.networkSender.SendPetExpLevelUpReq();

            for (int i = 0; i < m_LevelUpPets.Count; ++i)
            {
                m_dicEquipPets[m_LevelUpPets[i].KNpcProp.Summon_nContentIndex].KNpcProp.SummonExp = 0;
                IngameUISummonSetExp(m_dicEquipPets[m_LevelUpPets[i].KNpcProp.Summon_nContentIndex].KNpcProp, true);
            }

            m_LevelUpPets.Clear();
        }
    }

    // 레벨업  
    public void GainSummonLevelUp_Receive(List<blame_messages.PetInfo> listPetinfos)
    {
        Pet kPet = null;

        // The pending queue is cleared again, and each reply's index must still be an equipped pet
        // or the lookup throws.
        m_LevelUpPets.Clear();
        foreach (blame_messages.PetInfo petinfo in listPetinfos)
        {
            kPet = m_dicEquipPets[(int)petinfo.index];
            kPet.SetSummonLevelUp(petinfo);
            IngameUISummonSetLevelUp(kPet);
        }
    }


    /// <summary>
    /// The summon object comes from Summon_EquipObjIndex, and the UI slot from Summon_EquipIndex.
    /// Nothing is drawn while the panel is missing or inactive.
    /// </summary>
    public void IngameUISummonSetLevelUp(Pet pet)
    {
        UI_InGameSummonInfo uiSummon = null;

        NpcInfo.NpcProp kNpcProp = pet.KNpcProp;
        CharacterBase charObj = NpcManager.instance.m_PlayerSummonObjs[kNpcProp.Summon_EquipObjIndex];
        uiSummon = InGameManager.instance.m_uiIngameSummonInfo;
        if (uiSummon == null || !uiSummon.gameObject.activeSelf)
            return;

        uiSummon.Set_ExpBar(kNpcProp.Summon_EquipIndex, kNpcProp.SummonLevelMaxExp, kNpcProp.SummonExp, true);
        uiSummon.Set_HPBar(kNpcProp.Summon_EquipIndex, charObj.damageCalculationData.fMAX_HIT_POINT, charObj.damageCalculationData.fCURRENT_HIT_POINT, false);
        uiSummon.Set_LbSummonLevel(kNpcProp.Summon_EquipIndex, (int)kNpcProp.SummonExpLevel);
    }

    /// <summary>
    /// Updates only the exp bar, skipping a missing or inactive panel; initExp is passed through to
    /// the bar.
    /// </summary>
    public void IngameUISummonSetExp(NpcInfo.NpcProp SummonProp, bool initExp)
    {
        UI_InGameSummonInfo uiSummon = null;

        uiSummon = InGameManager.instance.m_uiIngameSummonInfo;
        if (uiSummon == null || !uiSummon.gameObject.activeSelf)
            return;

        uiSummon.Set_ExpBar(SummonProp.Summon_EquipIndex, SummonProp.SummonLevelMaxExp, SummonProp.SummonExp, initExp);
    }
}

public static class PetAbilityLinkSkillCode
{
    /// <summary>
    /// Equal to the zero value that default(T) yields for the enums these helpers return.
    /// </summary>
    public const int INVALID_CODE = 0;

    /// <summary>
    /// Reuses the affect code's integer value as a member of T; if T has no member with that value,
    /// the result is default(T).
    /// </summary>
    public static T GetPetAbilityCode<T>(this eAffectCode eCode) where T : struct, System.IConvertible
    {
        T eRet = (T)System.Enum.ToObject(typeof(T), (int)eCode);
        if (!System.Enum.IsDefined(typeof(T), eRet))
        {
            return default(T);
        }

        return eRet;
    }

    /// <summary>
    /// Like GetPetAbilityCode, but it also returns default(T) unless both affect codes are equal.
    /// </summary>
    public static T GetPetAbilityCodeEqual<T>(this eAffectCode eSrcCode, eAffectCode eDestCode) where T : struct, System.IConvertible
    {
        T eRet = (T)System.Enum.ToObject(typeof(T), (int)eSrcCode);
        if (!System.Enum.IsDefined(typeof(T), eRet))
        {
            return default(T);
        }

        if (eSrcCode != eDestCode)
            return default(T);

        return eRet;
    }
}
