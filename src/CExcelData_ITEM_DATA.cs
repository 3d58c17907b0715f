/*
 * Loads one binary sheet of item records and its string table from asset bundle files, then serves
 * each record's fields by fixed byte offset. Create reads the whole data file, checks its trailing
 * MAC, derives a per-load key and copies sheet 0's records into their own buffer together with a
 * MAC over them. MEMORYTEXT_Create separately loads the string table. Getters returning string
 * read a 16-bit index from the record and resolve it through that table, so they return null until
 * MEMORYTEXT_Create has run. CheckAllData recomputes the record MAC with the same key, and every
 * check folds into one validity flag.
 */
using System;
using System.IO;
using UnityEngine;

public class CExcelData_ITEM_DATA
{
	/// <summary>
	/// Whole data file as loaded by LoadGameData, including the sheet header and the 8-byte
	/// trailer; CreateGameData reads from it, so it must be set first.
	/// </summary>
	byte[] EXCELDATA_pData;
	/// <summary>
	/// Whole text file; its first 4 bytes hold the entry count and the 24-bit offset table starts
	/// at byte 4.
	/// </summary>
	byte[] MEMORYTEXT_pData;
	/// <summary>
	/// Entry count from the text file, truncated to 16 bits; it stays 0 until MEMORYTEXT_Create
	/// runs, which makes every MEMORYTEXT_GetText call return null.
	/// </summary>
	ushort MEMORYTEXT_nRecordCount;

	string strTextFileName;
	string strDataFileName;
	MemFunction.CMemFunc memFunc = new MemFunction.CMemFunc();

	/// <summary>
	/// Key derived in LoadGameData from the file trailer and random bytes; the same array signs the
	/// record buffer in CreateGameData and re-checks it in ITEM_DATABASE_CheckValid, so it must not
	/// change between the two.
	/// </summary>
	byte[] byBitmask;
	/// <summary>
	/// Accumulated result of every MAC check, combined with &amp;=, so once any check fails it
	/// stays false for the life of the instance.
	/// </summary>
	bool	bValid;

	//ITEM_DATABASE
	public ushort ITEM_DATABASE_nRecordCount;
	/// <summary>
	/// Bytes per record as stored in the sheet header; every getter multiplies the index by it, and
	/// the field offsets used below reach byte 166 of a record.
	/// </summary>
	public ushort ITEM_DATABASE_nRecordSize;
	/// <summary>
	/// Copy of sheet 0's records only, record count times record size bytes, with no header.
	/// </summary>
	byte[] ITEM_DATABASE_pData;
	/// <summary>
	/// MAC computed over ITEM_DATABASE_pData with byBitmask when the sheet is copied.
	/// </summary>
	uint ITEM_DATABASE_nMAC;

	public CExcelData_ITEM_DATA()
	{
		EXCELDATA_pData = null;

		strTextFileName = "text_ITEM_DATA";
		strDataFileName = "gamedata_ITEM_DATA";
	}

	public bool IsValid()
	{
		return bValid;
	}

	//CheckData
	bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
	{
		// Recomputes the MAC of the first len bytes with key and ANDs the match into bValid,
		// returning the combined flag rather than this one check's result.
		return bValid &= ((memFunc.MakeMAC(data, len, key) == nMAC) ? true : false);
	}

	public bool CheckAllData()
	{
		//ITEM_DATABASE
		ITEM_DATABASE_CheckValid();
		return bValid;
	}
	//ITEM_DATABASE
	public bool ITEM_DATABASE_CheckValid()
	{
		// Covers exactly the copied record bytes and compares against the value computed at load
		// with the same byBitmask, so the result reflects whether the buffer still yields that
		// MAC.
		return CheckDataValid(ITEM_DATABASE_pData, ITEM_DATABASE_nRecordCount * ITEM_DATABASE_nRecordSize, ITEM_DATABASE_nMAC, byBitmask);
	}
	public uint ITEM_DATABASE_GetITEM_CODE(int nIndex)
	{
		// Each getter reads at nIndex times the record size plus a fixed field offset; for example
		// with a record size of 167, index 2's field at offset 4 is read from byte 338.
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 0));
	}
	public string ITEM_DATABASE_GetITEM_NAME_ID(int nIndex)
	{
		// String fields store a 16-bit index into the text table rather than text; an index at or
		// beyond the table's entry count yields null.
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 4)));
	}
	public string ITEM_DATABASE_GetITEM_HISTORY_ID(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 6)));
	}
	public string ITEM_DATABASE_GetNOT_ITEM_N(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 8)));
	}
	public byte ITEM_DATABASE_GetITEM_TIER(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 10));
	}
	public byte ITEM_DATABASE_GetITEM_KIND(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 11));
	}
	public byte ITEM_DATABASE_GetCLASS_KIND(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 12));
	}
	public byte ITEM_DATABASE_GetITEM_SUBKIND(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 13));
	}
	public byte ITEM_DATABASE_GetGRADE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 14));
	}
	public byte ITEM_DATABASE_GetNOT_GROUP_NO(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 15));
	}
	public byte ITEM_DATABASE_GetMODEL_TYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 16));
	}
	public uint ITEM_DATABASE_GetCHANGE_GRADE(int nIndex)
	{
		// Fields are packed without alignment: this 4-byte value starts at offset 17, right after
		// the 1-byte field at 16.
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 17));
	}
	public ushort ITEM_DATABASE_GetSET_GROUP_ID(int nIndex)
	{
		return memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 21));
	}
	public byte ITEM_DATABASE_GetMAX_LEVEL(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 23));
	}
	public uint ITEM_DATABASE_GetDISMANTLE_ID(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 24));
	}
	public uint ITEM_DATABASE_GetDIS_COUNT(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 28));
	}
	public uint ITEM_DATABASE_GetDIS_PRICE(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 32));
	}
	public uint ITEM_DATABASE_GetITEM_EXP(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 36));
	}
	public byte ITEM_DATABASE_GetUSE_ITEM(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 40));
	}
	public uint ITEM_DATABASE_GetABILITY_LINK_ID(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 41));
	}
	public float ITEM_DATABASE_GetCOOL_TIME(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 45));
	}
	public byte ITEM_DATABASE_GetCOOL_GROUP(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 49));
	}
	public byte ITEM_DATABASE_GetOWN_ITEM(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 50));
	}
	public ushort ITEM_DATABASE_GetSTACK_COUNT(int nIndex)
	{
		return memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 51));
	}
	public byte ITEM_DATABASE_GetQUICK_SLOT(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 53));
	}
	public byte ITEM_DATABASE_GetPOST(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 54));
	}
	public byte ITEM_DATABASE_GetCELLAR_KEEP(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 55));
	}
	public byte ITEM_DATABASE_GetUSER_TRADE(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 56));
	}
	public byte ITEM_DATABASE_GetCASH_ITEM(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 57));
	}
	public byte ITEM_DATABASE_GetBREAK(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 58));
	}
	public uint ITEM_DATABASE_GetPRICE_SELL(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 59));
	}
	public uint ITEM_DATABASE_GetITEMICON(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 63));
	}
	public uint ITEM_DATABASE_GetITEM_ARCHETYPE(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 67));
	}
	public uint ITEM_DATABASE_GetITEM_ATTACK(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 71));
	}
	public string ITEM_DATABASE_GetITEM_ATTACK_MIN_RATIO(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 75)));
	}
	public string ITEM_DATABASE_GetITEM_ATTACK_MAX_RATIO(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 77)));
	}
	public float ITEM_DATABASE_GetITEM_DEFENSE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 79));
	}
	public string ITEM_DATABASE_GetITEM_DEF_MAX_RATIO(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 83)));
	}
	public ushort ITEM_DATABASE_GetITEM_MAX_HP(int nIndex)
	{
		return memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 85));
	}
	public string ITEM_DATABASE_GetITEM_HP_MAX_RATIO(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 87)));
	}
	public float ITEM_DATABASE_GetITEM_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 89));
	}
	public float ITEM_DATABASE_GetNOT_ATT_RATIO(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 93));
	}
	public float ITEM_DATABASE_GetNOT_DEF_RATIO(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 97));
	}
	public float ITEM_DATABASE_GetNOT_HP_RATIO(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 101));
	}
	public float ITEM_DATABASE_GetNOT_TIER_RATIO(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 105));
	}
	public float ITEM_DATABASE_GetNOT_GRADE_RATIO(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 109));
	}
	public float ITEM_DATABASE_GetNOT_ITEM_LV_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 113));
	}
	public float ITEM_DATABASE_GetNOT_ITEM_VALUE_RATIO(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 117));
	}
	public string ITEM_DATABASE_GetMANA_DECLINE(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 121)));
	}
	public string ITEM_DATABASE_GetACCURACY_RATE(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 123)));
	}
	public string ITEM_DATABASE_GetNON_BASE_OPTION_1(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 125)));
	}
	public float ITEM_DATABASE_GetNON_OPTION_1_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 127));
	}
	public string ITEM_DATABASE_GetNON_BASE_OPTION_2(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 131)));
	}
	public float ITEM_DATABASE_GetNON_OPTION_2_VALUE(int nIndex)
	{
		return memFunc.MEM_ReadFloat32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 133));
	}
	public string ITEM_DATABASE_GetBASE_OPTION_AFFECT(int nIndex)
	{
		return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 137)));
	}
	public uint ITEM_DATABASE_GetRANDOM_OPTION_ID(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 139));
	}
	public byte ITEM_DATABASE_GetOPTION_COUNT(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 143));
	}
	public uint ITEM_DATABASE_GetHIDDEN_OPTION_ID(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 144));
	}
	public byte ITEM_DATABASE_GetHID_OP_COUNT(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 148));
	}
	public uint ITEM_DATABASE_GetSKILL_OPTION_ID(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 149));
	}
	public uint ITEM_DATABASE_GetSOCKET_COUNT(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 153));
	}
	public uint ITEM_DATABASE_GetGET_SKILL_ID(int nIndex)
	{
		return memFunc.MEM_ReadUint32(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 157));
	}
	public ushort ITEM_DATABASE_GetNORMAL_WORK_PRICE(int nIndex)
	{
		return memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 161));
	}
	public ushort ITEM_DATABASE_GetCASH_WORK_PRICE(int nIndex)
	{
		return memFunc.MEM_ReadUint16(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 163));
	}
	public byte ITEM_DATABASE_GetCOST(int nIndex)
	{
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 165));
	}
	public byte ITEM_DATABASE_GetLIMIT_COUNT(int nIndex)
	{
		// Last field of the layout, one byte at offset 166.
		return memFunc.MEM_ReadUint8(ITEM_DATABASE_pData, (nIndex * ITEM_DATABASE_nRecordSize + 166));
	}

	public static CExcelData_ITEM_DATA instance
	{
		get
		{
			// Created on first access; Create and MEMORYTEXT_Create must still be called on it
			// before the getters return data.
			if(m_Instance == null)
				m_Instance = new CExcelData_ITEM_DATA();
			return m_Instance;
		}
	}
	static CExcelData_ITEM_DATA m_Instance;

	public bool Create()
	{
		// LoadGameData has to run first because it sets EXCELDATA_pData and byBitmask, both of
		// which CreateGameData reads.
		if(!LoadGameData())
			return false;

		//ITEM_DATABASE
		if(!CreateGameData(0, out ITEM_DATABASE_pData, ref ITEM_DATABASE_nRecordCount, ref ITEM_DATABASE_nRecordSize, ref ITEM_DATABASE_nMAC))
			return false;

		return true;
	}
	bool LoadGameData()
	{
		//gamedata
		byte[] pData = null;
		// The file ends with an 8-byte trailer, a 4-byte MAC followed by a 4-byte key, and the MAC
		// covers every byte before the trailer.
		EXCELDATA_LoadFullFile(strDataFileName, out pData);

		byte[] key = new byte[4];
		uint nMAC;
		int i;

		//MAC
		for(i = 0; i < 4; i++)	key[i] = pData[pData.Length - 8 + i];
		// BitConverter reads the 4 bytes in the machine's byte order.
		nMAC = BitConverter.ToUInt32(key, 0);

		for(i = 0; i < 4; i++)	key[i] = pData[pData.Length - 4 + i];
		// The result only feeds bValid; loading continues whether or not the file's MAC matches.
		CheckDataValid(pData, pData.Length - 8, nMAC, key);

		for(i = 0; i < 4; i++)
		{
			// Each key byte is XORed with the next one and a random value from 0 to 254, since
			// Random.Range's integer overload excludes the upper bound; at i = 3 the neighbour is
			// key[0], already updated. The resulting key differs from load to load.
			key[i] = (byte)(key[i] ^ key[(i + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
		}


		// This key is used only to sign and re-check the copied sheet in memory, not to read the
		// file.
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

		// Header is a 16-bit sheet count followed by sheetCount + 1 24-bit offsets, so sheet i
		// spans offset i to offset i + 1, measured from the end of the header.
		nSheetCount = memFunc.MEM_ReadUint16_S(stream, ref point);
		if(nSheetIndex >= nSheetCount)
			return false;
		// Skips to entry nSheetIndex in the offset table; that entry and the next give the sheet's
		// start and end.
		memFunc.MEM_Skip_S(stream, ref point, nSheetIndex * 3);
		nSheetOffset = memFunc.MEM_ReadUint24_S(stream, ref point);
		nGameDataSize = memFunc.MEM_ReadUint24_S(stream, ref point) - nSheetOffset;

		point = 0;
		// Sheet data starts after 2 + 3 * (sheetCount + 1) header bytes plus the sheet offset;
		// with one sheet at offset 0 the header is 8 bytes, the record count and size sit at bytes
		// 8 and 12, and records start at byte 14.
		memFunc.MEM_Skip_S(stream, ref point, 2 + 3 * (int)(nSheetCount + 1) + (int)nSheetOffset);
		// The 32-bit count is truncated to 16 bits to fit the ushort field.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(stream, ref point);
		pRecordSize = (ushort)memFunc.MEM_ReadUint16_S(stream, ref point);
		ppGameData = new byte[pRecordCount * pRecordSize];
		Buffer.BlockCopy(stream, point, ppGameData, 0, (pRecordCount * pRecordSize));
		// Signed with byBitmask so ITEM_DATABASE_CheckValid can later recompute the same MAC.
		pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

		return true;
	}

	public bool MEMORYTEXT_Create()
	{
		// Independent of Create; only the string getters depend on it.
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
		// Offset table entries are 3 bytes starting at byte 4; entries i and i + 1 bound string i,
		// so the last string needs a closing entry after the count.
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
		// Offsets are absolute within the file and the text is UTF-16, so the byte length is
		// halved and rounded up; offsets 1000 and 1010 give 5 chars, while for index 0 the 2-byte
		// mark is skipped and 1002 to 1010 gives 4.
		char[] szText = new char[(nLen + 1) / 2];
		// Raw bytes are copied straight into the char array and read as UTF-16 code units in the
		// machine's byte order.
		Buffer.BlockCopy(pData, oldOffset, szText, 0, nLen);

		// Text ends at the first carriage return if there is one, so an entry's line ending is
		// dropped.
		for(i = 0; i < szText.Length; i++)
		{
			if(szText[i] == '\r')
				break;
		}
		char[] szText_safe = new char[i];
		// The length is in bytes, hence two per char.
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
		// Only the count is parsed here; the offsets are read again on each GetText call.
		nSize = EXCELDATA_LoadFullFile(pName, out pData);
		if(nSize < 0)
			return false;

		// Copies into a fresh array of the same size, and the count is then read from the loaded
		// buffer.
		ppData = new byte[nSize];
		Buffer.BlockCopy(pData, 0, ppData, 0, nSize);

		point = 0;
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref point);

		return true;
	}

	int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
	{
		int nSize;
		// Looks the asset up under the Data/ prefix and reads its bytes whole.
		TextAsset assetFile = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
		Stream stream = new MemoryStream(assetFile.bytes);
		ppData = null;
		
		nSize = (int)stream.Length;
		ppData = new byte[nSize];

		int point = 0;
		// Copies byte by byte until the stream is exhausted, so the returned size equals the
		// asset's length.
		while(stream.Position < stream.Length)
		{
			ppData[point] = (byte)stream.ReadByte();
			point++;
		}
		stream.Close();

		return nSize;
	}
};
