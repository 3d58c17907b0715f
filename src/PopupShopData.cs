/*
 * Holds one popup shop row. The constructor reads nine columns for the given row position from the
 * spreadsheet data singleton, once, into settable properties, and nothing reads the table again
 * afterwards.
 */
using UnityEngine;

public class PopupShopData
{
	public PopupShopData(int nExcelIndex)
	{
		// Index is read from the row's own INDEX column, separately from the nExcelIndex position
		// used to find the row.
		Index = CExcelData_POPUP_SHOP_DATA.instance.POPUP_SHOP_DATABASE_GetINDEX(nExcelIndex);
		ShopIndex = CExcelData_POPUP_SHOP_DATA.instance.POPUP_SHOP_DATABASE_GetSHOP_DATA_INDEX(nExcelIndex);
		ViewFloor =CExcelData_POPUP_SHOP_DATA.instance.POPUP_SHOP_DATABASE_GetVIEW_FLOOR(nExcelIndex);
		Title = CExcelData_POPUP_SHOP_DATA.instance.POPUP_SHOP_DATABASE_GetTITLE(nExcelIndex);
		Name = CExcelData_POPUP_SHOP_DATA.instance.POPUP_SHOP_DATABASE_GetNAME(nExcelIndex);
		Desc1 = CExcelData_POPUP_SHOP_DATA.instance.POPUP_SHOP_DATABASE_GetDESC1(nExcelIndex);
		Desc2 = CExcelData_POPUP_SHOP_DATA.instance.POPUP_SHOP_DATABASE_GetDESC2(nExcelIndex);
		Icon = CExcelData_POPUP_SHOP_DATA.instance.POPUP_SHOP_DATABASE_GetICON(nExcelIndex);
		Atlas = CExcelData_POPUP_SHOP_DATA.instance.POPUP_SHOP_DATABASE_GetATLAS(nExcelIndex);
	}

	public uint Index { get; set; }
	public uint ShopIndex { get; set; }
	public uint ViewFloor { get; set; }
	public string Title { get; set; }
	public string Name { get; set; }
	public string Desc1 { get; set; }
	public string Desc2 { get; set; }
	public string Icon { get; set; }
	public string Atlas { get; set; }
}
