/*
 * Fills a friend's item detail popup from one ItemData. Init stores the item and places the popup
 * by mode and slot, then runs each section filler in turn. Each filler looks up its child widgets
 * by path and either fills them directly or hands them to the same-named base-class helper.
 * Besides the item itself, the fillers read ItemManager for experience and CDataManager for set
 * bonuses. The close button removes the ItemPopup_Friend component, and Init also removes any open
 * JewelPopup.
 */
using UnityEngine;

public class UI_ItemPopup_Friend : UI_Inventory_ItemPopup
{
	#region property
	/// <summary>
	/// Set only by Init in this class; other components can read it to learn which item the popup
	/// shows.
	/// </summary>
	public ItemData selectedItem
	{
		get;
		private set;
	}
	#endregion

	public void Init(ItemData itemdata, InventoryManager.eITEM_INFO_MODE mode)
	{
		selectedItem	= itemdata;

		InitPosition (itemdata, mode);
		InitName (itemdata);
		InitItemIcon (itemdata);
		InitExp (itemdata);
		InitStat (itemdata);
		InitBaseOption (itemdata);
		InitRandomOption (itemdata);
		InitJewels (itemdata);
		InitSet (itemdata);

		// EventDelegate.Set replaces any earlier handler, so calling Init again on the same popup
		// still leaves a single close handler.
		UIButton btnClose = base.transform.FindChild ("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set (btnClose.onClick, delegate() {

            SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup_Friend);
        });

        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.JewelPopup);
	}

    /// <summary>
    /// Closes the item and compare popups, turns the player's weapon effect objects back on if they
    /// exist, and replays every particle system in MyCharacterInfo's playing-effects list when that
    /// component is present.
    /// </summary>
    void ClickClose()
	{
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Inventory_Compare);

        if (PlayerManager.instance.m_WeaponEffObj != null)
        {
            PlayerManager.instance.m_WeaponEffObj.SetActive(true);
        }

        if (PlayerManager.instance.m_WeaponEffObj_2nd != null)
        {
            PlayerManager.instance.m_WeaponEffObj_2nd.SetActive(true);
        }

        UI_MyCharacterInfo myCharacterInfo = (UI_MyCharacterInfo)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.MyCharacterInfo);

        if (myCharacterInfo != null)
        {
            for (int i = 0; i < myCharacterInfo.m_InvenCBase.m_EffectSkillManager.m_PlayingEffObjs.Count; i++)
            {
                myCharacterInfo.m_InvenCBase.m_EffectSkillManager.m_PlayingEffObjs[i].m_EffPS.Play();
            }
        }
	}

	/// <summary>
	/// FRIEND_INFO sends armour slots to the left (x -456) and hand, necklace and ring items to the
	/// right (x 456). Other sub kinds in that mode, and modes not listed here, keep the current
	/// position.
	/// </summary>
	void InitPosition (ItemData itemdata, InventoryManager.eITEM_INFO_MODE mode)
	{
        switch (mode)
        {
			case InventoryManager.eITEM_INFO_MODE.FRIEND_INFO:
			{
				Vector3 rightPosition	= new Vector3 (456f, -22f, 0);
				Vector3 leftPosition 	= new Vector3 (-456f, -22f, 0);
				
				switch (itemdata.ItemSubKind)
				{
				case ItemData.eITEM_SUB_KIND.HELMET:
				case ItemData.eITEM_SUB_KIND.CHEST:
				case ItemData.eITEM_SUB_KIND.GLOVES:
				case ItemData.eITEM_SUB_KIND.PANTS:
				case ItemData.eITEM_SUB_KIND.SHOES:
					transform.localPosition		= leftPosition;
					break;
					
				case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
				case ItemData.eITEM_SUB_KIND.HAND_LEFT:
				case ItemData.eITEM_SUB_KIND.NECKLACE:
				case ItemData.eITEM_SUB_KIND.RING:
					transform.localPosition		= rightPosition;
					break;
				}
				break;
			}		
			case InventoryManager.eITEM_INFO_MODE.STAGELOBBY:
				{
                    // The reward slot index steps x by 106: index 0 gives x -46, and index 2 gives
                    // -46 + 212 = 166. The two-argument Vector3 sets z to 0.
                    transform.localPosition = new Vector3(-46 + (InventoryManager.instance.m_IdxOfRewardSL * 106), -92);
				}
				break;
            case InventoryManager.eITEM_INFO_MODE.ITEM_RECOM_POPUP:
				{
					transform.localPosition		= new Vector3(336f, -105f, 0);
				}
				break;
        }
	}

	void InitName (ItemData itemdata)
	{
		UILabel lb			= transform.Find ("Sp_Name/Lb_Name").GetComponent<UILabel>();
		UISprite sp			= transform.Find ("Sp_Name").GetComponent<UISprite>();

		lb.text				= itemdata.ItemNameId;

		InitName (lb, sp, itemdata);
	}

	void InitItemIcon (ItemData itemdata)
	{
        UISprite sp			            = transform.Find("Sp_Item/Sp_Icon").GetComponent<UISprite>();
        UISprite sp_bg			        = transform.Find("Sp_Item").GetComponent<UISprite>();
		UILabel  lb_Touchen             = transform.Find("Sp_Item/Sp_Toughen/Lb").GetComponent<UILabel>();
		UILabel  lb_Grade               = transform.Find("Sp_Item/Lb_Grade").GetComponent<UILabel>();
        UILabel  lb_Position            = transform.Find("Sp_Item/Lb_Position").GetComponent<UILabel>();
        UILabel  lb_SubKind             = transform.Find("Sp_Item/Lb_Sub").GetComponent<UILabel>();

		InitItemIcon (sp, sp_bg, lb_Grade, lb_Touchen, lb_Position, itemdata, lb_SubKind);
        // The base helper is still given lb_Position, but the label is hidden right after, so
        // anything written to it never shows in this popup.
        lb_Position.gameObject.SetActive(false);
	}

	void InitExp (ItemData itemdata)
	{
		UILabel lb		= transform.Find ("Sl_Exp/Lb_Exp").GetComponent<UILabel>();
		uint nextExp	= ItemManager.instance.GetExp (itemdata);
		
		// A zero result from GetExp is shown as full, which also keeps the division below from
		// dividing by zero.
		if( nextExp == 0 )
		{
            lb.text = "100%";
        }
        else
        {
            // The percent is truncated, not rounded: an m_fExp of 37 against a nextExp of 120
            // gives 30.83, which is shown as "30%".
            lb.text = ( (int)(((float)itemdata.m_fExp / nextExp) * 100f) ) + "%";
		}
	}

	void InitStat (ItemData itemdata)
	{
		UILabel lbStatID	= transform.Find ("Sp_Stat/Lb_Stat").GetComponent<UILabel> ();
		UILabel lbStatValue	= transform.Find ("Sp_Stat/Lb_Value").GetComponent<UILabel> ();

		InitStat (itemdata, lbStatID, lbStatValue);
	}

	/// <summary>
	/// Always fills two rows and passes the list plus the row index to InitOption, so how rows
	/// beyond the list's length look is decided there. Lb_None shows only for an empty list.
	/// </summary>
	void InitBaseOption (ItemData itemdata)
	{
		for (int i = 0; i < 2; i++) 
		{
			UILabel lbStatID	= transform.Find ("Sp_BaseOption/UI_Option"+i+"/Lb_Stat").GetComponent<UILabel> ();
			UILabel lbStatValue	= transform.Find ("Sp_BaseOption/UI_Option"+i+"/Lb_Value").GetComponent<UILabel> ();
			InitOption (itemdata.m_baseOptions, i, lbStatID, lbStatValue);
		}
		transform.Find ("Sp_BaseOption/Lb_None").gameObject.SetActive (itemdata.m_baseOptions.Count == 0);
	}

	/// <summary>
	/// Same scheme as the base options, but with three rows taken from the random option list.
	/// </summary>
	void InitRandomOption (ItemData itemdata)
	{
		for (int i = 0; i < 3; i++) 
		{
			UILabel lbStatID	= transform.Find ("Sp_RandomOption/UI_Option"+i+"/Lb_Stat").GetComponent<UILabel> ();
			UILabel lbStatValue	= transform.Find ("Sp_RandomOption/UI_Option"+i+"/Lb_Value").GetComponent<UILabel> ();
			InitOption (itemdata.m_randomOptions, i, lbStatID, lbStatValue);
		}
		transform.Find ("Sp_RandomOption/Lb_None").gameObject.SetActive (itemdata.m_randomOptions.Count == 0);
	}

	/// <summary>
	/// Sockets with an index below m_jewels.Length are open, showing either the jewel's first
	/// random option or the empty view. Later indices, or all three when m_jewels is null, hide
	/// both views. For example, [jewel, null] shows the stat in socket 0, the disabled empty slot
	/// in socket 1, and nothing in socket 2.
	/// </summary>
	void InitJewels (ItemData itemdata)
	{
		bool bNone				= false;

		for (int i = 0; i < 3; i++) 
		{
			GameObject goEquip	= transform.Find ("Sp_Jewels/UI_Socket"+i+"/UI_Equiped").gameObject;
			GameObject goUnEquip= transform.Find ("Sp_Jewels/UI_Socket"+i+"/UI_UnEquiped").gameObject;
			
			if( itemdata.m_jewels != null )
			{
				// bNone ends true only for a non-null, zero-length array. A null array leaves it
				// false, so Lb_None stays hidden.
				bNone			= (itemdata.m_jewels.Length == 0)? true : false;

				if (i < itemdata.m_jewels.Length)
				{
					if (itemdata.m_jewels[i] == null)
					{	// not equiped
						goEquip.SetActive(false);
						goUnEquip.SetActive(true);

						UIButton bt		= goUnEquip.transform.Find ("Bt").GetComponent<UIButton>();
						// Copies i so that each delegate captures its own socket index rather than
						// the shared loop variable.
						int nIndex		= i;
						EventDelegate.Set (bt.onClick, delegate() {
							ClickEquipJewel (itemdata, nIndex);
						});
						// This popup offers only close, so the open socket's button is off.
						bt.isEnabled = false;
					}
					else
					{
						goEquip.SetActive(true);
						goUnEquip.SetActive(false);
						UILabel lbStatID	= goEquip.transform.Find ("Lb_Stat").GetComponent<UILabel> ();
						UILabel lbStatValue	= goEquip.transform.Find ("Lb_Value").GetComponent<UILabel> ();
						InitOption ( itemdata.m_jewels[i].m_randomOptions, 0, lbStatID, lbStatValue); // just one
					}
				}
				else
				{	// not open
					goEquip.SetActive(false);
					goUnEquip.SetActive(false);
				}
			}
			else
			{
				goEquip.SetActive(false);
				goUnEquip.SetActive(false);
			}
		}
				
		transform.Find ("Sp_Jewels/Lb_None").gameObject.SetActive ( bNone );
	}
	
	/// <summary>
	/// Shows up to three set bonuses from the item's set group, in list order, and hides the rows
	/// past the group's entry count. The item's m_eState is passed on to the base InitSet helper.
	/// </summary>
	void InitSet (ItemData itemdata)
	{
		for (int i = 0; i < 3; i++) 
		{
			UILabel lbCount			= transform.Find ("Sp_Set/UI_Info"+i+"/Lb0").GetComponent<UILabel> ();
			UILabel lbOable			= transform.Find ("Sp_Set/UI_Info"+i+"/Lb1").GetComponent<UILabel> ();
			
			if( CDataManager.setItemDatas.ContainsKey(itemdata.setGroupId) && i < CDataManager.setItemDatas[itemdata.setGroupId].Count)
			{
				SetItemData setData = CDataManager.setItemDatas[itemdata.setGroupId][i];

				InitSet (setData, lbCount, lbOable, itemdata.m_eState);
			}
			else
			{
				lbCount.gameObject.SetActive(false);
				lbOable.gameObject.SetActive(false);
			}
		}
		
		// Lb_None depends only on whether the group id has an entry. An entry with an empty list
		// hides every row and also hides Lb_None.
		transform.Find ("Sp_Set/Lb_None").gameObject.SetActive ( !CDataManager.setItemDatas.ContainsKey (itemdata.setGroupId) );
	}
}
