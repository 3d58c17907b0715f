/*
 * Holds one crafting recipe: its table row and index, the item it makes, that item's sub kind, a
 * fee, and a list of material item codes with counts added through AddMaterialInfoList.
 */
using System.Collections.Generic;

public class MakingItem
{
	public class MaterialInfo
	{
		public MaterialInfo()
		{
			m_unItem_Code	= 0;
			m_unCount		= 0;
		}

		~MaterialInfo()
		{
		}

		private uint m_unItem_Code;
		public uint unItem_Code
		{
			get { return m_unItem_Code; }
			set { m_unItem_Code = value; }
		}

		private uint m_unCount;
		public uint unCount
		{
			get { return m_unCount; }
			set { m_unCount = value; }
		}
	}

	public MakingItem()
	{
		m_MaterialInfoList	= new List<MaterialInfo>();
	}

	~MakingItem()
	{
		
	}

	public void AddMaterialInfoList( MaterialInfo p_MaterialInfo)
	{
		m_MaterialInfoList.Add( p_MaterialInfo );
	}


	public MakingItem Clone()
	{
		MakingItem result = new MakingItem();

		// MemberwiseClone is shallow, so the copy shares this recipe's material list object, and
		// the MakingItem created just above is discarded.
		result = (MakingItem)this.MemberwiseClone();

		return result;
	}

	
	private int m_nExcelSequenceIndex;
	public int nExcelSequenceIndex
	{
		get { return m_nExcelSequenceIndex; }
		set { m_nExcelSequenceIndex = value; }
	}
	
	private uint m_unIndex;
	public uint unIndex
	{
		get { return m_unIndex; }
		set { m_unIndex = value; }
	}

	private uint m_unMakeItem;
	public uint unMakeItem
	{
		get { return m_unMakeItem; }
		set { m_unMakeItem = value; }
	}

	private byte m_byItemSubKind;
	public byte byItemSubKind
	{
		get { return m_byItemSubKind; }
		set { m_byItemSubKind = value; }
	}

	private uint m_unMakeCommission;
	public uint unMakeCommission
	{
		get { return m_unMakeCommission; }
		set { m_unMakeCommission = value; }
	}

	private List<MaterialInfo> m_MaterialInfoList;
	public List<MaterialInfo> materialInfoList
	{
		get { return m_MaterialInfoList; }
		set { m_MaterialInfoList = value; }
	}
}
