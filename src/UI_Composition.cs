/*
 * Runs a two-slot composition screen that combines a pair of items or jewels. Awake finds the
 * slots, the compose button, the effect, the gauge and a shared inventory list. Picking an
 * inventory item opens a popup to register it, and Insert fills the first free slot and narrows
 * the inventory tabs to that item's category. The compose button asks for confirmation and then
 * sends a request to the server. RunResult animates the slots, shows the result popup and empties
 * both slots; every slot change ends in RefreshTable, which rebuilds the inventory's list from the
 * slots' grades.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_Composition : BaseUIComponent 
{
	/// <summary>
	/// The first of the two composition slots; Insert always fills this one before m_slot1.
	/// </summary>
	SlotData		m_slot0;
	SlotData		m_slot1;

	UIButton		m_btCompose;

	GameObject		m_goRunEffect;

	UI_InventoryItems	m_inventoryItems;

	UISprite		m_spGauge;
	UILabel			m_lbGaugeValue;


	#region properties
	public ItemData SelectedItem0
	{
		get { return m_slot0.Item; }
	}

	public ItemData SelectedItem1
	{
		get { return m_slot1.Item; }
	}
	#endregion


	#region instance methods
	void Awake()
	{
		// init insert
		m_slot0 = new SlotData( transform.Find("UI_Item0") );
		// A null item hides the slot's icon, so both slots start out empty.
		m_slot0.SetData(null, null);

		m_slot1 = new SlotData( transform.Find("UI_Item1") );
		m_slot1.SetData(null, null);

		// init bt
		m_btCompose = transform.Find("Bt_Compose").GetComponent<UIButton>();
		// The lambda reads the slot items when the button is clicked, not when Awake runs, so it
		// always sees the current selection.
		EventDelegate.Set( m_btCompose.onClick , () => ClickCompose(m_slot0.Item, m_slot1.Item) );

		m_goRunEffect = transform.Find("UI_FX_05").gameObject;
		// The effect starts hidden; RunResult turns it on.
		m_goRunEffect.gameObject.SetActive(false);

		// gauge
		m_spGauge				= transform.FindChild("UI_Gauge/Sp_GaugeFore").GetComponent<UISprite>();
		m_spGauge.fillAmount	= 0f;
		m_lbGaugeValue			= transform.FindChild("UI_Gauge/Lb_Value").GetComponent<UILabel>();
		// fillAmount is 0 here, so the label reads "0%".
		m_lbGaugeValue.text		= string.Format( "{0}%", m_spGauge.fillAmount );

		// inventory
		m_inventoryItems	= (UI_InventoryItems) SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.InventoryItems );
		UI_InventoryItems.eOPTION[] options	
			= new UI_InventoryItems.eOPTION[]{	UI_InventoryItems.eOPTION.WEAPON, 
												UI_InventoryItems.eOPTION.DEFENCE, 
												UI_InventoryItems.eOPTION.ACCESSORY, 
												UI_InventoryItems.eOPTION.JEWEL };
		// The four options open every category at start; Insert later narrows them and
		// RefreshTable reopens all of them once both slots are empty.
		m_inventoryItems.Init( options, new UI_InventoryItems.Callback_ClickInvenItem(ClickInvenItem), GetWithoutList(), new UI_InventoryItems.Callback_Tab(ClickTab) );
	}

	void Update()
	{
		// Runs every frame: a row is checked when its item is the same object as either slot's
		// item, and unchecked otherwise.
		for( int i = 0; i < m_inventoryItems.contents.Count; ++i )
		{
			if( SelectedItem0 != null && SelectedItem0 == m_inventoryItems.contents[i].item )
			{
				m_inventoryItems.contents[i].SetCheck(true);
			}
			else if( SelectedItem1 != null && SelectedItem1 == m_inventoryItems.contents[i].item )
			{
				m_inventoryItems.contents[i].SetCheck(true);
			}
			else
			{
				m_inventoryItems.contents[i].SetCheck(false);
			}
		}
	}


	/// <summary>
	/// Puts the item in the first empty slot. If both slots are full, the item is not stored, but
	/// the refresh and the tab narrowing below still run.
	/// </summary>
	public void Insert(ItemData itemData)
	{
		if( m_slot0.Item == null )
		{
			m_slot0.SetData( itemData, () => {ClickSeletedJewel( m_slot0 );} );
		}
		else if( m_slot1.Item == null )
		{
			m_slot1.SetData( itemData, () => {ClickSeletedJewel( m_slot1 );} );
		}

		// The refresh comes before the tab change, because RefreshTable reopens all tabs when both
		// slots are empty.
		RefreshTable();


		// 선택한 보석 종류 중 가장 상위에 속한 보석 탭 활성화
		if( itemData.ItemKind == ItemData.eITEM_KIND.JEWEL )
		{
			m_inventoryItems.SetTabState( new UI_InventoryItems.eOPTION[]{	UI_InventoryItems.eOPTION.JEWEL	});
			m_inventoryItems.SetActiveTab( UI_InventoryItems.eOPTION.JEWEL );
		}
		else if( itemData.ItemKind == ItemData.eITEM_KIND.EQUIP )
		{
			// Both hands count as weapons; chest, helmet, pants, shoes and gloves count as
			// defence; earring, necklace and ring count as accessories. Any other equip sub-kind
			// leaves the tabs as they are.
			if( itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_LEFT || itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT )
			{
				m_inventoryItems.SetTabState( new UI_InventoryItems.eOPTION[]{	UI_InventoryItems.eOPTION.WEAPON	});
				m_inventoryItems.SetActiveTab( UI_InventoryItems.eOPTION.WEAPON );
			}
			else if( itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.CHEST || 
					 itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HELMET || 
				 	 itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.PANTS || 
				 	 itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.SHOES || 
				 	 itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.GLOVES )
			{
				m_inventoryItems.SetTabState( new UI_InventoryItems.eOPTION[]{	UI_InventoryItems.eOPTION.DEFENCE	});
				m_inventoryItems.SetActiveTab( UI_InventoryItems.eOPTION.DEFENCE );
			}
			else if( itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.EARRING || 
					 itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.NECKLACE || 
				 	 itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.RING )
			{
				m_inventoryItems.SetTabState( new UI_InventoryItems.eOPTION[]{	UI_InventoryItems.eOPTION.ACCESSORY	});
				m_inventoryItems.SetActiveTab( UI_InventoryItems.eOPTION.ACCESSORY );
			}
		}
	}


	/// <summary>
	/// A coroutine that takes about 3.3 seconds. A transparency block covers the screen from the
	/// start until the slots are cleared, so the player can't act while the result plays.
	/// </summary>
	public IEnumerator RunResult(ItemData jewel)
	{
		SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.TransparencyBlock );

		m_slot0.RunTween(true);
		m_slot1.RunTween(true);
		Debug.Log( "0000000");

		yield return new WaitForSeconds(0.3f);

		m_goRunEffect.SetActive( false );
		// Turning the effect off and then on makes it start again from the beginning, even if an
		// earlier run left it active.
		m_goRunEffect.SetActive( true );
		Debug.Log( "1111111");

		yield return new WaitForSeconds(3f);

		m_slot0.RunTween(false);
		m_slot1.RunTween(false);
		Debug.Log( "2222222");

		UI_ComposeJewelResultPopup popup = (UI_ComposeJewelResultPopup) SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.ComposeJewelResultPopup );
		popup.Init( jewel );

		// The slots are cleared only after the popup is shown, so the inventory refreshes with no
		// selection.
		m_slot0.SetData( null, null );
		m_slot1.SetData( null, null );
		RefreshTable();

		SceneManager.instance.DeleteUIComponent( SceneManager.eCOMPONENT.TransparencyBlock );

	}
	#endregion


	#region callbacks
	/// <summary>
	/// Clicking an item that is already in a slot takes it out of that slot. Clicking any other
	/// item opens a popup only while a slot is free, and that popup offers only the
	/// register-for-composition button. When both slots are full, the click does nothing.
	/// </summary>
	void ClickInvenItem(ItemData itemData)
	{
		if( m_slot0.Item == itemData )
		{
			ClickSeletedJewel( m_slot0 );
		}
		else if( m_slot1.Item == itemData  )
		{
			ClickSeletedJewel( m_slot1 );
		}
		else if( m_slot0.Item == null || m_slot1.Item == null  )
		{
			if( itemData.ItemKind == ItemData.eITEM_KIND.JEWEL )
			{
				UI_JewelPopup popup = (UI_JewelPopup) SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.JewelPopup );
				popup.Init( itemData, new UI_Inventory_ItemPopup.eBUTTON[]{	UI_Inventory_ItemPopup.eBUTTON.REGIST_COMPOSITION } );
			}
			else
			{
                Debug.Log( "Equiped jewel???? count = " + itemData.m_jewels.Length );
				UI_ItemPopup popup = (UI_ItemPopup) SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.ItemPopup );
				UI_Inventory_ItemPopup.eBUTTON[] op = new UI_Inventory_ItemPopup.eBUTTON[]{	UI_Inventory_ItemPopup.eBUTTON.REGIST_COMPOSITION };
				popup.Init( itemData, op, UI_Inventory_ItemPopup.eCOMPARE.OFF );
			}
		}
	}


	/// <summary>
	/// Gives the inventory a new list built from the current slot contents.
	/// </summary>
	void RefreshTable()
	{
		m_inventoryItems.Refresh( GetWithoutList() );

		if( m_slot0.Item == null && m_slot1.Item == null )
		{	
			m_inventoryItems.SetTabState( new UI_InventoryItems.eOPTION[]{	UI_InventoryItems.eOPTION.WEAPON, UI_InventoryItems.eOPTION.DEFENCE, UI_InventoryItems.eOPTION.JEWEL, UI_InventoryItems.eOPTION.ACCESSORY	});
		}

		
	}
	

	/// <summary>
	/// Builds the list handed to the inventory's Init and Refresh. It first adds every unequipped
	/// item that is below its max level or whose ChangeGrade is 0. Then, for each filled slot, it
	/// adds every item whose Grade differs from that slot item's grade. An item can be added more
	/// than once: with slot0 at grade 3, a grade 2 item below max level goes in twice.
	/// </summary>
	List<ItemData> GetWithoutList()
	{
		List<ItemData> withoutSelectedList	= new List<ItemData>();
		List<ItemData> all					= InventoryManager.instance.AllItemsWithOutEquiped;

		for( int i = 0; i < all.Count; ++i )
		{
			if( all[i].m_lLevel < all[i].MaxLevel || all[i].ChangeGrade == 0 )
			{
				withoutSelectedList.Add( all[i] );
			}
		}

		if( m_slot0.Item != null )
		{
			for( int i = 0; i < all.Count; ++i )
			{
				if( m_slot0.Item.Grade != all[i].Grade )
				{
					withoutSelectedList.Add( all[i] );
				}
			}
		}

		if( m_slot1.Item != null )
		{
			for( int i = 0; i < all.Count; ++i )
			{
				if( m_slot1.Item.Grade != all[i].Grade )
				{
					withoutSelectedList.Add( all[i] );
				}
			}
		}

		return withoutSelectedList;
	}


	/// <summary>
	/// Both slots must be filled. If either item has socketed jewels, a warning popup asks first;
	/// otherwise the plain confirmation is shown. Either way, the Yes button leads to
	/// ClickComposeYes.
	/// </summary>
	void ClickCompose(ItemData jewel0, ItemData jewel1)
	{
		if( jewel0 != null && jewel1 != null )
		{
			if( jewel0.m_jewels != null || jewel1.m_jewels != null)
			{
				if( jewel0.m_jewels.Length > 0 || jewel1.m_jewels.Length > 0)
				{
					PopupManager.instance.ShowPopupTwoButton(	"합성하시겠습니까?\n보석이 박혀 있습니다. 보석은 사라집니다. ",
																"아니오", 
																"예",
																null,
																() => ClickComposeYes(jewel0, jewel1),
																string.Empty);
				}
				else
				{
					ShowCompPopup(jewel0, jewel1);
				}
			}
			else
			{
				ShowCompPopup(jewel0, jewel1);
			}
		}
		else
		{
			PopupManager.instance.ShowPopupOneButton("보석을 넣어주세요", CDataManager.m_LocalText["ok"]);
		}
	}

	void ShowCompPopup(ItemData jewel0, ItemData jewel1)
	{
		PopupManager.instance.ShowPopupTwoButton(	"합성하시겠습니까?", 
													CDataManager.m_LocalText["cancel"], 
													CDataManager.m_LocalText["ok"],
													null,
													()=>ClickComposeYes(jewel0, jewel1),
													string.Empty);
	}

	/// <summary>
	/// Only item0's kind picks between the jewel request and the item request. Both requests carry
	/// the two items' server unique ids in slot order.
	/// </summary>
	void ClickComposeYes(ItemData item0, ItemData item1)
	{
		if(item0.ItemKind == ItemData.eITEM_KIND.JEWEL)
		{
			NetworkManager.instance.networkSender.SendComposeJewelReq( item0.m_lServerUniqueId , item1.m_lServerUniqueId );
		}
		else
		{
			NetworkManager.instance.networkSender.SendComposeItemReq( item0.m_lServerUniqueId , item1.m_lServerUniqueId );
		}
	}

	
	/// <summary>
	/// Empties the slot that was clicked and refreshes the inventory, which also reopens all tabs
	/// once both slots are empty.
	/// </summary>
	void ClickSeletedJewel(SlotData slotData)
	{
		slotData.SetData( null, null );
		RefreshTable();
	}


	/// <summary>
	/// The weapon, defence and accessory tabs show UI_Info0, while the jewel and etc tabs show
	/// UI_Info1. Any other tab leaves both as they are.
	/// </summary>
	void ClickTab( UI_InventoryItems.eTAB eTab )
	{
		GameObject goInfo0	= transform.Find("UI_Info0").gameObject;
		GameObject goInfo1	= transform.Find("UI_Info1").gameObject;

		switch( eTab )
		{
		case UI_InventoryItems.eTAB.WEAPON:
		case UI_InventoryItems.eTAB.DEFENCE:
		case UI_InventoryItems.eTAB.ACCESSORY:
			goInfo0.SetActive( true );
			goInfo1.SetActive( false );
			break;
		case UI_InventoryItems.eTAB.JEWEL:
		case UI_InventoryItems.eTAB.ETC:
			goInfo0.SetActive( false );
			goInfo1.SetActive( true );
			break;
		}
	}
	#endregion


	#region classes
	/// <summary>
	/// Wraps one slot's transform: a position tween, an icon button, and the icon's sprite, name
	/// label and rank sprite.
	/// </summary>
	public class SlotData
	{
		TweenPosition	m_tp;
		UIButton		m_bt;

		UISprite		m_spItem;
		UILabel			m_lbName;
		ItemData		m_item;
		UISprite		m_spRank;

		public SlotData(Transform trParent)
		{
			m_tp		= trParent.GetComponent<TweenPosition>();
            // The tween is disabled so it does not play on its own; RunTween drives it.
            m_tp.enabled = false;

			m_bt		= trParent.Find("Bt_Icon").GetComponent<UIButton>();

			m_spItem	= trParent.Find("Bt_Icon/Sp_Item").GetComponent<UISprite>();
			m_lbName	= trParent.Find("Bt_Icon/Lb_Name").GetComponent<UILabel>();
			m_spRank	= trParent.Find("Bt_Icon/Sp_Rank").GetComponent<UISprite>();
		}


		public void SetData(ItemData item, EventDelegate.Callback callback)
		{
			// Clearing a slot hides the icon and drops the item but keeps the old click callback,
			// which is replaced on the next non-null SetData.
			if( item == null )
			{
				m_bt.gameObject.SetActive(false);
				m_item				= null;
			}
			else
			{
				m_bt.gameObject.SetActive(true);

				EventDelegate.Set( m_bt.onClick, callback );

				m_spItem.atlas		= ResourceManager.instance.GetAtlas( item.AtlasName );
				m_spItem.spriteName	= item.SpriteName;
				m_lbName.text		= item.ItemNameId;

				m_item = item;


				if( item.ItemKind == ItemData.eITEM_KIND.JEWEL )
				{
					m_spRank.gameObject.SetActive(false);
				}
				else
				{
					m_spRank.gameObject.SetActive(true);
					// The rank sprite name ends with the grade cast to byte; for example, grade 3
					// gives "img_forge_grade_3".
					m_spRank.spriteName = "img_forge_grade_" + (byte) item.Grade;
				}
			}
		}

		public void HideIcon(bool bHide)
		{
			m_bt.gameObject.SetActive(bHide);
		}


		#region properties
		public ItemData Item
		{
			get { return m_item; }
		}
		#endregion


		#region methods
		public void RunTween(bool bForward)
		{
			if( bForward )
			{
				m_tp.PlayForward();
			}
			else
			{
				m_tp.PlayReverse();
			}
		}
		#endregion
	}
	#endregion
}
