/*
 * Shows one item row with a name, grade art, icon, upgrade level, main stat, up to three jewel
 * sockets and a check mark. Awake looks up the child widgets once. Init either fills them from an
 * ItemData and binds the row's click to the given callback, or hides the info part when the item
 * is null. SetCheck toggles the check mark on its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_Decomposition_Content : MonoBehaviour
{
	UILabel m_lbName = null;
	UISprite m_spCheck = null;
	UISprite m_spRankBack = null;
	UISprite m_spItem = null;
	UILabel m_lbToughen = null;
	UILabel m_lbStat = null;
	UIButton m_bt = null;
	public int m_nContentIndex;

	UISprite m_spGrade = null;
	List<GameObject> m_goSocket = new List<GameObject>();
	List<GameObject> m_goJewel = new List<GameObject> ();
	GameObject m_goActive = null;

	void Awake()
	{
		m_lbName = transform.Find("UI_Info/Lb_Name").GetComponent<UILabel>();
		m_spRankBack = transform.Find("UI_Info/Sp_Rank_Back").GetComponent<UISprite>();
		m_spItem = transform.Find("UI_Info/Sp_Item").GetComponent<UISprite>();
		m_spCheck = transform.Find("UI_Info/Sp_Check").GetComponent<UISprite>();
		m_lbToughen = transform.Find("UI_Info/Lb_Toughen").GetComponent<UILabel>();
		m_lbStat = transform.Find("UI_Info/Lb_Stat").GetComponent<UILabel>();
		m_bt = transform.Find("Bt_Background").GetComponent<UIButton>();

		m_spGrade = transform.Find ("UI_Info/Sp_GradeValue").GetComponent<UISprite> (); 
		// Exactly three sockets are looked up, so a SocketCount above three is out of range for
		// m_goSocket.
		for (int i = 0; i < 3; i++) 
		{
			GameObject socket = transform.Find ("UI_Info/UI_Socket/Sp_Slot"+ i).gameObject;
			m_goSocket.Add (socket);
			m_goJewel.Add (m_goSocket [i].transform.Find ("Sp_Jewel").gameObject);
		} 
		m_goActive = transform.Find ("UI_Info").gameObject;
	}

	public void Init(ItemData itemData, EventDelegate.Callback callBack = null)
	{
		if (itemData != null) 
		{
			SetItemData (itemData, callBack);
			m_goActive.SetActive (true);
		} 
		else 
		{
			m_goActive.SetActive (false);
		}
	}

	public void SetCheck(bool bActive)
	{
		m_spCheck.gameObject.SetActive(bActive);

	}

	private void SetItemData(ItemData itemData, EventDelegate.Callback callBack)
	{
		m_lbName.text = itemData.ItemNameId;
		m_spRankBack.spriteName = "bg_inven_rank_" + itemData.Grade.ToString().ToLower();
		m_spItem.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
		m_spItem.spriteName = itemData.SpriteName;
		m_spCheck.gameObject.SetActive(false);
		// Level 0 shows "-", and any other level shows a plus sign, so level 7 shows "+7".
		m_lbToughen.text = itemData.m_lLevel == 0 ? "-" :"+" + itemData.m_lLevel;
		m_lbStat.text = InventoryManager.instance.GetItemStatName(itemData) + " " +InventoryManager.instance.GetItemStatValue(itemData, itemData.m_lLevel);
		EventDelegate.Set(m_bt.onClick, callBack);

		// Every socket is hidden first, so a row reused for an item with fewer sockets drops the
		// extra ones.
		for(int i=0; i<3; i++) 
		{
			m_goSocket[i].SetActive(false);
		}

		for(int i=0; i<itemData.SocketCount; i++) 
		{
			m_goSocket[i].SetActive(true);
			// A socket shows its jewel only when the item's jewel entry at that index is non-null.
			m_goJewel [i].SetActive(itemData.m_jewels[i] != null);		
		}

        m_spGrade.spriteName = "img_info_rank_" + itemData.Grade.ToString().ToUpper();
		m_spGrade.gameObject.SetActive (true);
		transform.Find ("UI_Info/Sp_Grade").gameObject.SetActive (true);
		// Overwrites the sprite set at the top of the method, so the rank background ends as
		// "img_ico_grade_" plus the upper-case grade name.
		m_spRankBack.spriteName = "img_ico_grade_" + itemData.Grade.ToString().ToUpper();
	}
  
}
