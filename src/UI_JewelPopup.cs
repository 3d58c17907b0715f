/*
 * Shows a jewel's detail popup with action buttons. Init records the jewel and pins the popup to
 * the right. It then fills the name, icon, toughen bar, stat and history text, wires the buttons,
 * and finally removes the ItemPopup component. Every action button is wired, but each one is shown
 * only when its eBUTTON value appears in the caller's array. The close button removes this
 * JewelPopup component.
 */
using UnityEngine;

public class UI_JewelPopup : UI_Inventory_ItemPopup
{
	#region property
	public ItemData selectedItem
	{
		get;
		private set;
	}
	#endregion

	#region Init
	public void Init(ItemData itemdata, UI_Inventory_ItemPopup.eBUTTON[] eButtons)
	{
		selectedItem	= itemdata;

		InitPosition (itemdata);
		InitName (itemdata);
		InitItemIcon (itemdata);
		InitExp (itemdata);
		InitStat (itemdata);
		InitButtons (itemdata, eButtons);
		InitInfo (itemdata);

        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup);
	}

	/// <summary>
	/// The popup always goes to the right-hand x offset; the item passed in does not affect the
	/// position.
	/// </summary>
	void InitPosition (ItemData itemdata)
	{	
        Vector3 rightPosition = new Vector3(307.87f, 0, 0);
        Vector3 leftPosition = new Vector3(-306.55f, 0, 0);
		
		transform.localPosition	= rightPosition;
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
		UISprite sp			= transform.Find ("Sp_Item/Sp_Icon").GetComponent<UISprite>();
		UISprite sp_bg		= transform.Find ("Sp_Item").GetComponent<UISprite>();
		UILabel  lb			= transform.Find ("Sp_Item/Sp_Toughen/Lb").GetComponent<UILabel>();

		InitItemIcon (sp, sp_bg, lb, itemdata);
	}

	void InitStat (ItemData itemdata)
	{
		UILabel lbStatID	= transform.Find ("Sp_Stat/Lb_Stat").GetComponent<UILabel> ();
		UILabel lbStatValue	= transform.Find ("Sp_Stat/Lb_Value").GetComponent<UILabel> ();

		InitStat (itemdata, lbStatID, lbStatValue);
	}

	/// <summary>
	/// The slider and label under "Sl_Exp" are handed to the base InitToughen helper, so this bar
	/// is filled by the toughen logic.
	/// </summary>
	void InitExp (ItemData itemdata)
	{
		UILabel lb		= transform.Find ("Sl_Exp/Label").GetComponent<UILabel>();
		UISlider sl		= transform.Find ("Sl_Exp").GetComponent<UISlider>();
		
		InitToughen (lb, sl, itemdata);
	}

	/// <summary>
	/// EventDelegate.Set replaces earlier handlers, so running Init again rebinds each button to
	/// the new itemdata instead of stacking calls.
	/// </summary>
	void InitButtons (ItemData itemdata, UI_Inventory_ItemPopup.eBUTTON[] eButtons)
	{
		UIButton btClose			= transform.Find ("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set (btClose.onClick, delegate() {
			ClickClose();	
		});

		UIButton btToughen			= transform.Find ("UI_Buttons/Bt_Toughen").GetComponent<UIButton>();
		EventDelegate.Set (btToughen.onClick, delegate() {
            ClickToughenButton(itemdata);
		});
		btToughen.gameObject.SetActive( IsOption (eButtons, UI_Inventory_ItemPopup.eBUTTON.TOUGHEN) );

		UIButton btSell 			= transform.Find ("UI_Buttons/Bt_Sell").GetComponent<UIButton>();
		EventDelegate.Set (btSell.onClick, delegate() {
			ClickSell (itemdata);
		});
		btSell.gameObject.SetActive( IsOption (eButtons, UI_Inventory_ItemPopup.eBUTTON.SELL) );

		UIButton btComposition 		= transform.Find ("UI_Buttons/Bt_Composition").GetComponent<UIButton>();
		EventDelegate.Set (btComposition.onClick, delegate() {
			ClickComposition_Jewel(itemdata);
		});
		btComposition.gameObject.SetActive (IsOption (eButtons, UI_Inventory_ItemPopup.eBUTTON.COMPOSITION));

		UIButton btRegistToughen 	= transform.Find ("UI_Buttons/Bt_RegistToughen").GetComponent<UIButton>();
		EventDelegate.Set (btRegistToughen.onClick, delegate() {
			ClickRegist_Toughen(itemdata);		});
		btRegistToughen.gameObject.SetActive (IsOption (eButtons, UI_Inventory_ItemPopup.eBUTTON.REGIST_TOUGHEN));

		UIButton btRegistComposition= transform.Find ("UI_Buttons/Bt_RegistComposition").GetComponent<UIButton>();
		EventDelegate.Set (btRegistComposition.onClick, delegate() {
			ClickRegist_Composition(itemdata);
		});
		btRegistComposition.gameObject.SetActive (IsOption (eButtons, UI_Inventory_ItemPopup.eBUTTON.REGIST_COMPOSITION));
	}

	/// <summary>
	/// Linear search. An empty array hides every action button, and duplicate entries make no
	/// difference.
	/// </summary>
	bool IsOption (UI_Inventory_ItemPopup.eBUTTON[] eButtons, UI_Inventory_ItemPopup.eBUTTON eTarget)
	{
		for (int i=0; i<eButtons.Length; ++i)
		{
			if( eButtons[i] == eTarget )
			{
				return true;
			}
		}
		
		return false;
	}

	void InitInfo(ItemData itemdata)
	{
		UILabel lb 	= transform.Find ("Sp_Info/Lb").GetComponent<UILabel>();
		lb.text 	= itemdata.ItemHistoryId;
	}
	#endregion

	#region click
	void ClickClose()
	{
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.JewelPopup);
	}

    void ClickToughenButton(ItemData itemData)
    {
        // The tab option is set before ClickToughen_Jewel runs, so anything that reads
        // m_SelTabOption during that call already sees JEWEL.
        InventoryManager.instance.m_SelTabOption = UI_InventoryItems.eOPTION.JEWEL;

		ClickToughen_Jewel ( itemData );
    }
	#endregion
}
