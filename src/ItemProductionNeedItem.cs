using UnityEngine;

/// <summary>
/// One material slot of the item production screen (UI_Slot/UI_Materials/Bt_SlotN): the icon and
/// name of a material the chosen recipe needs. The screen fades the slot's background, icon and
/// name with their TweenAlpha while an item is being made.
/// </summary>
public class ItemProductionNeedItem : MonoBehaviour
{
	private UISprite m_spBackground;
	private UISprite m_spItem;
	private UILabel m_lbName;

	public TweenAlpha TweenAlpha_Background { get; private set; }
	public TweenAlpha TweenAlpha_Item { get; private set; }
	public TweenAlpha TweenAlpha_Name { get; private set; }

	void Awake()
	{
		m_spBackground = transform.Find("Sp_Background").GetComponent<UISprite>();
		m_spItem = transform.Find("Sp_Item").GetComponent<UISprite>();
		m_lbName = transform.Find("Lb_Name").GetComponent<UILabel>();

		TweenAlpha_Background = m_spBackground.GetComponent<TweenAlpha>();
		TweenAlpha_Item = m_spItem.GetComponent<TweenAlpha>();
		TweenAlpha_Name = m_lbName.GetComponent<TweenAlpha>();
	}

	public void ShowItem(ProductionMaterialItemData p_MaterialItem)
	{
		ItemData cItemData = ItemManager.instance.GenerateItem((uint)p_MaterialItem.nItemCode);

		m_spItem.atlas = ResourceManager.instance.GetAtlas(cItemData.AtlasName);
		m_spItem.spriteName = cItemData.SpriteName;
		m_lbName.text = cItemData.ItemNameId;
		m_lbName.color = ItemManager.instance.GetColorOfGrade(cItemData.Grade);

		m_spItem.gameObject.SetActive(true);
		m_lbName.gameObject.SetActive(true);
	}

	/// <summary>
	/// No recipe chosen: only the slot's background shows.
	/// </summary>
	public void Empty()
	{
		m_spItem.gameObject.SetActive(false);
		m_lbName.gameObject.SetActive(false);
	}
}
