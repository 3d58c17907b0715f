/*
 * Popup shown for a newly gained item. Init fills an equipped-slot widget with the item, shows how
 * much its average stat differs from the item in the same slot, and wires the equip, close and
 * item-info buttons. Equip and close both first remove any friend item popup opened from the item
 * button. Close also deletes this popup and then calls InventoryManager.ShowNewItemPopup.
 */
using UnityEngine;

public class UI_NewItemPopup : BaseUIComponent
{
    public void Init(ItemData item)
    {
        // The slot widget is added as a new component on UI_Slot each time Init runs.
        UI_Inventory_EquipedSlot equipedSlot = transform.Find("UI_Slot").gameObject.AddComponent<UI_Inventory_EquipedSlot>();
        equipedSlot.Init(item, null, UI_Inventory_EquipedSlot.eSET.NONE);

        UIButton equipBtn = transform.Find("Bt_Equip").GetComponent<UIButton>();
        EventDelegate.Set(equipBtn.onClick, delegate () { this.ClickEquip(item); });

        UIButton closeBtn = transform.Find("Bt_Close").GetComponent<UIButton>();
        EventDelegate.Set(closeBtn.onClick, delegate () { this.ClickClose(); });

        UILabel statLb = transform.Find("Lb_Stat").GetComponent<UILabel>();
        float statVal = InventoryManager.instance.GetItemStatAverageValue(item, item.m_lLevel);
        ItemData inSlot = InventoryManager.instance.GetSameItemInSlot(item);
        float statInSlotVal = 0;
        if (inSlot != null)
            statInSlotVal = InventoryManager.instance.GetItemStatAverageValue(inSlot, inSlot.m_lLevel);

        string statName = InventoryManager.instance.GetItemStatName(item);
        // The difference is truncated toward zero: 120.7 against 100.2 shows 20, and a difference
        // of -3.6 shows -3. With nothing in the same slot, the full average is shown.
        int myStat = (int)(statVal - statInSlotVal);
        statLb.text = string.Format("{0}", myStat);

        UILabel statNameLb = transform.FindChild("Lb_StatName").GetComponent<UILabel>();
        statNameLb.text = statName;

        UIButton itemBt = transform.FindChild("UI_Slot/Bt_Item").GetComponent<UIButton>();
        EventDelegate.Set(itemBt.onClick, delegate () { this.ClickItemInfo(item); });

    }

    private void ClickEquip(ItemData item)
    {
        removePopup();
        // The equip request sends the item's server id with the Worn status.
        NetworkManager.instance.networkSender.SendEquipItem(item.m_lServerUniqueId, blame_messages.ItemStatus.Worn);
    }

    void ClickClose()
    {
        removePopup();
        // This popup is deleted before ShowNewItemPopup runs, so if that call opens another
        // new-item popup, the delete on this line does not remove it.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.NewItemPopup);
        InventoryManager.instance.ShowNewItemPopup();
    }
    private void ClickItemInfo(ItemData itemData)
    {
        UI_ItemPopup_Friend uiItem = (UI_ItemPopup_Friend)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.ItemPopup_Friend);
        uiItem.Init(itemData, InventoryManager.eITEM_INFO_MODE.ITEM_RECOM_POPUP);
    }
    private void removePopup()
    {
        // The friend item popup is deleted only when one is open; when none is open, nothing
        // happens.
        UI_ItemPopup_Friend uiItem = (UI_ItemPopup_Friend)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup_Friend);
        if (uiItem != null)
        {
            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup_Friend);
        }
    }
}
