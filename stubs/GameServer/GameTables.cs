// The game's tables as the game server stand-in reads them: the same Resources/Data files the client
// loads, read through the game's own loaders (CExcelData_*), each an instance of the server's own so the
// client's copies are never touched from the server's threads. Resources.Load finds the files under the
// engine stand-in's ResourcesPath (GAME_RESOURCES, else Resources next to the program). The rows the
// replies need are kept here by key; the rules the client shows for them (prices, sell values, the rolls
// of a new item) are the methods below.
using blame_messages;

namespace GameServer;

public sealed class GameTables
{
	// Item kinds, sub kinds and grades as the client's ItemData names them.
	public const int KindEquip = 1, KindJewel = 10;
	public const int SubHandRight = 6, SubHandLeft = 7, SubNecklace = 8, SubEarring = 10, SubJewelFirst = 11, SubJewelLast = 22;
	// Shop data (ShopData.eNSHOP_TYPE, eNCOST_TYPE, eNITEM_TYPE).
	public const int ShopStatItem = 1, ShopInventoryPopupGold = 6;
	public const int CostFree = 0, CostGold = 1, CostCash = 2, CostCoin = 3, CostRealMoney = 4;
	public const int GiveGold = 1, GiveCash = 2, GiveCoin = 3, GiveHealPotion = 4, GiveAutoSkillPotion = 7, GiveSkillPoint = 8,
		GiveStatItem = 9, GiveSummon = 10, GivePetRandomBox = 11;

	public sealed record ItemRow(uint Code, int Kind, int ClassKind, int SubKind, int Tier, int Grade, uint ChangeGrade, int MaxLevel,
		uint DismantleId, uint DisCount, uint DisPrice, int StackCount, uint PriceSell, float[] AtkMin, float[] AtkMax, float[] Def,
		float[] Hp, uint RandomOptionId, int OptionCount, int SetGroup, uint SocketCount);
	public sealed record OptionRow(float Rate, int Ability, float Min, float Max);
	public sealed record MakeRow(uint Item, uint Item2, uint Price, List<(uint Code, int Count)> Materials);
	public sealed record DismantleRow(float Percentage, uint Material, uint Count);
	public sealed record ShopRow(uint Index, int ShopType, int LevelLimit, int CostType, uint CostValue, int ItemType, uint ItemValue,
		int GiveCount, int ItemLimit, uint ItemLimitMax);
	public sealed record MissionRow(uint Index, float Value, int Repeat, int RewardType, uint RewardIndex, uint RewardValue);
	public sealed record MapRow(uint StageIndex, int Theme, uint RewardGold, uint PotionCode, int PotionCount, uint BeforeStage = 0, uint NextStage = 0, int ClearRank1 = 0, int ClearRank2 = 0, int Mode = 0);
	public sealed record LevelRow(uint NextExp, int SkillPoint, int MaxHp = 0);
	public sealed record RewardRow(List<int> Types, List<long> Amounts);
	public sealed record RankRewardRow(int RankType, int Min, int Max, RewardRow Reward);
	public sealed record DropRow(int Rate, int DropType, int RewardGroup, int Min, int Max);
	public sealed record BoxRow(int Rate, int ItemType, int Tier, int Grade, uint LimitStage);
	public sealed record EventMapRow(int FreeTries, uint ReentryPrice, uint DifferentReentryPrice, uint RewardItem, int RewardCount);
	public sealed record StanceRow(int ClassId, List<long> ActiveSkills, List<long> OpenLevels);

	public Dictionary<uint, ItemRow> Items { get; } = new();
	public Dictionary<uint, List<OptionRow>> Options { get; } = new();
	public List<MakeRow> Makes { get; } = new();
	public Dictionary<uint, DismantleRow> Dismantles { get; } = new();
	public List<ShopRow> Shop { get; } = new();
	public Dictionary<uint, MissionRow> Missions { get; } = new();
	public Dictionary<uint, MapRow> Maps { get; } = new();
	public Dictionary<(int ClassId, int Level), LevelRow> Levels { get; } = new();
	public Dictionary<(int UserType, int Day), (int Type, uint Quantity)> Attendance { get; } = new();
	public Dictionary<int, uint> ChapterRewards { get; } = new();
	// SCENARIO_DATA: each scenario's stage (SCENARIO_STAGE).
	public Dictionary<uint, uint> ScenarioStages { get; } = new();
	// The streak rewards of PVP_DATA by code (1 pvp, 2 free fight), in table order: step n is row n.
	public Dictionary<int, List<(int StreakPoint, RewardRow Reward)>> StreakRewards { get; } = new();
	public List<RankRewardRow> WeeklyRewards { get; } = new();
	public Dictionary<int, List<DropRow>> Drops { get; } = new();
	public Dictionary<int, List<BoxRow>> Boxes { get; } = new();
	public List<StanceRow> Stances { get; } = new();
	// EVENT_MAP_DATA by (WEEK_TYPE, DIFFICULTY): the day dungeons' tries, prices and clear material.
	public Dictionary<(int Day, int Level), EventMapRow> EventMaps { get; } = new();
	// The potion of each kind (PotionData.ePOTION_KIND), the first of the kind in POTION_DATA.
	public Dictionary<int, uint> PotionOfKind { get; } = new();
	// The content index of each summonable pet: its place among the friendly rows of NPC_DATA.
	public List<int> Pets { get; } = new();
	// The NPCs of each raid stage (its spawn file) by spawner id (their object id), with NPC_DATA's NPC_MAX_HP.
	public Dictionary<uint, Dictionary<long, double>> RaidNpcs { get; } = new();

	// ITEM_LV_UP_FACTOR_DATA row 0, as InGameItemManager.LoadItemLvUpFactor reads it.
	float levelUpQuot, levelUpNorm, sellQuot;
	readonly Dictionary<int, float> levelUpCost = new();
	// SHOPITEM_LV_UP_FACTOR_DATA row 0: the stat books' price factors (SpellBookLvUpFactorData), by stat.
	readonly Dictionary<int, (uint Base, uint Norm, float Quot)> statCost = new();
	// RESTRICTION_DATA row 0.
	public long StartGold, StartCash, StartCoin;
	public int StartGp, StartInvenSlot, AddInvenSlot, AddInvenCount, AddInvenCash, AddSkillPointCash, PvpTicketCash, FreeFightTicketCash, MaxCharacterLevel, FreeGotchaSec;
	// The top level of each stat book, by its stat (ShopData.eSTAT_TYPE), as UI_ShopContent caps them.
	public Dictionary<long, int> MaxStatLevel { get; } = new();

	public GameTables()
	{
		var item = Load(new CExcelData_ITEM_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < item.ITEM_DATABASE_nRecordCount; i++)
			Items[item.ITEM_DATABASE_GetITEM_CODE(i)] = new ItemRow(item.ITEM_DATABASE_GetITEM_CODE(i), item.ITEM_DATABASE_GetITEM_KIND(i),
				item.ITEM_DATABASE_GetCLASS_KIND(i), item.ITEM_DATABASE_GetITEM_SUBKIND(i), item.ITEM_DATABASE_GetITEM_TIER(i),
				item.ITEM_DATABASE_GetGRADE(i), item.ITEM_DATABASE_GetCHANGE_GRADE(i), item.ITEM_DATABASE_GetMAX_LEVEL(i),
				item.ITEM_DATABASE_GetDISMANTLE_ID(i), item.ITEM_DATABASE_GetDIS_COUNT(i), item.ITEM_DATABASE_GetDIS_PRICE(i),
				item.ITEM_DATABASE_GetSTACK_COUNT(i), item.ITEM_DATABASE_GetPRICE_SELL(i),
				Floats(item.ITEM_DATABASE_GetITEM_ATTACK_MIN_RATIO(i)), Floats(item.ITEM_DATABASE_GetITEM_ATTACK_MAX_RATIO(i)),
				Floats(item.ITEM_DATABASE_GetITEM_DEF_MAX_RATIO(i)), Floats(item.ITEM_DATABASE_GetITEM_HP_MAX_RATIO(i)),
				item.ITEM_DATABASE_GetRANDOM_OPTION_ID(i), item.ITEM_DATABASE_GetOPTION_COUNT(i), item.ITEM_DATABASE_GetSET_GROUP_ID(i),
				item.ITEM_DATABASE_GetSOCKET_COUNT(i));

		var option = Load(new CExcelData_ITEM_OPTION_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < option.ITEM_OPTION_DATABASE_nRecordCount; i++)
			ListOf(Options, option.ITEM_OPTION_DATABASE_GetGROUP_INDEX(i)).Add(new OptionRow(option.ITEM_OPTION_DATABASE_GetOPTION_RATE(i),
				option.ITEM_OPTION_DATABASE_GetOPTION_ABILITY(i), option.ITEM_OPTION_DATABASE_GetABILITY_VALUE_MIN(i), option.ITEM_OPTION_DATABASE_GetABILITY_VALUE_MAX(i)));

		var make = Load(new CExcelData_ITEM_MAKE_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < make.ITEM_MAKE_DATABASE_nRecordCount; i++)
		{
			var materials = new List<(uint, int)>();
			foreach (string cell in new[] { make.ITEM_MAKE_DATABASE_GetMATERIAL_ITME_1(i), make.ITEM_MAKE_DATABASE_GetMATERIAL_ITME_2(i), make.ITEM_MAKE_DATABASE_GetMATERIAL_ITME_3(i) })
			{
				string[] pair = Cells(cell);
				if (pair.Length == 2 && uint.TryParse(pair[0], out uint code) && code != 0)
					materials.Add((code, int.Parse(pair[1])));
			}
			Makes.Add(new MakeRow(make.ITEM_MAKE_DATABASE_GetMAKE_ITEM(i), make.ITEM_MAKE_DATABASE_GetMAKE_ITEM_2(i), make.ITEM_MAKE_DATABASE_GetMAKE_PRICE(i), materials));
		}

		var dismantle = Load(new CExcelData_ITEM_DISMANTLE_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < dismantle.ITEM_DISMANTL_DATABASE_nRecordCount; i++)
			Dismantles[dismantle.ITEM_DISMANTL_DATABASE_GetINDEX(i)] = new DismantleRow(dismantle.ITEM_DISMANTL_DATABASE_GetPERCENTAGE(i),
				uint.Parse(Cells(dismantle.ITEM_DISMANTL_DATABASE_GetDIS_ITEM(i))[0]), dismantle.ITEM_DISMANTL_DATABASE_GetMATERIAL_COUNT(i));

		var factor = Load(new CExcelData_ITEM_LV_UP_FACTOR_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		levelUpQuot = factor.ITEM_LV_UP_FACTOR_DATABASE_GetLEVELUP_QUOT(0);
		levelUpNorm = factor.ITEM_LV_UP_FACTOR_DATABASE_GetLEVELUP_NORM(0);
		sellQuot = factor.ITEM_LV_UP_FACTOR_DATABASE_GetSELL_COST_COEFF(0);
		levelUpCost[SubHandRight] = factor.ITEM_LV_UP_FACTOR_DATABASE_GetWEAPON_LVUP_COST(0);
		levelUpCost[SubHandLeft] = factor.ITEM_LV_UP_FACTOR_DATABASE_GetSUBWEAPON_LVUP_COST(0);
		levelUpCost[1] = factor.ITEM_LV_UP_FACTOR_DATABASE_GetHELMET_LVUP_COST(0);
		levelUpCost[2] = factor.ITEM_LV_UP_FACTOR_DATABASE_GetARMOR_LVUP_COST(0);
		levelUpCost[3] = factor.ITEM_LV_UP_FACTOR_DATABASE_GetGLOVE_LVUP_COST(0);
		levelUpCost[4] = factor.ITEM_LV_UP_FACTOR_DATABASE_GetPANTS_LVUP_COST(0);
		levelUpCost[5] = factor.ITEM_LV_UP_FACTOR_DATABASE_GetSHOES_LVUP_COST(0);

		var stat = Load(new CExcelData_SHOPITEM_LV_UP_FACTOR_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		statCost[1] = (stat.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_ATT_COST_VALUE(0), stat.SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_COST_NORM(0), stat.SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_COST_QUOT(0));
		statCost[2] = (stat.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_DEF_COST_VALUE(0), stat.SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_COST_NORM(0), stat.SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_COST_QUOT(0));
		statCost[3] = (stat.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_GOLD_COST_VALUE(0), stat.SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_COST_NORM(0), stat.SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_COST_QUOT(0));
		statCost[4] = (stat.SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_MEDAL_COST_VALUE(0), stat.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_COST_NORM(0), stat.SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_COST_QUOT(0));

		var shop = Load(new CExcelData_SHOP_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < shop.SHOP_DATABASE_nRecordCount; i++)
			Shop.Add(new ShopRow(shop.SHOP_DATABASE_GetINDEX(i), shop.SHOP_DATABASE_GetSHOP_TYPE(i), shop.SHOP_DATABASE_GetLEVEL_LIMIT(i),
				shop.SHOP_DATABASE_GetCOST_TYPE(i), shop.SHOP_DATABASE_GetCOST_VALUE(i), shop.SHOP_DATABASE_GetITEM_TYPE(i), shop.SHOP_DATABASE_GetITEM_VALUE(i),
				shop.SHOP_DATABASE_GetGIVE_COUNT(i), shop.SHOP_DATABASE_GetITEM_LIMIT(i), shop.SHOP_DATABASE_GetITEM_LIMIT_MAX(i)));

		var restriction = Load(new CExcelData_RESTRICTION_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		StartGold = restriction.RESTRICTION_DATABASE_GetSTART_GOLD(0);
		StartCash = restriction.RESTRICTION_DATABASE_GetSTART_CASH(0);
		StartCoin = restriction.RESTRICTION_DATABASE_GetSTART_COIN(0);
		StartInvenSlot = restriction.RESTRICTION_DATABASE_GetSTART_INVEN_SLOT(0);
		StartGp = (int)restriction.RESTRICTION_DATABASE_GetSTART_GP(0);
		var eventMap = Load(new CExcelData_EVENT_MAP_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < eventMap.EVENT_MAP_DATABASE_nRecordCount; i++)
			EventMaps[(eventMap.EVENT_MAP_DATABASE_GetWEEK_TYPE(i), eventMap.EVENT_MAP_DATABASE_GetDIFFICULTY(i))] = new EventMapRow(
				eventMap.EVENT_MAP_DATABASE_GetFREE_TRY_COUNT(i), eventMap.EVENT_MAP_DATABASE_GetREENTRY_PRICE(i),
				eventMap.EVENT_MAP_DATABASE_GetDIFFERENT_REENTRY_PRICE(i), uint.Parse(Cells(eventMap.EVENT_MAP_DATABASE_GetREWARD_GROUP(i))[0]),
				eventMap.EVENT_MAP_DATABASE_GetREWARD_COUNT(i));
		AddInvenSlot = restriction.RESTRICTION_DATABASE_GetADD_INVEN_SLOT(0);
		AddInvenCount = restriction.RESTRICTION_DATABASE_GetADD_INVEN_COUNT(0);
		AddInvenCash = restriction.RESTRICTION_DATABASE_GetADD_INVEN_CASH(0);
		AddSkillPointCash = restriction.RESTRICTION_DATABASE_GetADD_SP_CASH(0);
		PvpTicketCash = restriction.RESTRICTION_DATABASE_GetPP_ADD_CASH(0);
		FreeFightTicketCash = restriction.RESTRICTION_DATABASE_GetFP_ADD_CASH(0);
		MaxCharacterLevel = restriction.RESTRICTION_DATABASE_GetCHAR_MAX_LV(0);
		FreeGotchaSec = restriction.RESTRICTION_DATABASE_GetFREE_GOTCHA_1_SEC(0);
		MaxStatLevel[1] = restriction.RESTRICTION_DATABASE_GetMAX_STAT_ATT(0);
		MaxStatLevel[2] = restriction.RESTRICTION_DATABASE_GetMAX_STAT_DEF(0);
		MaxStatLevel[3] = restriction.RESTRICTION_DATABASE_GetMAX_STAT_GOLD(0);
		MaxStatLevel[4] = restriction.RESTRICTION_DATABASE_GetMAX_STAT_COIN(0);

		var level = Load(new CExcelData_LEVELUP_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < level.LEVELUP_DATABASE_nRecordCount; i++)
			Levels[(level.LEVELUP_DATABASE_GetCLASS_GROUP(i), level.LEVELUP_DATABASE_GetLEVEL_INDEX(i))] =
				new LevelRow(level.LEVELUP_DATABASE_GetNEXT_EXP(i), level.LEVELUP_DATABASE_GetSKILL_POINT(i), level.LEVELUP_DATABASE_GetLV_MAX_HP(i));

		var map = Load(new CExcelData_MAP_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < map.MAP_DATABASE_nRecordCount; i++)
		{
			string[] potion = Cells(map.MAP_DATABASE_GetREWARD_POTION(i));
			Maps[map.MAP_DATABASE_GetSTAGE_INDEX(i)] = new MapRow(map.MAP_DATABASE_GetSTAGE_INDEX(i), map.MAP_DATABASE_GetTHEME_INDEX(i),
				map.MAP_DATABASE_GetREWARD_GOLD(i), potion.Length == 2 ? uint.Parse(potion[0]) : 0, potion.Length == 2 ? int.Parse(potion[1]) : 0,
				map.MAP_DATABASE_GetBEFORE_STAGE_INDEX(i), map.MAP_DATABASE_GetNEXT_STAGE_INDEX(i), map.MAP_DATABASE_GetCLEAR_RANK_1(i), map.MAP_DATABASE_GetCLEAR_RANK_2(i), map.MAP_DATABASE_GetMODE_TYPE(i));
		}

		var mission = Load(new CExcelData_MISSION_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < mission.MISSION_DATABASE_nRecordCount; i++)
			Missions[mission.MISSION_DATABASE_GetINDEX(i)] = new MissionRow(mission.MISSION_DATABASE_GetINDEX(i), mission.MISSION_DATABASE_GetMISSION_VALUE(i),
				mission.MISSION_DATABASE_GetMISSION_REPEAT(i), mission.MISSION_DATABASE_GetREWARD_TYPE(i), mission.MISSION_DATABASE_GetREWARD_INDEX(i),
				mission.MISSION_DATABASE_GetREWARD_VALUE(i));

		var attend = Load(new CExcelData_ATTEND_REWARD(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < attend.ATTEND_REWARDBASE_nRecordCount; i++)
			Attendance[(attend.ATTEND_REWARDBASE_GetUSER_TYPE(i), attend.ATTEND_REWARDBASE_GetACCRUE_DAY(i))] =
				(attend.ATTEND_REWARDBASE_GetREWARD_TYPE(i), attend.ATTEND_REWARDBASE_GetREWARD_QUANTITY(i));

		var chapter = Load(new CExcelData_REWARD_CHAPTER_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < chapter.REWARD_CHAPTER_DATABASE_nRecordCount; i++)
			ChapterRewards.TryAdd(chapter.REWARD_CHAPTER_DATABASE_GetCHAPTER_INDEX(i), chapter.REWARD_CHAPTER_DATABASE_GetREWARD_VALUE(i));

		var scenario = Load(new CExcelData_SCENARIO_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < scenario.SCENARIO_DATABASE_nRecordCount; i++)
			ScenarioStages[scenario.SCENARIO_DATABASE_GetSCENARIO_INDEX(i)] = scenario.SCENARIO_DATABASE_GetSCENARIO_STAGE(i);

		var pvp = Load(new CExcelData_PVP_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < pvp.PVP_DATABASE_nRecordCount; i++)
			ListOf(StreakRewards, pvp.PVP_DATABASE_GetPVP_CODE(i)).Add((pvp.PVP_DATABASE_GetSTREAK_POINT(i),
				Reward(pvp.PVP_DATABASE_GetREWARD_TYPE(i), pvp.PVP_DATABASE_GetREWARD_AMOUNT(i))));

		// A row's rank type is its CODE (as CDataManager splits the rows); its range is of ranks (REWARD_RANK_TYPE 0).
		var weekly = Load(new CExcelData_PVP_LEAGUE_WEEKLY_REWARD_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < weekly.PVP_LEAGUE_WEEKLY_REWARD_DATABASE_nRecordCount; i++)
			WeeklyRewards.Add(new RankRewardRow(weekly.PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetCODE(i),
				weekly.PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetREWARD_RANK_MIN(i), weekly.PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetREWARD_RANK_MAX(i),
				Reward(weekly.PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetREWARD_TYPE(i), weekly.PVP_LEAGUE_WEEKLY_REWARD_DATABASE_GetREWARD_AMOUNT(i))));

		var drop = Load(new CExcelData_NPC_DROP_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < drop.NPC_DROP_DATABASE_nRecordCount; i++)
		{
			string[] range = Cells(drop.NPC_DROP_DATABASE_GetVALUE_COUNT(i));
			ListOf(Drops, (int)drop.NPC_DROP_DATABASE_GetINDEX_GROUP(i)).Add(new DropRow(drop.NPC_DROP_DATABASE_GetDROP_RATE(i), drop.NPC_DROP_DATABASE_GetDROP_TYPE(i),
				drop.NPC_DROP_DATABASE_GetDROP_REWARD_GROUP_ID(i), range.Length > 0 ? int.Parse(range[0]) : 0, range.Length > 1 ? int.Parse(range[1]) : 0));
		}

		var box = Load(new CExcelData_RANDOMBOX_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < box.RANDOMBOX_DATABASE_nRecordCount; i++)
			ListOf(Boxes, (int)box.RANDOMBOX_DATABASE_GetINDEX_GROUP(i)).Add(new BoxRow(box.RANDOMBOX_DATABASE_GetSLOT_RATE(i), box.RANDOMBOX_DATABASE_GetITEM_TYPE(i),
				box.RANDOMBOX_DATABASE_GetITEM_TIER(i), box.RANDOMBOX_DATABASE_GetITEM_GRADE(i), box.RANDOMBOX_DATABASE_GetLIMIT_STAGE(i)));

		// Two stances a class, in CHARACTER_DATA order (PlayerManager reads rows 2n and 2n+1 for class n+1).
		var stance = Load(new CExcelData_STANCE_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < stance.STANCE_DATABASE_nRecordCount; i++)
			Stances.Add(new StanceRow(i / 2 + 1, Cells(stance.STANCE_DATABASE_GetACTIVE_SKILL_ID(i)).Select(long.Parse).ToList(),
				Cells(stance.STANCE_DATABASE_GetACTIVE_SKILL_OPEN_LV(i)).Select(long.Parse).ToList()));

		var potions = Load(new CExcelData_POTION_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < potions.POTION_DATABASE_nRecordCount; i++)
			PotionOfKind.TryAdd(potions.POTION_DATABASE_GetPOTION_KIND(i), potions.POTION_DATABASE_GetPOTION_CODE(i));

		// NpcManager lists the summons as the friendly rows of NPC_DATA, in table order.
		var npc = Load(new CExcelData_NPC_DATA(), t => t.Create(), t => t.MEMORYTEXT_Create());
		for (int i = 0; i < npc.NPC_DATABASE_nRecordCount; i++)
			if (npc.NPC_DATABASE_GetIDENTITY_FRIENDLY(i) == (byte)eTargetState.eFRIENDLY)
				Pets.Add(Pets.Count);

		// The spawn file as SpawnDataManager reads it: heroes (two ints, nine texts), then NPCs (five ints: id,
		// group, code, radius, AI group; nine texts).
		for (int i = 0; i < map.MAP_DATABASE_nRecordCount; i++)
		{
			if (map.MAP_DATABASE_GetMODE_TYPE(i) != (byte)eMAP_MODE_TYPE.eRAID)
				continue;
			var reader = new BinaryReader(new MemoryStream(((UnityEngine.TextAsset)UnityEngine.Resources.Load("Data/MapToolFileBinFile/" + map.MAP_DATABASE_GetSPAWN_BIN_FILE(i))).bytes));
			var npcs = RaidNpcs[map.MAP_DATABASE_GetSTAGE_INDEX(i)] = new Dictionary<long, double>();
			reader.ReadInt32();
			for (int n = reader.ReadInt32(); n > 0; n--)
				Skip(reader, 2, 9);
			for (int n = reader.ReadInt32(); n > 0; n--)
			{
				long id = reader.ReadInt32();
				reader.ReadInt32();
				uint code = (uint)reader.ReadInt32();
				Skip(reader, 2, 9);
				for (int row = 0; row < npc.NPC_DATABASE_nRecordCount; row++)
					if (npc.NPC_DATABASE_GetNPC_CODE(row) == code)
						npcs[id] = npc.NPC_DATABASE_GetNPC_MAX_HP(row);
			}
		}
	}

	static void Skip(BinaryReader reader, int ints, int texts)
	{
		for (int i = 0; i < ints; i++)
			reader.ReadInt32();
		for (int i = 0; i < texts; i++)
			reader.ReadString();
	}

	static T Load<T>(T table, Func<T, bool> create, Func<T, bool> text)
	{
		if (!create(table) || !text(table))
			throw new InvalidOperationException("game server: cannot read the table " + typeof(T).Name);
		return table;
	}

	static List<TValue> ListOf<TKey, TValue>(Dictionary<TKey, List<TValue>> map, TKey key)
	{
		if (!map.TryGetValue(key, out var list))
			map[key] = list = new List<TValue>();
		return list;
	}

	// A list cell ("`a,b"): its values.
	static string[] Cells(string cell) =>
		string.IsNullOrEmpty(cell) ? Array.Empty<string>() : cell.TrimStart('`').Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);

	static float[] Floats(string cell) => Cells(cell).Select(float.Parse).ToArray();

	static RewardRow Reward(string types, string amounts) =>
		new(Cells(types).Select(int.Parse).ToList(), Cells(amounts).Select(long.Parse).ToList());

	// InGameItemManager.GetItemPrice: the gold an item's level costs (the toughen price of level+1).
	public double ItemPrice(ItemRow item, long level) =>
		levelUpNorm * MathF.Pow(level, levelUpQuot) * levelUpCost.GetValueOrDefault(item.SubKind);

	// InGameItemManager.PriceSellingAllUnequipedInInventory: a jewel sells for its PRICE_SELL, anything
	// else for its level's price times the sell coefficient.
	public long SellPrice(ItemRow item, long level) =>
		item.SubKind >= SubJewelFirst && item.SubKind <= SubJewelLast ? item.PriceSell : (long)(ItemPrice(item, level) * sellQuot);

	// UI_Shop.GetShopDataCost: a stat book costs by the level it buys (SpellBookLvUpFactorData), the rest
	// their COST_VALUE.
	public long ShopCost(ShopRow row, long ownedLevel)
	{
		if (row.ShopType != ShopStatItem || !statCost.TryGetValue((int)(row.Index % 100), out var f))
			return row.CostValue;
		long level = ownedLevel + 1;
		return level <= 1 ? f.Base : (long)(f.Base + f.Norm * MathF.Round(MathF.Pow(level - 1, f.Quot)));
	}

	// A new item of a code as the client's ItemData rolls one: each stat ratio between its bounds, and
	// OPTION_COUNT options of its option group (OPTION_RATE out of 100, the value between its bounds),
	// and SOCKET_COUNT sockets, each taking one kind of the jewels ITEM_DATA has (their sub kind).
	public ItemInfo NewItem(ItemRow row, long uid, long level, Random rng)
	{
		var item = new ItemInfo { id = row.Code, uid = uid, level = level, gettime = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), isNew = true, status = blame_messages.ItemStatus.Normal };
		List<int> jewelKinds = Items.Values.Where(r => r.Kind == KindJewel).Select(r => r.SubKind).Distinct().ToList();
		for (int i = 0; i < row.SocketCount && jewelKinds.Count > 0; i++)
			item.socketProps.Add(new SocketProp { grade = jewelKinds[rng.Next(jewelKinds.Count)] });
		void Stat(StatType type, float[] range)
		{
			if (range.Length >= 2)
				item.stats.Add(new StatInfo { type = (long)type, value = range[0] + (range[1] - range[0]) * rng.NextDouble() });
		}
		Stat(StatType.STAT_DAMAGE_MIN, row.AtkMin);
		Stat(StatType.STAT_DAMAGE_MAX, row.AtkMax);
		Stat(StatType.STAT_DEF, row.Def);
		Stat(StatType.STAT_HP_MAX, row.Hp);
		if (Options.TryGetValue(row.RandomOptionId, out var group))
			for (int i = 0; i < row.OptionCount; i++)
			{
				int roll = rng.Next(1, 101), sum = 0;
				OptionRow option = group.FirstOrDefault(o => roll <= (sum += (int)o.Rate));
				if (option != null)
					item.options.Add(new StatInfo { type = option.Ability, value = option.Min + (option.Max - option.Min) * rng.NextDouble() });
			}
		return item;
	}

	// A roll over rows' rates (1..sum), as the client walks its drop groups and random boxes.
	public static T Roll<T>(IReadOnlyList<T> rows, Func<T, int> rate, Random rng)
	{
		int total = rows.Sum(rate);
		if (total <= 0)
			return default;
		int roll = rng.Next(1, total + 1), sum = 0;
		return rows.First(r => roll <= (sum += rate(r)));
	}
}
