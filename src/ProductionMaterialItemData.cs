/// <summary>
/// One material of an ITEM_MAKE_DATA row: the item code and how many are needed ("code,count").
/// </summary>
public class ProductionMaterialItemData
{
	public int nItemCode;
	public int nItemNeedCount;
}
