/*
 * Holds one character's lobby state, built from a server CharacterInfo message: player stats,
 * inventory with worn items equipped, stage ranks per dungeon, shop purchase counters and per-mode
 * mini shop choices. The CharacterInfo constructor parses the player first, then the inventory,
 * then ranks and shop data, because later steps read what earlier ones created. Shop purchase
 * counters are merged from PlayerPrefs keys and saved again through MainManager after each change.
 * Mini shop choices are written to PlayerPrefs as comma-joined booleans keyed by mode name. Mode
 * "new" badges are read and written through MainManager under the key "<mode>_New".
 */
using blame_messages;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterLobbyInfo
{
    /// <summary>
    /// Signature for the parameterless callback stored in g_FriendUpdateEventDeleGate.
    /// </summary>
    public delegate void FriendUpdateEvent();

    public long ChannelIDX { get; private set; }
    public PlayerInfo playerInfo { get; private set; }
    public List<ItemData> InventoryItems { get; set; }
    public long UniqueIndex { get; private set; }
    public List<WorldMapInfo> MapInfos { get; private set; }
    public string name { get; private set; }
    public long pvpDayPoint { get; set; }
    public long freefightDayPoint { get; set; }
    public long attendRewardCount { get; set; }  //출석 보상 카운트
    
    public long m_ExtendInvenSlotCount { get; set; } 
    public long m_ExtendInvenCount { get; set; }
    //인벤토리 확장 슬롯 카운트
    //인벤토리 확장 카운트
    public long EX_INVENSLOT_COUNT
    {
        get { return m_ExtendInvenSlotCount; }
        set { m_ExtendInvenSlotCount = value; }
        
    }
    public long EX_INVEN_COUNT
    {
        get{ return m_ExtendInvenCount;}
        set { m_ExtendInvenCount = value;}
    }
    public List<blame_messages.PurchaseShopItemInfo> PurchseShopItemInfos { get; private set; }

    /// <summary>
    /// Keyed by shop data index, holding how many times each entry was bought and when. Only the
    /// CharacterInfo constructor creates it, so the shop purchase methods need an instance built
    /// that way.
    /// </summary>
    public Dictionary<uint, ShopPurchaseInfo> m_ShopPurchaseInfoDic;

    public ShopPurchaseInfo m_ShopPurchaseInfo;

    public bool bStartBingoMission = false;

    public FriendUpdateEvent g_FriendUpdateEventDeleGate = null;

    /// <summary>
    /// LastTime holds the int returned by UtilManager.GetCurrentTime, or the value read back from
    /// PlayerPrefs.
    /// </summary>
    public class ShopPurchaseInfo
    {
        public int LastCount;
        public int LastTime;
    }

    public List<blame_messages.FriendInfo> friends { get; set; }

    public List<blame_messages.FriendMailInfo> friendsMail { get; set; } = new List<blame_messages.FriendMailInfo>();
    
    public long FriendPoint { get; private set; }

    public uint StarRankPoint { get; private set; }

    /// <summary>
    /// Filled with one entry per gModeName string. Lookups with any other mode name throw
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<string, MiniShopInfo> mShopInfos= new Dictionary<string, MiniShopInfo>();
    /// <summary>
    /// The four modes that get a mini shop, named by their enum ToString text so they can also
    /// serve as PlayerPrefs keys.
    /// </summary>
    public string[] gModeName = new string[] { SceneManager.eGAMEMODE.eMODE_CHAPTER.ToString(), SceneManager.eGAMEMODE.eGOLD_DUNGEON.ToString(),
        SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON.ToString(), SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON.ToString()};

    /// <summary>
    /// Keyed by dungeon id. Built from the map list in the CharacterInfo constructor and left null
    /// by the parameterless one.
    /// </summary>
    public Dictionary<int, StageRandInfo> m_StageRankDic;
    //스테이지 별 랭크 정보

    public CharacterLobbyInfo()
    {
        // The parameterless form sets the daily pvp points and the empty mini shops. All other
        // state stays at defaults.
        pvpDayPoint = 5;
        InitMiniShopInfo();
    }
    public CharacterLobbyInfo(CharacterInfo characterInfo)
    {
        name = characterInfo.name;
        // Must run before GetInven, which clears and fills playerInfo.curEquipItems and would
        // otherwise find playerInfo null.
        playerInfo = ParseCharacterInfo(characterInfo);
        InventoryItems = GetInven(characterInfo);
        UniqueIndex = characterInfo.uid;
        MapInfos = characterInfo.maps;
        InitStageRankInfo(characterInfo.maps);

        m_ExtendInvenSlotCount = characterInfo.extendinventorySlotCount;    //인벤토리 확장슬롯
        m_ExtendInvenCount = characterInfo.extendInventoryCount;              //인벤토리 확장 카운트

        // Created before MakePurchseShopItemInfosDic, which adds the counters stored in
        // PlayerPrefs to it.
        m_ShopPurchaseInfoDic = new Dictionary<uint, ShopPurchaseInfo>();

        PurchseShopItemInfos = characterInfo.purchaseShopInfo;
        MakePurchseShopItemInfosDic();

        // Each mode's mini shop starts with nothing bought; the stage lobby loads the saved choices over it.
        InitMiniShopInfo();

    }
    public void SetChannelIndex(long idx)
    {
        ChannelIDX = idx;
    }

    /// <summary>
    /// Only the exact strings "true" or "True" mark the slot bought. Any other text, including
    /// "TRUE" or an empty string, clears it. idx must be below the slot array length of 4.
    /// </summary>
    public void SetMiniShopBuyInfo(string mode, int idx, string state)
    {
        if (state.Equals("true")||state.Equals("True"))
        {
            mShopInfos[mode].bMiniShopBuy[idx] = true;
        }
        else
        {
            mShopInfos[mode].bMiniShopBuy[idx] = false;
        }
    }
    public void InitMiniShopBuyInfo(string mode)
    {
        for (int i = 0; i < mShopInfos[mode].bMiniShopBuy.Length; i++)
            mShopInfos[mode].bMiniShopBuy[i] = false;
    }

    /// <summary>
    /// Replaces any earlier table. A dungeon_id repeated in the list makes Add throw
    /// ArgumentException.
    /// </summary>
    public void InitStageRankInfo(List<WorldMapInfo> infos)
    {
        m_StageRankDic = new Dictionary<int, StageRandInfo>();
        for (int i = 0; i < infos.Count; i++)
        {
            StageRandInfo temp = new StageRandInfo();
            temp.rank = (int)infos[i].rank;
            m_StageRankDic.Add((int)infos[i].dungeon_id, temp);
        }
    }

    /// <summary>
    /// Overwrites the rank of a known dungeon or adds a new entry, so it never throws for a new id.
    /// </summary>
    public void SetStageRankInfo(int dIdx,int rank)
    {
        if (m_StageRankDic.ContainsKey(dIdx))
        {
            m_StageRankDic[dIdx].rank = rank;
        }
        else
        {
            StageRandInfo newInfo = new StageRandInfo();
            newInfo.rank = rank;
            m_StageRankDic.Add(dIdx, newInfo);
        }
    }

    /// <summary>
    /// Dungeons with no entry count as rank 0.
    /// </summary>
    public int GetStageRankInfo(int dIdx)
    {
        if (m_StageRankDic.ContainsKey(dIdx))
        {
            return m_StageRankDic[dIdx].rank;
        }
        return 0;
    }

    /// <summary>
    /// Walks chapters 1 up to but not including LastChapterIndex and sums the ranks of cleared
    /// stages only. Example: if chapter 1 has cleared stages ranked 3 and 2 and one uncleared
    /// stage, the total is 5.
    /// </summary>
    public int GetAllStageRankInfo()
    {
        int rank = 0;
        for (int i = 1; i < MapManager.instance.LastChapterIndex; i++)
        {
            List<MapData> data = MapManager.instance.GetMapDataByChapter(i);
            for (int j = 0; j < data.Count; j++)
            {
                if (data[j].IsClear)
                {
                    rank += GetStageRankInfo(data[j].StageIndex);
                }
            }
        }
        return rank;
    }

    /// <summary>
    /// Looks up the unlock level at table row mode-1. At or above that level, an existing local
    /// mark is written back unchanged and a missing one is set true. Below it, the mark is set
    /// false. Example: a mode with value 3 reads row 2.
    /// </summary>
    public void SetOpenMode(eGAMEMODE mode)
    {
        int openLevel = CExcelData_MODE_OPEN_LEVEL.instance.MODE_OPEN_LEVELBASE_GetOPEN_LEVEL((byte)(mode - 1));
        string name = mode.ToString() + "_New";
        if (UserManager.instance.m_CurPlayingCharInfo.playerInfo.level >= openLevel)
        {
            if(MainManager.instance.IsLocalData(name))
            {
                if(MainManager.instance.GetNewMark(name))
                {
                    MainManager.instance.SetNewMark(name, true);
                }
                else
                {
                    MainManager.instance.SetNewMark(name, false);
                }
            }
            else
            {
                MainManager.instance.SetNewMark(name, true);
            }
        }
        else
        {
            MainManager.instance.SetNewMark(name, false);
        }
    }

    public void SetModeNewMark(eGAMEMODE mode,bool bActive)
    {
        string name = mode.ToString() + "_New";
        MainManager.instance.SetNewMark(name, bActive);
    }
    public bool GetModeNewMark(eGAMEMODE mode)
    {
        string name = mode.ToString() + "_New";
        return MainManager.instance.GetNewMark(name);
    }
    /// <summary>
    /// Checks the marks for mode values 1 through 5 and returns true on the first one that is set.
    /// </summary>
    public bool CheckNewMode()
    {
        for (int i = 1; i < 6; i++)
        {
            string name = ((eGAMEMODE)(byte)i).ToString() + "_New";
            if(MainManager.instance.GetNewMark(name))
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Records a purchase of UserManager's current paid shop entry. The first purchase starts the
    /// count at 1 and later ones add 1. Both cases refresh the time and save through MainManager.
    /// </summary>
    public void SetShopPurchaseInfo()
    {
        if (!m_ShopPurchaseInfoDic.ContainsKey(UserManager.instance.m_PaiedShopData.Index))
        {
            ShopPurchaseInfo info = new ShopPurchaseInfo();
            info.LastCount = 1;
            info.LastTime = UtilManager.instance.GetCurrentTime();
            m_ShopPurchaseInfoDic.Add(UserManager.instance.m_PaiedShopData.Index, info);
        }
        else
        {
            m_ShopPurchaseInfoDic[UserManager.instance.m_PaiedShopData.Index].LastCount++;
            m_ShopPurchaseInfoDic[UserManager.instance.m_PaiedShopData.Index].LastTime = UtilManager.instance.GetCurrentTime();
        }

        MainManager.instance.SaveShopPurchaseFreeInfo(UserManager.instance.m_PaiedShopData.Index);
    }
    /// <summary>
    /// Uses Add, so running it when mShopInfos already holds a mode name would throw. Each
    /// constructor calls it once on a fresh dictionary.
    /// </summary>
    private void InitMiniShopInfo()
    {
        for (int i = 0; i < gModeName.Length; i++)
        {
            MiniShopInfo info = new MiniShopInfo();
            info.InitBoughtState();

            mShopInfos.Add(gModeName[i], info);
        }
    }

    /// <summary>
    /// Resets the equipment slots to empty before equipping. A worn item whose sub kind has no slot
    /// shows a popup instead, but is still added to the returned list. Materials are added after
    /// all items.
    /// </summary>
    List<ItemData> GetInven(CharacterInfo characterInfo)
    {
        List<ItemData> itemDatas = new List<ItemData>();

        playerInfo.curEquipItems.m_dicItems.Clear();
        playerInfo.curEquipItems.AddEmptyItems();
        
        for (int i = 0; i < characterInfo.items.Count; i++)
        {
            ItemData item = NetworkManager.instance.ParseItemInfo(characterInfo.items[i]);
            if (characterInfo.items[i].status == blame_messages.ItemStatus.Worn)
            {
                if (playerInfo.curEquipItems.m_dicItems.ContainsKey(item.ItemSubKind))
                {
                    playerInfo.curEquipItems.SetEquip(item);
                }
                else
                {
                    string message = CDataManager.m_LocalText["ask_to_front"];
                    PopupManager.instance.ShowPopupOneButton(message, CDataManager.m_LocalText["ok"],
                        () => { UserManager.instance.ClickFeedback(); }, false);
                }
            }

            // Copies the server's new-item flag so the inventory can badge unseen items.
            item.itemIsNew = characterInfo.items[i].isNew;
            itemDatas.Add(item);
        }

        for (int i = 0; i < characterInfo.materials.Count; i++)
        {
            ItemData material = NetworkManager.instance.ParseMaterialInfo(characterInfo.materials[i]);
            itemDatas.Add(material);
        }

        return itemDatas;
    }

    /// <summary>
    /// Copies server fields into a fresh PlayerInfo. A class not listed in the switch leaves
    /// jobType at its default.
    /// </summary>
    PlayerInfo ParseCharacterInfo(CharacterInfo characterInfo)
    {
        var playerInfo = new PlayerInfo();

        playerInfo.strName = characterInfo.name;
        playerInfo.level = characterInfo.level;
        playerInfo.exp = (int)characterInfo.exp;
        playerInfo.MySkillPoint = (int)characterInfo.skillpoint1;

        playerInfo.curEquipItems = new EquipedItems();
        playerInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();

        switch (characterInfo.attrclass)
        {
            case CharacterClass.CharacterClass_Archer:
                playerInfo.jobType = eCharacter.eArcher;
                break;
            case CharacterClass.CharacterClass_Magician:
                playerInfo.jobType = eCharacter.eWizard;
                break;
            case CharacterClass.CharacterClass_Warrior:
                playerInfo.jobType = eCharacter.eWarrior;
                break;
            default:
                break;
        }

        playerInfo.m_nExtendinventorySlotCount = characterInfo.extendinventorySlotCount;
        playerInfo.m_nInventoryMaxSlotCount = 100 + playerInfo.m_nExtendinventorySlotCount * 0;
        playerInfo.m_eStanceType = characterInfo.current_stance;
        playerInfo.m_CurFloor = (int)characterInfo.currentstage;

        playerInfo.RebirthTimes = (uint)characterInfo.rebirthtimes;

        playerInfo.m_PvpInfo = new PlayerPvpInfo();
        // Pvp counters keep their PlayerPvpInfo defaults when the message has no pvp block.
        if (characterInfo.pvpinfo != null)
        {
            playerInfo.m_PvpInfo.streakWinCount = (int)characterInfo.pvpinfo.pvpstreak;

            playerInfo.m_PvpInfo.stackedPoint = (int)characterInfo.pvpinfo.pvp_winstack_point;
            playerInfo.m_PvpInfo.winCount = (int)characterInfo.pvpinfo.pvp_wincount;
            playerInfo.m_PvpInfo.loseCount = (int)characterInfo.pvpinfo.pvp_losecount;
        }
        // Gold and coin are taken only when the message flags them as present. Otherwise they keep
        // PlayerInfo's defaults.
        if (characterInfo.goldSpecified)
            playerInfo.gold = characterInfo.gold;

        if (characterInfo.coinSpecified)
            playerInfo.coin = characterInfo.coin;

        playerInfo.m_MaxFloor = (int)characterInfo.max_floor;
        playerInfo.m_MaxRebirthTimes = (uint)characterInfo.max_rebirthtimes;
        playerInfo.m_lRebirthFloor = characterInfo.rebirth_floor;

        playerInfo.InsertRebirthStone(characterInfo.rebirth_stone);
        playerInfo.InsertEnchantStone(characterInfo.enchant_stone);

        playerInfo.m_PlayTime = (float)characterInfo.playtime;
        playerInfo.m_TotalPlayTime = (float)characterInfo.total_playtime;
        playerInfo.m_KillMonsterCount = characterInfo.killmonster;
        playerInfo.m_MaxKillMonsterCount = characterInfo.total_killmonster;
        playerInfo.m_GainGold = characterInfo.gaingold;
        playerInfo.m_MaxGainGold = characterInfo.max_gaingold;
        playerInfo.m_GainCoin = characterInfo.coin;
        playerInfo.m_MaxGainCoin = characterInfo.max_gaincoin;
        playerInfo.m_SavedVersion = characterInfo.savedversion;

        return playerInfo;
    }

    /// <summary>
    /// For each saved shop index that has a "&lt;index&gt;_LastCount" key, builds a counter from
    /// that key and "&lt;index&gt;_LastTime". Indexes already in the dictionary are left alone.
    /// PlayerPrefs.GetInt returns 0 when the time key is absent.
    /// </summary>
    void MakePurchseShopItemInfosDic()
    {
        string key;
        for (int i = 0; i < CDataManager.ShopDataSavedIndex.Count; i++)
        {
            key = CDataManager.ShopDataSavedIndex[i] + "_LastCount";
            if (PlayerPrefs.HasKey(key))
            {
                if (!m_ShopPurchaseInfoDic.ContainsKey(CDataManager.ShopDataSavedIndex[i]))
                {
                    ShopPurchaseInfo info = new ShopPurchaseInfo();
                    info.LastCount = PlayerPrefs.GetInt(key);
                    key = CDataManager.ShopDataSavedIndex[i] + "_LastTime";
                    info.LastTime = PlayerPrefs.GetInt(key);
                    m_ShopPurchaseInfoDic.Add(CDataManager.ShopDataSavedIndex[i], info);
                }
            }
        }
    }

    /// <summary>
    /// For server entries flagged is_reset_count that are already tracked, sets the count to 0,
    /// stamps the current time and saves. Flagged entries that are not tracked are skipped.
    /// </summary>
    public void SetPurchaseShopItemInfo()
    {
        for (int i = 0; i < PurchseShopItemInfos.Count; ++i)
        {
            if (PurchseShopItemInfos[i].is_reset_count)
            {
                if (m_ShopPurchaseInfoDic.ContainsKey((uint)PurchseShopItemInfos[i].index))
                {
                    m_ShopPurchaseInfoDic[(uint)PurchseShopItemInfos[i].index].LastCount = 0;
                    m_ShopPurchaseInfoDic[(uint)PurchseShopItemInfos[i].index].LastTime = UtilManager.instance.GetCurrentTime();
                    MainManager.instance.SaveShopPurchaseFreeInfo((uint)PurchseShopItemInfos[i].index);
                }
            }
        }
    }

    public void SetFriendPoint(long val)
    {
        FriendPoint = val;
    }

    /// <summary>
    /// A struct, but its array field is shared by reference. Writing through
    /// mShopInfos[mode].bMiniShopBuy[i] therefore changes the stored data even though the indexer
    /// returns a copy.
    /// </summary>
    public struct MiniShopInfo
    {
        public bool[] bMiniShopBuy;

        public void InitBoughtState()
        {
            // Four slots per mode. The price sum and save/load loops all follow this length.
            bMiniShopBuy = new bool[4];
            for (int i = 0; i < bMiniShopBuy.Length; ++i)
                bMiniShopBuy[i] = false;
        }
    }

    /// <summary>
    /// Adds MiniShopPrice[i] for each bought slot as uint, then casts the sum to int. Example:
    /// slots 0 and 2 bought at prices 100 and 250 give 350.
    /// </summary>
    public int GetMiniShopTotalPrice(string mName,int stageIdx)
    {
        MapData mapData = MapManager.instance.GetMapDataByStageIndex(stageIdx);
        uint totalPrice = 0;
        for (int i = 0; i < mShopInfos[mName].bMiniShopBuy.Length; ++i)
            if (mShopInfos[mName].bMiniShopBuy[i])
                totalPrice += mapData.MiniShopPrice[i];
        return (int)totalPrice;
    }

    public void SaveMiniShopBoughtData(string mName)
    {
        // The stored text starts with a backtick and then adds each bool's ToString plus a comma.
        // Example: "`True,False,False,True,".
        string message = "`";
        for (int i = 0; i < mShopInfos[mName].bMiniShopBuy.Length; ++i)
            message = string.Format("{0}{1}", message, mShopInfos[mName].bMiniShopBuy[i] + ",");
        PlayerPrefs.SetString(mName, message);
    }

    /// <summary>
    /// PlayerPrefs.GetString returns an empty string for a missing key, which resets every slot to
    /// not bought. Otherwise the first four tokens from GetDataValue are passed to
    /// SetMiniShopBuyInfo, so that split must return at least four tokens.
    /// </summary>
    public void LoadMiniShopBoughtData(string mName)
    {
        string value = PlayerPrefs.GetString(mName);
        if (value.Equals(string.Empty))
            InitMiniShopBuyInfo(mName);
        else
        {
            string[] mValue = UtilManager.instance.GetDataValue(value, ",");
            for (int i = 0; i < mShopInfos[mName].bMiniShopBuy.Length; ++i)
                SetMiniShopBuyInfo(mName, i, mValue[i]);
        }
    }

    /// <summary>
    /// Rank earned on one dungeon. These values are summed by GetAllStageRankInfo.
    /// </summary>
    public class StageRandInfo
    {
        public int rank;
    }
}
