using UnityEngine;

/// <summary>
/// The result of a composition: the item that the two put in became, with its icon, grade and
/// name. The OK button closes it.
/// </summary>
public class UI_ComposeJewelResultPopup : BaseUIComponent
{
	UISprite	m_spItem;
	UISprite	m_spRank;
	UILabel		m_lbName;

	void Awake()
	{
		m_spItem = transform.FindChild("UI_Item/Sp_Item").GetComponent<UISprite>();
		m_spRank = transform.FindChild("UI_Item/Sp_Rank").GetComponent<UISprite>();
		m_lbName = transform.FindChild("UI_Item/Lb_Name").GetComponent<UILabel>();

		UIButton btOk = transform.FindChild("Bt_Ok").GetComponent<UIButton>();
		EventDelegate.Set(btOk.onClick, ClickOk);
	}

	public void Init(ItemData p_Item)
	{
		m_spItem.atlas = ResourceManager.instance.GetAtlas(p_Item.AtlasName);
		m_spItem.spriteName = p_Item.SpriteName;
		m_lbName.text = p_Item.ItemNameId;

		// Jewels have no grade frame, as in the composition slots.
		if (p_Item.ItemKind == ItemData.eITEM_KIND.JEWEL)
		{
			m_spRank.gameObject.SetActive(false);
		}
		else
		{
			m_spRank.gameObject.SetActive(true);
			m_spRank.spriteName = "img_forge_grade_" + (byte)p_Item.Grade;
		}
	}

	void ClickOk()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ComposeJewelResultPopup);
	}
}
