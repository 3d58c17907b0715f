/*
 * Holds serializable player state and table records. PlayerInfo keeps a player's currencies,
 * stats, equipment, skill slots and endless-mode records. Its methods either add a delta to a
 * currency-like value or overwrite the stored total. Avoid-skill IDs sit in a list that is created
 * lazily. The remaining classes are plain data holders for class settings, level-up rows, stances,
 * factor stats, PvP results, item models, weapon upgrade effects and per-slot soul stone links.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using blame_messages;


[System.Serializable]
public class PlayerInfo {
    /// <summary>
    /// Starts as an empty string rather than null, so it can be read before a name is assigned.
    /// </summary>
    public string		strName = string.Empty;

    /// <summary>
    /// Adds value to the currency chosen by rType, so a negative value spends it. For gold, only
    /// positive deltas also raise m_GainGold and m_MaxGainGold. For example, SetGoods(Gold, 50)
    /// with gold at 100 gives 150 and adds 50 to both counters, while SetGoods(Gold, -30) then
    /// lowers gold to 120 and leaves the counters alone. Reward types not listed in the switch
    /// change nothing.
    /// </summary>
    public void SetGoods( RewardType rType, double value )
	{
        switch (rType)
        {
            case RewardType.Gold:
                {
                    gold += value;
                    if (value > 0)
                    {
                        m_GainGold += value;
                        m_MaxGainGold += value;
                    }
                }
                break;
            case RewardType.BlueJewel:
                {
                    // BlueJewel deltas change coin only; m_GainCoin and m_MaxGainCoin are not
                    // touched here.
                    coin += value;
                }
                break;
        }
    }
    /// <summary>
    /// Replaces the stored total instead of adding to it, so the gain counters are never updated by
    /// this path. Reward types other than Gold and BlueJewel are ignored.
    /// </summary>
    public void InsertGoods(RewardType rType, double value)
    {
        switch (rType)
        {
            case RewardType.Gold:
                {
                    gold = value;
                }
                break;

            case RewardType.BlueJewel:
                {
                    coin = value;
                }
                break;
        }
	}

    public long objID;

	public eCharacter jobType;


    public int Team;

	public long level;					// 레벨

    public long iHP;
    public long imaxHP;
    public double gold { get; set; }	// Gold
	public double coin { get; set; }	// 블루쥬얼
	public long exp;					// 현재 경험치
	public float GainedExp;				// 전투중 획득 경험치
	public int aPoint;					// 어빌리티 포인트

	public string lastResetApointTime;	// 마지막으로 어빌리티 포인트를 초기화한 시간
	
	public int	numOfInventoryExtended; // 인벤토리 추가로 증장된 개수
	
	public string lastLogInTime;		// 마지막 로그인 시간

    public int reserrectionSkillIdx;
	/// <summary>
	/// Stays null until the first AddAvoidSkill call creates it; IsAvoidSkill treats null as an
	/// empty list.
	/// </summary>
	private List<int> avoidRollingSkillIdx;

	/// <summary>
	/// Readonly and set to 4 when the object is created; nothing in this class sizes curSkillSlots
	/// from it.
	/// </summary>
	public readonly int m_nCurSkillCount	= 4;
	public long[] curSkillSlots;			// 현재 스킬 슬롯에 장착된 스킬들의 ID

    public CurrentSkillSlotSoulStoneInfo[] currentSkillSlotSoulStoneInfo;

    public EquipedItems curEquipItems;

	/// <summary>
	/// New players start in the balance stance unless another stance is assigned.
	/// </summary>
	public StanceType m_eStanceType = StanceType.StanceType_Balance;

    public Dictionary<ItemData.eITEM_SUB_KIND, GameObject> equipedItems;
    public GameObject shadowObj;
    public Navigation m_Navigation;
    public GameObject naviObj;
	
	public GameObject[]		m_Weapons;
	public GameObject[]		m_MWeapons;
	
	public PlayerDataInfo playerDataInfo;
    public FactorListInfo factorInfo;

	public GameObject		playerObj;
    public CharacterBase playerCharBase;

    public GameObject shieldGuardEffObj;

    public long m_nInventoryMaxSlotCount;
    public long m_nExtendinventorySlotCount;

	public Dictionary<int, CinemaDirector.Cutscene> m_SkillCutSceneDic;
	
	/// <summary>
	/// These three dictionaries start empty. The other collection fields in this class stay null
	/// until something assigns them.
	/// </summary>
	public Dictionary<int, PotionData>		myPotionDic = new Dictionary<int, PotionData>();
	public Dictionary<int, ShopData>		myShopPurchaseDic = new Dictionary<int, ShopData>();
	public Dictionary<int, long> purchasedShopInfoDic = new Dictionary<int, long>();

	public ItemStatus			m_ItemStatus;
    public PlayerPvpInfo        m_PvpInfo;

	public long m_SavedVersion;

    public uint RebornNum_Add;
    public SkillDataInfo.EffectResInfo WarpEffResInfo;

    // Endless mode
    public uint RebirthTimes;       // 환생한 횟수
    public uint m_MaxRebirthTimes;  // 최대 환생한 횟수
    public int m_CurFloor;           // 현재 층
    public int m_MaxFloor;           // 환생 최대 층   
	public float	m_PlayTime;
    public float m_TotalPlayTime;
    public long m_KillMonsterCount;
    public long m_MaxKillMonsterCount;
    public double m_GainGold;
    public double m_MaxGainGold;
    public double m_GainCoin;
    public double m_MaxGainCoin;
    public float gainRate_gold;
    public float gainRate_coin;

    public int firstPet_Index;

    // 보유 스킬 포인트    
    public int MySkillPoint;
    public double RebirthStone{ get; set; }
    public double EnchantStone{ get; set; }
    public int m_PvpAttackPower;

    public long m_lRebirthFloor;
	
    /// <summary>
    /// Adds a delta to RebirthStone, while InsertRebirthStone replaces the total. The EnchantStone
    /// pair below follows the same add-versus-overwrite split.
    /// </summary>
    public void AddRebirthStone( double value )
    {
        RebirthStone += value;
    }
    public void InsertRebirthStone(double totalValue)
    {
        RebirthStone = totalValue;
    }

    public void AddEnchantStone(double value)
    {
        EnchantStone += value;
    }

    public void InsertEnchantStone(double totalValue)
    {
        EnchantStone = totalValue;
    }
	
	/// <summary>
	/// Duplicates are not checked, so the same ID can be stored more than once.
	/// </summary>
	public void AddAvoidSkill(int p_iSkillID)
	{
		if(avoidRollingSkillIdx == null)
		{
			avoidRollingSkillIdx = new List<int>();
		}
		
		avoidRollingSkillIdx.Add(p_iSkillID);
	}
	
	/// <summary>
	/// Scans every entry and does not stop at the first match. It returns false when nothing has
	/// been added yet.
	/// </summary>
	public bool IsAvoidSkill(int p_iSkillID)
	{
		bool ret = false;
		if(avoidRollingSkillIdx != null)
		{
			for(int i=0; i < avoidRollingSkillIdx.Count; i++)
			{
				if(avoidRollingSkillIdx[i] == p_iSkillID)
				{
					ret = true;
				}
			}
		}
		
		return ret;
	}
}

/// <summary>
/// Settings record holding speeds, aggro ratio, target search ranges, inventory sizes, default body
/// parts, starting equipment and consumable sets, stone page counts, and weapon effects keyed by
/// grade.
/// </summary>
[System.Serializable]
public class PlayerDataInfo {
	public string		class_name;
	
	public float atk_Speed;
	public float move_Speed;
	public float cast_Speed;
	public float ratio_Aggro;
    
    public int req_Type;
	public int req_Val;
    
	// 대상 검색 범위(몬스터공격 및 몬스터 자동공격)
	public float deadZone_Dist;
	public float semiTarget_Area;
	public int	 semiTarget_Angle;
	public float maxTarget_Area;
	public float autoTarget_Area;
	public string attackType;
	
	public string explain;
    
	public int resurrectionID;
    /// <summary>
    /// These are byte fields, so each inventory count here is limited to 0 through 255.
    /// </summary>
    public byte   inven_FirstNum;
    public byte   inven_AddNum;
    public byte   inven_MaxNum;
	// 직업별 신체 장게
	public Dictionary<ItemData.eITEM_SUB_KIND, ItemData>   dicDefault_bodys;
	
	// 기본 장비 세트
	public string equip_FirstSet;
	
	// 기본 소모품 세트
	public string item_FirstSet;

    public int firstStonePage;
    public int addStonePage;
    public int maxStonePage;	
	
	public Dictionary<ItemData.eGRADE, WeaponUpgradeEffInfo>	weaponEffsDic;
	
	
	public uint warpEffectIndex;
}

/// <summary>
/// Level-up record pairing a class group and level index with the experience for the next level,
/// the skill points, the stat values and the AP it gives.
/// </summary>
[System.Serializable]
public class PlayerLevelUpData {
	public int	m_nClassGroup;
	public int	m_nLevelIndex;
	
	public int	m_nNextExp;
	public int	m_nSkillPoint;
	
	public int m_nLVAttack;
	public float m_fLVDefense;
	public int m_nLVMaxHP;
	public float m_fLVCriticalRate;
	public float m_fLVCriticalPower;
	public float m_fLVAccuracy;
	public float m_fLVDodge;
	public float	m_fLVDebuffResist;
	public float	m_fLVHpDrain;
	public int m_nAP;	
	public int	m_nGetSkill;
}

/// <summary>
/// Stance record holding name texts, opening level, stance skill and cooldown, arrays of attack,
/// active skill, passive and open-level IDs, and combo-effect settings.
/// </summary>
[System.Serializable]
public class PlayerStanceInfo {
	public int			m_nStanceID;
	public int			m_nStanceType;
	
	public string		m_strStanceName;
	public string		m_strStanceHistory;
	public string		m_strStanceAffect;
	
	public int			m_nStanceOpenLV;
	
	public int			m_nStanceSkill;
	public float		m_fStanceCoolTime;
	
	public int	m_nDashAttackID;
	public int[]	m_nNormalAttackID;
	public int[]	m_nActiveSkillID;
	public int[]	m_nOpenLevels;
	public int[]	m_nStancePassiveID;
	public int[]	m_nSpecialAttackID;
	
	public List<int>	m_nSkillSceneSkillID;
	public List<int>	m_nSkillSceneValue;
	
	public int	m_nStanceIdle;
	public int	m_nStanceEffect;
	public int	m_nStanceSound;

	public int m_nStanceComboEffect_Value;
	public int m_nStanceComboEffect_Max;
	public int m_nStanceComboDuration;
	public List<eAffectCode> system_ComboAffect_Code;
}

/// <summary>
/// Unlike the classes above, this one has no Serializable attribute, so Unity's serializer does not
/// store it as a nested field.
/// </summary>
public class FactorListInfo
{
	public int m_nLV_ATTACK;

	public int	itemPhy_Atk;
	public int 	item_Atk_Min;
	public int	item_Atk_Max;
	public int	itemOpthy_AtkVal;
	public int	itemOpthy_AtkPer;
	public float m_fLV_DEFENSE;
	public float m_fLV_CRITICAL_RATE;
	public float m_fLV_CRITICAL_POWER;
	public int	m_nLV_MAX_HP;
	public float m_fLV_DEBUFF_RESIST;
	public int	rage_Max;
	public int mana_Max;
	public int vigor_Max;
	public int atk_Speed;
	public int move_Speed;
	public int vampire;
	public int anger_Ratio;
	public int resist_Disable;
	public int resist_injury;
	public int resist_curse;
	public int resist_prevent;
	public int shield_defense;
	public int shield_defenseRate;
	public int shield_damageDecline;
	public int mana_Decline;
	public int skill_CallupRate;
	public int casting_Speed;
	public float m_fLV_ACCURACY;
	public float m_fLV_DODGE;
	public int projectTile_penetrationRate;
	public int continousAtk_Rate;
}

/// <summary>
/// PvP standing for the player: rank, score, win streak, stacked points, and win and loss totals.
/// </summary>
public class PlayerPvpInfo
{
    public int myRank;
    public int myScore;
    public int streakWinCount;
    public int stackedPoint;

    public int winCount;
    public int loseCount;
}

/// <summary>
/// Links a model type number to an object path and the loaded GameObject.
/// </summary>
public class PlayerItemModel
{
	public int ModelType;
	public string ModelObjPath;
	public GameObject ModelObject;
}


/// <summary>
/// The constructor always allocates two entries in each array, so indices 0 and 1 are valid from
/// the start and hold default values until filled.
/// </summary>
public class WeaponUpgradeEffInfo
{
	public int[] weaponEffID;
	public SkillDataInfo.EffectResInfo[] weaponEffResInfo;
	
	public WeaponUpgradeEffInfo()
	{
		weaponEffID = new int[2];
		weaponEffResInfo = new SkillDataInfo.EffectResInfo[2];
	}
}

/// <summary>
/// Wraps a list of soul stone ability link IDs that starts empty. The property setter can replace
/// it with any list, including null.
/// </summary>
public class CurrentSkillSlotSoulStoneInfo
{
    private List<int> m_nSoulStoneAbilityLinkIDList;

    public CurrentSkillSlotSoulStoneInfo()
    {
        m_nSoulStoneAbilityLinkIDList = new List<int>();
    }

    ~CurrentSkillSlotSoulStoneInfo()
    {
    }


    public List<int> nSoulStoneAbilityLinkIDList
    {
        get
        {
            return m_nSoulStoneAbilityLinkIDList;
        }

        set
        {
            m_nSoulStoneAbilityLinkIDList = value;
        }
    }
}
