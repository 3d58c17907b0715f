/*
 * Holds the player characters' table data and each player's runtime state, and builds the hero
 * objects in a scene. Initialize loads the character, level-up and stance tables and registers
 * per-class data and stance lists keyed by class ID. InitPlayerInfoData must run next with a class
 * group, because GetFactorInfo, LoadPlayerInfo and SetPlayerAttackPower read the level-up
 * dictionary it fills. LoadPlayerInfo appends entries to m_PlayerInfo, whose slot 0 is the local
 * player, and CreatePlayers turns an entry into a GameObject through CreateHero and SetCharOption.
 * The remaining methods merge server lists into slot 0's potion, shop and purchase dictionaries,
 * and read a character's attack IDs by job type and stance.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteVex;
using CinemaDirector;
using System;


/// <summary>
/// Instances are reached through the static instance property, which creates one on first use, and
/// the BaseManager overrides Initialize and Destroy bracket its lifetime.
/// </summary>
public sealed class PlayerManager : BaseManager
{

    // 직업 당 캐릭터 최대 Level.
    public const int CHARACTER_MAX_LEVEL = 50;

    /// <summary>
    /// Slot of the local player in m_PlayerInfo; GetMyPlayerInfo, SetMyPotion, SetMyShop,
    /// UseMyPotion, AddPotion, SetTotalPotion and SetPlayerAttackPower read or write only this
    /// slot.
    /// </summary>
    public const int MYPLAYER_INDEX = 0;

    // 워리어 회피 스킬 index
    public const int WARRIOR_AVOIDROLLING_SKILL_INDEX = 48;


    private static PlayerManager m_Instance = null;
    /// <summary>
    /// Created lazily on first read and cached in m_Instance, so later reads return the same
    /// object.
    /// </summary>
    public static PlayerManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                // When MainManager exists, CreateManager makes a GameObject named after this type
                // and the manager is added to it as a component; otherwise a plain instance is
                // built with new.
                if (MainManager.instance != null)
                    m_Instance = CreateManager(typeof(PlayerManager).Name).AddComponent<PlayerManager>();
                else
                    m_Instance = new PlayerManager();
            }

            return m_Instance;
        }
    }

    // 0번째는 본인 캐릭터.
    public GameObject m_MyCharScrObj;
    
    // 컨트롤러
    public MyCharacterController m_CharCtl;					
    
    // NavMesh
	public Navigation m_navigation;
    
    // D패드 움직임  			
    public DPadMovePlayer m_DpadMovePlayer;

    // 인게임 용 ( Visual 의 CameraManager는 그림자자신 뷰포트 프레임이 계산된 카메라이니 쓰지 말고 이걸 쓰도록!! )  
    public CameraManager m_CamManager;
    
    // 0 번째는 본인 캐릭터.
    public List<PlayerInfo> m_PlayerInfo;
    
	// class 별 캐릭터 데이타 테이블.
    public Dictionary<int, PlayerDataInfo> m_PlayerDataInfo;

    // 레벨업 데이타 테이블.
    public Dictionary<int, PlayerLevelUpData> m_playerLevelupData;

    // 스탠스 데이타 테이블.
    public Dictionary<int, List<PlayerStanceInfo>> m_PlayerStanceData;

    // 각 class별 level 별 data 테이블에서 인덱스를 구하기 위함.
    public Dictionary<int, int> m_LvIndexDic;

    public int m_MyClassGrpID;
    // 인게임 버튼
    public UI_InGameButtons m_inGameButtons;
    
    // Auto Play
    public bool m_bAutoPlay;
    
    // AI
    public bool m_bAutoPlay_SKill;     

    /// <summary>
    /// Indexed by the integer value of the current game mode in SetCheckAuto; Initialize sizes it
    /// to ten entries, all false.
    /// </summary>
    public bool[] m_bCheckAutoInMpde;

    public GameObject m_WeaponEffObj;
    public GameObject m_WeaponEffObj_2nd;
    public long m_preWeaponEffLevel;
    public ItemData.eGRADE m_preWeaponEffGrade = 0;

    
    /// <summary>
    /// Slot 0 always comes from m_PlayerInfo; in the village, every other index reads
    /// LobbyManager's village user list shifted down by one.
    /// </summary>
    public PlayerInfo GetPlayerInfo(int p_iIndex)
    {
        // Example: in the village, index 1 reads m_VillageUserInfos[0] and index 3 reads
        // m_VillageUserInfos[2]; outside the village, index 3 reads m_PlayerInfo[3].
        if (MapManager.instance.m_bVillage == true && p_iIndex != 0)
        {            
            var info = LobbyManager.instance.m_VillageUserInfos[p_iIndex-1].m_VpInfo;

            return info;
        }
        else
        {
            return m_PlayerInfo[p_iIndex];
        }
    }


    /// <summary>
    /// Rebuilds m_LvIndexDic as a map from level number to row number in the level-up table,
    /// keeping only rows whose class group equals classGroupID.
    /// </summary>
    void CreateExcelData(int classGroupID)
    {
        // The dictionary is created once and cleared on later calls, so rows from a previously
        // chosen class group never remain.
        if (m_LvIndexDic == null)
        {
            m_LvIndexDic = new Dictionary<int, int>();
        }
        else
        {
            m_LvIndexDic.Clear();
        }

        for (int i = 0; i < CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_nRecordCount; i++)
        {
            if (classGroupID == CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetCLASS_GROUP(i))
            {
                // Example: if rows 50 to 99 belong to the group with levels 1 to 50, the map ends
                // with 1 mapped to 50 and 50 mapped to 99; a level repeated inside one group makes
                // Dictionary.Add throw ArgumentException.
                m_LvIndexDic.Add((int)CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLEVEL_INDEX(i), i);		// Level
            }
        }		
    }


    /// <summary>
    /// 캐릭터 기본 정보 채우기
    /// </summary>
    public void LoadClassDataInfo(int nIndex)
    {
        // Builds one class's PlayerDataInfo from row nIndex of the character table and its two
        // stance entries from the stance table, then registers both under the row's class ID. A
        // class ID seen on two rows makes either Add throw.
        PlayerDataInfo playerData = new PlayerDataInfo();

        string strTemp = null;

        List<List<string>> data_list = new List<List<string>>();		
        
        //기본정보 -------------------
        playerData.class_name = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetCLASS_NAME(nIndex);
        playerData.atk_Speed = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetATTACK_SPEED(nIndex);
        playerData.move_Speed = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetMOVE_SPEED(nIndex);
        playerData.cast_Speed = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetCASTING_SPEED(nIndex);
        playerData.req_Type = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetREQUIRE_TYPE(nIndex);		
        playerData.req_Val = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetREQUIR_VALUE(nIndex);
        playerData.ratio_Aggro = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetAGG_RATIO(nIndex);

        // AI --------------
        playerData.deadZone_Dist = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetDEAD_ZONE(nIndex);
		playerData.semiTarget_Area = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetSEMI_TARGET_AREA(nIndex);
		playerData.semiTarget_Angle = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetSEMI_TARGET_ANGLE(nIndex);
		playerData.maxTarget_Area = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetMAX_TARGET_AREA(nIndex);
		playerData.autoTarget_Area = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetAUTO_TARGET_AREA(nIndex);
		
		playerData.resurrectionID = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetRESURRECTION(nIndex);


		// Inventory 사이즈 --------------
		playerData.inven_FirstNum = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetINVENTORY_FIRST(nIndex);
		playerData.inven_AddNum = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetADD_INVENTORY(nIndex);
		playerData.inven_MaxNum = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetMAX_INVENTORY(nIndex);

        // 공격 타입 -----------
        playerData.attackType = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetATTK_TYPE(nIndex);

        // Explain
        playerData.explain = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetEXPLAIN(nIndex);


        // 초기 장착 모습 --------------
        strTemp = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetDEFAULT_BODY(nIndex);
        // The default-body cell first passes through SplitString with a backquote separator, and
        // only a non-empty result is split on '|' into item IDs.
        strTemp = UtilManager.instance.SplitString("`", strTemp);
        playerData.dicDefault_bodys = new Dictionary<ItemData.eITEM_SUB_KIND, ItemData>();
        if (!string.IsNullOrEmpty(strTemp))
        {
            int[] item_array = UtilManager.instance.SplitIntArr("|", strTemp);
            for (int i = 0; i < item_array.Length; i++)
            {
                ItemData item = ItemManager.instance.GenerateItem((uint)item_array[i]);
                // Items are keyed by their sub-kind, so two default items of the same sub-kind
                // make Add throw, and each sub-kind holds at most one default item.
                playerData.dicDefault_bodys.Add(item.ItemSubKind, item);
            }
        }


        // 무기 강화 이펙트 ID --------------
        playerData.weaponEffsDic = new Dictionary<ItemData.eGRADE, WeaponUpgradeEffInfo>();
        // Each row of the weapon effect cell holds two effect IDs, and each ID is resolved to its
        // resource info here at load time rather than at use.
        data_list = UtilManager.instance.GetDataValueArr(CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetWEAPON_TOUNGHEN_EFFECT(nIndex));
        for (int i = 0; i < data_list.Count; i++)
        {
            WeaponUpgradeEffInfo tmpInfo = new WeaponUpgradeEffInfo();
            // Slots 0 and 1 of the ID and resource arrays are written, so every row needs at least
            // two values, or the list index throws; a non-numeric value makes int.Parse throw
            // FormatException.
            tmpInfo.weaponEffID[0] = int.Parse(data_list[i][0]);
            tmpInfo.weaponEffResInfo[0] = SkillDataManager.instance.GetEffectResInfoByEffID(tmpInfo.weaponEffID[0]);
            tmpInfo.weaponEffID[1] = int.Parse(data_list[i][1]);
            tmpInfo.weaponEffResInfo[1] = SkillDataManager.instance.GetEffectResInfoByEffID(tmpInfo.weaponEffID[1]);
            // The row position gives the grade: row 0 is stored under grade value 1, row 1 under
            // 2, and so on, so grade 0 never gets an entry.
            playerData.weaponEffsDic.Add((ItemData.eGRADE)(byte)(i + 1), tmpInfo);
        }


        // 요괴 마을에서 이펙트 ID --------------
        playerData.warpEffectIndex = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetWARP_EFFECT(nIndex);


        // 초기 획득 아이템 및 각인석 페이지 --------------
		playerData.equip_FirstSet = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetEQUIP_FIRST(nIndex);
		playerData.item_FirstSet = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetITEM_FIRST(nIndex);

        playerData.firstStonePage = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetFIRST_STONE_PAGE(nIndex);
        playerData.addStonePage = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetADD_STONE_PAGE(nIndex);
        playerData.maxStonePage = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetMAX_STONE_PAGE(nIndex);


        // The class ID, not the row index, is the key used elsewhere: LoadPlayerInfo,
        // InsertPlayerInfo and CreatePlayers look up m_PlayerDataInfo with the job type cast to an
        // integer.
        int nClassID = CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_GetCLASS_ID(nIndex);
        m_PlayerDataInfo.Add(nClassID, playerData);


        // Stance에 관한 정보 {START}
        List<PlayerStanceInfo> playerStanceList = new List<PlayerStanceInfo>();
        // The stance accessors read index 0 or 1 of the resulting list, as passed by the caller.
        for (int i = 0; i < 2; i++)     // 각 클래스별 stance 개수 2개.
        {
            // Example: character row 3 reads stance rows 6 and 7, so the stance table must list
            // its rows in the same class order as the character table.
            int nRecordIndex = i + (nIndex * 2);		// 클래스 별 2개씩의 스탠스 정보가 나열되어 있다고 가정.

            PlayerStanceInfo stanceInfo = new PlayerStanceInfo();

            stanceInfo.m_nStanceID           = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_ID(nRecordIndex);
            stanceInfo.m_nStanceType         = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_TYPE(nRecordIndex);
            stanceInfo.m_strStanceName       = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_NAME(nRecordIndex);
            stanceInfo.m_strStanceHistory    = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_HISTORY(nRecordIndex);
            stanceInfo.m_strStanceAffect     = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_AFFECT(nRecordIndex);
            stanceInfo.m_nStanceOpenLV       = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_OPEN_LV(nRecordIndex);
            stanceInfo.m_nStanceSkill        = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_SKILL(nRecordIndex);
            stanceInfo.m_fStanceCoolTime     = (int)CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_COOL_TIME(nRecordIndex);
            stanceInfo.m_nDashAttackID       = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetDASH_ATTACK_ID(nRecordIndex);
            
            // Each ID list cell goes through SplitString with a backquote first; when the result
            // is empty, this method leaves the matching array field unassigned.
            strTemp = UtilManager.instance.SplitString("`", CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetNORMAL_ATTACK_ID(nRecordIndex));
            if (!string.IsNullOrEmpty(strTemp))
                stanceInfo.m_nNormalAttackID = UtilManager.instance.SplitIntArr(",", strTemp);

            strTemp = UtilManager.instance.SplitString("`", CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetACTIVE_SKILL_ID(nRecordIndex));
            if (!string.IsNullOrEmpty(strTemp))
                stanceInfo.m_nActiveSkillID = UtilManager.instance.SplitIntArr(",", strTemp);

            strTemp = UtilManager.instance.SplitString("`", CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_PASSIVE_ID(nRecordIndex));
            if (!string.IsNullOrEmpty(strTemp))
                stanceInfo.m_nStancePassiveID = UtilManager.instance.SplitIntArr(",", strTemp);

            strTemp = UtilManager.instance.SplitString("`", CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSPECIAL_ATTACK_ID(nRecordIndex));
            if (!string.IsNullOrEmpty(strTemp))
                stanceInfo.m_nSpecialAttackID = UtilManager.instance.SplitIntArr(",", strTemp);

            stanceInfo.m_nSkillSceneSkillID = new List<int>();
            stanceInfo.m_nSkillSceneValue = new List<int>();
            // Each row yields a skill ID and a value, added to two parallel lists, so index j in
            // one list matches index j in the other.
            List<List<string>> tmp = UtilManager.instance.GetDataValueArr(CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSPECIAL_Skill_ID(nRecordIndex));
            for (int j = 0; j < tmp.Count; j++)
            {
                stanceInfo.m_nSkillSceneSkillID.Add(int.Parse(tmp[j][0]));
                stanceInfo.m_nSkillSceneValue.Add(int.Parse(tmp[j][1]));
            }

            // Unlike the ID lists above, this cell is split on commas directly, without the
            // backquote step or an empty check.
            stanceInfo.m_nOpenLevels = UtilManager.instance.SplitIntArr(",", CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetACTIVE_SKILL_OPEN_LV(nRecordIndex));

            stanceInfo.m_nStanceIdle         = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_IDLE(nRecordIndex);
            stanceInfo.m_nStanceEffect       = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_EFFECT(nRecordIndex);
            stanceInfo.m_nStanceSound        = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetSTANCE_SOUND_ID(nRecordIndex);
            stanceInfo.system_ComboAffect_Code = new List<eAffectCode>();
            data_list = UtilManager.instance.GetDataValueArr(CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetCOMBO_EFFECT(nRecordIndex));
            for (int j = 0; j < data_list.Count; j++)
            {
                // The cell text gets an "e" prefix and must then match an eAffectCode member name
                // exactly. For example, a cell "X" is parsed as "eX", and a name with no match
                // makes Enum.Parse throw ArgumentException.
                stanceInfo.system_ComboAffect_Code.Add((eAffectCode)(byte)Enum.Parse(typeof(eAffectCode), "e" + data_list[j][0]));
            }
            stanceInfo.m_nStanceComboEffect_Value = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetCOMBO_EFFECT_VALUE(nRecordIndex);
            stanceInfo.m_nStanceComboEffect_Max   = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetCOMBO_EFFECT_MAX(nRecordIndex);
            stanceInfo.m_nStanceComboDuration     = CExcelData_STANCE_DATA.instance.STANCE_DATABASE_GetCOMBO_DURATION(nRecordIndex);

            playerStanceList.Add(stanceInfo);
        }

        // Stances are stored as a list of two per class ID, and that list position is the stance
        // index the stance accessors take.
        m_PlayerStanceData.Add(nClassID, playerStanceList);
        // Stance에 관한 정보 {END}
    }


	/// <summary>
	/// Requires CreateExcelData to have filled m_LvIndexDic for the chosen class group. Results are
	/// keyed by level from 1 to CHARACTER_MAX_LEVEL, not by table row.
	/// </summary>
	public void LoadPlayerLevelUpData()
	{
		int iLV_INDEX=0;

		// Clearing first lets InitPlayerInfoData be called again for another class group without
		// duplicate keys.
		m_playerLevelupData.Clear();

        // 기존 캐릭터 50개, 펫 50개.
		for (int i=1; i<=CHARACTER_MAX_LEVEL; i++)
		{
			// A level from 1 to 50 missing from the chosen group throws KeyNotFoundException and
			// leaves the dictionary partly filled.
			iLV_INDEX = m_LvIndexDic[i];

			PlayerLevelUpData playerLevelupData		= new PlayerLevelUpData();

			//기본정보 -------------------
			playerLevelupData.m_nClassGroup			= CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetCLASS_GROUP(iLV_INDEX);
			playerLevelupData.m_nLevelIndex			= CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLEVEL_INDEX(iLV_INDEX);
			playerLevelupData.m_nNextExp			= (int)CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetNEXT_EXP(iLV_INDEX);

			
			playerLevelupData.m_nSkillPoint			= CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetSKILL_POINT(iLV_INDEX);
			playerLevelupData.m_nLVAttack			= CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_ATTACK(iLV_INDEX);
			playerLevelupData.m_fLVDefense			= CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_DEFENSE(iLV_INDEX);
			playerLevelupData.m_nLVMaxHP			= CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_MAX_HP(iLV_INDEX);
			playerLevelupData.m_fLVCriticalRate		= CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_CRITICAL_RATE(iLV_INDEX);
			playerLevelupData.m_fLVCriticalPower	= CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_CRITICAL_POWER(iLV_INDEX);
			playerLevelupData.m_fLVAccuracy			= CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_ACCURACY(iLV_INDEX);
			playerLevelupData.m_fLVDodge			= CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_DODGE(iLV_INDEX);
			playerLevelupData.m_fLVDebuffResist		= CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_DEBUFF_RESIST(iLV_INDEX);
			playerLevelupData.m_fLVHpDrain			= CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_HP_DRAIN(iLV_INDEX);

			playerLevelupData.m_nAP					= CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_AP(iLV_INDEX);
			playerLevelupData.m_nGetSkill			= (int)CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetGET_SKILL(iLV_INDEX);
			
			// GetFactorInfo and SetPlayerAttackPower index this dictionary by the character's
			// level, so levels outside 1 to 50 are not found.
			m_playerLevelupData.Add(i, playerLevelupData);
		}
	}


    /// <summary>
    /// Adds the player information to List.
    /// </summary>
    /// <param name="info">Player information.</param>
    /// <param name="p_iTeam">The team number of the player character.</param>
    public void LoadPlayerInfo( PlayerInfo info, int p_iTeam )
    {
        // Copies info into a fresh PlayerInfo and appends it, so the new entry's slot equals the
        // list count before the call. The first call after ClearPlayerInfo fills slot 0, the local
        // player.
        PlayerInfo player_info  = new PlayerInfo();
        player_info.factorInfo  = new FactorListInfo();
        
        // Both slot arrays are sized by the new object's m_nCurSkillCount, so info.curSkillSlots
        // must be no longer than that or the copy loop throws IndexOutOfRangeException.
        player_info.curSkillSlots = new long[player_info.m_nCurSkillCount];
        player_info.currentSkillSlotSoulStoneInfo = new CurrentSkillSlotSoulStoneInfo[player_info.m_nCurSkillCount];
        player_info.equipedItems  = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();
        player_info.m_SkillCutSceneDic = new Dictionary<int, Cutscene>();
       
        player_info.strName             = info.strName;
        player_info.Team                = p_iTeam;

        player_info.level               = info.level;
        player_info.exp                 = info.exp;
        player_info.aPoint              = info.aPoint;
        player_info.jobType             = info.jobType;
        player_info.gold                = info.gold;
        player_info.coin                = info.coin;


        // Wizards get weapon arrays of five and two entries here; SetCharOption later replaces
        // both with tagged children found on the built object when the flow is in game.
        if ( player_info.jobType == eCharacter.eWizard )
        {
            player_info.m_Weapons = new GameObject[5];
            player_info.m_MWeapons = new GameObject[2];
        }


        // A null slot array in info leaves every copied slot at its default value.
        if (info.curSkillSlots != null)
        {
            for (int i = 0; i < info.curSkillSlots.Length; i++)
            {
                player_info.curSkillSlots[i] = info.curSkillSlots[i];
                player_info.currentSkillSlotSoulStoneInfo[i] = info.currentSkillSlotSoulStoneInfo[i];
            }
        }

        if (info.myPotionDic != null)
        {
            // The dictionary reference is shared with info rather than copied, so later changes
            // through either object show in both, and ClearPlayerInfo empties it for both.
            player_info.myPotionDic = info.myPotionDic;
        }

        player_info.firstPet_Index  = info.firstPet_Index;
        // curEquipItems is likewise shared with info by reference.
        player_info.curEquipItems   = info.curEquipItems;
        // The equipped items' totals, which the lobby's screens read before a hero is built.
        player_info.m_ItemStatus    = new ItemStatus(player_info.curEquipItems.m_dicItems);
        player_info.m_SavedVersion   = info.m_SavedVersion;
        player_info.m_CurFloor      = info.m_CurFloor;
        player_info.RebirthTimes    = info.RebirthTimes;
        player_info.MySkillPoint    = info.MySkillPoint;
        // Needs m_playerLevelupData loaded for a level in 1 to 50, otherwise GetFactorInfo throws
        // KeyNotFoundException before the entry is added.
        player_info.factorInfo      = GetFactorInfo((byte)player_info.jobType, (int)player_info.level);
        // The job type must match a class ID registered by LoadClassDataInfo, or the lookup throws
        // and no entry is appended.
        player_info.reserrectionSkillIdx = m_PlayerDataInfo[(byte)info.jobType].resurrectionID;
        // One empty GameObject is created per call and stored for all ten equipment sub-kinds, so
        // every slot refers to the same object until it is replaced.
        GameObject nullGameObject   = new GameObject();

        player_info.equipedItems.Add(ItemData.eITEM_SUB_KIND.CHEST, nullGameObject);
        player_info.equipedItems.Add(ItemData.eITEM_SUB_KIND.EARRING, nullGameObject);
        player_info.equipedItems.Add(ItemData.eITEM_SUB_KIND.GLOVES, nullGameObject);
        player_info.equipedItems.Add(ItemData.eITEM_SUB_KIND.HAND_LEFT, nullGameObject);
        player_info.equipedItems.Add(ItemData.eITEM_SUB_KIND.HAND_RIGHT, nullGameObject);
        player_info.equipedItems.Add(ItemData.eITEM_SUB_KIND.HELMET, nullGameObject);
        player_info.equipedItems.Add(ItemData.eITEM_SUB_KIND.NECKLACE, nullGameObject);
        player_info.equipedItems.Add(ItemData.eITEM_SUB_KIND.PANTS, nullGameObject);
        player_info.equipedItems.Add(ItemData.eITEM_SUB_KIND.RING, nullGameObject);
        player_info.equipedItems.Add(ItemData.eITEM_SUB_KIND.SHOES, nullGameObject);

        player_info.m_PvpInfo       = info.m_PvpInfo;

        player_info.m_MaxFloor       = info.m_MaxFloor;
        player_info.m_MaxRebirthTimes= info.m_MaxRebirthTimes;
        player_info.m_lRebirthFloor  = info.m_lRebirthFloor;

        player_info.InsertRebirthStone(info.RebirthStone);
        player_info.InsertEnchantStone(info.EnchantStone);
        player_info.m_PlayTime = info.m_PlayTime;
        player_info.m_TotalPlayTime = info.m_TotalPlayTime;
        player_info.m_KillMonsterCount = info.m_KillMonsterCount;
        player_info.m_MaxKillMonsterCount = info.m_MaxKillMonsterCount;
        player_info.m_GainGold = info.m_GainGold;
        player_info.m_MaxGainGold = info.m_MaxGainGold;
        player_info.m_GainCoin = info.m_GainCoin;
        player_info.m_MaxGainCoin = info.m_MaxGainCoin;


        // Appending last means an exception in any step above leaves m_PlayerInfo unchanged.
        m_PlayerInfo.Add(player_info);
    }


    /// <summary>
    /// Clears List for PlayerInfo.
    /// GameEndScene, LoginScene에서만 사용됨.
    /// </summary>
    public void ClearPlayerInfo()
    {
        // Each entry's potion, equip and equipped dictionaries are cleared before the list is
        // dropped; an entry whose myPotionDic is still null throws NullReferenceException here.
        for (int i = 0; i < m_PlayerInfo.Count; i++)
        {
            m_PlayerInfo[i].myPotionDic.Clear();
            m_PlayerInfo[i].curEquipItems.m_dicItems.Clear();
            m_PlayerInfo[i].equipedItems.Clear();
        }

        m_PlayerInfo.Clear();
    }



    /// <summary>
    /// 캐릭터 정보 세팅. ( 현재 쓰이지 않음. )
    /// </summary>
    /// <param name="info">Info.</param>
    /// <param name="idx">Index.</param>
    /// <param name="p_iTeam">The team number of the player character.</param>
    public void InsertPlayerInfo( PlayerInfo info, int idx, int p_iTeam )
    {
        // Overwrites the entry at idx in place, so that slot must already exist in m_PlayerInfo.
        m_PlayerInfo[idx].strName       = info.strName;
        m_PlayerInfo[idx].Team          = p_iTeam;

        m_PlayerInfo[idx].level         = info.level;
        m_PlayerInfo[idx].exp           = info.exp;
        m_PlayerInfo[idx].aPoint        = info.aPoint;
        m_PlayerInfo[idx].jobType       = info.jobType;
        

        // Gold 갱신  -------------
        m_PlayerInfo[idx].gold = info.gold;

        // The gold value is also written to the local store as an unsigned value through
        // LocalDBManager.
        LocalDBManager.instance.PutGoodsData(eREWARD_TYPE.GOLD, (uint)info.gold);

        // Coin 갱신
        m_PlayerInfo[idx].coin = info.coin;

        // ------------------------

        if (info.curSkillSlots != null)
        {
            for (int i = 0; i < info.curSkillSlots.Length; i++)
            {
                m_PlayerInfo[idx].curSkillSlots[i] = info.curSkillSlots[i];
                m_PlayerInfo[idx].currentSkillSlotSoulStoneInfo[i] = info.currentSkillSlotSoulStoneInfo[i];
            }
        }

        if (info.myPotionDic != null)
        {
            m_PlayerInfo[idx].myPotionDic = info.myPotionDic;
        }

        m_PlayerInfo[idx].firstPet_Index    = info.firstPet_Index;
        m_PlayerInfo[idx].curEquipItems     = info.curEquipItems;  // 아이템 초기화
        m_PlayerInfo[idx].m_CurFloor        = info.m_CurFloor;
        m_PlayerInfo[idx].RebirthTimes      = info.RebirthTimes;
        m_PlayerInfo[idx].MySkillPoint      = info.MySkillPoint;
        m_PlayerInfo[idx].factorInfo        = GetFactorInfo((byte)m_PlayerInfo[idx].jobType, (int)m_PlayerInfo[idx].level);
        m_PlayerInfo[idx].reserrectionSkillIdx = m_PlayerDataInfo[(byte)info.jobType].resurrectionID;
        // The built object reference is cleared, so CreateHero must run again for this slot before
        // its playerObj is used.
        m_PlayerInfo[idx].playerObj         = null;
        m_PlayerInfo[idx].m_PvpInfo         = info.m_PvpInfo;

        m_PlayerInfo[idx].m_MaxFloor        = info.m_MaxFloor;
        m_PlayerInfo[idx].m_MaxRebirthTimes = info.m_MaxRebirthTimes;
        m_PlayerInfo[idx].m_PlayTime        = info.m_PlayTime;
        m_PlayerInfo[idx].m_TotalPlayTime        = info.m_TotalPlayTime;
        m_PlayerInfo[idx].m_KillMonsterCount = info.m_KillMonsterCount;
        m_PlayerInfo[idx].m_MaxKillMonsterCount = info.m_MaxKillMonsterCount;
        m_PlayerInfo[idx].m_GainGold = info.coin;
        m_PlayerInfo[idx].m_MaxGainGold = info.m_MaxGainGold;
        m_PlayerInfo[idx].m_GainCoin = info.m_GainCoin;
        m_PlayerInfo[idx].m_MaxGainCoin = info.m_MaxGainCoin;
    }

    public void SetPlayerCurItems(PlayerInfo info, int playerIdx)
    {
        // Only the reference is replaced; m_ItemStatus, built from the earlier item dictionary, is
        // left as it was.
        m_PlayerInfo[playerIdx].curEquipItems = info.curEquipItems;
    }

    /// <summary>
    /// 캐릭터 이름으로 캐릭터 인덱스 찾는 함수 ( 파티원 )
    /// </summary>
    public int GetPlayerIndexByName(string name)
    {
        // Returns the first slot whose name matches by an ordinal, case-sensitive comparison;
        // entries with a null name are skipped, and -1 means no match.
        for (int i = 0; i < m_PlayerInfo.Count; i++)
        {
            if (m_PlayerInfo[i].strName != null && m_PlayerInfo[i].strName.Equals(name))
            {
                return i;
            }
        }

        return -1;
    }


    /// <summary>
    /// 사물 이름으로 캐릭터 인덱스 찾는 함수 ( 파티원 )
    /// </summary>
    public int GetPlayerIndexByObjID(int nObjID)
    {
        // Returns the first slot whose objID equals nObjID, or -1 when none does.
        for ( int i = 0; i<m_PlayerInfo.Count; i++ )
        {
            if ( nObjID == m_PlayerInfo[i].objID )
            {
                return i;
            }
        }

        return -1;
    }


    /// <summary>
    /// 비어있는 인덱스 찾기.
    /// </summary>
    public int GetEmptyPlayerIndex()
    {
        // The search starts at 1, so the local player's slot 0 is never reported; an entry counts
        // as empty when its name is null, and -1 means every slot from 1 up is in use.
        for (int i = 1; i < m_PlayerInfo.Count; i++)
        {
            if (m_PlayerInfo[i].strName == null)
            {
                return i;
            }
        }

        return -1;
    }


    /// <summary>
    /// 스탠스에 맞는 Start 스킬 정보 가져옴.
    /// </summary>
    public int GetCurStartAttack( CharacterBase p_char )
    {
        // The Cur variants read the stance index from the character's AI, which must be an AutoAI
        // or the cast throws InvalidCastException, then call the matching method that takes an
        // explicit stance.
        return GetStartAttack(p_char, ((AutoAI)p_char.m_CharAi).GetStanceForIndex());
    }


    /// <summary>
    /// 스탠스에 맞는 Normal 스킬 정보 가져옴.
    /// </summary>
    public int GetCurNormalAttack( CharacterBase p_char, int p_iIndex )
    {
        return GetNormalAttack(p_char, ((AutoAI)p_char.m_CharAi).GetStanceForIndex(), p_iIndex);
    }


    /// <summary>
    /// 스탠스에 맞는 End 스킬 정보 가져옴.
    /// </summary>
    public int GetCurEndAttack( CharacterBase p_char )
    {
        return GetEndAttack(p_char, ((AutoAI)p_char.m_CharAi).GetStanceForIndex());
    }


    /// <summary>
    /// 스탠스에 맞는 Dash 스킬 정보 가져옴.
    /// </summary>
    public int GetCurDashAttack( CharacterBase p_char )
    {
        return GetDashAttack(p_char, ((AutoAI)p_char.m_CharAi).GetStanceForIndex());
    }


    /// <summary>
    /// 스탠스에 맞는 SpecialSkill 스킬 정보 가져옴.
    /// </summary>
    public int GetCurSpecialSkill( CharacterBase p_char, int p_iIndex = 0 )
    {
        return GetSpecialSkill(p_char, ((AutoAI)p_char.m_CharAi).GetStanceForIndex(), p_iIndex);
    }


    /// <summary>
    /// 스탠스에 맞는 Start 스킬 정보 가져옴.
    /// </summary>
    public int GetStartAttack( CharacterBase p_char, int p_iStance )
    {
        // The job type, cast to an integer, must equal a class ID key from LoadClassDataInfo, and
        // p_iStance must be 0 or 1, since each class stores two stances.
        int iClass = (int)p_char.m_CharAi.GetPlayProp().jobType;

        return m_PlayerStanceData[iClass][p_iStance].m_nNormalAttackID[0];
    }


    /// <summary>
    /// 스탠스에 맞는 Normal 스킬 정보 가져옴.
    /// </summary>
    public int GetNormalAttack( CharacterBase p_char, int p_iStance, int p_iIndex )
    {
        int iClass = (int)p_char.m_CharAi.GetPlayProp().jobType;

        // p_iIndex is shifted past the start attack. Example: index 0 returns element 1 of the
        // normal attack list.
        return m_PlayerStanceData[iClass][p_iStance].m_nNormalAttackID[p_iIndex + 1];
    }


    /// <summary>
    /// 스탠스에 맞는 End 스킬 정보 가져옴.
    /// </summary>
    public int GetEndAttack( CharacterBase p_char, int p_iStance )
    {
        int iClass = (int)p_char.m_CharAi.GetPlayProp().jobType;

        // The end attack is the last element, so a one-element list returns the same ID as
        // GetStartAttack.
        return m_PlayerStanceData[iClass][p_iStance].m_nNormalAttackID[m_PlayerStanceData[iClass][p_iStance].m_nNormalAttackID.Length - 1];
    }


    /// <summary>
    /// 스탠스에 맞는 Dash 스킬 정보 가져옴.
    /// </summary>
    public int GetDashAttack( CharacterBase p_char, int p_iStance )
    {
        int iClass = (int)p_char.m_CharAi.GetPlayProp().jobType;

        return m_PlayerStanceData[iClass][p_iStance].m_nDashAttackID;
    }


    /// <summary>
    /// 스탠스에 맞는 SpecialSkill 스킬 정보 가져옴.
    /// </summary>
    public int GetSpecialSkill( CharacterBase p_char, int p_iStance, int p_iIndex )
    {
        int iClass = (int)p_char.m_CharAi.GetPlayProp().jobType;

        // p_iIndex must be below GetMaxSpecialSkillCount for the same stance.
        return m_PlayerStanceData[iClass][p_iStance].m_nSpecialAttackID[p_iIndex];
    }



    /// <summary>
    /// 스탠스에 맞는 Normal 스킬 개수 가져옴.
    /// </summary>
    public int GetMaxNormalAttackCount( CharacterBase p_char, int p_iStance )
    {
        int iClass = (int)p_char.m_CharAi.GetPlayProp().jobType;

        // Subtracts the start and end entries. Example: a four-element list gives 2, so valid
        // GetNormalAttack indexes are 0 and 1.
        return m_PlayerStanceData[iClass][p_iStance].m_nNormalAttackID.Length - 2;
    }

    /// <summary>
    /// 스탠스에 맞는 SpecialSkill 개수.
    /// </summary>
    public int GetMaxSpecialSkillCount( CharacterBase p_char, int p_iStance )
    {
        int iClass = (int)p_char.m_CharAi.GetPlayProp().jobType;

        // Counts every special attack entry, so valid indexes for GetSpecialSkill run from 0 to
        // this count minus one.
        return m_PlayerStanceData[iClass][p_iStance].m_nSpecialAttackID.Length;
    }



    /// <summary>
    /// 현재 스탠스 정보 가져옴.
    /// </summary>
    public PlayerStanceInfo GetPlayerStanceInfo( CharacterBase p_char, int p_iStance )
    {
        int eClass = (int)p_char.m_CharAi.GetPlayProp().jobType;

        return m_PlayerStanceData[eClass][p_iStance];
    }

    
    /// <summary>
    /// Copies eight stat values from the level-up entry for p_nLevel. That dictionary holds only
    /// the class group last passed to InitPlayerInfoData, and a level outside 1 to 50 throws
    /// KeyNotFoundException.
    /// </summary>
    public FactorListInfo GetFactorInfo( int playerJobType, int p_nLevel )
    {
        FactorListInfo info = new FactorListInfo();

        info.m_nLV_ATTACK        = m_playerLevelupData[p_nLevel].m_nLVAttack;
        info.m_fLV_DEFENSE       = m_playerLevelupData[p_nLevel].m_fLVDefense;
        info.m_fLV_CRITICAL_RATE = m_playerLevelupData[p_nLevel].m_fLVCriticalRate;
        info.m_fLV_CRITICAL_POWER = m_playerLevelupData[p_nLevel].m_fLVCriticalPower;
        info.m_fLV_ACCURACY      = m_playerLevelupData[p_nLevel].m_fLVAccuracy;
        info.m_fLV_DODGE         = m_playerLevelupData[p_nLevel].m_fLVDodge;
        info.m_nLV_MAX_HP        = m_playerLevelupData[p_nLevel].m_nLVMaxHP;
        info.m_fLV_DEBUFF_RESIST = m_playerLevelupData[p_nLevel].m_fLVDebuffResist;

        return info;
    }

    /// <summary>
    /// Reads the level-up table by raw row rather than through m_LvIndexDic, so it works before
    /// InitPlayerInfoData and assumes warriors occupy rows 0 to 49 and wizards rows 50 to 99.
    /// </summary>
    public int GetBasicFactorByLevel(eCharacter jobType, eFACTORTYPE type, int level)
    {
        int value = 0;

        int iLV_INDEX = 0;

        // Example: a wizard at level 3 reads row 50 + 2 = 52; a warrior at level 3 reads row 2,
        // and any other job type reads row 0.
        if (jobType == eCharacter.eWarrior)
        {
            iLV_INDEX = level - 1;
        }
        else if (jobType == eCharacter.eWizard)
        {
            iLV_INDEX = CHARACTER_MAX_LEVEL + (level - 1);
        }


        // Defense is truncated to an integer, and factor types other than the three listed return
        // 0.
        switch (type)
        {
        case eFACTORTYPE.ATTACK:
            value = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_ATTACK(iLV_INDEX);
            break;
        case eFACTORTYPE.DEFENSE:
            value = (int)CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_DEFENSE(iLV_INDEX);
            break;
        case eFACTORTYPE.HP:
            value = CExcelData_LEVELUP_DATA.instance.LEVELUP_DATABASE_GetLV_MAX_HP(iLV_INDEX);
            break;  
        }

        return value;
    }



    /// <summary>
    /// 플레이어 생성.
    /// </summary>
    /// <param name="type"></param>
    public void CreateHero( int playerIdx, SceneManager.eMAP_CREATE_TYPE type )
    {
        // The object is built inactive and its CharacterBase cached in the entry; later steps
        // place it and SetCharOption activates it.
        m_PlayerInfo[playerIdx].playerObj = CharacterFactory.CreateCharacter( m_PlayerInfo[playerIdx], type );
        m_PlayerInfo[playerIdx].playerObj.SetActive( false );
        m_PlayerInfo[playerIdx].playerCharBase = m_PlayerInfo[playerIdx].playerObj.GetComponent<CharacterBase>();

        // 내 캐릭터 (slot 0); PVP builds its own below.
        if ( SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_PVP && playerIdx == MYPLAYER_INDEX )
        {
            // Outside PVP, slot 0 gets the movement controller, D-pad mover and camera manager,
            // and the manager keeps references to them for Destroy and other callers.
            m_CharCtl = m_PlayerInfo[playerIdx].playerObj.AddComponent<MyCharacterController>();			
			m_navigation = m_PlayerInfo[playerIdx].playerObj.GetComponent<Navigation>();
            // A new CameraManager is added each time the hero is built. The flag check near
            // the end only tests that one exists.
            m_CamManager = Camera.main.gameObject.AddComponent<CameraManager>();		
			m_DpadMovePlayer =  m_PlayerInfo[playerIdx].playerObj.AddComponent<DPadMovePlayer>();						
        }

        // Entries not built by LoadPlayerInfo, or cleared since, get their item totals and
        // dictionaries created here before use.
        if (m_PlayerInfo[playerIdx].m_ItemStatus == null)
        {
            m_PlayerInfo[playerIdx].m_ItemStatus = new ItemStatus(m_PlayerInfo[playerIdx].curEquipItems.m_dicItems);
        }

        if (m_PlayerInfo[playerIdx].myPotionDic == null)
        {
            m_PlayerInfo[playerIdx].myPotionDic = new Dictionary<int, PotionData>();
        }

        if (m_PlayerInfo[playerIdx].myShopPurchaseDic == null)
        {
            m_PlayerInfo[playerIdx].myShopPurchaseDic = new Dictionary<int, ShopData>();
        }

        // Always computes for slot 0, whatever playerIdx is, so slot 0 must be loaded before any
        // hero is built.
        SetPlayerAttackPower();


        // In PVP, the entry whose name equals slot 0's name is treated as the local player and
        // gets the controllers; name equality is the only test.
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP)
        {
            // A null name on this entry throws NullReferenceException here.
            if (m_PlayerInfo[playerIdx].strName.Equals(m_PlayerInfo[0].strName))
            {
                m_CharCtl = m_PlayerInfo[playerIdx].playerObj.AddComponent<MyCharacterController>();
                m_PlayerInfo[playerIdx].playerObj.AddComponent<DPadMovePlayer>().gobjTarget = m_PlayerInfo[playerIdx].playerObj;

                m_navigation = m_PlayerInfo[playerIdx].playerObj.GetComponent<Navigation>();
                Camera.main.gameObject.AddComponent<CameraManager>();

                GameObject hero = GameObject.Find("SpotLightMove");
                if (hero != null)
                {
                    SpotLighter spotlightmove = hero.GetComponent<SpotLighter>();
                    if (spotlightmove != null)
                    {
                        spotlightmove.m_transform = m_PlayerInfo[playerIdx].playerObj.transform;
                    }
                }
                else
                {
                    Shader.SetGlobalVector("_SpotRadPowDelta", new Vector4(8.0f, 0.15f, 10.0f, 0.0f));   // 내 캐릭터에게는 광원처리.
                }
            }
            else
            {
                // Other PVP players are renamed by slot. Example: slot 2 becomes "Warrior_2".
                m_PlayerInfo[playerIdx].playerObj.name = "Warrior_" + playerIdx;
            }

            // In PVP, the entry's objID selects the hero spawner entry, so each player can start
            // at a different spawner.
            SetCharOption(playerIdx, (int)m_PlayerInfo[playerIdx].objID);		
        }
        else
        {
            // 로비, PVP, 가디언의섬 제외.
            if (SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.UI || 
                SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.LOBBY)
            {
                // The position, rotation and scale are local values, so they are relative to
                // whatever parent CharacterFactory gave the object.
                m_PlayerInfo[playerIdx].playerObj.transform.localPosition    = Vector3.zero;
                m_PlayerInfo[playerIdx].playerObj.transform.localEulerAngles = Vector3.zero;
                m_PlayerInfo[playerIdx].playerObj.transform.localScale       = new Vector3(1, 1, 1);

                m_PlayerInfo[playerIdx].playerObj.SetActive(true);
                // In UI and lobby maps, the hero is shown at the origin and the method returns
                // early. That skips AI setup, the spawner position and the camera view UI.
                return;
            }
            else
            {
                GameObject hero = GameObject.Find("SpotLightMove");
                if (hero != null)
                {
                    SpotLighter spotlightmove = hero.GetComponent<SpotLighter>();
                    if (spotlightmove != null)
                    {
                        spotlightmove.m_transform = m_PlayerInfo[playerIdx].playerObj.transform;
                    }
                }
                else
                {
                    Shader.SetGlobalVector("_SpotRadPowDelta", new Vector4(8.0f, 0.15f, 10.0f, 0.0f));   // 내 캐릭터에게는 광원처리.
                }

                // Outside PVP, every player uses hero spawner entry 0, so all slots start at the
                // same point.
                SetCharOption(playerIdx, 0);
            }
        }

        // The camera view UI is set up only when a CameraManager exists on the main camera and the
        // mode is one of the five listed.
        if ( Camera.main.GetComponent<CameraManager>() != null )
        {
            if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_CHAPTER ||
                SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_FREEFIGHT ||
                SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eGOLD_DUNGEON ||
                SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON ||
                SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
            {
                InGameManager.instance.m_uiCamViewChange = (UI_CameraViewChange)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.CameraViewChange);
            }
        }
    }


    /// <summary>
    /// 파티원 생성
    /// index 0이 내 캐릭터 정보.
    /// </summary>
    /// <param name="type"></param>
    public void CreatePlayers(int playerIdx, SceneManager.eMAP_CREATE_TYPE type)
    {
        // CreateHero must run first, because everything below reads playerObj and playerCharBase
        // from the entry it fills.
        CreateHero( playerIdx, type );


        // The local player's object is kept in m_MyCharScrObj, and the in-game buttons and info
        // panel are bound to it.
        if ( playerIdx == MYPLAYER_INDEX )
        {
            m_MyCharScrObj = m_PlayerInfo[playerIdx].playerObj;

            // InGame 처리
            if ( SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME )
            {
                // 하단의 인게임 버튼.
                m_inGameButtons = (UI_InGameButtons)SceneManager.instance.GetUIComponent( SceneManager.eCOMPONENT.InGameButtons );
                m_inGameButtons.Init( m_PlayerInfo[MYPLAYER_INDEX].playerObj );


                // The auto-skill button is set from the flag this manager keeps, so the state
                // carries across scenes that rebuild the buttons.
                if (instance.m_bAutoPlay_SKill)
                {
                    m_inGameButtons.m_uiAutoSkillButton.SetAutoSkillState(true);
                }

                if (SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_PVP &&
                    SceneManager.instance.GetCurGameMode() != SceneManager.eGAMEMODE.eMODE_FREEFIGHT)
                {
                    // 조이스틱 아래 하단의 플레이어 정보.
                    InGameManager.instance.m_uiIngameCharInfo = (UI_InGameCharacterInfo)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.InGameCharacterInfo);
                    InGameManager.instance.m_uiIngameCharInfo.Init(m_PlayerInfo[playerIdx].playerCharBase);
                }


                // A CharacterController is added with its center at twice the character radius.
                // Example: radius 0.5 puts the center at y = 1.
                CharacterController cont = m_PlayerInfo[playerIdx].playerCharBase.gameObject.AddComponent<CharacterController>();
                if ( cont != null )
                {
                    cont.center = new Vector3( 0, m_PlayerInfo[playerIdx].playerCharBase.GetRadius() * 2.0f, 0 );
                }
            }

            // 워프 이펙트 ID 설정.
            uint warpIndex = m_PlayerDataInfo[(int)m_PlayerInfo[playerIdx].jobType].warpEffectIndex;
            m_PlayerInfo[playerIdx].WarpEffResInfo = SkillDataManager.instance.GetEffectResInfoByEffID((int)warpIndex);
        }
        else
        {
            // 사물 ID 설정.
            m_PlayerInfo[playerIdx].playerCharBase.m_IngameObjectID = playerIdx;
            // Party members use their slot as object ID, and their online flag comes from
            // RaidManager's party list at the same slot, so that list needs at least playerIdx + 1
            // entries.
            m_PlayerInfo[playerIdx].playerCharBase.m_CharAi.m_OnlineUser = RaidManager.instance.m_PartyMemberList[playerIdx].bAI;
        }

		// In PVP every player gets a name tag; the component check keeps a second call from adding
		// another one.
		if ( SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP &&
		     m_PlayerInfo[playerIdx].playerObj.GetComponent<UI_PlayerName> () == null )
		{
            // 캐릭터 이름 표시 UI
            m_PlayerInfo[playerIdx].playerObj.AddComponent<UI_PlayerName>().Init( playerIdx );
		}

        // In a raid, only players whose name differs from slot 0's get a name tag.
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID &&
		    !m_PlayerInfo[playerIdx].strName.Equals(PlayerManager.instance.playerInfoList[0].strName) &&
		     m_PlayerInfo[playerIdx].playerObj.GetComponent<UI_PlayerName> () == null )
        {
            // 캐릭터 이름 표시 UI
            m_PlayerInfo[playerIdx].playerObj.AddComponent<UI_PlayerName>().Init(playerIdx);
        }
    }

    /// <summary>
    /// objID indexes HeroSpawnerDataList, so it must be a valid spawner index. The AI component is
    /// initialised first because the spawner ID and SetCharacter_Auto are written to it.
    /// </summary>
    public void SetCharOption(int playerIdx, int objID)
    {
        // The object must carry an AutoAI component; the casts that follow assume that type.
        m_PlayerInfo[playerIdx].playerCharBase.m_CharAi = m_PlayerInfo[playerIdx].playerObj.GetComponent<AutoAI>();
        m_PlayerInfo[playerIdx].playerCharBase.m_CharAi.Init(eAIType.ePC, new AI.OnAiEventEnd(m_PlayerInfo[playerIdx].playerCharBase.OnAiEventEnd));

        // 영웅 스포너 데이터 ID 세팅.
        m_PlayerInfo[playerIdx].playerCharBase.m_CharAi.nUniqueID = SpawnDataManager.instance.HeroSpawnerDataList[objID].m_nHeroSpawnerID;

        // charUniqID is the slot, while m_IngameObjectID is the spawner index passed in, which
        // outside PVP is 0 for every slot.
        m_PlayerInfo[playerIdx].playerCharBase.charUniqID = playerIdx;
        m_PlayerInfo[playerIdx].playerCharBase.m_IngameObjectID = objID;

        ((AutoAI)m_PlayerInfo[playerIdx].playerCharBase.m_CharAi).SetCharacter_Auto(m_PlayerInfo[playerIdx]);

        // Position and rotation are set before the object is activated, and scale right after, all
        // from the same spawner entry.
        m_PlayerInfo[playerIdx].playerObj.transform.localPosition    = SpawnDataManager.instance.HeroSpawnerDataList[objID].m_v3Position;
        m_PlayerInfo[playerIdx].playerObj.transform.localEulerAngles = SpawnDataManager.instance.HeroSpawnerDataList[objID].m_v3EulerAngles;
        m_PlayerInfo[playerIdx].playerObj.SetActive(true);

        m_PlayerInfo[playerIdx].playerObj.transform.localScale = SpawnDataManager.instance.HeroSpawnerDataList[objID].m_v3LocalScale;

        // 이펙트 본(이펙트 전용 본) 세팅.
        m_PlayerInfo[playerIdx].playerCharBase.SetCharEffectBone( m_PlayerInfo[playerIdx].playerObj.transform );

        // 기술 영상 ------------------
        // 기본 공격 스킬 정보 가져옴.
        if (playerIdx == 0)
        {
            int stance = (int)UserManager.instance.m_CurPlayingCharInfo.playerInfo.m_eStanceType-1;
            PlayerStanceInfo info = instance.GetPlayerStanceInfo(m_PlayerInfo[playerIdx].playerCharBase, stance);
        }
        m_PlayerInfo[playerIdx].playerCharBase.SetCharType(m_PlayerInfo[playerIdx].jobType);

        // 인게임 일 때, 최초 공격 정보 가져와서 세팅. 이벤트 씬일 때는 수행하지 못하게 함.
        if (MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME) {
            // 커맨드 발동 아이템 정보 갱신.
            InventoryManager.instance.equipItemSetIndexs = InventoryManager.instance.GetSetItemIndexs();
            // The equipped set indexes and set item data are refreshed before InitAttackInfos, so
            // the first attack info reflects current set bonuses; outside the in-game flow this
            // step is skipped.
            InventoryManager.instance.setItems = InventoryManager.instance.GetSetItemDatas();
            
            // 아이템들에 의해 변화된 최초 공격 정보들 수정
            m_PlayerInfo[playerIdx].playerCharBase.InitAttackInfos();

            // Wizard weapon arrays become whatever tagged children exist, so they can be empty
            // when the model has none.
            if ( m_PlayerInfo[playerIdx].jobType == eCharacter.eWizard )
            {
                // Wizard weapons are found by tag under this character only.
                m_PlayerInfo[playerIdx].m_MWeapons = FindChildrenWithTag( m_PlayerInfo[playerIdx].playerObj, "HAND_RIGHT" );
                m_PlayerInfo[playerIdx].m_Weapons = FindChildrenWithTag( m_PlayerInfo[playerIdx].playerObj, "HAND_LEFT" );
            }
        }
    }

    /// <summary>
    /// Collects the root and every descendant whose tag matches, in hierarchy order.
    /// GetComponentsInChildren without arguments skips inactive objects, so inactive weapons are
    /// not found.
    /// </summary>
    private static GameObject[] FindChildrenWithTag(GameObject root, string tag)
    {
        List<GameObject> found = new List<GameObject>();
        // An empty result yields a zero-length array, never null.
        foreach (Transform t in root.GetComponentsInChildren<Transform>())
        {
            if (t.CompareTag(tag))
                found.Add(t.gameObject);
        }
        return found.ToArray();
    }

    /// <summary>
    /// The setter replaces the whole list, and every method here then works on the new list.
    /// </summary>
    public List<PlayerInfo> playerInfoList
    {
        get { return m_PlayerInfo; }
        set { m_PlayerInfo = value; }
    }


    /// <summary>
    /// Built from a server potion message without the index constructor, so only code, count and
    /// start time are set here.
    /// </summary>
    public PotionData GetPotionData(blame_messages.PotionInfo potionInfo)
    {
        PotionData tmpPotionData = new PotionData();

        tmpPotionData.PotionCode = (uint)potionInfo.code;
        tmpPotionData.PotionCount = (uint)potionInfo.count;
        tmpPotionData.StartTime = potionInfo.start_time;

        return tmpPotionData;
    }


    /// <summary>
    /// The constructor takes a zero-based index. Example: potion code 5 builds PotionData(4), then
    /// stores 5 as its code with a start time of 0.
    /// </summary>
    public PotionData GetPotionData(int potionCode, uint count)
    {
        PotionData tmpPotionData = new PotionData(potionCode - 1);

        tmpPotionData.PotionCode = (uint)potionCode;
        tmpPotionData.PotionCount = count;
        tmpPotionData.StartTime = 0;

        return tmpPotionData;
    }

    /// <summary>
    /// Builds shop data from a server record; the stat type comes from the first entry of that
    /// shop's stat list, and codes with no stat list get NONE.
    /// </summary>
    private ShopData GetMyShopData(blame_messages.MyShopInfo myShopInfo)
    {
        ShopData myShopData = new ShopData();

        myShopData.Index = (uint)myShopInfo.code;
        myShopData.Level = (uint)myShopInfo.level;
        myShopData.StartTime = myShopInfo.start_time;

        // A present key with an empty list would throw ArgumentOutOfRangeException when the first
        // entry is read.
        if (CDataManager.ShopDataStatDic.ContainsKey((uint)myShopInfo.code))
        {
            myShopData.StatType = CDataManager.ShopDataStatDic[(uint)myShopInfo.code][0].StatType;
        }
        else
        {
            myShopData.StatType = ShopData.eSTAT_TYPE.NONE;
        }

        return myShopData;
    }

    /// <summary>
    /// Merges a server potion list into slot 0 by code, adding to existing counts rather than
    /// replacing them.
    /// </summary>
    public void SetMyPotion(List<blame_messages.PotionInfo> myPotion)
    {
        if (m_PlayerInfo[MYPLAYER_INDEX].myPotionDic == null)
        {
            m_PlayerInfo[MYPLAYER_INDEX].myPotionDic = new Dictionary<int, PotionData>();
        }

        for (int i = 0; i < myPotion.Count; ++i)
        {
            // Example: holding 3 of a code and receiving 2 leaves 5; the existing entry's start
            // time is kept, and a code listed twice in one message is summed.
            if (m_PlayerInfo[MYPLAYER_INDEX].myPotionDic.ContainsKey((int)myPotion[i].code))
            {
                m_PlayerInfo[MYPLAYER_INDEX].myPotionDic[(int)myPotion[i].code].PotionCount += (uint)myPotion[i].count;
            }
            else
            {
                PotionData tmpPotionData = instance.GetPotionData(myPotion[i]);

                m_PlayerInfo[MYPLAYER_INDEX].myPotionDic.Add((int)myPotion[i].code, tmpPotionData);
            }
        }
    }

    /// <summary>
    /// Merges server shop records into slot 0; known codes take only the new level, while unknown
    /// codes get a full ShopData.
    /// </summary>
    public void SetMyShop(List<blame_messages.MyShopInfo> myShop)
    {
        if (m_PlayerInfo[MYPLAYER_INDEX].myShopPurchaseDic == null)
        {
            m_PlayerInfo[MYPLAYER_INDEX].myShopPurchaseDic = new Dictionary<int, ShopData>();
        }

        for (int i = 0; i < myShop.Count; ++i)
        {
            // The stat type and start time of an existing entry are left unchanged.
            if (m_PlayerInfo[MYPLAYER_INDEX].myShopPurchaseDic.ContainsKey((int)myShop[i].code))
            {
                m_PlayerInfo[MYPLAYER_INDEX].myShopPurchaseDic[(int)myShop[i].code].Level = (uint)myShop[i].level;
            }
            else
            {
                //	상점의 경우 서버에서 구조체의 형태가 다르므로 따로 준비해 주어야 한다.
                ShopData tmpShopData = GetMyShopData(myShop[i]);

                m_PlayerInfo[MYPLAYER_INDEX].myShopPurchaseDic.Add((int)myShop[i].code, tmpShopData);
            }
        }
    }

	/// <summary>
	/// Writes server pet records into existing slots of NpcManager's summon list, so that list must
	/// already hold an entry at each derived index or the indexer throws.
	/// </summary>
	public void SetMyPets(List<blame_messages.PetInfo> mypet)
	{
		if( NpcManager.instance.m_PlayerSummonList==null)
		{
			NpcManager.instance.m_PlayerSummonList=new List<SummonData>();
		}
		
		for( int i=0; i<mypet.Count;++i )
		{
			//펫의 Cont index 는 1개씩으로 Setting이 되어있으므로 여기 쓰기 위해서는 1000을 나누었을때의 나머지를 Array에 넣어줘야한다.
            int tmpIndex = (int)mypet[i].cont_index % 1000;
            // Example: a content index of 2005 gives slot 5, and so does 1005, so two records
            // sharing the remainder write the same slot and the later one wins.
            NpcManager.instance.m_PlayerSummonList[tmpIndex].Grade = (int)mypet[i].grade;

            // A server level of 0 is stored as 1, so the summon list never holds level 0.
            if (mypet[i].exp_level == 0)
                NpcManager.instance.m_PlayerSummonList[tmpIndex].ExpLevel = 1;
            else
                NpcManager.instance.m_PlayerSummonList[tmpIndex].ExpLevel = (int)mypet[i].exp_level;

			NpcManager.instance.m_PlayerSummonList[tmpIndex].Exp = (int)mypet[i].exp;
			NpcManager.instance.m_PlayerSummonList[tmpIndex].Equip = mypet[i].is_equip;
			NpcManager.instance.m_PlayerSummonList[tmpIndex].EquipIdx = (int)mypet[i].equip_index;

			NpcManager.instance.m_PlayerSummonList[tmpIndex].Acquire = mypet[i].acquire;
			NpcManager.instance.m_PlayerSummonList[tmpIndex].isAcquire = mypet[i].is_acquire;

			NpcManager.instance.m_PlayerSummonList[tmpIndex].nCount = (int)mypet[i].count;
            NpcManager.instance.m_PlayerSummonList[tmpIndex].nContentIndex = (int)mypet[i].cont_index % 1000;

            // The summon's own properties, which the summon screens read, follow the list.
            NpcInfo.NpcProp prop = NpcManager.instance.m_PlayerSummonProp[tmpIndex];
            prop.Grade = NpcManager.instance.m_PlayerSummonList[tmpIndex].Grade;
            prop.SummonExpLevel = (uint)NpcManager.instance.m_PlayerSummonList[tmpIndex].ExpLevel;
            prop.SummonLevelMaxExp = HeroMedalLvUpFactorData.GetSummonMaxExp((int)prop.SummonExpLevel);
            prop.SummonExp = mypet[i].exp;
            prop.Summon_Check_Acquire = mypet[i].acquire;
            prop.Summon_Check_isAcquire = mypet[i].is_acquire;
            prop.Summon_nCount = (int)mypet[i].count;
            prop.Summon_Check_equip = mypet[i].is_equip;
            // An unequipped pet gets equip index -1, which keeps it out of the equipped table
            // below.
            prop.Summon_EquipIndex = mypet[i].is_equip ? (int)mypet[i].equip_index : -1;
            // An equipped pet is copied into the equipped table at its equip index, so that index
            // must be valid for m_PlayerEquipSummonProp.
            if (mypet[i].is_equip)
                NpcManager.instance.m_PlayerEquipSummonProp[prop.Summon_EquipIndex] = prop;
		}
	}


    /// <summary>
    /// Ensures slot 0's purchase time dictionary exists, then hands each record to the per-code
    /// overload.
    /// </summary>
    public void SetMyShopPurchasedTime(List<blame_messages.ShopPurchasedInfo> myPShop)
    {
        PlayerInfo MyPlayerInfo = m_PlayerInfo[MYPLAYER_INDEX];

        if (MyPlayerInfo.purchasedShopInfoDic == null)
        {
            MyPlayerInfo.purchasedShopInfoDic = new Dictionary<int, long>();
        }

		for (int i = 0; i < myPShop.Count; ++i)
		{
			// The same code appearing twice in the list keeps the later time.
			SetMyShopPurchasedTime((int)myPShop[i].shop_code, myPShop[i].purchased_time);
		}
    }

	/// <summary>
	/// Recomputes the purchased skill points from scratch, so repeated calls with the same list
	/// give the same total.
	/// </summary>
	public void SetMyPurchasedSkillPoint(List<blame_messages.ShopPurchasedInfo> myPShop)
	{
		// Shop codes missing from ShopDataDic add nothing. Example: one skill point item with
		// value 5 bought 3 times adds 15.
		UserManager.instance.PurchaseSkillPoint = 0;
		for (int i = 0; i < myPShop.Count; ++i)
		{
			if( CDataManager.ShopDataDic.ContainsKey( (uint)myPShop[i].shop_code ) )
			{
				for( int j=0; j<CDataManager.ShopDataDic[(uint)myPShop[i].shop_code].Count; j++ )
				{
					if( CDataManager.ShopDataDic[(uint)myPShop[i].shop_code][j].ItemType == ShopData.eNITEM_TYPE.SKILL_POINT )
					{
                        // The purchased skill points are the item value times the purchase count,
                        // summed over the selected character's list.
                        UserManager.instance.PurchaseSkillPoint += CDataManager.ShopDataDic[(uint)myPShop[i].shop_code][j].ItemValue*myPShop[i].count;
					}
				}
			}
		}
	}

    /// <summary>
    /// Records or overwrites slot 0's purchase time for one shop code, creating the dictionary on
    /// first use, and logs each call.
    /// </summary>
    public void SetMyShopPurchasedTime(int _code, long _purchase_time)
    {
        Debug.Log(string.Format("===== SetMyShopPurchasedTime _code : {0}, _purchase_time : {1}", _code, _purchase_time));
        PlayerInfo MyPlayerInfo = m_PlayerInfo[MYPLAYER_INDEX];

        if (MyPlayerInfo.purchasedShopInfoDic == null)
        {
            MyPlayerInfo.purchasedShopInfoDic = new Dictionary<int, long>();
        }

        // A known code has its time replaced rather than kept, so the latest server value always
        // wins.
        if (MyPlayerInfo.purchasedShopInfoDic.ContainsKey(_code))
        {
            MyPlayerInfo.purchasedShopInfoDic[_code] = _purchase_time;
        }
        else
        {
            MyPlayerInfo.purchasedShopInfoDic.Add(_code, _purchase_time);
        }
    }

    /// <summary>
    /// The potion code must already be in slot 0's dictionary or the lookup throws
    /// KeyNotFoundException. Heal and attack potions go to the same damage calculation call, and
    /// kinds other than the three cases do nothing.
    /// </summary>
    public void UseMyPotion(int potionCode)
    {
        // Needs slot 0's built character, since heal and attack read playerCharBase.
        switch (m_PlayerInfo[MYPLAYER_INDEX].myPotionDic[potionCode].PotionKind)
        {
            case PotionData.ePOTION_KIND.HEAL:
                {
                    //체력 감소를 관리하기 위한 Data 정보.
                    m_PlayerInfo[MYPLAYER_INDEX].playerCharBase.damageCalculationData.SetMyPotion(potionCode);
                }
                break;
            case PotionData.ePOTION_KIND.ATTACK:
                {
                    //공격력 증폭을 관리하기 위한 Data 정보.
                    m_PlayerInfo[MYPLAYER_INDEX].playerCharBase.damageCalculationData.SetMyPotion(potionCode);
                }
                break;
            case PotionData.ePOTION_KIND.GAME_SPEED:
                {
                    // The speed potion changes Time.timeScale only when slow-time is off and
                    // either no boss cutscene exists, or one exists but is not playing and no talk
                    // UI is open.
                    if (!InGameManager.instance.m_SlowTimeScale_Flag &&
                        EventTriggerManager.instance.Cutscene_Boss == null)
                    {
                        // The effect ratio is a percentage. Example: a ratio of 150 sets timeScale
                        // to 1.5, and 100 restores normal speed.
                        Time.timeScale = m_PlayerInfo[MYPLAYER_INDEX].myPotionDic[potionCode].PotionEffectRatio / 100.0f;
                    }
                    else if (EventTriggerManager.instance.Cutscene_Boss != null &&
                        EventTriggerManager.instance.Cutscene_Boss.State != Cutscene.CutsceneState.Playing &&
                        !InGameManager.instance.m_SlowTimeScale_Flag &&
                        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Talk) == null)
                    {
                        Time.timeScale = m_PlayerInfo[MYPLAYER_INDEX].myPotionDic[potionCode].PotionEffectRatio / 100.0f;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The shop code must be in slot 0's purchase dictionary. Attack and defense stat types go to
    /// the damage calculation data; gold and coin rates are set from the shop level.
    /// </summary>
    public void SetAdd_ShopStatValue(int shopCode)
    {
        switch (m_PlayerInfo[MYPLAYER_INDEX].myShopPurchaseDic[shopCode].StatType)
        {
            case ShopData.eSTAT_TYPE.ATTACK_VALUE:
            case ShopData.eSTAT_TYPE.DEFENSE_VALUE:
                {
                    //체력 감소를 관리하기 위한 Data 정보.
                    m_PlayerInfo[MYPLAYER_INDEX].playerCharBase.damageCalculationData.SetShopStatAdd(shopCode);
                }
                break;
            case ShopData.eSTAT_TYPE.RATE_GAINGOLD:
                {
                    // At level 0 the previous gold rate is kept rather than reset.
                    if (m_PlayerInfo[MYPLAYER_INDEX].myShopPurchaseDic[shopCode].Level > 0)
                    {
                        m_PlayerInfo[MYPLAYER_INDEX].gainRate_gold = SpellBookLvUpFactorData.GetGoldBonus(m_PlayerInfo[MYPLAYER_INDEX].myShopPurchaseDic[shopCode].Level, true);
                    }
                }
                break;
            case ShopData.eSTAT_TYPE.RATE_GAINCOIN:
                {
                    if (m_PlayerInfo[MYPLAYER_INDEX].myShopPurchaseDic[shopCode].Level > 0)
                    {
                        m_PlayerInfo[MYPLAYER_INDEX].gainRate_coin = SpellBookLvUpFactorData.GetMedalBonus(m_PlayerInfo[MYPLAYER_INDEX].myShopPurchaseDic[shopCode].Level, true);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Adds to slot 0's potion count by code, creating the entry with a zero-based index when it is
    /// new; myPotionDic must already exist.
    /// </summary>
    public void AddPotion(int code, uint count)
    {
        if (m_PlayerInfo[MYPLAYER_INDEX].myPotionDic.ContainsKey(code))
        {
            m_PlayerInfo[MYPLAYER_INDEX].myPotionDic[code].PotionCount += count;
        }
        else
        {
            // Like GetPotionData, AddPotion and SetTotalPotion pass code - 1, since this
            // constructor takes a 0-based index.
            PotionData tmpPotionData = new PotionData(code - 1);
            tmpPotionData.PotionCount = count;

            m_PlayerInfo[MYPLAYER_INDEX].myPotionDic.Add(code, tmpPotionData);
        }

        // Each call saves every potion to the local store, including when the count did not
        // change.
        LocalDBManager.instance.PutPotionLocalDB();
    }


    /// <summary>
    /// Like AddPotion, but the count is replaced. Example: holding 7 and calling with 2 leaves 2.
    /// </summary>
    public void SetTotalPotion(int code, uint count)
    {
        if (m_PlayerInfo[MYPLAYER_INDEX].myPotionDic.ContainsKey(code))
        {
            m_PlayerInfo[MYPLAYER_INDEX].myPotionDic[code].PotionCount = count;
        }
        else
        {
            PotionData tmpPotionData = new PotionData(code - 1);
            tmpPotionData.PotionCount = count;

            m_PlayerInfo[MYPLAYER_INDEX].myPotionDic.Add(code, tmpPotionData);
        }

        LocalDBManager.instance.PutPotionLocalDB();
    }

    /// <summary>
    /// Each long is cast to int, so values above int.MaxValue wrap in C#'s default unchecked
    /// context.
    /// </summary>
    public PlayerPvpInfo MakePvpInfo(long streak, long stackPoint, long winCount, long loseCount)
    {
        PlayerPvpInfo result = new PlayerPvpInfo();
        result.streakWinCount = (int)streak;
        result.stackedPoint = (int)stackPoint;
        result.winCount = (int)winCount;
        result.loseCount = (int)loseCount;
        return result;
    }

    /// <summary>
    /// Every entry must have a built playerObj whose AI component is an AutoAI, or the loop throws
    /// before the flag below is set.
    /// </summary>
    public void SetPvpPlayersAI()
    {
        for (int idx = 0; idx < m_PlayerInfo.Count; idx++)
        {
            AI nAI = m_PlayerInfo[idx].playerObj.GetComponent<AI>();
            ((AutoAI)nAI).SetAutoPlayState(AutoAI.eAutoProcessState.eReady);
        }

        // Turning on the auto-skill flag here also makes CreatePlayers show the auto-skill button
        // as on for later builds.
        instance.m_bAutoPlay_SKill = true;
    }

    /// <summary>
    /// Computes slot 0's PVP attack power as (level attack + item attack) scaled by the spell book
    /// percentage.
    /// </summary>
    public void SetPlayerAttackPower()
    {
        PlayerInfo m_CharInfo = m_PlayerInfo[MYPLAYER_INDEX];

        PlayerLevelUpData levelData = m_playerLevelupData[(int)m_CharInfo.level];
        FactorListInfo factorInfo = instance.GetFactorInfo((byte)m_CharInfo.jobType, (int)m_CharInfo.level);
        int baseAttack = factorInfo.m_nLV_ATTACK;
        float itemAttack = m_CharInfo.m_ItemStatus.attack;
        // Slot 0's purchase dictionary must contain shop code 101, or the lookup throws
        // KeyNotFoundException; CreateHero calls this right after creating that dictionary empty
        // when it was null.
        float spellLv = SpellBookLvUpFactorData.GetAttackRatio(m_CharInfo.myShopPurchaseDic[101].Level, true);
        // Example: level attack 100, item attack 20 and a ratio of 10 give (100 + 20) × 1.1 = 132;
        // the result is truncated toward zero.
        int totalAttack = (int)((baseAttack + itemAttack) * (1 + (spellLv * 0.01f)));
        int totalAttack_STONE = 0;

        m_CharInfo.m_PvpAttackPower = totalAttack + totalAttack_STONE;
    }

    #region BaseManager Override Function
    /// <summary>
    /// Each table is created and its text loaded before LoadClassDataInfo reads it, and the
    /// dictionaries are made fresh. The level-up dictionary is left empty here until
    /// InitPlayerInfoData fills it.
    /// </summary>
    public override void Initialize()
    {
        CExcelData_CHARACTER_DATA.instance.Create();
        CExcelData_CHARACTER_DATA.instance.MEMORYTEXT_Create();

        CExcelData_LEVELUP_DATA.instance.Create();
        CExcelData_LEVELUP_DATA.instance.MEMORYTEXT_Create();

        CExcelData_STANCE_DATA.instance.Create();
        CExcelData_STANCE_DATA.instance.MEMORYTEXT_Create();

        // Replacing the list drops any players loaded before a second Initialize.
        m_PlayerInfo = new List<PlayerInfo>();
        m_playerLevelupData = new Dictionary<int, PlayerLevelUpData>();
        m_PlayerDataInfo = new Dictionary<int, PlayerDataInfo>();
        m_PlayerStanceData = new Dictionary<int, List<PlayerStanceInfo>>();

        // Class 별 기본 캐릭터 정보 가져옴.
        for (int i = 0; i < CExcelData_CHARACTER_DATA.instance.CHARACTER_DATABASE_nRecordCount; i++)
        {
            LoadClassDataInfo(i);
        }

        // Ten entries cover game mode values 0 to 9 used by SetCheckAuto.
        m_bCheckAutoInMpde = new bool[10];
        for (int i = 0; i < 10; ++i)
        {
            m_bCheckAutoInMpde[i] = false;
        }
    }


    /// <summary>
    /// Selects the class group for the level-up tables; it must run after Initialize and before any
    /// method that reads levels.
    /// </summary>
    public void InitPlayerInfoData(int classID)
    {
        m_MyClassGrpID = classID;

        //선택한 레벨 테이블만
        CreateExcelData( classID );
        // The order matters, since LoadPlayerLevelUpData reads the level-to-row map that
        // CreateExcelData builds.
        LoadPlayerLevelUpData();
    }


    public override void Process()
    {
    }



    /// <summary>
    /// Throws ArgumentOutOfRangeException when no player has been loaded.
    /// </summary>
    public PlayerInfo GetMyPlayerInfo()
    {
        return m_PlayerInfo[MYPLAYER_INDEX];
    }



    public void SetCheckAuto(bool bCheckAuto)
    {
        // The current game mode's integer value must be below 10, the array size set by
        // Initialize.
        m_bCheckAutoInMpde[(int)SceneManager.instance.GetCurGameMode()] = bCheckAuto;
    }


    /// <summary>
    /// Releases the references this manager holds; the controller and navigation are torn down
    /// through their own methods before being cleared.
    /// </summary>
    public override void Destroy()
    {
        if (m_MyCharScrObj != null)
        {
            m_MyCharScrObj = null;
        }


        // Each reference is set to null after use, so a second Destroy skips what was already
        // released.
        if (m_CharCtl != null)
        {
            m_CharCtl.DestroyCharController();
            m_CharCtl = null;
        }

        if (m_navigation != null)
        {
			m_navigation.DestroyNavigation();
			m_navigation = null;				
        }

        if (m_inGameButtons != null)
        {
            m_inGameButtons = null;
        }

        base.Destroy();
    }

    /// <summary>
    /// Empties each entry's cutscene dictionary, which LoadPlayerInfo creates; an entry built by
    /// other means with a null dictionary throws NullReferenceException.
    /// </summary>
    public void DestroyCutScene()
    {
        for (int i = 0; i < m_PlayerInfo.Count; i++)
        {
            m_PlayerInfo[i].m_SkillCutSceneDic.Clear();
        }
    }
    #endregion


    private enum eStatus : byte
    {
        ePrepare = 0,
        eLoadCharacterInfo,
        eCreateHero,
        eReady
    }
}
