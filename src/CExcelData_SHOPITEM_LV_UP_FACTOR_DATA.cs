/*
 * Loads a packed binary table from an asset bundle, checks it against a MAC stored at the end of
 * the file, and serves typed reads of fixed-size records by index. Create runs LoadGameData, which
 * keeps the whole file and derives a per-session key, then CreateGameData, which copies out sheet
 * 0's records and MACs them with that key so CheckAllData can recompute and compare later. Every
 * getter reads at record index times record size plus a fixed byte offset. A separate text file,
 * loaded by MEMORYTEXT_Create, holds strings reached by index, and one shared object is reached
 * through instance.
 */
using UnityEngine;
using System;
using System.IO;   

public class CExcelData_SHOPITEM_LV_UP_FACTOR_DATA
{
	
	/*-----------------------------------------------------------------------------*/
	/*                         CExcelData_SHOPITEM_LV_UP_FACTOR_DATA                     */
	/*-----------------------------------------------------------------------------*/
	public ushort		SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordCount;
	/// <summary>
	/// Byte width of one record as read from the file; the last getter reads 4 bytes at offset 94,
	/// so records span at least 98 bytes.
	/// </summary>
	public ushort		SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize;
	/// <summary>
	/// Copy of sheet 0's record bytes, set by CreateGameData; null until Create has run.
	/// </summary>
	byte[]		SHOPITEM_LV_UP_FACTOR_DATABASE_pData;
	/// <summary>
	/// MAC of the record bytes keyed with byBitmask, computed once at load and compared again by
	/// the CheckValid method.
	/// </summary>
	UInt32				SHOPITEM_LV_UP_FACTOR_DATABASE_nMAC;

	/// <summary>
	/// Whole data file including its header and trailing 8 bytes, kept after LoadGameData so
	/// CreateGameData can slice sheets from it.
	/// </summary>
	byte[]				EXCELDATA_pData = null;	
	
	/// <summary>
	/// Full text file: a uint32 count, a table of 3-byte offsets from byte 4, then the string
	/// bytes.
	/// </summary>
	byte[]				MEMORYTEXT_pData;
	ushort				MEMORYTEXT_nRecordCount;
	
	string				strTextFileName ;
	string				strDataFileName ;
	
	MemFunction.CMemFunc memFunc;
	/// <summary>
	/// Per-session key: the file's trailing 4 key bytes mixed with random bytes after the file
	/// check, so the in-memory MAC differs from run to run.
	/// </summary>
	byte[]				byBitmask;
	/// <summary>
	/// Starts false and is only ever combined with &amp;=, so once any check fails it stays false
	/// for this instance.
	/// </summary>
	bool				bValid;
	
	private static CExcelData_SHOPITEM_LV_UP_FACTOR_DATA	m_Instance;
	
	public CExcelData_SHOPITEM_LV_UP_FACTOR_DATA()
	{
		EXCELDATA_pData = null;
		memFunc = new MemFunction.CMemFunc();
		strTextFileName = "text_SHOPITEM_LV_UP_FACTOR_DATA";
		strDataFileName = "gamedata_SHOPITEM_LV_UP_FACTOR_DATA";
	}
	
	public bool IsValid()
	{
		return bValid;
	}
	
	bool CheckDataValid(byte[] data, int len, UInt32 nMAC, byte[] key)
	{
		// The compound assignment folds this result into bValid and returns the new running value,
		// not just this check's result.
		return bValid &= memFunc.MakeMAC(data, len, key) == nMAC;
	}

	public bool CheckAllData()
	{
		SHOPITEM_LV_UP_FACTOR_DATABASE_CheckValid();
		
		return bValid;
	}
	
	public bool SHOPITEM_LV_UP_FACTOR_DATABASE_CheckValid()
	{
		// Recomputes the MAC over count times size bytes with the same key CreateGameData used;
		// any change to the record bytes since load makes it differ.
		return CheckDataValid(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordCount * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize, SHOPITEM_LV_UP_FACTOR_DATABASE_nMAC, byBitmask);
	}
	
	public ushort SHOPITEM_LV_UP_FACTOR_DATABASE_GetINDEX(int nIndex)
	{
		// Two-byte field at the start of each record; with a record size of 98, record 2 reads
		// bytes 196 and 197.
		return memFunc.MEM_ReadUint16(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 0);
	}

	/// <summary>
	/// Fields after INDEX come in eight groups of 12 bytes: a float quotient, a uint norm and a
	/// uint base value at offsets 2, 6 and 10 plus 12 per group, with ATT as group 0.
	/// </summary>
	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_QUOT(int nIndex)
	{
		float att_quot = memFunc.MEM_ReadFloat32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 2);
		return att_quot;
	}
	
	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_NORM(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 6);
	}

	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_ATT_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 10);
	}

	/// <summary>
	/// DEF group starts 12 bytes after ATT, at offset 14.
	/// </summary>
	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_QUOT(int nIndex)
	{
		float att_quot = memFunc.MEM_ReadFloat32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 14);
		return att_quot;

	}

	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_NORM(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 18);
	}

	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_DEF_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 22);
	}

	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_QUOT(int nIndex)
	{
		float att_quot = memFunc.MEM_ReadFloat32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 26);
		return att_quot;

	}

	/// <summary>
	/// With a record size of 98, record 3 reads GOLD_NORM at 3 * 98 + 30 = 324.
	/// </summary>
	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_NORM(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 30);
	}

	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_GOLD_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 34);
	}

	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_QUOT(int nIndex)
	{
		float att_quot = memFunc.MEM_ReadFloat32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 38);
		return att_quot;

	}

	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_NORM(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 42);
	}

	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_MEDAL_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 46);
	}

	/// <summary>
	/// Cost groups follow the same 12-byte pattern starting at offset 50.
	/// </summary>
	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_COST_QUOT(int nIndex)
	{
		float att_quot = memFunc.MEM_ReadFloat32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 50);
		return att_quot;

	}

	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetATT_COST_NORM(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 54);
	}

	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_ATT_COST_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 58);
	}

	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_COST_QUOT(int nIndex)
	{
		float att_quot = memFunc.MEM_ReadFloat32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 62);
		return att_quot;

	}

	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetDEF_COST_NORM(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 66);
	}

	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_DEF_COST_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 70);
	}

	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_COST_QUOT(int nIndex)
	{
		float att_quot = memFunc.MEM_ReadFloat32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 74);
		return att_quot;

	}

	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetGOLD_COST_NORM(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 78);
	}

	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_GOLD_COST_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 82);
	}

	public float SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_COST_QUOT(int nIndex)
	{
		float att_quot = memFunc.MEM_ReadFloat32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 86);
		return att_quot;

	}

	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetMEDAL_COST_NORM(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 90);
	}

	/// <summary>
	/// Last field, at offset 94, so it ends at byte 98 of the record.
	/// </summary>
	public uint SHOPITEM_LV_UP_FACTOR_DATABASE_GetBASE_MEDAL_COST_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadUint32(SHOPITEM_LV_UP_FACTOR_DATABASE_pData, nIndex * SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize + 94);
	}



	/// <summary>
	/// Created on first access; the constructor only sets file names, so Create and
	/// MEMORYTEXT_Create must still be called before any getter.
	/// </summary>
	public static CExcelData_SHOPITEM_LV_UP_FACTOR_DATA instance
	{
		get
		{
			if(m_Instance == null)
			{
				m_Instance = new CExcelData_SHOPITEM_LV_UP_FACTOR_DATA();
			}
			return m_Instance;
		}
	}
	
	/// <summary>
	/// LoadGameData must run first: it sets EXCELDATA_pData and byBitmask, which CreateGameData
	/// needs to slice records and compute their MAC. The file check's outcome is not part of this
	/// return value; it is kept in bValid.
	/// </summary>
	public bool Create()
	{
		if (!LoadGameData())
			return false;

		if (!CreateGameData(0, out SHOPITEM_LV_UP_FACTOR_DATABASE_pData, ref SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordCount, ref SHOPITEM_LV_UP_FACTOR_DATABASE_nRecordSize, ref SHOPITEM_LV_UP_FACTOR_DATABASE_nMAC))
			return false;
		
		return true;
	}
	
	bool LoadGameData()
	{
		byte[] buf;
		
		// The last 8 bytes of the file are a 4-byte MAC followed by the 4-byte key it was made
		// with, and the MAC covers every byte before them.
		EXCELDATA_LoadFullFile(strDataFileName,out buf);
		
		byte[] bytes = new byte[4];
		UInt32 nMAC;
		
		for (int i = 0; i < 4; ++i)
			bytes[i] = buf[buf.Length - 8 + i];
		nMAC = BitConverter.ToUInt32(bytes, 0);
		for (int i = 0; i < 4; ++i)
			bytes[i] = buf[buf.Length - 4 + i];
		
		// The result is not tested here; it only updates bValid.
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
		// Returns false with ppGameData null when LoadGameData has not run or the index is
		// negative.
		if (nSheetIndex < 0 || EXCELDATA_pData == null)
			return false;
		
		pHeader = EXCELDATA_pData;
		pFile = pHeader;
		
		// Header: a uint16 sheet count, then count + 1 three-byte offsets, so sheet i's start is
		// entry i.
		nSheetCount = memFunc.MEM_ReadUint16_S(pFile, ref pos);
		if (nSheetIndex >= nSheetCount)
			return false;
		// Skips i entries to land on sheet i's start offset.
		memFunc.MEM_Skip_S(pFile, ref pos, nSheetIndex * 3);
		
			
		nSheetStart = memFunc.MEM_ReadUint24_S(pFile, ref pos);
		// The next entry is the following sheet's start, so the difference is this sheet's byte
		// span.
		nGameDataSize = memFunc.MEM_ReadUint24_S(pFile, ref pos) - nSheetStart;
		pFile = EXCELDATA_pData;
		
		pos = 0;
		// Sheet offsets count from the end of the header: 2 sheets make a 2 + 3 * 3 = 11-byte
		// header, so a sheet at offset 40 begins at byte 51.
		memFunc.MEM_Skip_S(pFile, ref pos, 2 + 3 * ((int)nSheetCount + 1) + (int)nSheetStart);
		// Each sheet begins with a uint32 record count, cast to ushort so only its low 16 bits are
		// kept, then a uint16 record size.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pFile, ref pos);
		pRecordSize = memFunc.MEM_ReadUint16_S(pFile, ref pos);
		
		ppGameData = new byte[pRecordCount * pRecordSize];
		// The _S readers take pos by ref, so the copy starts right after the record size field.
		System.Buffer.BlockCopy(pFile, pos, ppGameData, 0, pRecordCount * pRecordSize);
		
		// The MAC is keyed with the scrambled per-session mask, not with the key stored in the
		// file.
		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}
	
	public bool MEMORYTEXT_Create()
	{
		return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}
	
	public string MEMORYTEXT_GetText(int nIndex)
	{
		// Only an upper bound is checked; an index at or past the count gives null.
		if (nIndex < MEMORYTEXT_nRecordCount)
			return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
		return null;
	}
	
	string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
	{				
		// The offset table starts after the 4-byte count; entry i sits at 4 + 3i and the string
		// runs up to entry i + 1's offset, so the table holds one more entry than the count.
		int position = 4 + nIndex * 3;
		int next = position + 3;
		int len = 0;
		
		int offset = (int)memFunc.MEM_ReadUint24(pData, position);
		int nextoffset = (int)memFunc.MEM_ReadUint24(pData, next);
		
		if (nIndex == 0)
		{
			// The first string starts 2 bytes past its table offset.
			offset += 2;
		}
		
		len = nextoffset - offset;
		// Offsets 100 and 110 give len 10 and 5 chars; an odd len rounds the array up by one char.
		char[] str = new char[(len + 1) / 2];
		// BlockCopy counts bytes, so a len of N bytes fills the array's N/2 chars.
		Buffer.BlockCopy(pData, offset, str, 0, len);
		
		int n = 0;
		// Text is cut at the first carriage return; without one the whole span is kept.
		for(int i = 0; i < str.Length; i++)
		{
			if (str[i] == '\r')
				break;
			n++;
		}
		
		char[] str2 = new char[n];
		// Copies n chars as 2n bytes into the trimmed array.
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
		
		// Copies the loaded bytes so MEMORYTEXT_pData holds its own buffer.
		ppData = new byte[nFileLen];
		Buffer.BlockCopy(pFile, 0, ppData, 0, nFileLen);
		
		pos = 0;
		// The count is the file's first uint32, truncated to ushort.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pFile, ref pos);
		
		return true;
	}
	
	int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int i, nStreamLength;
		
		// Assets are looked up under the Data/ prefix in the bundle and read as TextAsset bytes.
		TextAsset textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		
		Stream s = new MemoryStream(textAsset.bytes);
		ppData = null;
		nStreamLength = (int)s.Length;
		ppData = new byte[nStreamLength];
		i = 0;
		// Copies byte by byte until the stream is exhausted, so the returned length equals the
		// array size.
		while(s.Position < s.Length)
		{
			ppData[i] = (byte)s.ReadByte();
			i++;
		}
		s.Close();
		
		return nStreamLength;
	}	
}	
