/*
 * Saves one player's progress to Unity PlayerPrefs as pretty-printed JSON and restores it. On
 * save, game state is first copied into the in-memory DB records by the Put methods, then the Save
 * methods serialize those records and write them under keys made from a prefix and the first
 * player's job type. Potions, shop purchases and summons use two kinds of key: one index key holds
 * a backtick followed by comma-separated codes, and there is one JSON key per code. On load, the
 * Load methods fill the m_Load* fields, and the ...ByDBData methods push those values back into
 * PlayerManager and UserManager. InitLocalDB must run first, because it sets the prefixes used by
 * most keys.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ObteVex;

/// <summary>
/// Singleton manager; callers reach it through the instance property, and the other managers it
/// reads (PlayerManager, UserManager, MissionManager, NpcManager) must already hold a player at
/// index 0 for most methods.
/// </summary>
public class LocalDBManager : BaseManager
{
    #region PlayerPrefs Keys...
    /// <summary>
    /// Key prefixes stay null until InitLocalDB runs. C# concatenation treats null as empty, so a
    /// key built before then would be just the job type and the code.
    /// </summary>
    private string SaveKey_Char;
    private string SaveKey_Goods;
    private string SaveKey_ItemCode;
    private string SaveKey_Item;
    private string SaveKey_SummonCode;
    private string SaveKey_Summon;
    private string SaveKey_Potion;
    private string SaveKey_MyShop;

    private string SaveKey_Tutorial;
    #endregion
    #region variables...
    private static LocalDBManager m_Instance;
    /// <summary>
    /// Created lazily on first access, either as a component on a manager object or with new,
    /// depending on whether MainManager exists.
    /// </summary>
    public static LocalDBManager instance
    {
        get
        {
            // The else belongs to the inner if, so it runs only when no instance exists yet and
            // MainManager is absent; an existing instance is returned unchanged.
            if (m_Instance == null)
			    if (MainManager.instance != null)
                     m_Instance = BaseManager.CreateManager(typeof(LocalDBManager).Name).AddComponent<LocalDBManager>() as LocalDBManager;
                else
                    m_Instance = new LocalDBManager();
            return m_Instance;
        }
    }

    /// <summary>
    /// Working copy that SaveCharacter serializes; it is filled by PutCharacterData. RemovePutDatas
    /// sets it to null, and PutCharacterData creates it again.
    /// </summary>
    public DBDataInfo_Character m_DbDataInfo_Character = new DBDataInfo_Character();
    public DBDataInfo_Goods m_DbData_Info_Goods = new DBDataInfo_Goods();
    public Dictionary<int, DBDataInfo_Summon> m_DbDataInfoSummon = new Dictionary<int, DBDataInfo_Summon>();
    /// <summary>
    /// Records that SaveSummon writes, keyed by their position in this list rather than by a code.
    /// </summary>
    public List<DBDataInfo_Summon> m_DbDataInfoPoolSummon = new List<DBDataInfo_Summon>();
    /// <summary>
    /// One entry per mission index, added or updated by SetDbDataInfo_Mission and never removed
    /// except by RemovePutDatas.
    /// </summary>
    public List<DBData_Mission> m_DbDataInfo_Mission = new List<DBData_Mission>();
    /// <summary>
    /// One entry per potion code. PutPotionLocalDB adds or replaces entries, LoadPotionsByDBData
    /// empties the list, and SavePotions writes it.
    /// </summary>
    public List<DBData_Potion> m_DbDataInfo_Potion = new List<DBData_Potion>();
    public List<DBData_MyShop> m_DbDataInfo_MyShop = new List<DBData_MyShop>();
    public DBData_Tutorial m_DbDataInfo_Tutorial = new DBData_Tutorial();
    
    private string m_MCKey { get; set; }
    private string m_MIKey { get; set; }
    private string m_MGKey { get; set; }
    private string m_MSKey { get; set; }
    private string m_MPKey { get; set; }
    private string m_MShopKey { get; set; }

    // pvp 정보 
    private string m_PvPKey { get; set; }

    // 튜토리얼 정보...
    private string m_MTKey { get; set; }

    public long Cash { get; set; }
    public long Cash_B { get; set; }
    public long Gold { get; set; }
    public long Coin { get; set; }
    #region Load Datas...
    /// <summary>
    /// Filled by LoadCharacter and applied by LoadCharacterInfoByDBData; it keeps its previous
    /// value when no saved key exists.
    /// </summary>
    public DBDataInfo_Character m_LoadCharDB;
    public DBDataInfo_Goods m_LoadGoodsDB;
    public List<DBDataInfo_Summon> m_LoadSummonDB = new List<DBDataInfo_Summon>();
    /// <summary>
    /// Created on first LoadPotionData and only appended to there, so a second load adds the same
    /// codes again; LoadPotionsByDBData then collapses duplicates by code.
    /// </summary>
    public List<DBData_Potion> m_LoadPotionDB;
    /// <summary>
    /// Holds the most recent record deserialized by GetPotionDBInfo.
    /// </summary>
    private DBData_Potion loadPotionInfo;
    public List<DBData_MyShop> m_LoadMyShopDB;
    private DBData_MyShop loadMyShopInfo;
    public DBDataInfo_Summon loadSummonInfo;

    public DBData_Tutorial m_LoadTutoialDB;
    #endregion

    #endregion
    
    #region Database Put Data Form...
    /// <summary>
    /// Like the other records here, JsonUtility serializes its public fields by name, so renaming a
    /// field changes the saved JSON, and older saves leave the renamed field at its default.
    /// </summary>
    public class DBDataInfo_Goods
    {
        public double Gold;
    }

    /// <summary>
    /// Snapshot of the first player's progress. PutCharacterData does not set GainCoin or
    /// MaxGainCoin, so those keep whatever values they already hold.
    /// </summary>
    public class DBDataInfo_Character
    {
        public long Level;
        public long Exp;
        public int CurFloor;
        public int MaxFloor;
        public uint RebirthTimes;
        public uint MaxRebirthTimes;
        public long SkillPoint_1;
        public long SkillPoint_2;
        public eCharacter jobType;

        // 플레이어 데이터...
        public int CurPlayerIndex;
        // 플레이 타임...
        public double PlayTime;
        public double TotalPlayTime;
        // 킬 몬스터수...
        public long KillMonsterCount;
        public long MaxKillMonsterCount;
        // 획득 골드...
        public double GainGold;
        public double MaxGainGold;

       public double GainCoin;
       public double MaxGainCoin;

    }
    /// <summary>
    /// A new record starts with MedalLevel 1 and EquipIdx -1; the field comment names EquipIdx as
    /// the equipped index.
    /// </summary>
    public class DBDataInfo_Summon
    {
        public bool Equip;
        public bool Acquire;
        public bool isAcquire;
        public bool Die;
        public int nCount;
        public int nContentIndex;
		public int MedalLevel = 1;
		// 장착된 인덱스
        public int EquipIdx = -1;
    }
    public class DBData_Mission
    {
        public uint Index;
        public double Count;
    }
    /// <summary>
    /// Stored form of a PotionData entry; it is converted back by GetPotionLoadedDBData.
    /// </summary>
    public class DBData_Potion
    {
        public int Code;
        public uint Count;
        public long StartTime;
    }
    /// <summary>
    /// Stored form of a ShopData entry; Code becomes ShopData.Index on load.
    /// </summary>
    public class DBData_MyShop
    {
        public int Code;
        public uint Level;
        public long StartTime;
    }

    public class DBData_Tutorial
    {
        public int TutorialType;
        public int TutoriaStep;
        public bool CompleteTutorial;
    }
    #endregion
    #region Data Make Method...
    /// <summary>
    /// prettyPrint is true, so each stored value is indented, multi-line JSON.
    /// </summary>
    private string MakeTutorialStringData()
    {
        return JsonUtility.ToJson(m_DbDataInfo_Tutorial, true);
    }
    
    private string MakeCharacterStringData()
    {
        return JsonUtility.ToJson(m_DbDataInfo_Character, true);
    }

    private string MakeGoodsStringData()
    {
        return JsonUtility.ToJson(m_DbData_Info_Goods, true);
    }

    private string MakeSummonStringData(DBDataInfo_Summon summDBInfo)
    {
        return JsonUtility.ToJson(summDBInfo, true);
    }
    private string MakePvpDBData(PlayerPvpInfo pvpDBInfo)
    {
        return JsonUtility.ToJson(pvpDBInfo, true);
    }

    private string MakePotionDBData(DBData_Potion potionDBInfo)
    {
        return JsonUtility.ToJson(potionDBInfo, true);
    }

    private string MakeMyShopDBData(DBData_MyShop myShopDBInfo)
    {
        return JsonUtility.ToJson(myShopDBInfo, true);
    }

    /// <summary>
    /// Deserializes the string and also caches the result in loadSummonInfo, replacing the previous
    /// cached record.
    /// </summary>
    DBDataInfo_Summon GetSummonDBInfo(string strInfo)
    {
        loadSummonInfo = JsonUtility.FromJson<DBDataInfo_Summon>(strInfo);
        return loadSummonInfo;
    }
    DBData_Potion GetPotionDBInfo(string strInfo)
    {
        loadPotionInfo = JsonUtility.FromJson<DBData_Potion>(strInfo);
        return loadPotionInfo;
    }
    DBData_MyShop GetMyShopDBInfo(string strInfo)
    {
        loadMyShopInfo = JsonUtility.FromJson<DBData_MyShop>(strInfo);
        return loadMyShopInfo;
    }
    #endregion

    #region Data Get Methods...

    /// <summary>
    /// Serializes the current character record as it stands; it does not refresh the record from
    /// the player first.
    /// </summary>
    public string GetCharacterDBData()
    {
        string content = null;
        content = MakeCharacterStringData();
        return content;
    }

    public string GetGoodsDBData()
    {
        string content = null;
        content = MakeGoodsStringData();
        return content;
    }

    string GetSummonDBData(DBDataInfo_Summon summonDBData)
    {
        string content = null;
        content = MakeSummonStringData(summonDBData);
        return content;
    }
    public string GetPlayerPvpDBData(PlayerPvpInfo pvpDBData)
    {
        string content = null;
        content = MakePvpDBData(pvpDBData);
        return content;
    }

    public string GetPotionDBData(DBData_Potion potionDBData)
    {
        string content = null;
        content = MakePotionDBData(potionDBData);
        return content;
    }

    public string GetMyShopDBData(DBData_MyShop myShopDBData)
    {
        string content = null;
        content = MakeMyShopDBData(myShopDBData);
        return content;
    }

    public string GetTutorialDBData()
    {
        string content = null;
        content = MakeTutorialStringData();
        return content;
    }
    #endregion
    #region private Methods...
    /// <summary>
    /// Returns true when the stored version for this job type is at least the player's
    /// m_SavedVersion. For example, stored "5" with m_SavedVersion 4 gives true, and with 6 gives
    /// false. A missing key gives false, and long.Parse throws FormatException if the stored text
    /// is not a number.
    /// </summary>
    public bool CheckSavedVersion()
    {
        string szKey = "sVersion_" + PlayerManager.instance.m_PlayerInfo[0].jobType;
        long nVersion = 0;
        string szVersion = string.Empty;

        if (PlayerPrefs.HasKey(szKey) == false)
            return false;

        szVersion = PlayerPrefs.GetString(szKey);
        nVersion = long.Parse(szVersion);
        if (nVersion >= PlayerManager.instance.m_PlayerInfo[0].m_SavedVersion)
            return true;

        return false;
    }
    #endregion
    #region Public Methods...
    /// <summary>
    /// Must run before any save, load or remove, since every SaveKey_ prefix used to build keys is
    /// set only here. SaveKey_Goods gets no job type appended later, so all job types share one
    /// goods entry.
    /// </summary>
    public void InitLocalDB()
    {
        m_MCKey = "MC_KEY_PLACEHOLDER";
        m_MIKey = "MI_KEY_PLACEHOLDER";
        m_MGKey = "MG_KEY_PLACEHOLDER";
        m_MSKey = "MS_KEY_PLACEHOLDER";
        m_MPKey = "MP_KEY_PLACEHOLDER";
        m_MShopKey = "MSHOP_KEY_PLACEHOLDER";
        m_PvPKey = "PVP_KEY_PLACEHOLDER";
        m_MTKey = "MT_KEY_PLACEHOLDER";
        SaveKey_Char = "MyCharacter_";
        SaveKey_Goods = "Goods";
        SaveKey_ItemCode = "ItemCodes_";
        SaveKey_Item = "Item_";
        SaveKey_Summon = "Summon_";
        SaveKey_SummonCode = "SummonCodes";
        SaveKey_Potion = "Potion_";
        SaveKey_MyShop = "MyShop_";
        SaveKey_Tutorial = "Tutorial_";
    }

    /// <summary>
    /// Copies the player's progress into the working record. SkillPoint_2 is always written as 0,
    /// and CurPlayerIndex comes from UserManager rather than from pInfo.
    /// </summary>
    public void PutCharacterData(PlayerInfo pInfo)
    {
        if (m_DbDataInfo_Character == null)
            m_DbDataInfo_Character = new DBDataInfo_Character();

        m_DbDataInfo_Character.jobType = pInfo.jobType;
        m_DbDataInfo_Character.Level = pInfo.level;
        m_DbDataInfo_Character.Exp = pInfo.exp;
        m_DbDataInfo_Character.CurFloor = pInfo.m_CurFloor;
        m_DbDataInfo_Character.MaxFloor = pInfo.m_MaxFloor;
        m_DbDataInfo_Character.RebirthTimes = pInfo.RebirthTimes;
        m_DbDataInfo_Character.MaxRebirthTimes = pInfo.m_MaxRebirthTimes;
        m_DbDataInfo_Character.SkillPoint_1 = pInfo.MySkillPoint;
        m_DbDataInfo_Character.SkillPoint_2 = 0;
        m_DbDataInfo_Character.PlayTime = pInfo.m_PlayTime;
        m_DbDataInfo_Character.TotalPlayTime = pInfo.m_TotalPlayTime;
        m_DbDataInfo_Character.KillMonsterCount = pInfo.m_KillMonsterCount;
        m_DbDataInfo_Character.MaxKillMonsterCount = pInfo.m_MaxKillMonsterCount;
        m_DbDataInfo_Character.GainGold = pInfo.m_GainGold;
        m_DbDataInfo_Character.MaxGainGold = pInfo.m_MaxGainGold;
        m_DbDataInfo_Character.CurPlayerIndex = UserManager.instance.m_CurPlayingCharIdx;

    }

    /// <summary>
    /// GOLD adds to the stored gold and GOLD_TOTAL replaces it; any other reward type is ignored.
    /// For example, with Gold 100, GOLD 50 gives 150 and GOLD_TOTAL 50 gives 50.
    /// </summary>
    public void PutGoodsData(eREWARD_TYPE goodsType, double value)
    {
        if (m_DbData_Info_Goods == null)
            m_DbData_Info_Goods = new DBDataInfo_Goods();

        switch (goodsType)
        {
            case eREWARD_TYPE.GOLD:
                m_DbData_Info_Goods.Gold += value;
                break;
            case eREWARD_TYPE.GOLD_TOTAL:
                m_DbData_Info_Goods.Gold = value;
                break;
        }
    }

    public void PutAllUserGoodsData()
    {

        if (m_DbData_Info_Goods == null)
            m_DbData_Info_Goods = new DBDataInfo_Goods();

        
        // Overwrites the stored gold with the first player's current gold and ignores any earlier
        // PutGoodsData totals.
        m_DbData_Info_Goods.Gold = PlayerManager.instance.m_PlayerInfo[0].gold;
    }
    public void PutAllGoodsData()
    {


        // Unlike the two methods above, this does not recreate the record, so both
        // m_DbData_Info_Goods and m_LoadGoodsDB must be non-null, for example not straight after
        // RemovePutDatas.
        m_DbData_Info_Goods.Gold = m_LoadGoodsDB.Gold;
    }

    public void ClearAllGoodsData()
    {

        // Also needs m_DbData_Info_Goods to be non-null. It resets only the in-memory value; the
        // saved key changes on the next SaveGoods.
        m_DbData_Info_Goods.Gold = 0;
    }

    public void ClearTutorialData()
    {
    }

    bool CheckDBMissionByIndex(uint index)
    {
        for (int i = 0; i < m_DbDataInfo_Mission.Count; i++)
        {
            if (index == m_DbDataInfo_Mission[i].Index)
                return true;
        }
        return false;
    }
    /// <summary>
    /// Linear search that returns the first list position with this mission index, or -1.
    /// </summary>
    int GetDBMissionIndex(uint index)
    {
        for (int i = 0; i < m_DbDataInfo_Mission.Count; i++)
        {
            if (index == m_DbDataInfo_Mission[i].Index)
                return i;
        }
        return -1;
    }
    /// <summary>
    /// All three mission types go into one list keyed only by mission index, so if two types share
    /// an index, the one processed later wins.
    /// </summary>
    public void PutMissionLocalDB()
    {
        SetDbDataInfo_Mission(MissionManager.instance.GetCurrMissionDataList(eMISSION_TYPE.eDAILY));
        SetDbDataInfo_Mission(MissionManager.instance.GetCurrMissionDataList(eMISSION_TYPE.eNORMAL));
        SetDbDataInfo_Mission(MissionManager.instance.GetCurrMissionDataList(eMISSION_TYPE.eACHIEVEMENT));
    }

    /// <summary>
    /// Does nothing when no entry with this index exists; the caller checks for existence first.
    /// </summary>
    void UpdateMissionLocalDB(uint index, DBData_Mission dbInfo)
    {
        int findIndex = GetDBMissionIndex(index);
        if (findIndex >= 0)
        {
            m_DbDataInfo_Mission[findIndex].Index = dbInfo.Index;
            m_DbDataInfo_Mission[findIndex].Count = dbInfo.Count;
        }
    }

    /// <summary>
    /// Adds or updates one record per mission. For example, mission 12 with progress 3 adds {12, 3}
    /// the first time, and a later call with progress 5 changes that entry's Count to 5. Missions
    /// that drop out of the current lists are not removed.
    /// </summary>
    void SetDbDataInfo_Mission(List<MissionData> mission )
    {
        for (int i = 0; i < mission.Count; i++)
        {
            DBData_Mission mData = new DBData_Mission();
            uint missionIndex = mission[i].mission_Index;
            mData.Index = missionIndex;
            mData.Count = mission[i].currentProgress;
            if (CheckDBMissionByIndex(missionIndex))
            {
                UpdateMissionLocalDB(missionIndex, mData);
            }
            else
            {
                m_DbDataInfo_Mission.Add(mData);

            }
        }
    }

    public void PutPotionLocalDB()
    {
        // 포션은 초기화하지 않고 갯수가 변경된 사항만 체크
        PlayerInfo pInfo = PlayerManager.instance.m_PlayerInfo[0];
        // The loop only reads myPotionDic; adding or removing keys during it would make the
        // enumerator throw InvalidOperationException.
        var enumerator = pInfo.myPotionDic.Keys.GetEnumerator();
        while (enumerator.MoveNext())
        {
            int key = enumerator.Current;

            // A fresh record replaces the stored one rather than updating it, so other references
            // to the old record keep the old values.
            DBData_Potion potionData = new DBData_Potion();
            potionData.Code = key;
            potionData.Count = pInfo.myPotionDic[key].PotionCount;
            potionData.StartTime = pInfo.myPotionDic[key].StartTime;
            

            bool isFind = false;
            for (int i = 0; i < m_DbDataInfo_Potion.Count; i++)
            {
                if (m_DbDataInfo_Potion[i].Code == key)
                {
                    isFind = true;
                    m_DbDataInfo_Potion[i] = potionData;
                    break;
                }
            }

            // Potions deleted from myPotionDic are not removed here, so they stay in the list and
            // are still saved.
            if (isFind == false)
            {
                m_DbDataInfo_Potion.Add(potionData);
            }
        }
    }

    /// <summary>
    /// Same add-or-replace-by-code scheme as PutPotionLocalDB, applied to the first player's shop
    /// purchases; purchases no longer in the dictionary stay in the list.
    /// </summary>
    public void PutMyShopLocalDB()
    {
        PlayerInfo pInfo = PlayerManager.instance.m_PlayerInfo[0];
        var enumerator = pInfo.myShopPurchaseDic.Keys.GetEnumerator();
        while (enumerator.MoveNext())
        {
            int key = enumerator.Current;

            DBData_MyShop myShopData = new DBData_MyShop();
            myShopData.Code = key;
            myShopData.Level = pInfo.myShopPurchaseDic[key].Level;
            myShopData.StartTime = pInfo.myShopPurchaseDic[key].StartTime;

            bool isFind = false;
            for (int i = 0; i < m_DbDataInfo_MyShop.Count; i++)
            {
                if (m_DbDataInfo_MyShop[i].Code == key)
                {
                    isFind = true;
                    m_DbDataInfo_MyShop[i] = myShopData;
                    break;
                }
            }

            if (isFind == false)
            {
                m_DbDataInfo_MyShop.Add(myShopData);
            }
        }
    }
    // 서버로 부터 최신 데이터 받아온 부분으로 업데이트
    public void SetFirstLocalDBFromServer(CharacterLobbyInfo characterInfo)
    {
        // Only the character record is refreshed from the server data; goods, potions and shop
        // records are left as they are.
        PutCharacterData(characterInfo.playerInfo);
    }

    /// <summary>
    /// True whenever the working character record exists; RemovePutDatas makes it false until
    /// PutCharacterData runs again.
    /// </summary>
    bool CheckPlayerDBData(PlayerInfo pInfo)
    {
        if (m_DbDataInfo_Character != null)
            return true;
        return false;
    }

    #endregion
    #region Save...
    /// <summary>
    /// Writes character, goods and potions only; summons, shop, PvP, tutorial and version each need
    /// their own call. PlayerPrefs.Save is not called here, and Unity writes PlayerPrefs to disk on
    /// quit or when Save is called.
    /// </summary>
    public void SaveLocalDB()
    {
        SaveCharacter();
        SaveGoods();
        SavePotions();
    }

    /// <summary>
    /// Builds the same key that SaveCharacter, LoadCharacter and RemoveLocalDB use, with the job
    /// type appended by its enum ToString.
    /// </summary>
    public string GetCharacterSaveKey()
    {
        return SaveKey_Char + PlayerManager.instance.m_PlayerInfo[0].jobType;
    }

    /// <summary>
    /// Writes whatever PutCharacterData last stored; it does not read the player itself. The guards
    /// stop index 0 being read from a null or empty player list.
    /// </summary>
    public void SaveCharacter()
    {
        if (PlayerManager.instance.m_PlayerInfo == null)
            return;
        if (PlayerManager.instance.m_PlayerInfo.Count == 0)
            return;

        if (CheckPlayerDBData(PlayerManager.instance.m_PlayerInfo[0]))
        {
            string sPlayerKey = SaveKey_Char + PlayerManager.instance.m_PlayerInfo[0].jobType;
            string data = GetCharacterDBData();
            PlayerPrefs.SetString(sPlayerKey, data);
        }
    }

    public void SaveGoods()
    {
        // The key has no job type, so every character overwrites the same goods entry.
        string sPlayerKey = SaveKey_Goods;
        string data = GetGoodsDBData();
        PlayerPrefs.SetString(sPlayerKey, data);
    }

    /// <summary>
    /// Returns early only when NpcManager's summon list is null. Otherwise it empties
    /// m_DbDataInfoSummon and writes each pool record under its list position. For example, three
    /// records give the index "`0,1,2" and the keys Summon_ plus job type plus _0, _1 and _2.
    /// </summary>
    public void SaveSummon()
    {
        if (NpcManager.instance.m_PlayerSummonList == null)
            return;

        // Save SummonCode...

        m_DbDataInfoSummon.Clear();
        string allSummonCodes = "`";
        // With an empty pool nothing is written, so the index and entries from an earlier save
        // stay in PlayerPrefs.
        if (m_DbDataInfoPoolSummon.Count > 0)
        {
            for (int i = 0; i < m_DbDataInfoPoolSummon.Count; i++)
            {
                string div = ",";
                // Leaves out the comma after the last code, so the index has no trailing
                // separator.
                if (i == m_DbDataInfoPoolSummon.Count - 1)
                    div = string.Empty;
                string sCode = i.ToString();
                allSummonCodes = allSummonCodes + sCode + div;

                // Save Summon...
                string key = SaveKey_Summon + PlayerManager.instance.m_PlayerInfo[0].jobType + "_" + sCode;
                string data = GetSummonDBData(m_DbDataInfoPoolSummon[i]);
                PlayerPrefs.SetString(key, data);

            }


            string SortedCode = SaveKey_SummonCode + PlayerManager.instance.m_PlayerInfo[0].jobType;
            PlayerPrefs.SetString(SortedCode, allSummonCodes);
        }
    }

    public void SavePotions()
    {
        // Example for potion codes 3 and 7: the index holds "`3,7", and the entries go under the
        // potion prefix plus the job type and "_3" and "_7".
        string allPotionCodes = "`";

        // An empty list writes nothing, so the earlier index and entries remain. A code dropped
        // from the list loses its index mention, but its entry key is not deleted.
        if (m_DbDataInfo_Potion.Count > 0)
        {
            for (int i = 0; i < m_DbDataInfo_Potion.Count; i++)
            {
                string div = ",";
                if (i == m_DbDataInfo_Potion.Count - 1)
                    div = string.Empty;
                string sCode = m_DbDataInfo_Potion[i].Code.ToString();
                allPotionCodes = allPotionCodes + sCode + div;


                // Save Potion...
                string key = SaveKey_Potion + PlayerManager.instance.m_PlayerInfo[0].jobType + "_" + sCode;
                string data = GetPotionDBData(m_DbDataInfo_Potion[i]);
                PlayerPrefs.SetString(key, data);

            }

            // The index key is the potion prefix plus the job type, and entry keys add "_" and the
            // code, so each job type keeps its own entries.
            string allCode = SaveKey_Potion + PlayerManager.instance.m_PlayerInfo[0].jobType;
            PlayerPrefs.SetString(allCode, allPotionCodes);
        }
    }

    /// <summary>
    /// Mirrors SavePotions for shop purchases. For example, codes 2 and 9 give the index "`2,9" and
    /// entries under MyShop_ plus job type plus _2 and _9.
    /// </summary>
    public void SaveMyShops()
    {
        string allPShopCodes = "`";
        if (m_DbDataInfo_MyShop.Count > 0)
        {
            for (int i = 0; i < m_DbDataInfo_MyShop.Count; i++)
            {
                string div = ",";
                if (i == m_DbDataInfo_MyShop.Count - 1)
                    div = string.Empty;
                string sCode = m_DbDataInfo_MyShop[i].Code.ToString();
                allPShopCodes = allPShopCodes + sCode + div;


                // Save MyShop...
                string key = SaveKey_MyShop + PlayerManager.instance.m_PlayerInfo[0].jobType + "_" + sCode;
                string data = GetMyShopDBData(m_DbDataInfo_MyShop[i]);
                PlayerPrefs.SetString(key, data);

            }

            // The index key is per job type; the entry keys add "_" and the code.
            string allCode = SaveKey_MyShop + PlayerManager.instance.m_PlayerInfo[0].jobType;
            PlayerPrefs.SetString(allCode, allPShopCodes);
        }
    }

    /// <summary>
    /// The "pvpData_" prefix is a literal rather than one set by InitLocalDB, so this key does not
    /// depend on initialization.
    /// </summary>
    public void SavePlayerPvpData()
    {
        string szKey = "pvpData_" + PlayerManager.instance.m_PlayerInfo[0].jobType;
        string data = GetPlayerPvpDBData(PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo);
        PlayerPrefs.SetString(szKey, data);
    }
    #endregion

    #region 튜토리얼 저장...
    /// <summary>
    /// Serializes the current tutorial record under the tutorial prefix plus the job type.
    /// </summary>
    public void SaveTutorial()
    {
        string sKey = SaveKey_Tutorial + PlayerManager.instance.m_PlayerInfo[0].jobType;
        string data = GetTutorialDBData();
        PlayerPrefs.SetString(sKey, data);
    }
    #endregion
    #region Load...

    /// <summary>
    /// Only reads the saved JSON into m_LoadCharDB. Callers must then call
    /// LoadCharacterInfoByDBData for the values to reach the player.
    /// </summary>
    public void LoadCharacter()
    {
        if (PlayerManager.instance.m_PlayerInfo == null)
            return;
        if (PlayerManager.instance.m_PlayerInfo.Count == 0)
            return;

        string sPlayerKey = SaveKey_Char + PlayerManager.instance.m_PlayerInfo[0].jobType;
        string sData = null;

        string content = null;
        if (PlayerPrefs.HasKey(sPlayerKey) == false)
            return;

        sData = PlayerPrefs.GetString(sPlayerKey);
        if (sData == null)
            return;
        content = sData;
       if (content == null)
            return;

        m_LoadCharDB = JsonUtility.FromJson<DBDataInfo_Character>(content);
    }

    /// <summary>
    /// Reads the potion index written by SavePotions, splits it on commas, deserializes every entry
    /// whose key exists and appends it to m_LoadPotionDB. It then applies the result at once
    /// through LoadPotionsByDBData. Codes without an entry key are skipped.
    /// </summary>
    public void LoadPotionData()
    {
        string[] allCodes = null;
        string data = null;

        string content = null;

        string SortedCode = SaveKey_Potion + PlayerManager.instance.m_PlayerInfo[0].jobType;
        if (PlayerPrefs.HasKey(SortedCode) == false)
            return;

        if (m_LoadPotionDB == null)
            m_LoadPotionDB = new List<DBData_Potion>();

        data = PlayerPrefs.GetString(SortedCode);
        if (data == null)
            return;
        // Splitting is done by UtilManager.GetDataValue; a null result ends the load before
        // anything is applied.
        allCodes = UtilManager.instance.GetDataValue(data, ",");
        if (allCodes == null)
            return;

        for (int i = 0; i < allCodes.Length; i++)
        {
            string sKey = SaveKey_Potion + PlayerManager.instance.m_PlayerInfo[0].jobType + "_" + allCodes[i];
            if (PlayerPrefs.HasKey(sKey))
            {
                string sData = PlayerPrefs.GetString(sKey);
                if (sData != null)
                {
                    content = sData;
                    DBData_Potion potionInfo = GetPotionDBInfo(content);
                    m_LoadPotionDB.Add(potionInfo);
                }
            }
        }

        LoadPotionsByDBData();
    }

    /// <summary>
    /// Mirrors LoadPotionData for shop purchases and finishes by applying them through
    /// LoadMyShopByDBData.
    /// </summary>
    public void LoadMyShopData()
    {
        string[] allCodes = null;
        string data = null;

        string content = null;

        string SortedCode = SaveKey_MyShop + PlayerManager.instance.m_PlayerInfo[0].jobType;
        if (PlayerPrefs.HasKey(SortedCode) == false)
            return;

        if (m_LoadMyShopDB == null)
            m_LoadMyShopDB = new List<DBData_MyShop>();

        data = PlayerPrefs.GetString(SortedCode);
        if (data == null)
            return;
        allCodes = UtilManager.instance.GetDataValue(data, ",");
        if (allCodes == null)
            return;

        for (int i = 0; i < allCodes.Length; i++)
        {
            string sKey = SaveKey_MyShop + PlayerManager.instance.m_PlayerInfo[0].jobType + "_" + allCodes[i];
            if (PlayerPrefs.HasKey(sKey))
            {
                string sData = PlayerPrefs.GetString(sKey);
                if (sData != null)
                {
                    content = sData;
                    DBData_MyShop myShopInfo = GetMyShopDBInfo(content);
                    m_LoadMyShopDB.Add(myShopInfo);
                }
            }
        }

        LoadMyShopByDBData();
    }

    // PlayerPvp Info Load...
    public void LoadPlayerPvpData()
    {
        // Uses the same literal key as SavePlayerPvpData; with no saved key, the player's current
        // PvP info is kept.
        string szKey = "pvpData_" + PlayerManager.instance.m_PlayerInfo[0].jobType;
        if (PlayerPrefs.HasKey(szKey) == false)
            return;
        string szData;
        string content = null;

        szData = PlayerPrefs.GetString(szKey);
        if (szData == null)
            return;
        content = szData;
        if (content == null)
            return;

        if (PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo == null)
            PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo = new PlayerPvpInfo();
        // The deserialized object replaces the player's PvP info as a whole rather than merging
        // field by field.
        PlayerManager.instance.m_PlayerInfo[0].m_PvpInfo = JsonUtility.FromJson<PlayerPvpInfo>(content);
    }

    public void LoadTutorial()
    {
    }
    #endregion

    #region Load DBData
    /// <summary>
    /// Restores level, exp, rebirth count and current floor into both UserManager's current
    /// character and PlayerManager's first player; skill points go only to PlayerManager. Saved
    /// values such as MaxFloor and play time are not restored. PutCharacterData then rebuilds the
    /// working record, so the next SaveCharacter writes the merged values.
    /// </summary>
    public void LoadCharacterInfoByDBData()
    {
        if (m_LoadCharDB != null)
        {
            UserManager.instance.m_CurPlayingCharInfo.playerInfo.level = m_LoadCharDB.Level;
            UserManager.instance.m_CurPlayingCharInfo.playerInfo.exp = m_LoadCharDB.Exp;
            UserManager.instance.m_CurPlayingCharInfo.playerInfo.RebirthTimes = m_LoadCharDB.RebirthTimes;
            UserManager.instance.m_CurPlayingCharInfo.playerInfo.m_CurFloor = m_LoadCharDB.CurFloor;

            // NPC 정보 업데이트 
            PlayerManager.instance.m_PlayerInfo[0].level = m_LoadCharDB.Level;
            PlayerManager.instance.m_PlayerInfo[0].exp = m_LoadCharDB.Exp;
            PlayerManager.instance.m_PlayerInfo[0].RebirthTimes = m_LoadCharDB.RebirthTimes;
            PlayerManager.instance.m_PlayerInfo[0].m_CurFloor = m_LoadCharDB.CurFloor;
            // The long is cast to int, and in C#'s default unchecked context a value above
            // int.MaxValue keeps only its low 32 bits.
            PlayerManager.instance.m_PlayerInfo[0].MySkillPoint = (int)m_LoadCharDB.SkillPoint_1;

            // 다시 Player 정보 재 업데이트...
            PutCharacterData(PlayerManager.instance.m_PlayerInfo[0]);
        }
    }

    private PotionData GetPotionLoadedDBData(DBData_Potion loadedPotionInfo)
    {
        PotionData newData = new PotionData();
        // The int code is cast to uint, so a negative code would wrap to a large value.
        newData.PotionCode = (uint)(loadedPotionInfo.Code);
        newData.PotionCount = (loadedPotionInfo.Count);
        newData.StartTime = loadedPotionInfo.StartTime;

        return newData;
    }

    private ShopData GetMyShopLoadedDBData(DBData_MyShop loadedMyShopInfo)
    {
        ShopData newData = new ShopData();
        newData.Index = (uint)(loadedMyShopInfo.Code);
        newData.Level = (loadedMyShopInfo.Level);
        newData.StartTime = loadedMyShopInfo.StartTime;

        return newData;
    }

    /// <summary>
    /// Replaces the player's potion dictionary with the loaded entries, so potions not in the save
    /// are dropped. It also empties the working list, so a SavePotions call before the next
    /// PutPotionLocalDB writes nothing.
    /// </summary>
    public void LoadPotionsByDBData()
    {
        if (m_LoadPotionDB != null)
        {
            m_DbDataInfo_Potion.Clear();
            PlayerManager.instance.m_PlayerInfo[0].myPotionDic = null;
            PlayerManager.instance.m_PlayerInfo[0].myPotionDic = new Dictionary<int, PotionData>();

            for (int i = 0; i < m_LoadPotionDB.Count; i++)
            {
                if (m_LoadPotionDB[i] != null) 
                {
                    PotionData newData = GetPotionLoadedDBData(m_LoadPotionDB[i]);
                   
                    // When a code appears twice in the loaded list, the first record is added, and
                    // later ones only overwrite its count and start time.
                    if (PlayerManager.instance.m_PlayerInfo[0].myPotionDic.ContainsKey(m_LoadPotionDB[i].Code))
                    {
                        PlayerManager.instance.m_PlayerInfo[0].myPotionDic[m_LoadPotionDB[i].Code].PotionCount = newData.PotionCount;
                        PlayerManager.instance.m_PlayerInfo[0].myPotionDic[m_LoadPotionDB[i].Code].StartTime = newData.StartTime;
                    }
                    else
                    {
                        PlayerManager.instance.m_PlayerInfo[0].myPotionDic.Add(m_LoadPotionDB[i].Code, newData);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same replacement as LoadPotionsByDBData, but a duplicate code replaces the whole ShopData
    /// object with the later record.
    /// </summary>
    public void LoadMyShopByDBData()
    {
        if (m_LoadMyShopDB != null)
        {
            m_DbDataInfo_MyShop.Clear();
            PlayerManager.instance.m_PlayerInfo[0].myShopPurchaseDic = null;
            PlayerManager.instance.m_PlayerInfo[0].myShopPurchaseDic = new Dictionary<int, ShopData>();

            for (int i = 0; i < m_LoadMyShopDB.Count; i++)
            {
                if (m_LoadMyShopDB[i] != null)
                {
                    ShopData newData = GetMyShopLoadedDBData(m_LoadMyShopDB[i]);
                    if (PlayerManager.instance.m_PlayerInfo[0].myShopPurchaseDic.ContainsKey(m_LoadMyShopDB[i].Code) == false)
                    {
                        PlayerManager.instance.m_PlayerInfo[0].myShopPurchaseDic.Add(m_LoadMyShopDB[i].Code, newData);
                    }
                    else
                    {
                        PlayerManager.instance.m_PlayerInfo[0].myShopPurchaseDic[m_LoadMyShopDB[i].Code] = newData;
                    }
                }
            }
        }
    }
    #endregion
    #region utils...
    /// <summary>
    /// Deletes the character key for the current job type, the shared goods key, every item entry
    /// listed in the ItemCodes_ index, and then that index. Potion, shop, summon, PvP, tutorial and
    /// version keys are left alone.
    /// </summary>
    public void RemoveLocalDB()
    {
        if (PlayerManager.instance.m_PlayerInfo == null)
            return;
        if (PlayerManager.instance.m_PlayerInfo.Count == 0)
            return;

        string sPlayerKey = SaveKey_Char + PlayerManager.instance.m_PlayerInfo[0].jobType;
        string sData;

        if (PlayerPrefs.HasKey(sPlayerKey) == true)
            PlayerPrefs.DeleteKey(sPlayerKey);

        sData = SaveKey_Goods;
        if (PlayerPrefs.HasKey(sData) == true)
            PlayerPrefs.DeleteKey(sData);

        sData = SaveKey_ItemCode;
        if (PlayerPrefs.HasKey(sData) == true)
        {
            string szData = PlayerPrefs.GetString(sData);
            // The item keys carry no job type, so clearing them affects items saved by any
            // character.
            string[] allCodes = UtilManager.instance.GetDataValue(szData, ",");

            for (int i = 0; i < allCodes.Length; i++)
            {
                sData = SaveKey_Item + allCodes[i];
                if (PlayerPrefs.HasKey(sData) == true)
                    PlayerPrefs.DeleteKey(sData);
            }

            sData = SaveKey_ItemCode;
            PlayerPrefs.DeleteKey(sData);
        }
    }



    /// <summary>
    /// Character, goods and tutorial records become null, and the lists and summon dictionary are
    /// emptied; m_DbDataInfoPoolSummon is left alone. PutCharacterData, PutGoodsData and
    /// PutAllUserGoodsData recreate their records, but PutAllGoodsData and ClearAllGoodsData need
    /// one of those to run first.
    /// </summary>
    public void RemovePutDatas()
    {
        if (m_DbDataInfo_Character != null) m_DbDataInfo_Character = null;
        if (m_DbData_Info_Goods != null) m_DbData_Info_Goods = null;
        if (m_DbDataInfo_Mission != null) m_DbDataInfo_Mission.Clear();
        if (m_DbDataInfo_Potion != null) m_DbDataInfo_Potion.Clear();
        if (m_DbDataInfo_MyShop != null) m_DbDataInfo_MyShop.Clear();

        if (m_DbDataInfoSummon != null) m_DbDataInfoSummon.Clear();

        if (m_DbDataInfo_Tutorial != null) m_DbDataInfo_Tutorial = null;
    }

    public void SaveVersion()
    {
        string sKey = "sVersion_" + PlayerManager.instance.m_PlayerInfo[0].jobType;

        string sData;

        // Pre-increment, so the player's counter rises before it is written. For example,
        // m_SavedVersion 4 becomes 5 and "5" is stored, and CheckSavedVersion then finds 5 ≥ 5 and
        // returns true.
        sData = (++PlayerManager.instance.m_PlayerInfo[0].m_SavedVersion).ToString();

        PlayerPrefs.SetString(sKey, sData);
    }

    /// <summary>
    /// When the session is closed, it only shows the disconnect popup and sends nothing. Otherwise
    /// it sends the character-info request with stageSelect and then syncs the summon list with the
    /// pets; no PlayerPrefs are written here.
    /// </summary>
    public void SetSaveVersionNSendPutInCharInfo(int stageSelect)
    {
        if (NetworkManager.instance.m_bSessionClosed)
        {
            NetworkManager.instance.SetDisConnectPopup();
        }
        else
        {
            NetworkManager.instance.networkSender.SendPutInCharacterInfoReq(stageSelect);
            PetManager.Instance.SyncPlayerSummonListWithDicPets();
        }
    }
    #endregion
}
