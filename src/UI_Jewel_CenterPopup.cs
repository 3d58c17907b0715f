/*
 * Shows a centred summary for one jewel. Init binds the confirm button, which only removes the
 * Jewel_CenterPopup component. It then fills the name, the thumbnail from the item's atlas, the
 * grade text, colour and background, the sell price and the history text. The toughen label and
 * progress bar are hidden.
 */
using UnityEngine;

public class UI_Jewel_CenterPopup : UI_Inventory_ItemPopup
{
	#region Init
	public void Init(ItemData itemData)
	{
		UIButton btConfirm		= base.transform.Find ("UI_Buttons/Bt_Confirm").GetComponent<UIButton>();
		EventDelegate.Set (btConfirm.onClick, delegate() {
			ClickConfirm ();
		});

		// prefab 정보
		UILabel lbName 			= base.transform.Find ("UI_Name/Lb_Name").GetComponent<UILabel> ();
		lbName.text				= itemData.ItemNameId;

            UISprite spThumbnail	= base.transform.Find ("UI_Item/Sp_Item").GetComponent<UISprite> ();
		spThumbnail.atlas		= ResourceManager.instance.GetAtlas(itemData.AtlasName);
		spThumbnail.spriteName	= itemData.SpriteName;

        UILabel lbGrade			= base.transform.Find ("UI_Item/Lb_Grade").GetComponent<UILabel> ();
        lbGrade.text			= ItemManager.instance.GetGradeText (itemData.Grade);
        lbGrade.color			= ItemManager.instance.GetColorOfGrade (itemData.Grade);

        UISprite spGradebg      = base.transform.Find("UI_Item/Sp_Rank_bg").GetComponent<UISprite>();
        // The sprite name is built from the grade's enum name in lower case; a grade named Epic
        // would give "bg_item_info_epic". The atlas needs a matching sprite for each grade.
        spGradebg.spriteName    = "bg_item_info_" + itemData.Grade.ToString().ToLower();

		UILabel lbPrice			= base.transform.Find ("UI_Infos/UI_Sell/Label").GetComponent<UILabel> ();
		InitPrice (lbPrice, itemData);

        UILabel lbToughenLb		= base.transform.Find ("UI_Stat/Lb_Toughen").GetComponent<UILabel> ();
        UISlider slStat			= base.transform.Find ("UI_Stat/Progress Bar").GetComponent<UISlider> (); 
        // This popup never shows toughen progress, whatever the prefab's default state.
        slStat.gameObject.SetActive(false);
        lbToughenLb.gameObject.SetActive(false);

		UILabel lbInfo			= base.transform.Find ("UI_Info/Label").GetComponent<UILabel> ();
		lbInfo.text				= itemData.ItemHistoryId;
	}
	#endregion

	#region Click
	void ClickConfirm()
	{
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Jewel_CenterPopup);
	}
	#endregion
}
