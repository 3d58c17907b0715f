/*
 * Carries one skill's data as plain public fields with no constructor or logic: its identity and
 * names, casting and targeting rules, cooldown and area, the affect, link and chain lists, buff
 * settings, the numeric ids of its icon, animations, sounds and effects, and the resource records
 * for those ids. No field has an initializer, so every list, array and record reference is null
 * until the loader assigns it.
 */
using System.Collections.Generic;

namespace SkillDataInfo
{
	/// <summary>
	/// A skill as SkillDataManager.Load builds it from SKILL_DATA, with the effects, animations and
	/// projectiles it names. The default_ values keep the table values while skill attributes change
	/// the live ones.
	/// </summary>
	public class SkillInfo
	{
		public int skill_Code;
		public int nextSkill_index;
		public string skill_Name;
		public string skill_History;
		public string skill_Affect;
		public byte class_Type;
		public byte skill_lv;
		public eRequireUseState req_Use_State;
		public eSkillActiveType skill_Type;
		public eCastingType casting_Type;
		public eTargetState target_State;
		public eTargetType target_Type;
		public eSkillActionType action_Type;
		public float casting_Time;
		public int casting_Time_Count;
		public byte skill_Cancel;
		public byte hit_Cancel;
		public List<int> hit_Ani;

		public float coolTime;
		public float default_coolTime;
		public eDirTypeSelect direction;
		public float area_Size;
		public int area_Angle;
		public float skill_Dist;
		public float dist_Range;

		public List<eAffectCode> system_Affect_Code;
		public List<int> system_Affect_Value;
		/// <summary>
		/// The default_ copies keep their table values only if they are separate list or array
		/// instances from the live fields; if both fields held one shared reference, attribute
		/// changes would alter the defaults too.
		/// </summary>
		public List<int> default_system_Affect_Value;
		public List<float> Stop_time;
		public List<int> link_Skill_Code;
		public List<int> link_Skill_Rate;
		public List<int> default_link_Skill_Rate;
		public List<int> chain_Condition;
		public List<int> chain_Affect_Code;
		public List<int> chain_Affect_Rate;

		public eBuffType buff_Type;
		public eBuff_Trait buff_trait;
		public byte buff_Group;
		public byte buff_Lv;
		public float[] buff_Time;
		public float[] default_buff_Time;
		public byte buff_Dead;
		public byte buff_LogOut;
		public byte buff_Stage_Out;
		public byte buff_Hit_Cancel;
		public byte buff_Atk_Control;
		public byte buff_Move_Control;
		public byte buff_Item_Control;
		public byte buff_Skill_Control;

		public int skill_Icon;
		public string strAtlasName;
		public string strSpriteName;
		public List<int> skill_Animation;
		public List<int> skill_Sound;
		public List<int> skill_Effect;
		public List<int> skill_Hit_Effect;
		public List<int> Buff_Effect;
		public List<float> projectile_Speed;
		public List<int> projectile_Effect;
		public byte target_Chase;
		public int Guide_Effect;

		/// <summary>
		/// effGuideInfo is a single record, as Guide_Effect is a single id, while the other effect
		/// fields are lists like the id lists they sit beside.
		/// </summary>
		public List<EffectResInfo> effBodyInfo;
		public List<EffectResInfo> effBuffInfo;
		public List<EffectResInfo> effHitInfo;
		public List<EffectResInfo> effProjectTileInfo;
		public EffectResInfo effGuideInfo;
		public List<AnimationResInfo> aniResInfo;
		public List<ProjectTileInfo> projectTileInfo;

		public int nSkillGroup;
		public int AttackPush;
		public int AddClassBuff;
	}
}
