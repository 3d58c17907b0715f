/*
 * Holds one item's option values: a dictionary from affect codes to values, plus float stats read
 * and written through pass-through properties. Nothing here computes or validates values; callers
 * fill the dictionary and set the properties.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

public class ItemOptionData {
	// options 리스트
	public Dictionary<eAffectCode, float>		m_dyOptionValue = null;

	/// <summary>
	/// Every stat starts at zero and is stored as float.
	/// </summary>
	float							m_fITEM_FIX_ATTACK_MIN = 0f;
	float							m_fITEM_FIX_ATTACK_MAX = 0f;
	float							m_fTOTAL_LEVEL_PHYSICAL_ATTACK = 0f;//(byte)
	float							m_fTOTAL_LEVEL_PHYSICAL_DEFENSE = 0f;//(byte)
	float							m_fTOTAL_LEVEL_SHIELD_DEFENSE = 0f;//(byte)
	float							m_fTOTAL_LEVEL_ACCURACY_RATE = 0f;//(byte)
	float							m_fTOTAL_ITEM_DEFENSE = 0f;//(ushort)
	float							m_fTOTAL_ITEM_MAX_HP = 0f;//(ushort)
	float							m_fTOTAL_ITEM_FIX_SUB_WEAPON_OPTION = 0f;//(byte)
	float							m_fTOTAL_ITEM_SPECIAL_GUAGE = 0f;//(byte)
	float							m_fTOTAL_ITEM_SPECIAL_GUAGE_RECHARGE = 0f;//(byte)
	float							m_fTOTAL_SHIELD_DEFENSE = 0f;//(ushort)

	float							m_fPVP_ADDITIONAL_ATTACK_VALUE = 0f;
	float							m_fPVP_ADDITIONAL_DEFENSE_VALUE = 0f;

	/// <summary>
	/// These four back fSHIELD_DEFENSE, fSHIELD_DEFENSE_RATE, fSHIELD_DAMAGE_DECLINE and
	/// fSHIELD_DURABILITY. They are separate from the TOTAL shield fields above.
	/// </summary>
	float								m_fShieldDefense = 0.0f;
	float								m_fShieldDefenseRate = 0.0f;
	float								m_fShieldDamageDecline = 0.0f;
	float								m_fShieldDurability = 0.0f;			//방패의 내구도

	// 생성자와 소멸자
	public ItemOptionData()
	{
	}
	~ItemOptionData()
	{
	}

	/// <summary>
	/// m_dyOptionValue starts null and the constructor does not create it. It must be assigned
	/// before this call, or ContainsKey throws NullReferenceException. An affect code with no entry
	/// reads as 0.
	/// </summary>
	public float GetItemOption(eAffectCode p_eAffectCode)
	{
		if ( m_dyOptionValue.ContainsKey ( p_eAffectCode ) == true )
			return m_dyOptionValue[p_eAffectCode];
		else
			return 0f;
	}


	/// <summary>
	/// Each property below passes straight through to its field, with no clamping or change
	/// notification.
	/// </summary>
	public float fITEM_FIX_ATTACK_MIN
	{
		get{ 
			return m_fITEM_FIX_ATTACK_MIN; }
		set{ 
			m_fITEM_FIX_ATTACK_MIN = value; }
	}

	public float fITEM_FIX_ATTACK_MAX
	{
		get{ 
			return m_fITEM_FIX_ATTACK_MAX; }
		set{ 
			m_fITEM_FIX_ATTACK_MAX = value; }
	}

	public float fTOTAL_LEVEL_PHYSICAL_ATTACK
	{
		get{ 
			return m_fTOTAL_LEVEL_PHYSICAL_ATTACK; }
		set{ 
			m_fTOTAL_LEVEL_PHYSICAL_ATTACK = value; }
	}

	public float fTOTAL_LEVEL_PHYSICAL_DEFENSE
	{
		get{ 
			return m_fTOTAL_LEVEL_PHYSICAL_DEFENSE; }
		set{ 
			m_fTOTAL_LEVEL_PHYSICAL_DEFENSE = value; }
	}

	/// <summary>
	/// Separate from both fTOTAL_SHIELD_DEFENSE and fSHIELD_DEFENSE; the three properties read
	/// different fields.
	/// </summary>
	public float fTOTAL_LEVEL_SHIELD_DEFENSE
	{
		get{ 
			return m_fTOTAL_LEVEL_SHIELD_DEFENSE; }
		set{ 
			m_fTOTAL_LEVEL_SHIELD_DEFENSE = value; }
	}

	public float fTOTAL_LEVEL_ACCURACY_RATE
	{
		get{ 
			return m_fTOTAL_LEVEL_ACCURACY_RATE; }
		set{ 
			m_fTOTAL_LEVEL_ACCURACY_RATE = value; }
	}

	public float fTOTAL_ITEM_DEFENSE
	{
		get{ 
			return m_fTOTAL_ITEM_DEFENSE; }
		set{ 
			m_fTOTAL_ITEM_DEFENSE = value; }
	}

	public float fTOTAL_ITEM_MAX_HP
	{
		get{ 
			return m_fTOTAL_ITEM_MAX_HP; }
		set{ 
			m_fTOTAL_ITEM_MAX_HP = value; }
	}

	public float fTOTAL_ITEM_FIX_SUB_WEAPON_OPTION
	{
		get{ 
			return m_fTOTAL_ITEM_FIX_SUB_WEAPON_OPTION; }
		set{ 
			m_fTOTAL_ITEM_FIX_SUB_WEAPON_OPTION = value; }
	}

	public float fTOTAL_ITEM_SPECIAL_GUAGE
	{
		get{ 
			return m_fTOTAL_ITEM_SPECIAL_GUAGE; }
		set{ 
			m_fTOTAL_ITEM_SPECIAL_GUAGE = value; }
	}

	public float fTOTAL_ITEM_SPECIAL_GUAGE_RECHARGE
	{
		get{ 
			return m_fTOTAL_ITEM_SPECIAL_GUAGE_RECHARGE; }
		set{ 
			m_fTOTAL_ITEM_SPECIAL_GUAGE_RECHARGE = value; }
	}

	public float fTOTAL_SHIELD_DEFENSE
	{
		get{ 
			return m_fTOTAL_SHIELD_DEFENSE; }
		set{ 
			m_fTOTAL_SHIELD_DEFENSE = value; }
	}

	/// <summary>
	/// Reads m_fShieldDefense, not m_fTOTAL_SHIELD_DEFENSE.
	/// </summary>
	public float fSHIELD_DEFENSE
	{
		get{ 
			return m_fShieldDefense; }
		set{ 
			m_fShieldDefense = value; }
	}

	public float fSHIELD_DEFENSE_RATE
	{
		get{ 
			return m_fShieldDefenseRate; }
		set{ 
			m_fShieldDefenseRate = value; }
	}

	public float fSHIELD_DAMAGE_DECLINE
	{
		get{ 
			return m_fShieldDamageDecline	;}
		set{ 
			m_fShieldDamageDecline	= value; }
	}

	public float fPVP_ADDITIONAL_ATTACK_VALUE
	{
		get{ 
			return m_fPVP_ADDITIONAL_ATTACK_VALUE; }
		set{ 
			m_fPVP_ADDITIONAL_ATTACK_VALUE = value; }
	}

	public float fPVP_ADDITIONAL_DEFENSE_VALUE
	{
		get{
			return m_fPVP_ADDITIONAL_DEFENSE_VALUE; }
		set{
			m_fPVP_ADDITIONAL_DEFENSE_VALUE = value; }
	}
	/// <summary>
	/// Backs onto m_fShieldDurability, which is declared with the other shield fields rather than
	/// beside the PvP values.
	/// </summary>
	public float fSHIELD_DURABILITY
	{
		get{ 
			return m_fShieldDurability; }
		set{ 
			m_fShieldDurability = value; }
	}
}
