/*
 * Keeps running totals of what an equipment set gives: attack, HP, defense, and a table of affect
 * values keyed by affect code. The constructor builds the totals from a slot-to-item dictionary
 * and then applies set bonuses through Set_SetAffect. After that the totals change in place:
 * SetChangeEquipItemStatus swaps one item's contribution, the Refresh methods add raw deltas, and
 * the Add/Reduce pairs add or subtract affect lists and set bonuses. Every change is a signed
 * delta on shared totals, so each removal must mirror an earlier addition with the same inputs, or
 * the totals drift.
 */
using System;
using System.Collections.Generic;
using System.Linq;

[Serializable]
public class ItemStatInfo
{
    public long type;
    public double value;
}

public class ItemStatus
{
    public float attack { get; set; }
    public float hp { get; private set; }
    public float fTOTAL_ITEM_DEFENSE { get; private set; }
    public Dictionary<eAffectCode, AffectData> affects { get; private set; }

    /// <summary>
    /// Each non-null item adds its level-scaled attack, HP and defense. It then merges its base
    /// options, its random options and the random options of each non-null jewel socket. Attack
    /// starts from its default of zero. Set bonuses are applied once, after every item, because
    /// they depend on how many pieces of each set are present.
    /// </summary>
    public ItemStatus(Dictionary<ItemData.eITEM_SUB_KIND, ItemData> dicItems)
    {
        hp = 0;
        fTOTAL_ITEM_DEFENSE = 0;
        affects = new Dictionary<eAffectCode, AffectData>();
        foreach (KeyValuePair<ItemData.eITEM_SUB_KIND, ItemData> pair in dicItems)
        {         
            // Empty slots are held as null values and contribute nothing.
            if (pair.Value == null) continue;

            attack += InGameItemManager.instance.GetLevelUp_WeaponAttack(pair.Value.ItemSubKind, pair.Value.m_lLevel, pair.Value.baseItemAttack, pair.Value.Grade);
            hp += InGameItemManager.instance.GetLevelUp_HP(pair.Value.ItemSubKind, pair.Value.m_lLevel, pair.Value.baseItemMaxHP, pair.Value.Grade);
            fTOTAL_ITEM_DEFENSE += InGameItemManager.instance.GetLevelUp_Defense(pair.Value.ItemSubKind, pair.Value.m_lLevel, pair.Value.baseItemDefense, pair.Value.Grade);
    
            SetAffects(pair.Value.m_baseOptions);
            SetAffects(pair.Value.m_randomOptions);
             
            for (int i = 0; i < pair.Value.m_jewels.Length; i++)
            {
                if (pair.Value.m_jewels[i] != null)
                {
                    SetAffects(pair.Value.m_jewels[i].m_randomOptions);
                }
            }
        }

        Set_SetAffect(dicItems);
    }

    /// <summary>
    /// Reads the item being replaced from player 0's current equipment, so call this before that
    /// dictionary is updated. The slot must exist; an empty one takes nothing off. Only hand slots change attack,
    /// and only armor slots change defense and HP. Set bonuses are not touched here.
    /// </summary>
    public void SetChangeEquipItemStatus(ItemData item)
    {
        ItemData preEquipItem = PlayerManager.instance.m_PlayerInfo[0].curEquipItems.m_dicItems[item.ItemSubKind];
        switch (item.ItemSubKind)
        {
            case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
            case ItemData.eITEM_SUB_KIND.HAND_LEFT:
                {
                    if (preEquipItem != null)
                        attack -= InGameItemManager.instance.GetLevelUp_WeaponAttack(preEquipItem.ItemSubKind, preEquipItem.m_lLevel, preEquipItem.baseItemAttack, preEquipItem.Grade);
                    attack += InGameItemManager.instance.GetLevelUp_WeaponAttack(item.ItemSubKind, item.m_lLevel, item.baseItemAttack, item.Grade);
                }
                break;
            case ItemData.eITEM_SUB_KIND.HELMET:
            case ItemData.eITEM_SUB_KIND.CHEST:
            case ItemData.eITEM_SUB_KIND.GLOVES:
            case ItemData.eITEM_SUB_KIND.PANTS:
            case ItemData.eITEM_SUB_KIND.SHOES:
                {
                    if (preEquipItem != null)
                    {
                        fTOTAL_ITEM_DEFENSE -= InGameItemManager.instance.GetLevelUp_Defense(preEquipItem.ItemSubKind, preEquipItem.m_lLevel, preEquipItem.baseItemDefense, preEquipItem.Grade);
                        hp -= InGameItemManager.instance.GetLevelUp_HP(preEquipItem.ItemSubKind, preEquipItem.m_lLevel, preEquipItem.baseItemMaxHP, preEquipItem.Grade);
                    }
                    fTOTAL_ITEM_DEFENSE += InGameItemManager.instance.GetLevelUp_Defense(item.ItemSubKind, item.m_lLevel, item.baseItemDefense, item.Grade);
                    hp += InGameItemManager.instance.GetLevelUp_HP(item.ItemSubKind, item.m_lLevel, item.baseItemMaxHP, item.Grade);
                }
                break;
        }

        // Affect options are swapped for every slot kind, including kinds the switch ignores. A
        // slot outside hands and armor still moves its options, even though its attack, defense
        // and HP stay as they were.
        if (preEquipItem != null)
        {
            ReduceAffectValue(preEquipItem.m_baseOptions);
            ReduceAffectValue(preEquipItem.m_randomOptions);
            for (int i = 0; i < preEquipItem.m_jewels.Length; i++)
            {
                if (preEquipItem.m_jewels[i] != null)
                {
                    ReduceAffectValue(preEquipItem.m_jewels[i].m_randomOptions);
                }
            }
        }

        // The new item is added after the old one is taken off. ReduceAffectValue leaves a code in
        // the table at its reduced value, so AddAffectValue adds onto that existing entry.
        AddAffectValue(item.m_baseOptions);
        AddAffectValue(item.m_randomOptions);
        for (int i = 0; i < item.m_jewels.Length; i++)
        {
            if (item.m_jewels[i] != null)
            {
                AddAffectValue(item.m_jewels[i].m_randomOptions);
            }
        }
    }

    /// <summary>
    /// Only ATTACK_VALUE changes anything, and every other refresh type is ignored. addVal is a
    /// delta, so a negative value lowers attack.
    /// </summary>
    public void RefreshItemAttack(eREFRESH_TYPE type, float addVal)
    {
        switch ((eREFRESH_TYPE)type)
        {
            case eREFRESH_TYPE.ATTACK_VALUE:
                {
                    attack += addVal;
                }
                break;
        }
    }

    /// <summary>
    /// Handles only DEFENSE_VALUE and HP_VALUE; addVal is added to the running total, not assigned.
    /// </summary>
    public void RefreshItemDefenseHP(eREFRESH_TYPE type, float addVal)
    {
        switch ((eREFRESH_TYPE)type)
        {
            case eREFRESH_TYPE.DEFENSE_VALUE:
                {
                    fTOTAL_ITEM_DEFENSE += addVal;
                }
                break;
            case eREFRESH_TYPE.HP_VALUE:
                {
                    hp += addVal;
                }
                break;
        }
    }

    /// <summary>
    /// An absent code and a code reduced back to zero both read as 0.
    /// </summary>
    public float GetAffectValue(eAffectCode aCode)
    {
        if (affects.ContainsKey(aCode))
            return affects[aCode].value;
        return 0f;
    }

    /// <summary>
    /// An existing code has its value increased. A new code gets its record from
    /// CDataManager.GetAffect, with the value set to the list entry's value. When upgradedItem is
    /// given, one upgrade value from that item's level is added to every entry in the list, not
    /// split between them.
    /// </summary>
    private void SetAffects(List<AffectData> affectdatas, ItemData upgradedItem = null)
    {
        for (int i = 0; i < affectdatas.Count; i++)
        {
            float upgradedValue = 0;
            if (upgradedItem != null)
            {
                //강화 수치 반영
                upgradedValue = ItemManager.instance.GetUpgradedValue(upgradedItem, upgradedItem.m_lLevel);
            }

            if (affects.ContainsKey(affectdatas[i].affectCode))
            {
                affects[affectdatas[i].affectCode].value += affectdatas[i].value + upgradedValue;
            }
            else
            {
                AffectData affData = CDataManager.GetAffect((byte)affectdatas[i].affectCode);
                affData.value = affectdatas[i].value + upgradedValue;
                affects.Add(affectdatas[i].affectCode, affData);
            }
        }
    }

    /// <summary>
    /// Same merge as SetAffects, without the upgrade bonus.
    /// </summary>
    public void AddAffectValue(List<AffectData> affectdatas)
    {
        for (int i = 0; i < affectdatas.Count; i++)
        {
            if (affects.ContainsKey(affectdatas[i].affectCode))
            {
                affects[affectdatas[i].affectCode].value += affectdatas[i].value;
            }
            else
            {
                AffectData idata = CDataManager.GetAffect((byte)affectdatas[i].affectCode);
                idata.value = affectdatas[i].value;
                affects.Add(affectdatas[i].affectCode, idata);
            }
        }
    }

    /// <summary>
    /// Subtracts each entry only from codes already in the table and skips the rest, so removing
    /// options that were never added leaves those codes untouched. Entries stay in the table even
    /// when they reach zero.
    /// </summary>
    public void ReduceAffectValue(List<AffectData> affectdatas)
    {
        for (int i = 0; i < affectdatas.Count; i++)
        {
            if (affects.ContainsKey(affectdatas[i].affectCode))
            {
                affects[affectdatas[i].affectCode].value -= affectdatas[i].value;
            }
        }
    }

    /// <summary>
    /// 세트옵션 어펙트값 설정
    /// </summary>
    /// <param name="setItems"></param>
    public void AddSetItem_AffectValue(List<SetItemData> setItems)
    {
        // Set_SetAffect applies every matched tier through SetAffects, but this method skips
        // attack speed and move speed ratio bonuses, so those two codes are never raised here.
        // Other codes merge the same way as in AddAffectValue.
        for (int i = 0; i < setItems.Count; i++)
        {
            if (setItems[i].affect.affectCode == eAffectCode.eATTACK_SPEED_UP_RATIO ||
                setItems[i].affect.affectCode == eAffectCode.eMOVE_SPEED_UP_RATIO) continue;

            if (affects.ContainsKey(setItems[i].affect.affectCode))
            {
                affects[setItems[i].affect.affectCode].value += setItems[i].affect.value;
            }
            else
            {
                AffectData idata = CDataManager.GetAffect((byte)setItems[i].affect.affectCode);
                idata.value = setItems[i].affect.value;
                affects.Add(setItems[i].affect.affectCode, idata);
            }
        }
    }

    /// <summary>
    /// 세트 옵션 어펙트값 제거
    /// </summary>
    /// <param name="setItems"></param>
    public void ReduceSetItem_AffectValue(List<SetItemData> setItems)
    {
        for (int i = 0; i < setItems.Count; i++)
        {
            // Attack speed and move speed set bonuses are never added, so they are not removed.
            if (setItems[i].affect.affectCode == eAffectCode.eATTACK_SPEED_UP_RATIO ||
                setItems[i].affect.affectCode == eAffectCode.eMOVE_SPEED_UP_RATIO) continue;

            if (affects.ContainsKey(setItems[i].affect.affectCode))
            {
                affects[setItems[i].affect.affectCode].value -= setItems[i].affect.value;
            }
        }
    }

    /// <summary>
    /// Groups the non-null items by setGroupId and skips group 0. For each other group it applies
    /// every tier whose required piece count is at most the number of pieces present. Tiers stack:
    /// with tiers at 2 and 4 pieces, wearing 3 applies only the 2-piece bonus, and wearing 4
    /// applies both.
    /// </summary>
    public void Set_SetAffect(Dictionary<ItemData.eITEM_SUB_KIND, ItemData> dicItems)
    {
        //SET 옵션 적용
        Dictionary<int, List<ItemData>> checkDic = new Dictionary<int, List<ItemData>>();
        foreach (KeyValuePair<ItemData.eITEM_SUB_KIND, ItemData> pair in dicItems)
        {
            ItemData data = pair.Value;
            if (data != null)
            {
                if (!checkDic.ContainsKey(data.setGroupId))
                {
                    checkDic.Add(data.setGroupId, new List<ItemData>());
                }
                checkDic[data.setGroupId].Add(data);
            }
        }
        foreach (var set in checkDic)
        {
            // Every list holds at least one item, so index 0 always exists, and its setGroupId
            // equals the key.
            int _setId = set.Value[0].setGroupId;
            if (_setId == 0)
                continue;

            List<SetItemData> setItemData = CDataManager.setItemDatas[_setId];

            for (int i = 0; i < setItemData.Count; i++)
            {
                if (setItemData[i].setCount <= set.Value.Count) //맞는 횟수 이상일 떄
                {
                    SetAffects(new List<AffectData>() { setItemData[i].affect });
                }
            }
        }
    }

    /// <summary>
    /// Recomputes the matched tiers from the given items and subtracts them. It undoes
    /// Set_SetAffect only when given the same set pieces that were added. Called after the
    /// dictionary changed, it removes the tiers for the new piece counts instead.
    /// </summary>
    public void Reduce_SetAffect(Dictionary<ItemData.eITEM_SUB_KIND, ItemData> dicItems)
    {
        Dictionary<int, List<ItemData>> checkDic = new Dictionary<int, List<ItemData>>();
        foreach (KeyValuePair<ItemData.eITEM_SUB_KIND, ItemData> pair in dicItems)
        {
            if (pair.Value != null)
            {
                if (!checkDic.ContainsKey(pair.Value.setGroupId))
                {
                    checkDic.Add(pair.Value.setGroupId, new List<ItemData>());
                }
                checkDic[pair.Value.setGroupId].Add(pair.Value);
            }
        }

        foreach (var set in checkDic)
        {
            int _setId = set.Value[0].setGroupId;
            if (_setId == 0)
                continue; 

            List<SetItemData> setItemData = CDataManager.setItemDatas[_setId];

            for (int i = 0; i < setItemData.Count; i++)
            {
                if (setItemData[i].setCount <= set.Value.Count) //맞는 횟수 이상일 떄
                {
                    ReduceAffectValue(new List<AffectData>() { setItemData[i].affect });
                }
            }
        }
    }

    private void Debug()
    {

    }
}
