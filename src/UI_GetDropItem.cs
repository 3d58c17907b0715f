using UnityEngine;

/// <summary>
/// The popup of an item picked up in a fight: the item's icon and name for a moment, then it
/// closes itself.
/// </summary>
public class UI_GetDropItem : BaseUIComponent
{
	const float SHOW_TIME = 2.0f;

	UISprite	m_spItem;
	UILabel		m_lbName;

	void Awake()
	{
		m_spItem = transform.FindChild("Sp_Item").GetComponent<UISprite>();
		m_lbName = transform.FindChild("Lb_Name").GetComponent<UILabel>();
	}

	public void Show(ItemData p_Item)
	{
		m_spItem.atlas = ResourceManager.instance.GetAtlas(p_Item.AtlasName);
		m_spItem.spriteName = p_Item.SpriteName;
		m_lbName.text = p_Item.ItemNameId;

		CancelInvoke("Close");
		Invoke("Close", SHOW_TIME);
	}

	void Close()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.GetDropItem);
	}
}
