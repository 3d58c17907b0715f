/*
 * Extends the shop entry to show a package. After the base Init, it collects every ShopData row
 * that shares this entry's Index and lays them out in a horizontal row. The first row reuses the
 * template item, and later rows are clones of it. Each item gets an icon and an amount text chosen
 * by its item type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_ShopPkgContents : UI_ShopContent
{
    GameObject  m_goItemPrefab;
    UILabel     m_lbInfo;

    /// <summary>
    /// Called from the base Awake once the base widgets are found. It caches the template item and
    /// the info label.
    /// </summary>
    protected override void OnAwake()
    {
        m_goItemPrefab  = transform.FindChild("ItemGroup/Item").gameObject;
        m_lbInfo        = transform.FindChild("ItemGroup/Label").GetComponent<UILabel>();
    }

    public override void Init(ShopData _shopdata, Action<ShopData> _onClick)
    {
        base.Init(_shopdata, _onClick);

        // The match is by Index alone, so the entry's own row is included in the list as well.
        List<ShopData>  datas       = new List<ShopData>();
        for(int i = 0; i < CDataManager.ShopDatas.Count; ++ i)
        {
            if(CDataManager.ShopDatas[i].Index == _shopdata.Index)
            {
                datas.Add(CDataManager.ShopDatas[i]);
            }
        }

        Transform trItem    = m_goItemPrefab.transform;
        Transform originP   = trItem.parent;

        m_lbInfo.text       = _shopdata.ItemDesc;

        // Items are built only once: if the group already holds clones and at least as many item
        // children (the info label excluded) as items, the existing layout from an earlier Init is kept.
        if(originP.childCount > 2 && originP.childCount - 1 >= datas.Count)
            return;

        // Items are spaced 50 apart and centered on zero. For example, 3 items give startP = -50
        // and positions -50, 0 and 50.
        float startP        = -25 * (datas.Count-1);
        for(int i = 0; i < datas.Count; ++ i)
        {
            ShopData data   = datas[i];
            // The first item reuses the template itself, so only items after the first are new
            // instances.
            if(i > 0)
                trItem      = Instantiate<GameObject>(m_goItemPrefab).transform;
            
            trItem.SetParent(originP);
            trItem.localScale       = Vector3.one;
            trItem.localPosition    = new Vector3(startP + (i*50), 0,0);

            UISprite    spIcon      = trItem.FindChild("icon").GetComponent<UISprite>();
            UILabel     lbName      = trItem.FindChild("Label").GetComponent<UILabel>();

            long        value       = UI_Shop.GetShopDataGainValue(data);

            // Item types not listed below keep whatever icon and text the template or clone
            // already had.
            switch(data.ItemType)
            {
                case ShopData.eNITEM_TYPE.GOLD:        spIcon.spriteName = "icon_s_gold";      lbName.text = UI_Menu.NumToUnitStr((float)value);       break;
                case ShopData.eNITEM_TYPE.CASH:        spIcon.spriteName = "icon_s_gem";       lbName.text = UI_Menu.NumToUnitStr((float)value);       break;
                case ShopData.eNITEM_TYPE.COIN:        spIcon.spriteName = "icon_s_coin";      lbName.text = UI_Menu.NumToUnitStr((float)value);       break;
                case ShopData.eNITEM_TYPE.HEAL_POTION: spIcon.spriteName = "icon_s_portion";   lbName.text = value.ToString();                   break;
                case ShopData.eNITEM_TYPE.SKILL_POINT: spIcon.spriteName = "icon_s_skillpoint";lbName.text = value.ToString();                   break;
                case ShopData.eNITEM_TYPE.SUMMON:
                    // The last digit of Index selects the summon icon: 1 and 2 each have their own
                    // sprite, and any other digit uses the third.
                    if(data.Index%10 == 1)
                        spIcon.spriteName   = "icon_s_summon_n";
                    else if(data.Index%10 == 2)
                        spIcon.spriteName   = "icon_s_summon_m";
                    else
                        spIcon.spriteName   = "icon_s_summon_p";

                    lbName.text = value.ToString();
                    break;
            }

            // MakePixelPerfect resizes the sprite to the native size of the sprite just assigned.
            spIcon.MakePixelPerfect();
        }
    }
}
