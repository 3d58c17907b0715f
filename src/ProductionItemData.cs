using System.Collections.Generic;

/// <summary>
/// One row of ITEM_MAKE_DATA: the item made (one per class: itemData0 for the warrior, itemData1 for
/// the wizard), its price and its materials.
/// </summary>
public class ProductionItemData
{
	public int nExcelSequenceIndex;
	public ItemData itemData0;
	public ItemData itemData1;
	public ItemData.eITEM_SUB_KIND eItemKind;
	public int nPrice;
	public List<ProductionMaterialItemData> materialItemList = new List<ProductionMaterialItemData>();

	/// <summary>
	/// The item of the class the player is playing.
	/// </summary>
	public ItemData itemData
	{
		get { return PlayerManager.instance.GetMyPlayerInfo().jobType == eCharacter.eWizard ? itemData1 : itemData0; }
	}
}
