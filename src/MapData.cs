/*
 * Builds one stage's settings from map table row nIndex, parsing comma-separated cells into mini
 * shop skill codes and prices, the potion reward and the fog colour. It also offers mini shop
 * helpers for the UI. The mini shop has four slots: slots 0 to 2 are skills whose icons and
 * descriptions are looked up through SkillDataManager's skill code map, and slot 3 is the auto
 * skill, which has only a price. Purchase choices live in the current character's shop info, keyed
 * by a mode name, and not in MapData.
 */
using UnityEngine;

public class MapData
{
	public MapData(int nIndex)
	{
		string[] reward;
		string[] itemData;
		StageIndex		= (int)CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_INDEX( nIndex );
		ModeType		= (eMAP_MODE_TYPE)CExcelData_MAP_DATA.instance.MAP_DATABASE_GetMODE_TYPE( nIndex );
		ThemeIndex		= CExcelData_MAP_DATA.instance.MAP_DATABASE_GetTHEME_INDEX( nIndex );
		StageName		= CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_NAME( nIndex );
		StageHistory	= CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_HISTORY( nIndex );
		StageFileName	= CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSTAGE_FILE_NAME( nIndex );

		RewardGold		= CExcelData_MAP_DATA.instance.MAP_DATABASE_GetREWARD_GOLD( nIndex );
		m_RewardCoin	= CExcelData_MAP_DATA.instance.MAP_DATABASE_GetREWARD_EXP( nIndex );
		RewardGroup		= CExcelData_MAP_DATA.instance.MAP_DATABASE_GetREWARD_GROUP( nIndex );
		SpawnBinFile	= CExcelData_MAP_DATA.instance.MAP_DATABASE_GetSPAWN_BIN_FILE( nIndex );
		NextStage		= (int)CExcelData_MAP_DATA.instance.MAP_DATABASE_GetNEXT_STAGE_INDEX( nIndex );
		EventTriggerIndex = (int)CExcelData_MAP_DATA.instance.MAP_DATABASE_GetEVENTTRIGGER_INDEX( nIndex );
		// Only the last decimal digit of the table value is kept, so 12 becomes 2 and 10 becomes
		// 0.
		curStageIndex	= CExcelData_MAP_DATA.instance.MAP_DATABASE_GetNOT_STAGE_NUM( nIndex ) % 10;

		OptimalAtt		= CExcelData_MAP_DATA.instance.MAP_DATABASE_GetOPTIMAL_ATT( nIndex );

		Normal_NpcHP	= CExcelData_MAP_DATA.instance.MAP_DATABASE_GetNormal_NPC_HP( nIndex );

		// Slots 0 to 2 hold the three skill prices and slot 3 holds the auto skill price, matching
		// the idx used by SetMiniShopBuff.
		MiniShopPrice = new uint[4];
		// Each item cell must split into at least a skill code and a price; a cell with fewer
		// parts makes the index throw, and a non-numeric part makes uint.Parse throw, so
		// construction stops.
		itemData = UtilManager.instance.GetDataValue( CExcelData_MAP_DATA.instance.MAP_DATABASE_GetITEM_1( nIndex ), ",");
		MiniShop_1st_SkillCode = uint.Parse( itemData[0] );
		MiniShopPrice[0] = uint.Parse(itemData[1]);
		
		itemData = UtilManager.instance.GetDataValue( CExcelData_MAP_DATA.instance.MAP_DATABASE_GetITEM_2( nIndex ), ",");
		MiniShop_2nd_SkillCode = uint.Parse(itemData[0]);
		MiniShopPrice[1] = uint.Parse(itemData[1]);
		
		itemData = UtilManager.instance.GetDataValue( CExcelData_MAP_DATA.instance.MAP_DATABASE_GetITEM_3( nIndex ), ",");
		MiniShop_3rd_SkillCode = uint.Parse(itemData[0]);
		MiniShopPrice[2] = uint.Parse( itemData[1] );
		
		MiniShopPrice[3] = CExcelData_MAP_DATA.instance.MAP_DATABASE_GetAUTO_SKILL( nIndex );
	
		KillCount		= CExcelData_MAP_DATA.instance.MAP_DATABASE_GetKILL_COUNT( nIndex );
		
		reward = UtilManager.instance.GetDataValue( CExcelData_MAP_DATA.instance.MAP_DATABASE_GetREWARD_POTION( nIndex ), ",");
		RewardPotion_code		= int.Parse( reward[0] );
		RewardPotion_count		= uint.Parse( reward[1]);
		
		itemData = UtilManager.instance.GetDataValue( CExcelData_MAP_DATA.instance.MAP_DATABASE_GetFOG_COLOR( nIndex ), ",");
		FogColor		= new uint[3];
		// A NONE cell falls back to the scene's current fog colour scaled from 0-1 to 0-255, so a
		// red of 0.5 becomes 127 after truncation; otherwise three numeric parts are required.
		if(itemData[0].Equals("NONE"))
		{
			FogColor[0]		= (uint)(RenderSettings.fogColor.r * 255);
			FogColor[1] 	= (uint)(RenderSettings.fogColor.g * 255);
			FogColor[2] 	= (uint)(RenderSettings.fogColor.b * 255);
		}
		else
		{
			FogColor[0]		= uint.Parse(itemData[0]);
			FogColor[1] 	= uint.Parse(itemData[1]);
			FogColor[2] 	= uint.Parse(itemData[2]);
		}

	}

	public int	ThemeIndex		{ get; private set; }
	public eMAP_MODE_TYPE ModeType{ get; private set; }
	public int	StageIndex		{ get; private set; }
	public int curStageIndex	{ get; set; }
	public int	NextStage		{ get; private set; }
	public string	StageName		{ get; private set; }
	public string	StageHistory	{ get; private set; }
	public int	EventTriggerIndex	{ get; private set; }
	public string	StageFileName	{ get; private set; }
	public uint OptimalAtt		{ get; private set; }
	public uint	RewardGroup		{ get; private set; }
	public uint RewardGold		{ get; private set; }
	public uint m_unRewardExp	{ get; private set; }
	public uint	m_RewardCoin	{ get; private set; }
	public string	SpawnBinFile	{ get; private set; }
	public uint MiniShop_1st_SkillCode	{ get; private set; }
	public uint MiniShop_2nd_SkillCode	{ get; private set; }
	public uint MiniShop_3rd_SkillCode	{ get; private set; }
	
	public int	KillCount		{ get; private set; }
	
	public uint Normal_NpcHP	{ get; private set; }

	public int RewardPotion_code{ get; private set; }
	public uint RewardPotion_count{ get; private set; }

	/// <summary>
	/// These flags are not read from the table; MapManager's SetMapInfosFromServer and Refresh set
	/// them.
	/// </summary>
	public bool	IsClear			{ get; set; }
	public bool	IsOpen			{ get; set; }
	public uint[] MiniShopPrice { get; private set; }
	public uint[] FogColor { get; private set; }

	/// <summary>
	/// Fills one mini shop slot's icon and price label. For idx 0 to 2, the slot's skill code maps
	/// through skillCodeDic to a skill row, that row's icon id maps through dyIconListSequenceIndex
	/// to an icon list row, and the icon row supplies the atlas and sprite. For idx 3 or more, only
	/// the price text is set, from slot 3, and the icon is left as it was. The codes and prices
	/// come from mData, not from this instance.
	/// </summary>
	public void SetMiniShopBuff(MapData mData, ref UISprite iconImg, ref UILabel cost, int idx)
	{
		int a = 0;

		if(idx < 3)
		{
			switch(idx)
			{
			case 0:
				a = CDataManager.dyIconListSequenceIndex[ (uint)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_ICON( SkillDataManager.instance.skillCodeDic[(int)mData.MiniShop_1st_SkillCode] ) ];
				break;
			case 1:
				a = CDataManager.dyIconListSequenceIndex[ (uint)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_ICON( SkillDataManager.instance.skillCodeDic[(int)mData.MiniShop_2nd_SkillCode] ) ];
				break;
			case 2:
				a = CDataManager.dyIconListSequenceIndex[ (uint)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_ICON( SkillDataManager.instance.skillCodeDic[(int)mData.MiniShop_3rd_SkillCode] ) ];
				break;		
			}

			iconImg.atlas = ResourceManager.instance.GetAtlas( CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetATLAS_NAME( a ) );
			iconImg.spriteName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetSPRITE_NAME( a );
			cost.text = mData.MiniShopPrice[idx].ToString();
		}
		else
		{
			cost.text = mData.MiniShopPrice[3].ToString();
		}
	}


	/// <summary>
	/// Returns the skill description for slots 0 to 2 of mData and null for any other idx,
	/// including the auto skill slot 3.
	/// </summary>
	public string GetMiniShopDescription(MapData mData, int idx)
	{
		switch(idx)
		{
		case 0:
			return CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_HISTORY(SkillDataManager.instance.skillCodeDic[(int)mData.MiniShop_1st_SkillCode]);
		case 1:
			return CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_HISTORY(SkillDataManager.instance.skillCodeDic[(int)mData.MiniShop_2nd_SkillCode]);
		case 2:
			return CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_HISTORY(SkillDataManager.instance.skillCodeDic[(int)mData.MiniShop_3rd_SkillCode]);
		default:
			return null;
		}

	}

	/// <summary>
	/// True when the shop info for mName has no slot bought; the loop count is the length of the
	/// buy flags.
	/// </summary>
	public bool IsAllBuffItemOff(string mName)
	{
		CharacterLobbyInfo cInfo = UserManager.instance.m_CurPlayingCharInfo;
		// An empty flag array counts as all off and returns true.
		for(int i=0 ; i<cInfo.mShopInfos[mName].bMiniShopBuy.Length ; i++)
		{	
			if(cInfo.mShopInfos[mName].bMiniShopBuy[i])
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// A mini shop toggle of mode mName was set (bCheck) or cleared: the buy flag and, for slot 3,
	/// the auto skill follow it, and the description of the chosen (else the first still chosen) buff
	/// is returned.
	/// </summary>
	public string ChooseMiniShopBuff(string mName, int nIndex, bool bCheck)
	{
		CharacterLobbyInfo lobbyInfo = UserManager.instance.m_CurPlayingCharInfo;
		bool[] bought = lobbyInfo.mShopInfos[mName].bMiniShopBuy;
		// The flag array is changed in place, so the character's stored shop info is updated
		// directly.
		bought[nIndex] = bCheck;
		if (nIndex == 3)
		{
			PlayerManager.instance.m_bAutoPlay_SKill = bCheck;
		}

		// 선택한 버프, 해제했으면 아직 선택된 첫 버프의 설명
		for (int i = bCheck ? nIndex : 0; i < (int)eMINISHOP_BUFFITEM_TYPE.eMAX; i++)
		{
			// When bCheck is true, the scan starts at nIndex, whose flag was just set, so it
			// returns that slot at once. When clearing, the scan starts at 0; for example,
			// clearing slot 1 while slot 2 is still bought returns slot 2's description.
			if (bought[i])
			{
				// Slots below 3 get their skill description from this map's codes; any higher slot
				// gets the fixed auto-skill text.
				return i < 3 ? GetMiniShopDescription(this, i) : "자동으로 스킬을 사용합니다.";
			}
		}
		return "버프아이템을 선택해 주세요.";
	}
}
