using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The NPC data types: an NPC's properties (one NPC_DATA row, plus the summon state when the NPC is a
/// player's summon), its drop rows (NPC_DROP_DATA), its model (NPC_MODEL_LIST) and a summon's
/// abilities.
/// </summary>
public class NpcInfo
{
	public class NpcProp
	{
		public uint Npc_Code;
		public string Npc_NameID;
		public uint Npc_ArcheType;
		public eNPC_BATTLE_TYPE Battle_Type;
		public eNPC_TYPE Npc_Type;
		public byte Npc_Size;
		public eNPC_CLASS Npc_Class;
		public byte Hit_Ani;
		public int Npc_Level;
		public eTargetState Identity_Fnd;
		public byte Npc_Search;
		public uint Search_Range;
		public byte Free_Activity;
		public uint First_Agro;
		public int Ai_Type;
		public uint Ai_Pattern_id;

		public float Dead_Zone;
		public float Alert_Distance_Min;
		public float Alert_Distance_Max;
		public float[] Att_CoolTime;
		public float Att_Speed;
		public float Walk_Speed;
		public float Run_Speed;

		public float Npc_AttackValue;
		public float Npc_DefenseValue;
		public float Npc_HPValue;
		public float Critical_Rate;
		public float Critical_Power;
		public float Accuracy_Rate;
		public float Dodge_Rate;
		public float DeBuffResist;

		public int[] Npc_skill_Id;
		public List<int> link_SkillCode;
		public List<int> link_SkillRate;

		public uint Drop_Id;
		public List<DropItemInfo> DropItemInfos = new List<DropItemInfo>();
		public int Die_Effect_Idx;
		public GameObject Die_EffectObj;

		// summon state
		public int Grade;
		public double SummonExp;
		public uint SummonExpLevel;
		public double SummonLevelMaxExp;
		public List<SummonPropetyOptions> SummonPropety = new List<SummonPropetyOptions>();
		public Dictionary<int, SummonPropetyLinkskill> _SummonPropetyLinkskill = new Dictionary<int, SummonPropetyLinkskill>();
		public bool Summon_Check_Acquire;
		public bool Summon_Check_isAcquire;
		public bool Summon_Check_equip;
		public bool Summon_Check_Die;
		public int Summon_EquipIndex;
		public int Summon_EquipObjIndex;
		public int Summon_nContentIndex;
		public int Summon_nCount;
		public string Summon_IconPathName;
		public string Summon_SkillIconName;
		public string Summon_TwoStartHis;
		public string Summon_ThreeStartHis;
		public string Summon_FourStartHis;
		public string Summon_FiveStartHis;

		public NpcProp()
		{
		}

		/// <summary>
		/// Fills the properties from NPC_DATA row nExcelIndex (CExcelData_NPC_DATA must be created).
		/// Cells start with a backtick like the other table cells: ATT_COOLTIME is "`min,max",
		/// NPC_SKILL_ID "`code,code,...", NORMAL_ATT_ID "`code:rate,code:rate,..." (the skills the NPC links into its normal attack, with their
		/// rates). The attack value is the middle of ATT_MIN and ATT_MAX.
		/// </summary>
		public NpcProp(int nExcelIndex)
		{
			CExcelData_NPC_DATA table = CExcelData_NPC_DATA.instance;

			Npc_Code = table.NPC_DATABASE_GetNPC_CODE(nExcelIndex);
			Npc_NameID = table.NPC_DATABASE_GetNPC_NAME_ID(nExcelIndex);
			Npc_ArcheType = table.NPC_DATABASE_GetNPC_ARCHETYPE(nExcelIndex);
			Battle_Type = (eNPC_BATTLE_TYPE)table.NPC_DATABASE_GetBATTLE_TYPE(nExcelIndex);
			Npc_Type = (eNPC_TYPE)table.NPC_DATABASE_GetNPC_TYPE(nExcelIndex);
			Npc_Size = table.NPC_DATABASE_GetNPC_SIZE(nExcelIndex);
			Npc_Class = (eNPC_CLASS)table.NPC_DATABASE_GetNPC_CLASS(nExcelIndex);
			Hit_Ani = table.NPC_DATABASE_GetHIT_ANI(nExcelIndex);
			Npc_Level = table.NPC_DATABASE_GetNPC_LEVEL(nExcelIndex);
			Identity_Fnd = (eTargetState)table.NPC_DATABASE_GetIDENTITY_FRIENDLY(nExcelIndex);
			Npc_Search = table.NPC_DATABASE_GetNPC_SEARCH(nExcelIndex);
			Search_Range = table.NPC_DATABASE_GetSEARCH_RANGE(nExcelIndex);
			Free_Activity = table.NPC_DATABASE_GetFREE_ACTIVITY(nExcelIndex);
			First_Agro = table.NPC_DATABASE_GetFIRST_AGRO(nExcelIndex);
			Ai_Type = (int)table.NPC_DATABASE_GetAI_TYPE(nExcelIndex);
			Ai_Pattern_id = table.NPC_DATABASE_GetAI_PATTERN_ID(nExcelIndex);

			Dead_Zone = table.NPC_DATABASE_GetDEAD_ZONE(nExcelIndex);
			Alert_Distance_Min = table.NPC_DATABASE_GetALERT_DISTANCE_MIN(nExcelIndex);
			Alert_Distance_Max = table.NPC_DATABASE_GetALERT_DISTANCE_MAX(nExcelIndex);
			Att_CoolTime = new float[2];
			string[] coolTimes = SplitValues(table.NPC_DATABASE_GetATT_COOLTIME(nExcelIndex));
			for (int i = 0; i < coolTimes.Length && i < Att_CoolTime.Length; i++)
			{
				Att_CoolTime[i] = float.Parse(coolTimes[i], System.Globalization.CultureInfo.InvariantCulture);
			}
			if (coolTimes.Length == 1)
			{
				Att_CoolTime[1] = Att_CoolTime[0];
			}
			Att_Speed = table.NPC_DATABASE_GetATTACK_SPEED(nExcelIndex);
			Walk_Speed = table.NPC_DATABASE_GetWALK_SPEED(nExcelIndex);
			Run_Speed = table.NPC_DATABASE_GetRUN_SPEED(nExcelIndex);

			Npc_AttackValue = (table.NPC_DATABASE_GetNPC_ATT_MIN(nExcelIndex) + table.NPC_DATABASE_GetNPC_ATT_MAX(nExcelIndex)) * 0.5f;
			Npc_DefenseValue = table.NPC_DATABASE_GetNPC_DEFENSE(nExcelIndex);
			Npc_HPValue = table.NPC_DATABASE_GetNPC_MAX_HP(nExcelIndex);
			Critical_Rate = table.NPC_DATABASE_GetNPC_CRITICAL_RATE(nExcelIndex);
			Critical_Power = table.NPC_DATABASE_GetNPC_CRITICAL_POWER(nExcelIndex);
			Accuracy_Rate = table.NPC_DATABASE_GetNPC_ACCURACY(nExcelIndex);
			Dodge_Rate = table.NPC_DATABASE_GetNPC_DODGE(nExcelIndex);
			DeBuffResist = table.NPC_DATABASE_GetNPC_DEBUFF_RESIST(nExcelIndex);

			string[] skills = SplitValues(table.NPC_DATABASE_GetNPC_SKILL_ID(nExcelIndex));
			Npc_skill_Id = new int[skills.Length];
			for (int i = 0; i < skills.Length; i++)
			{
				Npc_skill_Id[i] = int.Parse(skills[i]);
			}

			link_SkillCode = new List<int>();
			link_SkillRate = new List<int>();
			foreach (string link in SplitValues(table.NPC_DATABASE_GetNORMAL_ATT_ID(nExcelIndex)))
			{
				string[] parts = link.Split(':');
				link_SkillCode.Add(int.Parse(parts[0]));
				link_SkillRate.Add(parts.Length > 1 ? int.Parse(parts[1]) : 100);
			}

			Drop_Id = table.NPC_DATABASE_GetDROP_ID(nExcelIndex);
			Die_Effect_Idx = table.NPC_DATABASE_GetDIE_EFFECT(nExcelIndex);
			Summon_TwoStartHis = table.NPC_DATABASE_GetTWO_STAR_HISTORY(nExcelIndex);
			Summon_ThreeStartHis = table.NPC_DATABASE_GetTHREE_STAR_HISTORY(nExcelIndex);
			Summon_FourStartHis = table.NPC_DATABASE_GetFOUR_STAR_HISTORY(nExcelIndex);
			Summon_FiveStartHis = table.NPC_DATABASE_GetFIVE_STAR_HISTORY(nExcelIndex);
		}

		static string[] SplitValues(string strValue)
		{
			strValue = strValue == null ? null : strValue.TrimStart('`');
			if (string.IsNullOrEmpty(strValue))
			{
				return new string[0];
			}
			return strValue.Split(',');
		}
	}

	/// <summary>
	/// One ability of a summon: an affect code and its value (for a link skill, the skill code).
	/// </summary>
	public class SummonPropetyOptions
	{
		public eAffectCode AffectCode;
		public double Value;
	}

	/// <summary>
	/// A skill that a summon ability links in.
	/// </summary>
	public class SummonPropetyLinkskill
	{
		public eAffectCode AffectCode;
		public int skillcode;

		public SummonPropetyLinkskill(SummonPropetyOptions kOption)
		{
			AffectCode = kOption.AffectCode;
			skillcode = (int)kOption.Value;
		}
	}

	/// <summary>
	/// One NPC_DROP_DATA row: a drop of group IndexGroup, chosen by DropRate, of ValueCnt_Min to
	/// ValueCnt_Max.
	/// </summary>
	public class NpcDropData
	{
		public int IndexGroup;
		public int DropRate;
		public eDROP_TYPE DropType;
		public int DropRewardGroupID;
		public int ValueCnt_Min;
		public int ValueCnt_Max;
	}

	/// <summary>
	/// Where an NPC's model is: the folder and the prefab (NPC_MODEL_LIST).
	/// </summary>
	public class NpcModelList
	{
		public string Model_Data_route;
		public string Model_Prefabs_Name;
	}
}
