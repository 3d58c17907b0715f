using System.Collections.Generic;

/// <summary>
/// One buff or debuff on a character, made from one affect (hit index) of a skill by SettingBuff
/// of a subclass. BuffController keeps the list, counts m_fLifeTime down and removes the buff once
/// it has ended or failed; Start adds the affect to the controller's totals and End takes it away.
/// </summary>
public class BuffData
{
	public enum BUFF_STYLE
	{
		BUFF_STYLE_COUNT,
		BUFF_STYLE_REACTION,
	}

	public enum eBuffState
	{
		eNONE,
		eSTART,
		eEND,
		eFAIL,
	}

	public uint m_uiBuffIndex;
	public bool m_AddBuffFlag;
	public eBuffState m_BuffState;
	public BUFF_STYLE m_eBuffStyle;

	public CharacterBase m_SourceChar;
	protected BuffController m_Controller;

	public int m_iSkillCode;
	public eSkillActiveType m_eSkillType;
	public eAffectCode m_AffectCode;
	public long m_AffectValue;
	public eBuffType m_iType;
	public eBuff_Trait m_eTrait;
	public int m_iGroup;

	public float m_fBuffTime;
	public float m_fLifeTime;
	public float m_fSpecialTime;
	public float m_fTicTime;

	public int m_iRemoveDead;
	public int m_iRemoveHit;
	public int m_iRemoveStageOut;
	/// <summary>
	/// The attack, move, item and skill control values of the skill (BuffController.eBuffCharDisable
	/// order); 2 or more disables that action while the buff runs.
	/// </summary>
	public int[] m_iCharDisable = new int[(int)BuffController.eBuffCharDisable.eMAX];
	public List<int> m_iBuffEffectIndex = new List<int>();
	public List<int> m_iBuffHitEffectIndex = new List<int>();

	public string m_strSkillAffect;
	public string m_strAtlas;
	public string m_strSprite;

	public bool m_bOnce;
	public bool m_bDontprevent;

	/// <summary>
	/// Fills the buff from affect p_iHitIndex of the skill (its code, value and buff time at that
	/// index) and clears what a pooled object kept from its last use.
	/// </summary>
	protected void SetSkill(CharacterBase p_SourceChar, BuffController p_Controller, SkillDataInfo.SkillInfo p_kSkillInfo, int p_iHitIndex, BUFF_STYLE p_eStyle)
	{
		m_uiBuffIndex = 0;
		m_AddBuffFlag = false;
		m_BuffState = eBuffState.eNONE;
		m_eBuffStyle = p_eStyle;

		m_SourceChar = p_SourceChar;
		m_Controller = p_Controller;

		m_iSkillCode = p_kSkillInfo.skill_Code;
		m_eSkillType = p_kSkillInfo.skill_Type;
		m_AffectCode = p_kSkillInfo.system_Affect_Code[p_iHitIndex];
		m_AffectValue = p_kSkillInfo.system_Affect_Value[p_iHitIndex];
		m_iType = p_kSkillInfo.buff_Type;
		m_eTrait = p_kSkillInfo.buff_trait;
		m_iGroup = p_kSkillInfo.buff_Group;

		m_fBuffTime = 0f;
		if (p_kSkillInfo.buff_Time != null && p_kSkillInfo.buff_Time.Length > 0)
		{
			m_fBuffTime = p_kSkillInfo.buff_Time[p_iHitIndex < p_kSkillInfo.buff_Time.Length ? p_iHitIndex : 0];
		}
		m_fLifeTime = m_fBuffTime;
		m_fSpecialTime = 0f;
		m_fTicTime = 0f;

		m_iRemoveDead = p_kSkillInfo.buff_Dead;
		m_iRemoveHit = p_kSkillInfo.buff_Hit_Cancel;
		m_iRemoveStageOut = p_kSkillInfo.buff_Stage_Out;
		m_iCharDisable[(int)BuffController.eBuffCharDisable.eATTACK] = p_kSkillInfo.buff_Atk_Control;
		m_iCharDisable[(int)BuffController.eBuffCharDisable.eMOVE] = p_kSkillInfo.buff_Move_Control;
		m_iCharDisable[(int)BuffController.eBuffCharDisable.eITEM] = p_kSkillInfo.buff_Item_Control;
		m_iCharDisable[(int)BuffController.eBuffCharDisable.eSKILL] = p_kSkillInfo.buff_Skill_Control;

		m_iBuffEffectIndex.Clear();
		if (p_kSkillInfo.Buff_Effect != null)
		{
			m_iBuffEffectIndex.AddRange(p_kSkillInfo.Buff_Effect);
		}
		m_iBuffHitEffectIndex.Clear();
		if (p_kSkillInfo.skill_Hit_Effect != null)
		{
			m_iBuffHitEffectIndex.AddRange(p_kSkillInfo.skill_Hit_Effect);
		}

		m_strSkillAffect = p_kSkillInfo.skill_Affect;
		m_strAtlas = p_kSkillInfo.strAtlasName;
		m_strSprite = p_kSkillInfo.strSpriteName;

		m_bOnce = false;
		m_bDontprevent = false;
	}

	/// <summary>
	/// The buff takes effect: its value joins the controller's totals.
	/// </summary>
	public virtual void Start()
	{
		m_BuffState = eBuffState.eSTART;
		m_Controller.PushBuffDataValue(this);
	}

	/// <summary>
	/// The buff stops; a started buff takes its value back out of the totals (only once).
	/// </summary>
	public virtual void End()
	{
		if (m_BuffState == eBuffState.eSTART)
		{
			m_Controller.PopBuffDataValue(this);
		}
		m_BuffState = eBuffState.eEND;
	}

	/// <summary>
	/// The buff was refused (not added); it never took effect.
	/// </summary>
	public virtual void Fail()
	{
		m_BuffState = eBuffState.eFAIL;
	}

	/// <summary>
	/// The same buff came again: this one takes over the new value and times and runs again.
	/// </summary>
	public virtual void ReStart(BuffData p_NewBuff)
	{
		if (m_BuffState == eBuffState.eSTART)
		{
			m_Controller.PopBuffDataValue(this);
		}

		m_SourceChar = p_NewBuff.m_SourceChar;
		m_iSkillCode = p_NewBuff.m_iSkillCode;
		m_AffectValue = p_NewBuff.m_AffectValue;
		m_fBuffTime = p_NewBuff.m_fBuffTime;
		m_fLifeTime = p_NewBuff.m_fLifeTime;
		m_fSpecialTime = p_NewBuff.m_fSpecialTime;
		m_fTicTime = 0f;

		Start();
	}

	/// <summary>
	/// Called every frame while the buff runs; m_fTicTime counts the time since the buff started
	/// (or since the controller last reset it).
	/// </summary>
	public virtual void Update(float fDeltaTime)
	{
		m_fTicTime += fDeltaTime;
	}
}
