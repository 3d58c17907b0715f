/*
 * Loads the dismantle table the same way as the item loader: Create reads
 * gamedata_ITEM_DISMANTLE_DATA, checks its trailing MAC, derives a per-load key and copies sheet
 * 0's records, and MEMORYTEXT_Create loads the string table. Records hold six fields reaching byte
 * 15, and only the one at offset 10 is a 16-bit index into that table.
 */
using System;
using System.IO;
using UnityEngine;

public class CExcelData_ITEM_DISMANTLE_DATA
{
	byte[] EXCELDATA_pData;
	byte[] MEMORYTEXT_pData;
	ushort MEMORYTEXT_nRecordCount;

	string strTextFileName;
	string strDataFileName;
	MemFunction.CMemFunc memFunc = new MemFunction.CMemFunc();

	byte[] byBitmask;
	/// <summary>
	/// Folded with &amp;= by each MAC check; once it is false it stays false.
	/// </summary>
	bool	bValid;

	//ITEM_DISMANTL_DATABASE
	public ushort ITEM_DISMANTL_DATABASE_nRecordCount;
	/// <summary>
	/// Read from the sheet header; the fields below span bytes 0 to 15 of each record.
	/// </summary>
	public ushort ITEM_DISMANTL_DATABASE_nRecordSize;
	byte[] ITEM_DISMANTL_DATABASE_pData;
	uint ITEM_DISMANTL_DATABASE_nMAC;

	public CExcelData_ITEM_DISMANTLE_DATA()
	{
		EXCELDATA_pData = null;

		strTextFileName = "text_ITEM_DISMANTLE_DATA";
		strDataFileName = "gamedata_ITEM_DISMANTLE_DATA";
	}

	public bool IsValid()
	{
		return bValid;
	}

	//CheckData
	bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		return bValid &= ((memFunc.MakeMAC(data, len, key) == nMAC) ? true : false);
	}

	public bool CheckAllData()
	{
		//ITEM_DISMANTL_DATABASE
		ITEM_DISMANTL_DATABASE_CheckValid();
		return bValid;
	}
	//ITEM_DISMANTL_DATABASE
	public bool ITEM_DISMANTL_DATABASE_CheckValid()
	{
		// Compares against the MAC stored by CreateGameData, computed with the same byBitmask.
		return CheckDataValid(ITEM_DISMANTL_DATABASE_pData, ITEM_DISMANTL_DATABASE_nRecordCount * ITEM_DISMANTL_DATABASE_nRecordSize, ITEM_DISMANTL_DATABASE_nMAC, byBitmask);
	}
	public uint ITEM_DISMANTL_DATABASE_GetINDEX(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_DISMANTL_DATABASE_pData, (nIndex * ITEM_DISMANTL_DATABASE_nRecordSize + 0));
	}
	public float ITEM_DISMANTL_DATABASE_GetPERCENTAGE(int nIndex)
	{
		// With a record size of 16, index 3's float here is read from byte 52.
		return memFunc.MEM_ReadFloat32(ITEM_DISMANTL_DATABASE_pData, (nIndex * ITEM_DISMANTL_DATABASE_nRecordSize + 4));
	}
	public byte ITEM_DISMANTL_DATABASE_GetNOT_SET_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DISMANTL_DATABASE_pData, (nIndex * ITEM_DISMANTL_DATABASE_nRecordSize + 8));
	}
	public byte ITEM_DISMANTL_DATABASE_GetNOT_TIER(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DISMANTL_DATABASE_pData, (nIndex * ITEM_DISMANTL_DATABASE_nRecordSize + 9));
	}
	public string ITEM_DISMANTL_DATABASE_GetDIS_ITEM(int nIndex)
	{
		// Resolves a 16-bit text index; returns null before MEMORYTEXT_Create has run or for an
		// index past the table.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DISMANTL_DATABASE_pData, (nIndex * ITEM_DISMANTL_DATABASE_nRecordSize + 10)));
	}
	public uint ITEM_DISMANTL_DATABASE_GetMATERIAL_COUNT(int nIndex)
	{
		// Last field, 4 bytes at offset 12.
		return memFunc.MEM_ReadUint32(ITEM_DISMANTL_DATABASE_pData, (nIndex * ITEM_DISMANTL_DATABASE_nRecordSize + 12));
	}

	public static CExcelData_ITEM_DISMANTLE_DATA instance
	{
		get
		{
			if(m_Instance == null)
				m_Instance = new CExcelData_ITEM_DISMANTLE_DATA();
			return m_Instance;
		}
	}
	static CExcelData_ITEM_DISMANTLE_DATA m_Instance;

	public bool Create()
	{
		// Must run before CreateGameData, which reads the EXCELDATA_pData and byBitmask it sets.
		if(!LoadGameData())
			return false;

		//ITEM_DISMANTL_DATABASE
		if(!CreateGameData(0, out ITEM_DISMANTL_DATABASE_pData, ref ITEM_DISMANTL_DATABASE_nRecordCount, ref ITEM_DISMANTL_DATABASE_nRecordSize, ref ITEM_DISMANTL_DATABASE_nMAC))
			return false;

		return true;
	}
	bool LoadGameData()
	{
		//gamedata
		byte[] pData = null;
		EXCELDATA_LoadFullFile(strDataFileName, out pData);

		byte[] key = new byte[4];
		uint nMAC;
		int i;

		//MAC
		for(i = 0; i < 4; i++)	key[i] = pData[pData.Length - 8 + i];
		// Trailer layout: the MAC is in the 4 bytes before the last 4 and the key is in the last
		// 4; the MAC covers every byte before them.
		nMAC = BitConverter.ToUInt32(key, 0);

		for(i = 0; i < 4; i++)	key[i] = pData[pData.Length - 4 + i];
		// Only updates bValid; loading goes on whether or not the MAC matches.
		CheckDataValid(pData, pData.Length - 8, nMAC, key);

		for(i = 0; i < 4; i++)
		{
			// Mixes each byte with its neighbour and a random value from 0 to 254, giving a new
			// key on every load.
			key[i] = (byte)(key[i] ^ key[(i + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
		}


		byBitmask = key;
		EXCELDATA_pData = pData;
		return true;
	}


	bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
	{
		uint	nSheetCount;
		uint	nSheetOffset;
		uint	nGameDataSize;

		ppGameData = null;

		if(nSheetIndex < 0 || EXCELDATA_pData == null)
			return false;
		byte[] pData = EXCELDATA_pData;
		byte[] stream = pData;
		int point = 0;

		nSheetCount = memFunc.MEM_ReadUint16_S(stream, ref point);
		if(nSheetIndex >= nSheetCount)
			return false;
		memFunc.MEM_Skip_S(stream, ref point, nSheetIndex * 3);
		nSheetOffset = memFunc.MEM_ReadUint24_S(stream, ref point);
		nGameDataSize = memFunc.MEM_ReadUint24_S(stream, ref point) - nSheetOffset;

		point = 0;
		// Records follow the 16-bit count, the sheetCount + 1 24-bit offsets, the sheet's own
		// offset and then the 4-byte record count and 2-byte record size.
		memFunc.MEM_Skip_S(stream, ref point, 2 + 3 * (int)(nSheetCount + 1) + (int)nSheetOffset);
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(stream, ref point);
		pRecordSize = (ushort)memFunc.MEM_ReadUint16_S(stream, ref point);
		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy(stream, point, ppGameData, 0, (pRecordCount * pRecordSize));
		// Signed with the per-load key so ITEM_DISMANTL_DATABASE_CheckValid can recompute it.
		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}

	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}
	public string MEMORYTEXT_GetText(int nIndex)
	{
		if(nIndex < MEMORYTEXT_nRecordCount)
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		return null;
	}

	string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		int offset1 = 4 + nIndex * 3;
		int offset2 = 4 + (nIndex + 1) * 3;
		int nLen = 0;
		int i;
		int oldOffset = (int)memFunc.MEM_ReadUint24(pData, offset1);
		int newOffset = (int)memFunc.MEM_ReadUint24(pData, offset2);
		if(nIndex == 0)	// offset is including byte order mark.
			oldOffset += 2;

		// The offset value is total memory offset, including byte order mark
		
		nLen = newOffset - oldOffset;
		// Length in UTF-16 chars, rounded up; the copy is then cut at the first carriage return.
		char[] szText = new char[(nLen + 1) / 2];
		Buffer.BlockCopy(pData, oldOffset, szText, 0, nLen);

		for(i = 0; i < szText.Length; i++)
		{
			if(szText[i] == '\r')
				break;
		}
		char[] szText_safe = new char[i];
		Buffer.BlockCopy(szText, 0, szText_safe, 0, szText_safe.Length * 2);

		string strUnicode = new string(szText_safe);
		return strUnicode;
	}

	bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int nSize, point;
		byte[] pData = null;
		ppData = null;

		point = 0;
		nSize = 0;
		nSize = EXCELDATA_LoadFullFile(pName, out pData);
		if(nSize < 0)
			return false;

		ppData = new byte[nSize];
		Buffer.BlockCopy(pData, 0, ppData, 0, nSize);

		point = 0;
		// The entry count is the file's first 32 bits, truncated to 16.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref point);

		return true;
	}

	int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int nSize;
		TextAsset assetFile = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		Stream stream = new MemoryStream(assetFile.bytes);
		ppData = null;
		
		nSize = (int)stream.Length;
		ppData = new byte[nSize];

		int point = 0;
		while(stream.Position < stream.Length)
		{
			ppData[point] = (byte)stream.ReadByte();
			point++;
		}
		stream.Close();

		return nSize;
	}
};
