/*
 * Names and paths of the objects in the inventory slot purchase UI, kept as const strings.
 */
using UnityEngine;


public static class UiInventoryObjectPath
{
    /// <summary>
    /// A two-level path: Bt_PurchaseInventorySlot under UI_Extend; the other entries are single
    /// names.
    /// </summary>
    public const string BUTTON_PURCHASE_INVENTORY_SLOT = "UI_Extend/Bt_PurchaseInventorySlot";
    public const string POPUP_PURCHASE_INVENTORY_SLOT = "UI_PurchaseInventorySlotPopup";
    public const string BUTTONS = "Buttons";
    public const string BUTTON_LEFT = "Bt_Left";
    public const string BUTTON_RIGHT = "Bt_Right";
    public const string LABEL_LEFT = "Lb_Left";
    public const string LABEL_RIGHT = "Lb_Right";
    public const string TITLE = "Title";
    public const string LABEL = "Label";
    public const string BACKGROUND = "Background";
    public const string COST = "Cost";
    /// <summary>
    /// Same text as GachaObjects.UI_CASH_LABEL, but an independent constant.
    /// </summary>
    public const string LABEL_VALUE = "Lb_Value";
    public const string LABEL_SLOT_COUNT = "Label_SlotCount";
}
