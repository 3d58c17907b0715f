/*
 * Builds a potion's catalog data from one row of the potion table. PotionCount and StartTime are
 * not set here and are left for callers to fill in; PotionCode and PotionIcon also have public
 * setters.
 */
using UnityEngine;

public class PotionData
{
	private int m_nExcelIndex;

	public PotionData()
	{
	}

    public PotionData(int nExcelIndex)
    {
		///////////////// ExcelData 먼저 초젹화

		m_nExcelIndex = nExcelIndex;

		PotionCode = CExcelData_POTION_DATA.instance.POTION_DATABASE_GetPOTION_CODE(nExcelIndex);
		PotionNameId = CExcelData_POTION_DATA.instance.POTION_DATABASE_GetPOTION_NAME_ID(nExcelIndex);
		PotionHistoryId = CExcelData_POTION_DATA.instance.POTION_DATABASE_GetPOTION_HISTORY_ID(nExcelIndex);
		PotionKind = (ePOTION_KIND)CExcelData_POTION_DATA.instance.POTION_DATABASE_GetPOTION_KIND(nExcelIndex);
		PotionEffectRatio = CExcelData_POTION_DATA.instance.POTION_DATABASE_GetEFFECT_RATIO(nExcelIndex);
		PotionAbilityLinkId = CExcelData_POTION_DATA.instance.POTION_DATABASE_GetABILITY_LINK_ID(nExcelIndex);
		PotionCoolTime = CExcelData_POTION_DATA.instance.POTION_DATABASE_GetCOOL_TIME(nExcelIndex);
		PotionIcon = CExcelData_POTION_DATA.instance.POTION_DATABASE_GetPOTION_ICON(nExcelIndex);
    }

	/// <summary>
	/// Backed by a byte. The value cast from the table is not checked, so a code without a member
	/// keeps its number, and the defined codes jump from 4 to 14.
	/// </summary>
	public enum ePOTION_KIND : byte
	{
		NONE = 0,
		HEAL =	1,	        // HP 회복
		ATTACK =2,	    // 일시적 공격력 증가
		GAME_SPEED =3,	// 게임 속도 배속
        AUTO_SKILL = 4,
        POSION_FULL = 14,
  

    }

	#region [ PotionData ]

    public uint PotionCode { get; set; }
    public string PotionNameId { get; private set; }
    public string PotionHistoryId { get; private set; }


    public ePOTION_KIND PotionKind { get; private set; }

    public ushort PotionEffectRatio { get; private set; }
    public uint PotionAbilityLinkId { get; private set; }
    public float PotionCoolTime { get; private set; }
    public string PotionIcon { get; set; }

    public uint PotionCount { get; set; }
    public long StartTime { get; set; }


	#endregion
}
