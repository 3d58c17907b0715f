/*
 * Fills one jewel cell of the equip popup with an icon, grade frame, stat text and a name coloured
 * by grade, and binds its background button to the caller's callback. Index records which position
 * in the popup's filtered jewel list the cell shows, and SetCheck toggles its check mark.
 */
using UnityEngine;

/// <summary>
/// 보석 팝업에서 보석 content
/// </summary>
public class UI_EquipJewelPopup_Content : MonoBehaviour 
{
	/// <summary>
	/// Stays -1 until Init runs.
	/// </summary>
	int m_nIndex = -1;
    /// <summary>
    /// 보석 content 인덱스
    /// </summary>
	public int Index
	{
		get
		{
			return m_nIndex;
		}
	}
	UISprite m_spCheck = null;

	public void Init(ItemData jewel, int nContentIndex, EventDelegate.Callback callBack)
	{
		m_nIndex = nContentIndex;
		UIButton bt = transform.Find ("Bt_Background").GetComponent<UIButton> ();
		EventDelegate.Set(bt.onClick, callBack);

		UISprite spItem = transform.Find ("UI_Info/Sp_Item").GetComponent<UISprite>();
		spItem.atlas = ResourceManager.instance.GetAtlas(jewel.AtlasName);
		spItem.spriteName = jewel.SpriteName;
		UISprite spGrade = transform.Find ("UI_Info/Sp_Rank_Back").GetComponent<UISprite> ();
        // Normal-grade jewels keep whatever frame sprite the object already has; any other grade
        // builds a name, so a grade named RARE would give "item_rare_gd".
        if ( jewel.Grade != ItemData.eGRADE.NORMAL )
		{
            spGrade.spriteName = "item_" + jewel.Grade.ToString().ToLower() + "_gd";
		}
		m_spCheck = transform.Find ("UI_Info/Sp_Check").GetComponent<UISprite>();
		// The check starts hidden, and the popup sets it right after calling Init.
		m_spCheck.gameObject.SetActive(false);
		UILabel lbOption = transform.Find ("UI_Info/UI_Option/Lb_Option").GetComponent<UILabel> ();
        string sStatName = InventoryManager.instance.GetItemStatName(jewel);
		string sStatValue = InventoryManager.instance.GetItemStatValue(jewel, jewel.m_lLevel);
		lbOption.text = sStatName + "\n" + sStatValue;
		transform.Find ("UI_Info/Sp_New").gameObject.SetActive (false);

        UILabel lbName = transform.Find("UI_Info/Lb_Name").GetComponent<UILabel>();
		Color color = ItemManager.instance.GetColorOfGrade (jewel.Grade);
		lbName.color = color;

		lbName.text = jewel.ItemNameId;
	}

	public void SetCheck(bool bActive)
	{
		// The guard covers a call made before Init, when the check sprite has not been looked up
		// yet.
		if (m_spCheck != null)
		{
			m_spCheck.gameObject.SetActive (bActive);
		}
	}
}
