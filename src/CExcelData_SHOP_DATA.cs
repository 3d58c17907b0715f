/*
 * Loads the shop table from an asset bundle, checks it against a MAC at the end of the file and
 * serves typed reads of fixed-size records by index. Create runs LoadGameData, which keeps the
 * whole file and derives a per-session key, then CreateGameData, which copies sheet 0's records
 * and MACs them with that key for later checks by CheckAllData. Some fields hold indexes into a
 * separate string file loaded by MEMORYTEXT_Create, so those getters return text and need that
 * call first. One shared object is reached through instance.
 */
using UnityEngine;
using System;
using System.IO;

public class CExcelData_SHOP_DATA
{

	/*-----------------------------------------------------------------------------*/
	/*                         CExcelData_SHOP_DATA                     */
	/*-----------------------------------------------------------------------------*/
	public ushort		SHOP_DATABASE_nRecordCount;
	/// <summary>
	/// Record width read from the file; the last field is a uint16 at offset 33, so records span at
	/// least 35 bytes.
	/// </summary>
	public ushort		SHOP_DATABASE_nRecordSize;
	byte[]		SHOP_DATABASE_pData;
	/// <summary>
	/// MAC of the copied records under byBitmask, recomputed and compared by
	/// SHOP_DATABASE_CheckValid.
	/// </summary>
	UInt32				SHOP_DATABASE_nMAC;

	byte[]				EXCELDATA_pData = null;

	byte[]				MEMORYTEXT_pData;
	ushort				MEMORYTEXT_nRecordCount;

	string				strTextFileName ;
	string				strDataFileName ;

	MemFunction.CMemFunc memFunc;
	/// <summary>
	/// Per-session key derived from the file's key bytes plus random bytes.
	/// </summary>
	byte[]				byBitmask;
	/// <summary>
	/// Default false and only combined with &amp;=, so a failed check stays recorded for this
	/// instance.
	/// </summary>
	bool				bValid;

	private static CExcelData_SHOP_DATA	m_Instance;

	public CExcelData_SHOP_DATA()
	{
		EXCELDATA_pData = null;
		memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_SHOP_DATA";
		strDataFileName = "gamedata_SHOP_DATA";
	}

	public bool IsValid()
	{
		return bValid;
	}

	bool CheckDataValid(byte[] data, int len, UInt32 nMAC, byte[] key)
	{
		// Folds this comparison into bValid and returns the running value.
		return bValid &= memFunc.MakeMAC(data, len, key) == nMAC;
	}

	public bool CheckAllData()
	{
		SHOP_DATABASE_CheckValid();

		return bValid;
	}

	public bool SHOP_DATABASE_CheckValid()
	{
		return CheckDataValid(SHOP_DATABASE_pData, SHOP_DATABASE_nRecordCount * SHOP_DATABASE_nRecordSize, SHOP_DATABASE_nMAC, byBitmask);
	}

	public uint SHOP_DATABASE_GetINDEX(int nIndex)
	{
		// Records are packed with no alignment: a 4-byte INDEX, six single bytes at offsets 4 to
		// 9, then a uint32 at 10.
		return memFunc.MEM_ReadUint32(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 0);
	}

	public byte SHOP_DATABASE_GetSHOP_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 4);
	}

	public byte SHOP_DATABASE_GetADD_ITEM(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 5);
	}

	public byte SHOP_DATABASE_GetGET_ITEM(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 6);
	}

	public byte SHOP_DATABASE_GetITEM_ORDER(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 7);
	}

	public byte SHOP_DATABASE_GetLEVEL_LIMIT(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 8);
	}

	public byte SHOP_DATABASE_GetCOST_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 9);
	}

	public uint SHOP_DATABASE_GetCOST_VALUE(int nIndex)
	{
		// With a record size of 35, record 2 reads COST_VALUE at 2 * 35 + 10 = 80.
		return memFunc.MEM_ReadUint32(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 10);
	}

	public byte SHOP_DATABASE_GetITEM_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 14);
	}

	public uint SHOP_DATABASE_GetITEM_VALUE(int nIndex)
	{
		// Starts at offset 15, straight after the one-byte ITEM_TYPE, and is followed by a uint16
		// at 19.
		return memFunc.MEM_ReadUint32(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 15);
	}

	public ushort SHOP_DATABASE_GetGIVE_COUNT(int nIndex)
	{
		return memFunc.MEM_ReadUint16(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 19);
	}

	public string SHOP_DATABASE_GetITEM_NAME(int nIndex)
	{
		// The uint16 at offset 21 is a string index into the text file; MEMORYTEXT_GetText returns
		// null for an index at or past its count, and MEMORYTEXT_Create must have run.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 21));
	}

	public string SHOP_DATABASE_GetITEM_DESC(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 23));
	}

	public string SHOP_DATABASE_GetITEM_ICON(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 25));
	}

	public byte SHOP_DATABASE_GetITEM_LIMIT(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 27);
	}

	public uint SHOP_DATABASE_GetITEM_LIMIT_MAX(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 28);
	}

	public byte SHOP_DATABASE_GetNEW_ITME(int nIndex)
	{
		return memFunc.MEM_ReadUint8(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 32);
	}

	public string SHOP_DATABASE_GetBENEFIT(int nIndex)
	{
		// Also a text index, at offset 33, the last field in the record.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SHOP_DATABASE_pData, nIndex * SHOP_DATABASE_nRecordSize + 33));
	}


	/// <summary>
	/// Created lazily; Create and MEMORYTEXT_Create still have to be called before reads.
	/// </summary>
	public static CExcelData_SHOP_DATA instance
	{
		get
		{
			if(m_Instance == null)
			{
				m_Instance = new CExcelData_SHOP_DATA();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// Order matters: LoadGameData sets the file buffer and key that CreateGameData reads.
	/// </summary>
	public bool Create()
	{
		if (!LoadGameData())
			return false;

		if (!CreateGameData(0, out SHOP_DATABASE_pData, ref SHOP_DATABASE_nRecordCount, ref SHOP_DATABASE_nRecordSize, ref SHOP_DATABASE_nMAC))
			return false;

		return true;
	}

	bool LoadGameData()
	{
		byte[] buf;

		EXCELDATA_LoadFullFile(strDataFileName,out buf);

		byte[] bytes = new byte[4];
		UInt32 nMAC;

		// File trailer: a 4-byte MAC then the 4-byte key, with the MAC over all bytes before them.
		for (int i = 0; i < 4; ++i)
			bytes[i] = buf[buf.Length - 8 + i];
		nMAC = BitConverter.ToUInt32(bytes, 0);
		for (int i = 0; i < 4; ++i)
			bytes[i] = buf[buf.Length - 4 + i];

		CheckDataValid(buf, buf.Length - 8, nMAC, bytes);

		for (int i = 0; i < 4; ++i)
			bytes[i] = (byte)(bytes[i] ^ bytes[(i + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));

		byBitmask = bytes;

		EXCELDATA_pData = buf;

		return true;
	}

	bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref UInt32 pMAC)
	{
		UInt32 nSheetCount;
		UInt32 nSheetStart;
		UInt32 nGameDataSize;
		byte[] pHeader;
		byte[] pFile;
		int pos = 0;

		ppGameData = null;
		if (nSheetIndex < 0 || EXCELDATA_pData == null)
			return false;

		pHeader = EXCELDATA_pData;
		pFile = pHeader;

		nSheetCount = memFunc.MEM_ReadUint16_S(pFile, ref pos);
		if (nSheetIndex >= nSheetCount)
			return false;
		memFunc.MEM_Skip_S(pFile, ref pos, nSheetIndex * 3);


		nSheetStart = memFunc.MEM_ReadUint24_S(pFile, ref pos);
		nGameDataSize = memFunc.MEM_ReadUint24_S(pFile, ref pos) - nSheetStart;
		pFile = EXCELDATA_pData;

		pos = 0;
		// Skips the header of 2 + 3 * (count + 1) bytes plus the sheet's offset; one sheet at
		// offset 0 starts at byte 8.
		memFunc.MEM_Skip_S(pFile, ref pos, 2 + 3 * ((int)nSheetCount + 1) + (int)nSheetStart);
		// The count is truncated to ushort; the record size follows as a uint16.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pFile, ref pos);
		pRecordSize = memFunc.MEM_ReadUint16_S(pFile, ref pos);

		ppGameData = new byte[pRecordCount * pRecordSize];
		System.Buffer.BlockCopy(pFile, pos, ppGameData, 0, pRecordCount * pRecordSize);

		// Keyed with the scrambled mask, matching what SHOP_DATABASE_CheckValid recomputes.
		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}

	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}

	public string MEMORYTEXT_GetText(int nIndex)
	{
		if (nIndex < MEMORYTEXT_nRecordCount)
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		return null;
	}

	string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{
		// Entry i of the offset table sits at 4 + 3i; the string ends where entry i + 1 begins.
		int position = 4 + nIndex * 3;
		int next = position + 3;
		int len = 0;

		int offset = (int)memFunc.MEM_ReadUint24(pData, position);
		int nextoffset = (int)memFunc.MEM_ReadUint24(pData, next);

		if (nIndex == 0)
		{
			// The first string is read 2 bytes past its offset.
			offset += 2;
		}

		len = nextoffset - offset;
		char[] str = new char[(len + 1) / 2];
		// The length is in bytes, so the char array holds half as many chars.
		Buffer.BlockCopy(pData, offset, str, 0, len);

		int n = 0;
		for(int i = 0; i < str.Length; i++)
		{
			// Text ends at the first carriage return.
			if (str[i] == '\r')
				break;
			n++;
		}

		char[] str2 = new char[n];
		Buffer.BlockCopy(str, 0, str2, 0, str2.Length * 2);
		String strText = new String(str2);

		return strText;
	}

	bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
	{
		int nFileLen,pos;
		byte[] pFile = null;

		ppData = null;
		pos = 0;

		nFileLen = 0;
		nFileLen=EXCELDATA_LoadFullFile(pName,out pFile);
		if(nFileLen<0)
			return false;

		ppData = new byte[nFileLen];
		Buffer.BlockCopy(pFile, 0, ppData, 0, nFileLen);

		pos = 0;
		// The count comes from the first 4 bytes, truncated to ushort.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pFile, ref pos);

		return true;
	}

	int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int i, nStreamLength;

		// Loaded from the bundle under the Data/ prefix as a TextAsset.
		TextAsset textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;

		Stream s = new MemoryStream(textAsset.bytes);
		ppData = null;
		nStreamLength = (int)s.Length;
		ppData = new byte[nStreamLength];
		i = 0;
		while(s.Position < s.Length)
		{
			ppData[i] = (byte)s.ReadByte();
			i++;
		}
		s.Close();

		return nStreamLength;
	}
}
