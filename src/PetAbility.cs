/*
 * Holds the pet ability totals that Pet fills, plus extension methods that maintain an NpcProp's
 * linked-skill dictionary. PetAbilityData stores three groups (pet stats, hero buffs and in-game
 * buffs) with reset helpers and a percent-to-multiplier conversion, but fills nothing itself.
 * PetAbility registers a linked-skill option under the grade that unlocks it, clears the
 * dictionary, and prunes it to the options unlocked at the current Grade, keeping one per skill
 * code.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 펫 어빌리티 데이터
/// </summary>
public class PetAbilityData
{
	/// <summary>
	/// Pet stat totals, summed from options. The first four are percentages and the rest are flat
	/// amounts.
	/// </summary>
	protected float m_fTotalPhysicalAttackRatio;
	protected float m_fTotalDefense;
	protected float m_fAttackSpeed;
	protected float m_fMoveSpeed;
	protected float m_fTotalAccuracy;
	protected float m_fTotalDodge;
	protected float m_fTotalCriticalRate;
	protected float m_fTotalCriticalPower;
	protected List<EPetAbilityLinkSkillCode> m_listAbilitySkills;

	/// <summary>
	/// Hero buff totals, kept separate from the pet's own stats.
	/// </summary>
	protected float m_fCharTotalAttack;
	protected float m_fCharTotalDefense;
	protected float m_fCharTotalCriticalRate;
	protected float m_fCharTotalCriticalPower;

	/// <summary>
	/// Flag buffs plus summed gold ratios.
	/// </summary>
	protected List<EPetAbilityInGameBuff> m_listAbilityInGameBuff;
	protected float m_fInGameBuffGetGoldRatio;
	protected float m_fInGameBuffSellItemGoldRatio;

	/// <summary>
	/// Both lists are left null here. Pet creates them, and ResetInGameBuff needs the buff list to
	/// exist.
	/// </summary>
	public PetAbilityData(){
	}

	/// <summary>
	/// Setters exist only for the stat group, which GetDirectAbillityData fills on a bare instance.
	/// </summary>
	public float TotalPhysicalAttackRatio { get { return m_fTotalPhysicalAttackRatio; } set { m_fTotalPhysicalAttackRatio = value; } }
	public float TotalDefense { get { return m_fTotalDefense; } set { m_fTotalDefense = value; } }
	public float AttackSpeed { get { return m_fAttackSpeed; } set { m_fAttackSpeed = value; } }
	public float MoveSpeed { get { return m_fMoveSpeed; } set { m_fMoveSpeed = value; } }
	public float TotalAccuracy { get { return m_fTotalAccuracy; } set{ m_fTotalAccuracy = value; } }
	public float TotalDodge { get { return m_fTotalDodge; } set { m_fTotalDodge = value; } }
	public float TotalCriticalRate { get { return m_fTotalCriticalRate; } set { m_fTotalCriticalRate = value; } }
	public float TotalCriticalPower { get { return m_fTotalCriticalPower; } set { m_fTotalCriticalPower = value; } }
	public List<EPetAbilityLinkSkillCode> ListAbilitySkills { get { return m_listAbilitySkills; } }

	public float CharTotalAttack { get { return m_fCharTotalAttack; } }
	public float CharTotalDefense { get { return m_fCharTotalDefense; } }
	public float CharTotalCriticalRate { get { return m_fCharTotalCriticalRate; } }
	public float CharTotalCriticalPower { get { return m_fCharTotalCriticalPower; } }

	public List<EPetAbilityInGameBuff> ListAbilityInGameBuff { get { return m_listAbilityInGameBuff; } }
	public float InGameBuffGetGoldRatio { get { return m_fInGameBuffGetGoldRatio; } }
	public float InGameBuffSellItemGoldRatio { get { return m_fInGameBuffSellItemGoldRatio; } }

	//---------------------------------------------------------------------------------------------------
	/// <summary>
	/// 기존 어빌리티 초기화
	/// </summary>
	protected void ResetAbility() {
		// Clears only the stat totals; the linked skill list is not touched here.
		m_fTotalPhysicalAttackRatio = 0.0f;
		m_fTotalDefense = 0.0f;
		m_fAttackSpeed = 0.0f;
		m_fMoveSpeed = 0.0f;
		m_fTotalAccuracy = 0.0f;
		m_fTotalDodge = 0.0f;
		m_fTotalCriticalRate = 0.0f;
		m_fTotalCriticalPower = 0.0f;
	}
	//---------------------------------------------------------------------------------------------------
	/// <summary>
	/// 기존 영웅 버프 초기화
	/// </summary>
	protected void ResetCharBuff() {
		m_fCharTotalAttack = 0.0f;
		m_fCharTotalDefense = 0.0f;
		m_fCharTotalCriticalRate = 0.0f;
		m_fCharTotalCriticalPower = 0.0f;
	}
	//---------------------------------------------------------------------------------------------------
	/// <summary>
	/// 인 게임 버프 초기화
	/// </summary>
	protected void ResetInGameBuff() {
		m_fInGameBuffGetGoldRatio = 0.0f;
		m_fInGameBuffSellItemGoldRatio = 0.0f;
		m_listAbilityInGameBuff.Clear();
	}
	protected float CalcRatio( float fValue ) {
		// Converts a percent total to a multiplier: 25 gives 1.25, -10 gives 0.9, and 0 leaves the
		// value unchanged.
		return 1.0f + (fValue * 0.01f);
	}
	//---------------------------------------------------------------------------------------------------
}

public static class PetAbility {
	//---------------------------------------------------------------------------------------------------
	public static void SetPetAbilityLinkSkill( this NpcInfo.NpcProp kNpcProperty, CAttackInfo kAttackInfo, int nIndex ) {
		NpcInfo.SummonPropetyOptions kPetAbility = kNpcProperty.SummonPropety[nIndex];
		eAffectCode eCode = kPetAbility.AffectCode;
		EPetAbilityLinkSkillCode eLinkSkill = PetAbilityLinkSkillCode.GetPetAbilityCode< EPetAbilityLinkSkillCode >( eCode );
		if ( eLinkSkill == EPetAbilityLinkSkillCode.INVALID_CODE ) return;		// 적용되지 않는 코드

		// Key nIndex+2 is the grade at which option nIndex takes effect under Pet.Initialize; for
		// example, index 0 maps to grade 2. Dictionary.Add throws on a repeated key, so the
		// dictionary must be reset before registering again.
		NpcInfo.SummonPropetyLinkskill kLinkSkill = new NpcInfo.SummonPropetyLinkskill( kPetAbility );
		kNpcProperty._SummonPropetyLinkskill.Add( nIndex+2, kLinkSkill );		// key값 추가
	}
	//---------------------------------------------------------------------------------------------------
	public static void ResetPetAbillityLinkSkill( this NpcInfo.NpcProp kNpcProperty ) {
		kNpcProperty._SummonPropetyLinkskill.Clear();
	}
	//---------------------------------------------------------------------------------------------------
	public static void PetAbilityLinkSkillLevelSorting( this NpcInfo.NpcProp kNpcProperty ) {
		Dictionary< int, NpcInfo.SummonPropetyLinkskill > dicInfo = kNpcProperty._SummonPropetyLinkskill;
		if ( dicInfo.Count <= 0 ) return;

		// 1. 레벨에 맞게 소팅
		int nGrade = kNpcProperty.Grade;

		// Copying into a SortedDictionary puts the keys (grades) in ascending order for the passes
		// below.
		SortedDictionary< int, NpcInfo.SummonPropetyLinkskill > kSortDic = new SortedDictionary< int, NpcInfo.SummonPropetyLinkskill >( dicInfo );
		SortedDictionary< int, NpcInfo.SummonPropetyLinkskill >.KeyCollection kKC = kSortDic.Keys;
		List< int > listKey = kKC.ToList();		// List에 미리 담아놓지 않으면 KC가 실시간으로 변경되면서 오작동
		Dictionary< int, KeyValuePair< int, NpcInfo.SummonPropetyLinkskill > > todic = new Dictionary< int, KeyValuePair< int, NpcInfo.SummonPropetyLinkskill > >();
		int nSkillCode = 0;
		NpcInfo.SummonPropetyLinkskill kLinkSkill = null;
		bool bResult = false;

		foreach ( int nKey in listKey ) {
			// Keeps only entries whose unlock grade is at or below the current Grade.
			if ( nKey <= nGrade )  continue;

			kSortDic.Remove( nKey );
		}

		// Walking ascending grades means a later entry with the same skill code overwrites an
		// earlier one, so each skill keeps its highest unlocked grade. For example, at Grade 4,
		// {2:A, 3:B, 4:A, 5:A} becomes A from grade 4 and B from grade 3.
		foreach ( KeyValuePair< int, NpcInfo.SummonPropetyLinkskill > val in kSortDic ) {
			kLinkSkill = val.Value;
			nSkillCode = kLinkSkill.skillcode;

			bResult = todic.ContainsKey( nSkillCode );
			if ( bResult ) todic[nSkillCode] = val;
			else todic.Add( nSkillCode, val );
		}

		listKey.Clear();
		kSortDic.Clear();
		// This clears the prop's original dictionary object, so any other reference to it ends up
		// empty.
		dicInfo.Clear();
		dicInfo = null;

		Dictionary< int, KeyValuePair< int, NpcInfo.SummonPropetyLinkskill > >.ValueCollection sortValues = todic.Values;
		kNpcProperty._SummonPropetyLinkskill.Clear();
		// The rebuilt dictionary is keyed by unlock grade again, holding one entry per skill code.
		kNpcProperty._SummonPropetyLinkskill = sortValues.ToDictionary( k => k.Key, k => k.Value );

	}
	//---------------------------------------------------------------------------------------------------


}
