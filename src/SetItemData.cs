/// <summary>
/// One row of SET_ITEM_DATA: wearing setCount items of set setIndex gives the affect, whose text and
/// value format come from AFFECT_DATA.
/// </summary>
public class SetItemData
{
	public SetItemData(int nExcelIndex)
	{
		setIndex = CExcelData_SET_ITEM_DATA.instance.SET_ITEM_DATABASE_GetSET_INDEX(nExcelIndex);
		setCount = CExcelData_SET_ITEM_DATA.instance.SET_ITEM_DATABASE_GetSET_COUNT(nExcelIndex);
		affect = CDataManager.GetAffect(CExcelData_SET_ITEM_DATA.instance.SET_ITEM_DATABASE_GetAFFECT_CODE(nExcelIndex));
		affect.value = CExcelData_SET_ITEM_DATA.instance.SET_ITEM_DATABASE_GetAFFECT_VALUE(nExcelIndex);
	}

	public int setIndex { get; private set; }
	public int setCount { get; private set; }
	public AffectData affect { get; private set; }
}
