/*
 * Wraps rows of the item level price table and the level upgrade table, and works out the result
 * of feeding material items into an item's level-up. MaterialNextDataInfo uses ItemManager's
 * GetTgl and ItemLvPriceByTgl, so both must be available before it is built.
 */
using System.Collections.Generic;





public class ItemLvPriceData
{
	public ItemLvPriceData( int nExcelIndex )
	{
		m_unTgl				= CExcelData_ITEM_LV_PRICE_DATA.instance.ITEM_LV_PRICE_DATABASE_GetTGL( nExcelIndex );
		m_unExp				= CExcelData_ITEM_LV_PRICE_DATA.instance.ITEM_LV_PRICE_DATABASE_GetEXP( nExcelIndex );
		m_unEnchantPrice	= CExcelData_ITEM_LV_PRICE_DATA.instance.ITEM_LV_PRICE_DATABASE_GetENCHANT_PRICE( nExcelIndex );
		m_usMaterialCount	= CExcelData_ITEM_LV_PRICE_DATA.instance.ITEM_LV_PRICE_DATABASE_GetMATERIAL_COUNT( nExcelIndex );
	}

	public uint		Tgl						{ get { return m_unTgl;				} }
	public uint		Exp						{ get { return m_unExp;				} }
	public uint		EnchantPrice			{ get { return m_unEnchantPrice;	} }
	public ushort	MaterialCount			{ get { return m_usMaterialCount;	} }

	private	uint	m_unTgl				= 0;
	private	uint	m_unExp				= 0;
	private	uint	m_unEnchantPrice	= 0;
	private	ushort	m_usMaterialCount	= 0;
}




public class ItemLvUpgradeData
{
	public ItemLvUpgradeData( int nExcelIndex )
	{
		m_unCtsg		= CExcelData_ITEM_LV_UPGRADE_DATA.instance.ITEM_LV_UPGRADE_DATABASE_GetCTSG( nExcelIndex );
		m_unMaxValue	= CExcelData_ITEM_LV_UPGRADE_DATA.instance.ITEM_LV_UPGRADE_DATABASE_GetMAX_VALUE( nExcelIndex );
	}

	public uint Ctsg		{ get { return m_unCtsg;		} }
	public float MaxValue	{ get { return m_unMaxValue;	} }

	private uint m_unCtsg		= 0;
	private float m_unMaxValue	= 0;
}




public class MaterialNextDataInfo
{
	public MaterialNextDataInfo( ItemData p_Item, List<ItemData> materials )
	{
		// Material exp is summed as a uint, and the item's float exp is truncated before it is
		// added.
		uint nAllExp = 0;
		for( int i = 0; i < materials.Count; ++i )
		{
			nAllExp += materials[i].ItemExp;
		}

		uint nItemCurExp = (uint)p_Item.m_fExp + nAllExp;

		// Walks from the current level up to MaxLevel and pays each level's required exp while
		// enough remains; resultLevel ends on the first level that cannot be paid. Example: level
		// 3 with 250 exp, needing 100 at level 3 and 200 at level 4. Level 3 is paid, leaving 150;
		// level 4 is not, so resultLevel is 4 and expPercent is 150/200 = 0.75.
		for( int i = (int)p_Item.m_lLevel; i <= p_Item.MaxLevel; ++i )
		{
			int result = ItemManager.instance.GetTgl( p_Item, i );

			resultLevel = i;

			if( ItemManager.instance.ItemLvPriceByTgl[result].Exp <= nItemCurExp )
			{
				nItemCurExp -= ItemManager.instance.ItemLvPriceByTgl[result].Exp;
			}
			else
			{
				break;
			}
		}

		int nTgl = ItemManager.instance.GetTgl( p_Item, (int)resultLevel );

		if( p_Item.MaxLevel == resultLevel )
		{
			expPercent = 0f;
		}
		else
		{
			expPercent = ( float )( nItemCurExp ) / ( float )( ItemManager.instance.ItemLvPriceByTgl[nTgl].Exp );
		}

		int _nTgl = ItemManager.instance.GetTgl( p_Item, (int)p_Item.m_lLevel );
		// The price is the current level's enchant price for each material: 500 with three
		// materials gives 1500, and no materials give 0.
		price = ItemManager.instance.ItemLvPriceByTgl[_nTgl].EnchantPrice * (uint)materials.Count;
	}

	public long resultLevel { get; private set; }
	public float expPercent { get; private set; }
	public uint price { get; private set; }
}
