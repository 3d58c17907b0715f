using UnityEngine;
using ObteVex;

/// <summary>
/// 신규 데미지 계산
/// 
/// 명중 = A의 명중률 - B의 회피율에 대한 확률로 체크 
/// </summary>
public class DamageManager : BaseManager
{
    private const int RCFACTOR = 100;
    private static DamageManager m_Instance;

    // 명중 / 회피의 경우 %가 소숫점 첫째자리 까지로 출력이 되기때문에 연산시에는 10.0f로 나눠야 한다, 하지만 이것은 보정값이 아니라 원본 값이 아니기 때문에 
    // 데미지 처리시에는 보정 연산을 진행해 줘야한다.
    private readonly int m_nMaxPercent = 100001;
    /// <summary>
    /// Random.Range(int, int) excludes the max, so 100001 gives dice of 1..100000. Multiplying a
    /// 0–100 rate by 1000 maps it onto that range, so 92.5% becomes 92500.
    /// </summary>
    private readonly int m_nCorrectionValue = 1000;      // 이 값을 더해줌으로서 소숫점 첫째자리 까지 연산이 가능하게 끔 보정

    
    // 프로퍼티
    public static DamageManager instance
    {
        get
        {
            // Created on first access only, so Initialize runs once per instance.
            if (m_Instance == null)
            {
                // With MainManager present the instance is built through BaseManager.CreateManager;
                // otherwise it is constructed directly.
                if (MainManager.instance != null)
                {
                    m_Instance = BaseManager.CreateManager(typeof(DamageManager).Name).AddComponent<DamageManager>();
                }
                else
                {                    
                    m_Instance = new DamageManager();
                }
     
                m_Instance.Initialize();
            }
            return m_Instance;
        }
    }

    public override void Initialize() { base.Initialize(); }

    #region 명중판정

    /// <summary>
    /// 명중 판단 : 공격자의 명중률 - 방어자의 회피율
    /// </summary>
    /// <param name="p_AttackerData"></param>
    /// <param name="p_DefenderData"></param>
    /// <returns></returns>
    public bool AccuracyValid(DamageCalculationData p_AttackerData, DamageCalculationData p_DefenderData, SkillDataInfo.SkillInfo p_SkillInfo, int p_HitIndex)
    {
        // 명중 기본 값은 100 이다			
        float hitRate = 100f + p_AttackerData.fTOTAL_ACCURACY - p_DefenderData.fTOTAL_DODGE;

        // Clamping means 100 always hits and 0 never hits, because the dice minimum is 1. Accuracy
        // 12.5 against dodge 20 gives 92.5, a 92.5% hit chance.
        if (hitRate > 100f)
            hitRate = 100f;
        else if (hitRate < 0f)
            hitRate = 0f;

        hitRate *= m_nCorrectionValue;

        int attackDice = Random.Range(1, m_nMaxPercent);
           

        if (attackDice <= hitRate)
        {
            return true;
        }

        return false;
    }

    #endregion

    /// <summary>
    /// 공격자의 물리공격력 계산(장비 스텟에 의한 공격력 상승치 포함)
    /// </summary>
    public double DamageProcess(DamageCalculationData p_AttackerData, DamageCalculationData p_DefenderData, SkillDataInfo.SkillInfo p_SkillInfo, int p_HitIndex,
                                ref bool p_bCri, byte attackerType, byte defenderType)
    {		
        // 0---------------------------------------------------------------------------------------------
        // null 체크
        DamageCalculationData defenderData = p_DefenderData;
        DamageCalculationData attackerData = p_AttackerData;
 
        // Missing data returns 0 before any random draw or change to attackerData. Every other
        // path returns at least 1.
        if (attackerData == null || defenderData == null || p_SkillInfo == null)
        {
            return 0;
        }

        // 1. 공격력 계산---------------------------------------------------------------------------------------------
        float finalAttack = 0;
        float finalDamage = 0;
        float defenderGuard = 0;
        float finalCriticalDamage = 0f;
        float fDefenseTemp = 0f;

        // 2. 캐릭터 레벨, 스킬 데미지에 따른 수치 적용---------------------------------------------------------------------------------------------
        attackerData.SkillDataSetting(p_SkillInfo, p_HitIndex);
	
		// Runs after SkillDataSetting has set up attackerData for this hit, and overwrites
		// fPHYSICAL_ATTACK on the caller's object. Float Random.Range includes both ends.
		attackerData.fPHYSICAL_ATTACK = attackerData.nLV_ATTACK + Random.Range(attackerData.fITEM_FIX_ATTACK_MIN, attackerData.fITEM_FIX_ATTACK_MAX);
		
		// A multiplier of 0 or less means no multiplier.
		if(attackerData.fPHYSICAL_ATTACK_MULTI > 0)
		{
			attackerData.fPHYSICAL_ATTACK = attackerData.fPHYSICAL_ATTACK * attackerData.fPHYSICAL_ATTACK_MULTI;
		}
		
        // 디버프 방어력 감소 계산(Hero PC 으로 전달됨), 버프 103504 공격력 증가도 포함
        finalAttack = (float)((attackerData.fPHYSICAL_ATTACK * (1 + (attackerData.fTOTAL_PHYSICAL_ATTACK_RATIO + attackerData.fINC_ATTACK) * 0.01f) + attackerData.fTOTAL_PHYSICAL_ATTACK_ADD) * (1 - attackerData.fTOTAL_PHYSICAL_ATTACK_DOWN_RATIO * 0.01f));
		
        // With physical 100, ratio 20, inc 10, add 50 and down 10, the attack above is
        // (100*1.3+50)*0.9 = 162. Type 5 then adds 10% of the local player's item attack, read
        // from PlayerManager rather than from attackerData.
        if (attackerType == 5)
        {
            PlayerInfo myInfo = PlayerManager.instance.GetMyPlayerInfo();
            finalAttack += myInfo.m_ItemStatus.attack * 0.1f;
        }

        float finalDefence = defenderData.fTOTAL_DEFENSE;            
        fDefenseTemp = defenderData.fTOTAL_DEFENSE;

        // 펫 능력 102612 캐릭터의 물리공격력 증가
		// 공격자의 물리 공격력 펫오라, 펫어빌리 체크
        bool is_hero_pc = attackerType == 1 || attackerType == 2;
        
        // Only types 1 and 2 get the pet attack buff, and the same flag gates the pet crit buffs
        // below.
        if (is_hero_pc)
        {
            PetManager.Instance.AdditiveCharBuff(ref finalAttack, EPetAbilityCharBuff.eCHAR_PHYSICAL_ATTACK_UP_RATIO);
        }

        // 방어자의 물리 방어력 펫오라, 펫어빌리 체크
        if (defenderType == 1 || defenderType == 2)
        {
            PetManager.Instance.AdditiveCharBuff(ref finalDefence, EPetAbilityCharBuff.eCHAR_PHYSICAL_DEFENSE_UP_RATIO);
            fDefenseTemp = finalDefence;
        }

		// -------------------------최종 위력 판정 --------------------//

		// 공격자가 NPC 또는 특정 소환수인가?
        if (attackerType == 4)  // NPC 캐릭터와 골렘 캐릭터는 고유한 스텟사용하지 않고 해당 캐릭터가 가지고 있는 스텟을 그대로 사용
        {
            float finalFactor = 1f;
			
			// 방어자가 영웅 pc 인가?
            if (defenderType == 5 && defenderData.nCharacterLV >= 2) // NPC 공격자가 PC_HERO == 5 영웅에게 데미지를 줄 뒤
            {                
				// Level 2 gives about 0.69 and level 20 about 3.0. The level >= 2 check keeps
				// ln(1) = 0 and ln(0) out, so level 1 keeps factor 1.
				finalFactor = Mathf.Log(defenderData.nCharacterLV); // 자연 로그
            }
			
			// 아이템 총 방어력 * 0.1 을 더한다
			if(defenderType == 5)
			{
				PlayerInfo myInfo = PlayerManager.instance.GetMyPlayerInfo();
				// Adds 10% of the local player's item defence to fDefenseTemp, which is a local
				// copy, so only this hit's guard changes.
				fDefenseTemp += myInfo.m_ItemStatus.fTOTAL_ITEM_DEFENSE * 0.1f;//10%의 방덱값을 추가...
			}
			
            // The guard is D/(L*100 + D) with D the scaled defence, so it stays in [0,1) for
            // non-negative D. D=500 at attacker level 10 gives 500/1500 = 0.333, and the attack is
            // kept at 66.7%.
            defenderGuard = fDefenseTemp * (1 + defenderData.fINC_DEFENSE * 0.01f) * finalFactor / ((attackerData.nCharacterLV) * 100f + fDefenseTemp * (1 + defenderData.fINC_DEFENSE * 0.01f) * finalFactor);
        }
        else
        {
            float factor = 1;

            if (attackerType == 5)
            {
                // Type 5 squares the level term: level 10 becomes 100, then 10000 after *100.
                factor = attackerData.nCharacterLV;
            }

            // fINC_ATTACK is scaled by 0.001 here but 0.01 in the attack formula, so 100 raises
            // the level term by 10%.
            defenderGuard = (float)finalDefence * (1 + defenderData.fINC_DEFENSE * 0.01f) / ((attackerData.nCharacterLV * factor * (1 + attackerData.fINC_ATTACK * 0.001f) + attackerData.nWeaponLV) * 100f + (float)finalDefence * (1 + defenderData.fINC_DEFENSE * 0.01f)); // 스킬의 공격력과 캐릭터 레벨, 방어력의 비율을 변경
        }

        // 3. 데미지 감산 적용---------------------------------------------------------------------------------------------
        finalAttack = finalAttack * (1 - defenderGuard);        
        // A percent reduction of 30 leaves 0.7. Above 100 the result turns negative and the floor
        // at the end returns 1.
        float remainDamage = 1 - (float)defenderData.fREDUCTION_DAMAGE_RATIO * 0.01f;


        // Attack 200 with ratio 150 and add 30 gives 200*1.5+30 = 330.
        float SkillDamage = finalAttack * ((float)attackerData.nSKILL_PHYSICAL_DAMAGE_RATIO * 0.01f) + (float)attackerData.nSKILL_PHYSICAL_DAMAGE_ADD;

        // 4. 크리티컬 계산---------------------------------------------------------------------------------------------
        if (is_hero_pc)
        {
            float criValue = attackerData.fTOTAL_CRITICAL_RATE;
            // 펫 능력 102602 캐릭터의 치명타 발생 비율 증가
            PetManager.Instance.AdditiveCharBuff(ref criValue, EPetAbilityCharBuff.eCHAR_CRITICAL_RATE_RATIO);
            // This uses the same 1..100000 dice as the hit roll, after the pet buff is added. A
            // rate of 25.5 crits 25.5% of the time.
            if (Random.Range(1, m_nMaxPercent) <= criValue * m_nCorrectionValue)
            {
                float criDmgValue = attackerData.fTOTAL_CRITICAL_POWER;
                // 펫 능력 102608 캐릭터의 치명타 피해 증가
                PetManager.Instance.AdditiveCharBuff(ref criDmgValue, EPetAbilityCharBuff.eCHAR_CRITICAL_POWER_RATIO);

                // Critical power 50 multiplies skill damage by 1.5.
                finalCriticalDamage = SkillDamage * (1+criDmgValue * 0.01f);
                // p_bCri is only ever set to true here, so the caller must pass it in as false.
                p_bCri = true;
            }
            else
            {
                finalCriticalDamage = SkillDamage;
            }
        } else {
            if (Random.Range(1, m_nMaxPercent) <= attackerData.fTOTAL_CRITICAL_RATE * m_nCorrectionValue)
            {   
                // Hurt																	
                finalCriticalDamage = SkillDamage * (1 + attackerData.fTOTAL_CRITICAL_POWER * 0.01f);	//<---  치명타시 데미지
                p_bCri = true;
            }
            else
            {
                // Normal
                finalCriticalDamage = SkillDamage;
            }
        }

		//--------------------최종 데미지 주입 로직...
        finalDamage = finalCriticalDamage * remainDamage; // 최종 데미지에서 데미지 감소율 적용
        // Any hit past the null check deals at least 1, including zero or negative results.
        if (finalDamage < 1.0f)
        {
            return 1.0d;
        }
        return finalDamage;
    }

    /// <summary>
    /// 물리 데미지만 계산표 성공 캐릭터의 정보를 토대로 함
    /// </summary>
    /// <param name="p_AttackerData"></param>
    /// <param name="p_DefenderData"></param>
    /// <returns></returns>
    public float GetPhysicalDamage(DamageCalculationData p_AttackerData, DamageCalculationData p_DefenderData)
    {
        // There are no null checks, skill setup, multiplier, pet buffs, crit roll, damage
        // reduction or floor here, so the result can be below 1. fPHYSICAL_ATTACK on the caller's
        // data is still overwritten.
        DamageCalculationData attackerData = p_AttackerData;
        DamageCalculationData defenderData = p_DefenderData;

        // 1. 공격력 계산---------------------------------------------------------------------------------------------
        float nFinalAttack = 0;
        float nPhysicalDamage = 0;
        float fDefenderGuard = 0;
        float nFinalPhysicalDamage = 0f;

        // 2. 캐릭터 레벨, 스킬 데미지에 따른 수치 적용---------------------------------------------------------------------------------------------
        attackerData.fPHYSICAL_ATTACK = attackerData.nLV_ATTACK + Random.Range(attackerData.fITEM_FIX_ATTACK_MIN, attackerData.fITEM_FIX_ATTACK_MAX);

        // 디버프 방어력 감소 계산(Hero PC 으로 전달됨), 버프 103504 공격력 증가도 포함
        nFinalAttack = (float)((attackerData.fPHYSICAL_ATTACK *
                                (1 + (attackerData.fTOTAL_PHYSICAL_ATTACK_RATIO + attackerData.fINC_ATTACK) * 0.01f)
                                 + attackerData.fTOTAL_PHYSICAL_ATTACK_ADD) *
                                 (1 - attackerData.fTOTAL_PHYSICAL_ATTACK_DOWN_RATIO * 0.01f));

        fDefenderGuard = defenderData.fTOTAL_DEFENSE * (1 + defenderData.fINC_DEFENSE * 0.01f) /
                         (attackerData.nCharacterLV * (1 + attackerData.fINC_ATTACK * 0.001f) * 100f +
                         defenderData.fTOTAL_DEFENSE * (1 + defenderData.fINC_DEFENSE * 0.01f)); // 스킬의 공격력과 캐릭터 레벨, 방어력의 비율을 변경

        // Above level 50 with a weapon, this replaces the guard above, adds weapon level to
        // character level and drops fINC_ATTACK. Level 60, weapon 10 and defence 1400 give
        // 1400/8400 = 0.167.
        if(attackerData.nCharacterLV > 50 && attackerData.nWeaponLV != 0)
        {
            // 20.12.24 물생/물방 계산식 변경
            // 공식 : 공격자의 캐릭터 레벨+무기레벨, 방어자의 방어력, 공격자의 우도력 증가 => 방어자의 방어력/(공격자의 레벨+캐릭터레리*100)+방어자의방어력*방어자의방어력증가

            fDefenderGuard = defenderData.fTOTAL_DEFENSE * (1 + defenderData.fINC_DEFENSE * 0.01f) /
                 ((attackerData.nCharacterLV + attackerData.nWeaponLV) * 100f +
                 defenderData.fTOTAL_DEFENSE * (1 + defenderData.fINC_DEFENSE * 0.01f)); // 스킬의 공격력과 캐릭터 레벨, 방어력의 비율을 변경
        }
        // 3. 데미지 감산 적용---------------------------------------------------------------------------------------------
        nFinalPhysicalDamage = nFinalAttack * (1 - fDefenderGuard);

        return nFinalPhysicalDamage;
    }

    /// <summary>
    /// 물리 Dot데미지만 계산표 성공 캐릭터의 정보를 토대로 함
    /// </summary>
    /// <param name="p_AttackerData"></param>
    /// <param name="p_DefenderData"></param>
    /// <param name="p_SkillInfo"></param>
    /// <param name="p_HitIndex"></param>
    /// <returns></returns>
    public double DotDamageProcess(DamageCalculationData p_AttackerData, DamageCalculationData p_DefenderData, SkillDataInfo.SkillInfo p_SkillInfo, int p_HitIndex, byte attackerType, byte defenderType)
    {
        // 0---------------------------------------------------------------------------------------------
        // null 체크
        DamageCalculationData defenderData = p_DefenderData;
        DamageCalculationData attackerData = p_AttackerData;

        if (attackerData == null || defenderData == null || p_SkillInfo == null)
        {
            return 0;
        }

        // 1. 공격력 계산---------------------------------------------------------------------------------------------
        float finalAttack = 0;
        float finalDamage = 0;
        float defenderGuard = 0;
        float finalCriticalDamage = 0;

        // 2. 캐릭터 레벨, 스킬 데미지에 따른 수치 적용---------------------------------------------------------------------------------------------
        attackerData.SkillDataSetting(p_SkillInfo, p_HitIndex);
        // This follows the same steps as DamageProcess, but has no crit roll, and the skill damage
        // ratio is never applied.
        attackerData.fPHYSICAL_ATTACK = attackerData.nLV_ATTACK + Random.Range(attackerData.fITEM_FIX_ATTACK_MIN, attackerData.fITEM_FIX_ATTACK_MAX);

        if (attackerData.fPHYSICAL_ATTACK_MULTI > 0)
        {
            attackerData.fPHYSICAL_ATTACK = attackerData.fPHYSICAL_ATTACK * attackerData.fPHYSICAL_ATTACK_MULTI;
        }

        // 디버프 방어력 감소 계산(Hero PC 으로 전달됨), 버프 103504 공격력 증가도 포함

        finalAttack = (float)((attackerData.fPHYSICAL_ATTACK * ( 1 + ( attackerData.fTOTAL_PHYSICAL_ATTACK_RATIO + attackerData.fINC_ATTACK ) * 0.01f ) 
                              + attackerData.fTOTAL_PHYSICAL_ATTACK_ADD) * (1 - attackerData.fTOTAL_PHYSICAL_ATTACK_DOWN_RATIO * 0.01f));

        // 펫 능력 102612 캐릭터의 물리공격력 증가
        // 공격자의 물리 공격력 펫오라, 펫어빌리 체크

        bool is_hero_pc = attackerType == 1 || attackerType == 2;
        if (is_hero_pc)
        {
            PetManager.Instance.AdditiveCharBuff(ref finalAttack, EPetAbilityCharBuff.eCHAR_PHYSICAL_ATTACK_UP_RATIO);
        }


        float finalDefence = defenderData.fTOTAL_DEFENSE;
        // 방어자의 물리 방어력 펫오라, 펫어빌리 체크

        if (defenderType == 1 || defenderType == 2)
        {
            PetManager.Instance.AdditiveCharBuff(ref finalDefence, EPetAbilityCharBuff.eCHAR_PHYSICAL_DEFENSE_UP_RATIO);
        }

        // 최종 위력 판정
        if (attackerType == 4)  // NPC 캐릭터와 골렘 캐릭터는 고유한 스텟사용하지 않고 해당 캐릭터가 가지고 있는 스텟을 그대로 사용
        {
            // Type 4 here uses the plain level, with no log factor and no item defence bonus,
            // unlike DamageProcess.
            defenderGuard = finalDefence * (1 + defenderData.fINC_DEFENSE * 0.01f) /
                            (attackerData.nCharacterLV * 100f + finalDefence * (1 + defenderData.fINC_DEFENSE * 0.01f));
        }
        else
        {
            float factor = 1;

            if (attackerType == 5)
            {
                factor = attackerData.nCharacterLV;
            }

            defenderGuard = finalDefence * (1 + defenderData.fINC_DEFENSE * 0.01f) /
                           ((attackerData.nCharacterLV * factor * (1 + attackerData.fINC_ATTACK * 0.001f) + attackerData.nWeaponLV) * 100f + finalDefence * (1 + defenderData.fINC_DEFENSE * 0.01f)); // 스킬의 공격력과 캐릭터 레벨, 방어력의 비율을 변경
        }

        // 3. 데미지 감산 적용---------------------------------------------------------------------------------------------
        finalAttack = finalAttack * (1 - defenderGuard);
        float remainDamage = 1 - (float)defenderData.fREDUCTION_DAMAGE_RATIO * 0.01f;

        // 스킬 효과 치명타 무시하고 데미지만
        float SkillDamage = finalAttack + attackerData.nSKILL_PHYSICAL_DAMAGE_ADD;

        // Damage over time never crits; only the flat skill add is applied.
        finalCriticalDamage = SkillDamage;

        finalDamage = finalCriticalDamage * remainDamage; // 최종 데미지에서 여러가지 계산 후 나누기
        // Each tick past the null check deals at least 1.
        if ( finalDamage < 1.0f )
        {
            return 1.0d;
        }
		return finalDamage;
    }

    public float MinusChange(float p_fValue)
    {
        // NaN passes through unchanged, since NaN < 0 is false.
        if (p_fValue < 0f)
            return 0f;

        return p_fValue;
    }

    public void Clear()
    {

    }
}
