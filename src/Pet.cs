/*
 * Turns a summoned pet's graded option list into ability totals, applies them in combat, and
 * handles its experience and level up. Initialize walks the options unlocked by the current Grade
 * and passes each one to the Register methods. Those methods sum stats, hero buffs and gold ratios
 * into the inherited PetAbilityData fields, collect linked skill codes and flag buffs, and arm a
 * one-shot self resurrection. SetAbility folds the stat totals into a DamageCalculationData, and
 * UseConsumableAutoSpell spends the resurrection until ResetAutoSpell or Reset arms it again.
 * GainExp only reports when the level maximum is reached, while SetSummonLevelUp applies the
 * server's level, refreshes the UI and rebuilds the pet object's damage data at full HP.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 전투 펫
/// </summary>
public class Pet : PetAbilityData {
	private SummonData m_kSummonData;
	private NpcInfo.NpcProp m_kNpcProp;
	/// <summary>
	/// Shared reference to the prop's option list in unlock order: entry i takes effect once Grade
	/// reaches i+2.
	/// </summary>
	private List<NpcInfo.SummonPropetyOptions> m_listSummonPropertys;
	/// <summary>
	/// Reference taken at construction. PetAbilityLinkSkillLevelSorting clears this dictionary
	/// object and assigns a new one to the prop, so after sorting this field no longer matches the
	/// prop's dictionary.
	/// </summary>
	private Dictionary<int, NpcInfo.SummonPropetyLinkskill> m_dicSummonLinkSkills;		// 펫 어빌리티와 연계된 스킬들

	/// <summary>
	/// INVALID_CODE when no option grants it, SUMMON_RESURRECTION when armed, and OVERUSED once
	/// UseConsumableAutoSpell spends it. Only ResetAutoSpell moves it out of OVERUSED.
	/// </summary>
	private EPetAbilityAutoSpell m_eAutoSelfResurrection;		// 자체 부활

	//---------------------------------------------------------------------------------------------------
	public Pet(SummonData kSummonData, NpcInfo.NpcProp kNpcProp) {
		m_kSummonData = kSummonData;
		m_kNpcProp = kNpcProp;
		m_listSummonPropertys = m_kNpcProp.SummonPropety;
		m_dicSummonLinkSkills = m_kNpcProp._SummonPropetyLinkskill;

		// The base class does not create these lists, so they must exist before ResetInGameBuff
		// clears the buff list.
		m_listAbilitySkills = new List<EPetAbilityLinkSkillCode>();
		m_listAbilityInGameBuff = new List<EPetAbilityInGameBuff>();
	}
	//---------------------------------------------------------------------------------------------------

	#region 기본

	public SummonData SummonData { get { return m_kSummonData; } }
	public NpcInfo.NpcProp KNpcProp { get { return m_kNpcProp; } }

	#endregion


	//---------------------------------------------------------------------------------------------------
	/// <summary>
	/// 펫의 어빌리티 초기화 (생성 및 레벨 업)
	/// </summary>
	public void Initialize()
	{
		int nGrade = m_kNpcProp.Grade;

		NpcInfo.SummonPropetyOptions kSummonProperty = null;
		// Totals are zeroed first because every Register method adds to them, and a second call
		// would otherwise double-count. The auto spell is not reset here, so a resurrection
		// already spent stays OVERUSED across a level up.
		ResetAbility();
		ResetCharBuff();
		ResetInGameBuff();

		// Grade N applies options 0 to N-2. For example, Grade 3 applies options 0 and 1, and
		// Grade 1 or less applies none. The option list needs at least Grade-1 entries.
		for ( int idx = 1; idx < nGrade; ++idx ) {
			kSummonProperty = m_listSummonPropertys[idx-1];

			// Every option goes through all five registrations. Each one converts the affect code
			// to its own enum and ignores the option when the result is INVALID_CODE.
			RegisterAbility( kSummonProperty );
			RegisterAbilityAutoSpell( kSummonProperty );
			RegisterCharBuff( kSummonProperty );
			RegisterAbilitySkill( kSummonProperty );
			RegisterAbilityInGameBuff( kSummonProperty );
		}
	}
	//---------------------------------------------------------------------------------------------------
	/// <summary>
	/// 초기화
	/// </summary>
	public void Reset() {
		ResetAbility();
		ResetCharBuff();
		ResetInGameBuff();
		ResetAutoSpell();
	}
	//---------------------------------------------------------------------------------------------------
	/// <summary>
	/// 1회성 펫 어빌리티 댤제/사용
	/// </summary>
	public void ResetAutoSpell() {
		// Cleared first so the OVERUSED guard in RegisterAbilityAutoSpell cannot block re-arming.
		// Afterwards the spell is armed again if any unlocked option grants it.
		m_eAutoSelfResurrection = EPetAbilityAutoSpell.INVALID_CODE;

		int nGrade = m_kNpcProp.Grade;
		NpcInfo.SummonPropetyOptions kSummonProperty = null;
		for ( int idx = 1; idx < nGrade; ++idx ) {
			kSummonProperty = m_listSummonPropertys[idx-1];
			RegisterAbilityAutoSpell( kSummonProperty );
		}
	}
	//---------------------------------------------------------------------------------------------------

	/// <summary>
	/// 스테이터스 갱신
	/// </summary>
	/// <param name="kSummonProperty"></param>
	//---------------------------------------------------------------------------------------------------
	private void RegisterAbility( NpcInfo.SummonPropetyOptions kSummonProperty ) {
		eAffectCode eCode = kSummonProperty.AffectCode;
		EPetAbilityCode eAbilityCode = PetAbilityLinkSkillCode.GetPetAbilityCode< EPetAbilityCode >( eCode );
		if ( eAbilityCode == EPetAbilityCode.INVALID_CODE ) return;		// 적용되지 않는 코드

		// Values are summed as plain numbers. SetAbility later treats the attack, defense and two
		// speed totals as percentages and adds the other four directly.
		switch ( eAbilityCode ) {
			case EPetAbilityCode.PHYSICAL_ATTACK_UP_RATIO:
				m_fTotalPhysicalAttackRatio += (float)kSummonProperty.Value;
				break;
			case EPetAbilityCode.PHYSICAL_DEFENSE_UP_RATIO:
				m_fTotalDefense += (float)kSummonProperty.Value;
				break;
			case EPetAbilityCode.ATTACK_SPEED_UP_RATIO:
				m_fAttackSpeed += (float)kSummonProperty.Value;
				break;
			case EPetAbilityCode.MOVE_SPEED_UP_RATIO:
				m_fMoveSpeed += (float)kSummonProperty.Value;
				break;
			case EPetAbilityCode.DODGE_RATIO:
				m_fTotalDodge += (float)kSummonProperty.Value;
				break;
			case EPetAbilityCode.ACCURACY_RATIO:
				m_fTotalAccuracy += (float)kSummonProperty.Value;
				break;
			case EPetAbilityCode.CRITICAL_RATE_RATIO:
				m_fTotalCriticalRate += (float)kSummonProperty.Value;
				break;
			case EPetAbilityCode.CRITICAL_POWER_RATIO:
				m_fTotalCriticalPower += (float)kSummonProperty.Value;
				break;
		}
	}
	//---------------------------------------------------------------------------------------------------
	/// <summary>
	/// 펫의 자동 스펠 등록
	/// </summary>
	/// <param name="kSummonProperty"></param>
	private void RegisterAbilityAutoSpell( NpcInfo.SummonPropetyOptions kSummonProperty ) {
		eAffectCode eCode = kSummonProperty.AffectCode;
		EPetAbilityAutoSpell eAutoSpell = PetAbilityLinkSkillCode.GetPetAbilityCode< EPetAbilityAutoSpell >( eCode );
		if ( eAutoSpell == EPetAbilityAutoSpell.INVALID_CODE ) return;		// 적용되지 않는 코드

		switch ( eAutoSpell ) {
			// Once the resurrection is spent, later registrations leave it spent until
			// ResetAutoSpell runs.
			case EPetAbilityAutoSpell.SUMMON_RESURRECTION:
				if ( m_eAutoSelfResurrection == EPetAbilityAutoSpell.OVERUSED ) break;		// 사용한 경우
				m_eAutoSelfResurrection = EPetAbilityAutoSpell.SUMMON_RESURRECTION;
				break;
		}
	}
	//---------------------------------------------------------------------------------------------------
	/// <summary>
	/// 펫 어빌리티를 통한 스킬 발동
	/// </summary>
	/// <param name="kSummonProperty"></param>
	private void RegisterAbilitySkill( NpcInfo.SummonPropetyOptions kSummonProperty ) {
		eAffectCode eCode = kSummonProperty.AffectCode;
		EPetAbilityLinkSkillCode eLinkSkill = PetAbilityLinkSkillCode.GetPetAbilityCode< EPetAbilityLinkSkillCode >( eCode );
		if ( eLinkSkill == EPetAbilityLinkSkillCode.INVALID_CODE ) return;		// 적용되지 않는 코드

		// Added without a duplicate check, one entry per matching option, in option order.
		m_listAbilitySkills.Add( eLinkSkill );
	}
	//---------------------------------------------------------------------------------------------------
	/// <summary>
	/// 펫 어빌리티를 통한 영웅 버프 효과
	/// </summary>
	/// <param name="kSummonProperty"></param>
	private void RegisterCharBuff( NpcInfo.SummonPropetyOptions kSummonProperty ) {
		eAffectCode eCode = kSummonProperty.AffectCode;
		EPetAbilityCharBuff eBuff = PetAbilityLinkSkillCode.GetPetAbilityCode< EPetAbilityCharBuff >( eCode );
		if ( eBuff == EPetAbilityCharBuff.INVALID_CODE ) return;		// 적용되지 않는 코드

		// These hero totals are only stored here and are read through the CharTotal properties.
		switch ( eBuff ) {
			case EPetAbilityCharBuff.eCHAR_PHYSICAL_ATTACK_UP_RATIO:
				m_fCharTotalAttack += (float)kSummonProperty.Value;
				break;
			case EPetAbilityCharBuff.eCHAR_PHYSICAL_DEFENSE_UP_RATIO:
				m_fCharTotalDefense += (float)kSummonProperty.Value;
				break;
			case EPetAbilityCharBuff.eCHAR_CRITICAL_RATE_RATIO:
				m_fCharTotalCriticalRate += (float)kSummonProperty.Value;
				break;
			case EPetAbilityCharBuff.eCHAR_CRITICAL_POWER_RATIO:
				m_fCharTotalCriticalPower += (float)kSummonProperty.Value;
				break;
		}
	}
	//---------------------------------------------------------------------------------------------------
	/// <summary>
	/// 펫 어빌리티중 인 게입 버프 효과
	/// </summary>
	/// <param name="kSummonProperty"></param>
	private void RegisterAbilityInGameBuff( NpcInfo.SummonPropetyOptions kSummonProperty ) {
		eAffectCode eCode = kSummonProperty.AffectCode;
		EPetAbilityInGameBuff eBuff = PetAbilityLinkSkillCode.GetPetAbilityCode< EPetAbilityInGameBuff >( eCode );
		if ( eBuff == EPetAbilityInGameBuff.INVALID_CODE ) return;		// 적용되지 않는 코드

		switch( eBuff ) {
			case EPetAbilityInGameBuff.GET_GOLD_RATIO:
				m_fInGameBuffGetGoldRatio += (float)kSummonProperty.Value;
				break;

			case EPetAbilityInGameBuff.SELL_ITEM_GOLD_RATIO:
				m_fInGameBuffSellItemGoldRatio += (float)kSummonProperty.Value;
				break;

			case EPetAbilityInGameBuff.HP_ALL:
			case EPetAbilityInGameBuff.RESURRECTION:
				// HP_ALL and RESURRECTION are flags kept once each, however many options grant
				// them, while the gold ratios sum.
				if ( m_listAbilityInGameBuff.Contains( eBuff ) ) return;
				m_listAbilityInGameBuff.Add( eBuff );
				break;
		}
	}
	//---------------------------------------------------------------------------------------------------


	//---------------------------------------------------------------------------------------------------
	/// <summary>
	/// 펫의 어빌리티 적용 (포인터 캐릭터의 스테이터스)
	/// </summary>
	/// <param name="kDamageData"></param>
	public void SetAbility( DamageCalculationData kDamageData ) {
		// Ratio stats are multiplied by 1 + total/100. For example, an attack total of 20 turns a
		// ratio of 1.5 into 1.8. Accuracy, dodge and critical totals are added as they are.
		kDamageData.fTOTAL_PHYSICAL_ATTACK_RATIO *= CalcRatio( m_fTotalPhysicalAttackRatio );
		kDamageData.fTOTAL_DEFENSE *= CalcRatio( m_fTotalDefense );
		// Speeds are scaled on the pet's own NpcProp rather than on kDamageData, so each call
		// scales the stored values once more.
		m_kNpcProp.Att_Speed *= CalcRatio( m_fAttackSpeed );
		m_kNpcProp.Run_Speed *= CalcRatio( m_fMoveSpeed );
		kDamageData.fTOTAL_ACCURACY += m_fTotalAccuracy;
		kDamageData.fTOTAL_DODGE += m_fTotalDodge;
		kDamageData.fTOTAL_CRITICAL_RATE += m_fTotalCriticalRate;
		kDamageData.fTOTAL_CRITICAL_POWER += m_fTotalCriticalPower;
	}
	//---------------------------------------------------------------------------------------------------

	public PetAbilityData GetDirectAbillityData() {
		// Recomputes only the stat totals into a new object and leaves this pet's accumulators
		// untouched. The new object's lists stay null.
		PetAbilityData kData = new PetAbilityData();

		int nGrade = m_kNpcProp.Grade;

		NpcInfo.SummonPropetyOptions kSummonProperty = null;
		eAffectCode eCode = eAffectCode.eNONE;
		EPetAbilityCode eAbilityCode = EPetAbilityCode.INVALID_CODE;
		for ( int idx = 1; idx < nGrade; ++idx ) {
			kSummonProperty = m_listSummonPropertys[idx-1];
			
			eCode = kSummonProperty.AffectCode;
			eAbilityCode = PetAbilityLinkSkillCode.GetPetAbilityCode< EPetAbilityCode >( eCode );
			if ( eAbilityCode == EPetAbilityCode.INVALID_CODE ) continue;		// 적용되지 않는 코드

			switch ( eAbilityCode ) {
				case EPetAbilityCode.PHYSICAL_ATTACK_UP_RATIO:
					kData.TotalPhysicalAttackRatio += (float)kSummonProperty.Value;
					break;
				case EPetAbilityCode.PHYSICAL_DEFENSE_UP_RATIO:
					kData.TotalDefense += (float)kSummonProperty.Value;
					break;
				case EPetAbilityCode.ATTACK_SPEED_UP_RATIO:
					kData.AttackSpeed += (float)kSummonProperty.Value;
					break;
				case EPetAbilityCode.MOVE_SPEED_UP_RATIO:
					kData.MoveSpeed += (float)kSummonProperty.Value;
					break;
				case EPetAbilityCode.DODGE_RATIO:
					kData.TotalDodge += (float)kSummonProperty.Value;
					break;
				case EPetAbilityCode.ACCURACY_RATIO:
					kData.TotalAccuracy += (float)kSummonProperty.Value;
					break;
				case EPetAbilityCode.CRITICAL_RATE_RATIO:
					kData.TotalCriticalRate += (float)kSummonProperty.Value;
					break;
				case EPetAbilityCode.CRITICAL_POWER_RATIO:
					kData.TotalCriticalPower += (float)kSummonProperty.Value;
					break;
			}
		}

		return kData;
	}
	//---------------------------------------------------------------------------------------------------
	/// <summary>
	/// 펫의 스펠 자동 사용
	/// </summary>
	/// <param name="kDamageData"></param>
	/// <returns></returns>
	public bool UseConsumableAutoSpell( DamageCalculationData kDamageData ) {
		// True only when armed. The state then moves to OVERUSED, so each arming yields exactly
		// one use.
		bool bResult = (m_eAutoSelfResurrection == EPetAbilityAutoSpell.SUMMON_RESURRECTION);
		if ( bResult ) {
			m_eAutoSelfResurrection = EPetAbilityAutoSpell.OVERUSED;

			kDamageData.SetMyPotion( 14 );
			return true;
		}
		return false;
	}
	//---------------------------------------------------------------------------------------------------

	//---------------------------------------------------------------------------------------------------
	/// <summary>
	/// 펫 경험치 설정 (수치 [ 레벨 ])
	/// </summary>
	/// <param name="nExp"></param>
	public bool GainExp( double nExp ) {
		bool bResult = false;

		// Experience accumulates on the prop. The return value only says whether the current
		// level's maximum is reached; the level itself changes only through SetSummonLevelUp.
		m_kNpcProp.SummonExp += nExp;
		bResult = GainLevelUp();

		return bResult;
	}
	/// <summary>
	/// 펫 레벨 설정 (임시 )
	/// </summary>
	/// <returns></returns>
	private bool GainLevelUp() {
		double dCurExp = m_kNpcProp.SummonExp;
        // Inclusive: experience equal to the maximum already counts as ready.
        if( dCurExp >= m_kNpcProp.SummonLevelMaxExp) {
			return true;
		}
		return false;
	}
	//---------------------------------------------------------------------------------------------
	/// <summary>
	///  펫 레벨업
	/// </summary>
	/// <param name="petinfos"></param>
	public void SetSummonLevelUp(blame_messages.PetInfo petinfos ) {
		double dCurExp = m_kNpcProp.SummonExp;
		int nSummonObjectIndext = m_kNpcProp.Summon_EquipObjIndex;
		// Summon_EquipObjIndex must be a valid index into m_PlayerSummonObjs.
		CharacterBase kCharArmy = NpcManager.instance.m_PlayerSummonObjs[ nSummonObjectIndext ];		// 영웅 개체

		// The new level comes from the server message, and the maximum experience is then looked
		// up for that level.
		m_kNpcProp.SummonExpLevel = (uint)petinfos.exp_level;
		m_kNpcProp.SummonLevelMaxExp = HeroMedalLvUpFactorData.GetSummonMaxExp( (int)m_kNpcProp.SummonExpLevel);
		
		SummonMenu_UpdateExpLevel();

		NpcManager.instance.Set_SummonExpAbility( m_kNpcProp );			// 레벨업 및 경험치 획득에 따른 펫 갱신
        // Damage data is rebuilt from the updated prop first, and HP is set to the new maximum
        // only afterwards, so the pet ends the level up at full health.
        kCharArmy.damageCalculationData.DataSetting(m_kNpcProp, kCharArmy.m_BuffController, kCharArmy.m_CharacterType);
		kCharArmy.damageCalculationData.fCURRENT_HIT_POINT	= kCharArmy.damageCalculationData.fMAX_HIT_POINT;
		kCharArmy.m_EffectSkillManager.FX_BUFF( kCharArmy, 549, -1.0f, false );
        kCharArmy.m_hpBar.SetHPBarValue();
	}
	/// <summary>
	/// UI 갱신 
	/// </summary>
	private void SummonMenu_UpdateExpLevel() {
		//--------------------------------------------------
		UI_SummonInfo kSummonInfo = InGameManager.instance.m_uiSummon.m_SummonInfo;
		int nListContentsIndex = m_kNpcProp.Summon_EquipIndex;
		if ( kSummonInfo != null ) {
			// Both the equipped slot and the full list entry show this pet, so both are refreshed.
			// When the summon info panel is absent, nothing is updated.
			kSummonInfo.Equipscontents[nListContentsIndex].Update_SetExpLevel( m_kNpcProp );
			kSummonInfo.contents[m_kNpcProp.Summon_nContentIndex].Update_SetExpLevel( m_kNpcProp );
		}
		//--------------------------------------------------
	}
	//---------------------------------------------------------------------------------------------------
}
