/*
 * Fills one item slot widget: an icon button, an optional enhancement-level sprite, an optional
 * stack-count label and an optional grade label. Either Init overload caches the widgets and then
 * calls SetItem(null, null), so a new slot starts empty with its icon button hidden. SetItem
 * routes one ItemData through the four private setters. Each setter hides its widget for a null
 * item and does nothing for a widget that was never assigned.
 */
using UnityEngine;

public class UI_ItemIconSetter : MonoBehaviour
{
    UIButton m_btItem;

    UISprite m_spItem;
    UISprite m_spLevel;

    UISprite m_spEquiped;

    UILabel m_lbRank;
    UILabel m_lbNumber;

    public void Init(UIButton btItem, UISprite spLevel = null, UILabel lbNumber = null, UISprite spEquiped = null, UILabel lbRank = null)
    {
        m_btItem = btItem;
        // The icon sprite is the button's tween target, so the atlas set on it and the state
        // sprite names set on the button act on the same sprite.
        m_spItem = btItem.tweenTarget.GetComponent<UISprite>();
        m_spLevel = spLevel;

        m_spEquiped = spEquiped;

        m_lbRank = lbRank;
        m_lbNumber = lbNumber;
        SetItem(null, null);
    }

    public void Init()
    {
        // Children are looked up by fixed names, and a missing child throws when GetComponent is
        // called on the null result. This overload leaves m_spEquiped unassigned, so SetEquiped
        // needs the other Init.
        m_btItem = transform.Find("Bt_Item").GetComponent<UIButton>();
        m_spItem = m_btItem.tweenTarget.GetComponent<UISprite>();
        m_spLevel = transform.Find("Sp_Level").GetComponent<UISprite>();
        m_lbNumber = transform.Find("Lb_Number").GetComponent<UILabel>();
        m_lbRank = transform.Find("Lb_Rank").GetComponent<UILabel>();
        SetItem(null, null);
    }

    public void SetItem(ItemData item, EventDelegate.Callback callback)
    {
        SetIcon(item, m_btItem, m_spItem, callback);
        SetLevel(item, m_spLevel);
        SetNumber(item, m_lbNumber);
        SetRank(item, m_lbRank);
    }

    public void SetToughenInvenItem(ItemData equipItem, EventDelegate.Callback callback)
    {
        SetItem(equipItem, callback);
        // The equip marker is found by name on every call. It is shown only for a worn item; a
        // null item or any other status hides it.
        if (equipItem != null && equipItem.m_eState == blame_messages.ItemStatus.Worn)
        {
            transform.Find("Sp_Equip").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("Sp_Equip").gameObject.SetActive(false);
        }
    }

    public void SetEquiped(bool bEquiped)
    {
        if (bEquiped)
            m_spEquiped.gameObject.SetActive(true);
        else
            m_spEquiped.gameObject.SetActive(false);
    }

    public void SetButtonState(UIButtonColor.State eState)
    {
        m_btItem.SetState(eState, false);
    }

    public void SetButtonCollider(bool bFlag)
    {
        m_btItem.GetComponent<Collider>().enabled = bFlag;
    }

    public void SetLevel(int p_nLevel)
    {
        if (m_spLevel != null)
        {
            // The level number picks the sprite, e.g. level 3 gives ico_strengthen_3, so the atlas
            // needs one sprite per level.
            m_spLevel.spriteName = "ico_strengthen_" + p_nLevel;
            m_spLevel.gameObject.SetActive(true);
        }
    }

    void SetIcon(ItemData equipItem, UIButton btItem, UISprite spItem, EventDelegate.Callback callback)
    {
        if (equipItem == null)
        {
            spItem.atlas = null;
            btItem.disabledSprite = null;
            btItem.hoverSprite = null;
            btItem.normalSprite = null;
            btItem.pressedSprite = null;

            btItem.gameObject.SetActive(false);
        }
        else
        {
            spItem.atlas = ResourceManager.instance.GetAtlas(equipItem.AtlasName);
            // Every state sprite gets the same name, so the icon does not change on hover, press
            // or disable.
            btItem.disabledSprite = equipItem.SpriteName;
            btItem.hoverSprite = equipItem.SpriteName;
            btItem.normalSprite = equipItem.SpriteName;
            btItem.pressedSprite = equipItem.SpriteName;
            // EventDelegate.Set replaces whatever handler the button had, so a reused slot calls
            // only the latest callback.
            EventDelegate.Set(btItem.onClick, callback);

            btItem.gameObject.SetActive(true);
        }
    }

    void SetLevel(ItemData equipItem, UISprite spLevel)
    {
        if (spLevel != null)
        {
            if (equipItem == null)
            {
                spLevel.gameObject.SetActive(false);
            }
            else
            {
                spLevel.spriteName = "ico_strengthen_" + equipItem.m_lLevel;
                spLevel.gameObject.SetActive(true);
            }
        }
    }

    void SetNumber(ItemData equipItem, UILabel lbNumber)
    {
        if (lbNumber != null)
        {
            if (equipItem == null)
            {
                lbNumber.gameObject.SetActive(false);
            }
            else
            {
                int count = equipItem.StackCount;
                // The text is written even when the label stays hidden. The label shows only for
                // stacks above one, e.g. 5 shows x5 and 1 shows nothing.
                lbNumber.text = "x" + count;
                if (count > 1)
                    lbNumber.gameObject.SetActive(true);
                else
                    lbNumber.gameObject.SetActive(false);
            }
        }
    }

    void SetRank(ItemData equipItem, UILabel lbRank)
    {
        if (lbRank != null)
        {
            if (equipItem == null)
            {
                lbRank.gameObject.SetActive(false);
            }
            else
            {
                lbRank.text = equipItem.Grade.ToString();
                lbRank.gameObject.SetActive(true);
            }
        }
    }
}
