/*
 * Fills one list row for an item in a toughening view. Awake caches the child widgets by path.
 * Init then either shows the item's name, icon, level, stat, sockets and grade, or hides the row
 * when the item is null. SetCheck toggles the selection mark, and every refresh turns that mark
 * off, so callers must set it again after Init.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_Toughen_Content : MonoBehaviour
{
	public int m_nContentIndex;  // 스타트 데이터 순서 유지용

	UILabel		m_lbName;
	UISprite	m_spCheck;
	UISprite	m_spRankBack;
	UISprite	m_spItem;
	UILabel		m_lbToughen;
	UILabel		m_lbStat;
	UIButton	m_bt;
	UISprite	m_spGrade;
	List<GameObject> m_goSocket = new List<GameObject>();
	List<GameObject> m_goJewel = new List<GameObject>();
	
	GameObject	m_goActive;

	/// <summary>
	/// Looks up the children once by fixed paths, so these paths must match the prefab. The three
	/// socket slots are Sp_Slot0 to Sp_Slot2, and each holds an Sp_Jewel child.
	/// </summary>
	void Awake()
	{
		m_lbName		= transform.Find("UI_Info/Lb_Name").GetComponent<UILabel>();
		m_spRankBack	= transform.Find("UI_Info/Sp_Rank_Back").GetComponent<UISprite>();
		m_spItem		= transform.Find("UI_Info/Sp_Item").GetComponent<UISprite>();
		m_spCheck		= transform.Find("UI_Info/Sp_Check").GetComponent<UISprite>();
		m_lbToughen		= transform.Find("UI_Info/Lb_Toughen").GetComponent<UILabel>();
		m_lbStat		= transform.Find("UI_Info/Lb_Stat").GetComponent<UILabel>();
		m_bt			= transform.Find("Bt_Background").GetComponent<UIButton>();
		m_spGrade		= transform.Find("UI_Info/Sp_GradeValue").GetComponent<UISprite>();

		for ( int i = 0; i < 3; ++i )
		{
			m_goSocket.Add( transform.Find("UI_Info/UI_Socket/Sp_Slot" + i).gameObject );
			m_goJewel.Add( m_goSocket[i].transform.Find("Sp_Jewel").gameObject );
		}

		m_goActive = transform.Find("UI_Info").gameObject;
	}
	/// <summary>
	/// A null item hides UI_Info and clears the click handlers, so an empty row does nothing when
	/// tapped.
	/// </summary>
	public void Init(ItemData itemData, EventDelegate.Callback callBack = null)
	{
		if ( itemData != null )
		{
			SetItemData(itemData, callBack);
			m_goActive.SetActive(true);
		}
		else
		{
			m_goActive.SetActive(false);
			m_bt.onClick.Clear();
		}
	}
	
	public void SetCheck(bool bActive)
	{
		m_spCheck.gameObject.SetActive(bActive);
	}
	
	private void SetItemData(ItemData itemData, EventDelegate.Callback callBack)
	{
		m_lbName.text		= itemData.ItemNameId;
		m_spItem.atlas		= ResourceManager.instance.GetAtlas(itemData.AtlasName);
		m_spItem.spriteName	= itemData.SpriteName;
		m_spCheck.gameObject.SetActive(false);
		
		// Level 0 shows "-"; any other level gets a plus sign, so level 5 shows "+5".
		m_lbToughen.text    = (itemData.m_lLevel == 0) ? "-" : "+" + itemData.m_lLevel;
		m_lbStat.text = InventoryManager.instance.GetItemStatName(itemData) + " " + InventoryManager.instance.GetItemStatValue(itemData, itemData.m_lLevel);
		
		EventDelegate.Set(m_bt.onClick, callBack);
        
        for ( int i = 0; i < 3; ++i )
        {
            m_goSocket[i].SetActive(false);
        }
        
        // Expects a SocketCount of at most three, with at least that many entries in m_jewels. A
        // slot shows its jewel only when that entry is non-null.
        for ( int i = 0; i < itemData.SocketCount; ++i )
        {
            m_goSocket[i].SetActive(true);
            m_goJewel[i].SetActive( itemData.m_jewels[i] != null );
        }
        
        m_spGrade.spriteName = "img_info_rank_" + itemData.Grade.ToString().ToUpper();
        m_spGrade.gameObject.SetActive(true);
        
        transform.Find("UI_Info/Sp_Grade").gameObject.SetActive(true);
        m_spRankBack.spriteName = "img_ico_grade_" + itemData.Grade.ToString().ToUpper();
	}
}
