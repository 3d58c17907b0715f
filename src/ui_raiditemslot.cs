/*
 * Fills one reward slot, either with an item's icon and name, the count appended when above one,
 * or with a gold amount.
 */
using UnityEngine;

public class UI_RaidItemSlot : MonoBehaviour {

    public void InitItem(ItemData itemData, int iCount)
    {
        // A null itemData clears the sprite name and the name text instead of failing; the count
        // suffix below still applies.
        UISprite sp_ItemIcon = base.transform.Find("Sp_Item").GetComponent<UISprite>();
        if (itemData != null)
        {
            sp_ItemIcon.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
            sp_ItemIcon.spriteName = itemData.SpriteName;
        }
        else
        {
            sp_ItemIcon.spriteName = string.Empty;
        }

        UILabel lb_ItemName = base.transform.Find("Lb_Item").GetComponent<UILabel>();
        if (itemData != null)
        {
            lb_ItemName.text = itemData.ItemNameId;
        }
        else
        {
            lb_ItemName.text = string.Empty;
        }

        // Only counts of two or more get a suffix: a name N with count 3 becomes Nx3.
        if (1 < iCount)
        {
            lb_ItemName.text = lb_ItemName.text + "x" + iCount;
        }

        if (itemData == null)
        {
            return;
        }

        switch (itemData.Grade)
        {
            case ItemData.eGRADE.MYTH: { } break;
            case ItemData.eGRADE.LEGEND: { } break;
            case ItemData.eGRADE.ANCIENT: { } break;
            case ItemData.eGRADE.HERO: { } break;
            case ItemData.eGRADE.RARE: { } break;
            case ItemData.eGRADE.PREMIUM: { } break;
            case ItemData.eGRADE.NORMAL: { } break;
        }
    }

    public void InitGold(int p_iGold)
    {
        UILabel lb_ItemName = base.transform.Find("Lb_Item").GetComponent<UILabel>();
        // Only the label is set; the icon keeps whatever it showed before.
        lb_ItemName.text = p_iGold.ToString() + "골드";
    }
}
