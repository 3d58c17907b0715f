/*
 * Loads a binary game-data table and a companion string table from asset-bundle text assets, and
 * serves typed fields of fixed-size records by index. Create runs LoadGameData, which reads the
 * whole data file, checks its trailing MAC and derives a per-run key. It then runs CreateGameData,
 * which uses that file's sheet offset table to copy sheet 0's record block and MAC it with the
 * key. The getters read packed fields at fixed byte offsets in that block. CheckAllData recomputes
 * the MAC later and folds the result into a sticky validity flag. MEMORYTEXT_Create separately
 * loads a string file whose strings are looked up by index.
 */
using System;
using System.IO; //파일 처리를 위해 추가된 Namespace
using UnityEngine;

public class CExcelData_RESTRICTION_DATA{

	/// <summary>
	/// Whole data file as loaded, including its trailing 8 bytes; CreateGameData slices the record
	/// block out of it, so it must be set by LoadGameData first.
	/// </summary>
	byte[]				EXCELDATA_pData;

	// TEXT
	byte[]		MEMORYTEXT_pData;
	/// <summary>
	/// Number of strings in the text file, read from its first 4 bytes and truncated to 16 bits;
	/// MEMORYTEXT_GetText returns null at or above it.
	/// </summary>
	ushort		MEMORYTEXT_nRecordCount;
	string		strTextFileName;

	string		strDataFileName;
	
	//====================================================
	private MemFunction.CMemFunc 	memFunc;
	/// <summary>
	/// Key passed to MakeMAC for the record block; it must be the same value when CreateGameData
	/// computes the MAC and when RESTRICTION_DATABASE_CheckValid recomputes it, or the two MACs
	/// will not match.
	/// </summary>
	byte[]						byBitmask;
	/// <summary>
	/// Only ever combined with &amp;=, so once any check fails it stays false for the life of this
	/// instance.
	/// </summary>
	bool						bValid;
	
	
	/// <summary>
	/// Record count and per-record stride, both read from the sheet header in CreateGameData.
	/// </summary>
	public ushort					RESTRICTION_DATABASE_nRecordCount;
	public ushort					RESTRICTION_DATABASE_nRecordSize;
	byte[]					RESTRICTION_DATABASE_pData;	
	/// <summary>
	/// MAC of the copied record block, taken at creation with byBitmask and compared again by
	/// RESTRICTION_DATABASE_CheckValid.
	/// </summary>
	uint					RESTRICTION_DATABASE_nMAC;	
	
	//====================================================
	static CExcelData_RESTRICTION_DATA m_Instance = null;
	
	
	//====================================================
	public CExcelData_RESTRICTION_DATA()
	{	
		EXCELDATA_pData = null;
		
		
		//============================================
		memFunc		= new MemFunction.CMemFunc();
		
		strTextFileName =  "text_RESTRICTION_DATA";
		strDataFileName =  "gamedata_RESTRICTION_DATA";
	}
	
	public bool IsValid() { return bValid; }
	
	private bool CheckDataValid(byte [] data ,int len, uint nMAC, byte [] key)
	{
		// Returns the combined flag, not just this comparison, so a true result means every check
		// so far has passed.
		return bValid &= (memFunc.MakeMAC(data,len,key) == nMAC);
	}
	
	public bool CheckAllData()
	{
		// Only one table is held here, so one check covers all data.
		RESTRICTION_DATABASE_CheckValid();
		return bValid;
	}
	
	public bool RESTRICTION_DATABASE_CheckValid()
	{
		// Covers count times size bytes, e.g. 4 records of 93 bytes check 372 bytes.
		return CheckDataValid( RESTRICTION_DATABASE_pData, (int) RESTRICTION_DATABASE_nRecordCount * RESTRICTION_DATABASE_nRecordSize, RESTRICTION_DATABASE_nMAC,byBitmask);	
	}
	
	
	/// <summary>
	/// Each getter reads at nIndex * nRecordSize plus a fixed byte offset; fields are packed with
	/// no padding and the last ends at byte 92, so records must be at least 93 bytes. nIndex is not
	/// checked against the record count here. Example: record 2 with size 93 puts START_CASH at
	/// 2*93+6 = 192.
	/// </summary>
	public ushort RESTRICTION_DATABASE_GetINDEX(int nIndex) { return memFunc.MEM_ReadUint16(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  0);} 
	public uint RESTRICTION_DATABASE_GetSTART_GOLD(int nIndex) { return memFunc.MEM_ReadUint32(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  2);} 
	public uint RESTRICTION_DATABASE_GetSTART_CASH(int nIndex) { return memFunc.MEM_ReadUint32(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  6);} 
	public uint RESTRICTION_DATABASE_GetSTART_COIN(int nIndex) { return memFunc.MEM_ReadUint32(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  10);} 
	public uint RESTRICTION_DATABASE_GetSTART_AP(int nIndex) { return memFunc.MEM_ReadUint32(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  14);} 
	public uint RESTRICTION_DATABASE_GetSTART_FP(int nIndex) { return memFunc.MEM_ReadUint32(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  18);} 
	public uint RESTRICTION_DATABASE_GetSTART_PP(int nIndex) { return memFunc.MEM_ReadUint32(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  22);} 
	public uint RESTRICTION_DATABASE_GetSTART_GP(int nIndex) { return memFunc.MEM_ReadUint32(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  26);} 
	/// <summary>
	/// Bytes 30 to 37 hold eight single-byte fields.
	/// </summary>
	public byte RESTRICTION_DATABASE_GetCHAR_MAX_LV(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  30);} 
	
	public byte RESTRICTION_DATABASE_GetSTART_CREATE_SLOT(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  31);} 
	public byte RESTRICTION_DATABASE_GetADD_CREATE_SLOT(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  32);} 
	public byte RESTRICTION_DATABASE_GetADD_CREATE_COUNT(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  33);} 

	public byte RESTRICTION_DATABASE_GetSTART_INVEN_SLOT(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  34);} 
	public byte RESTRICTION_DATABASE_GetADD_INVEN_SLOT(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  35);} 
	public byte RESTRICTION_DATABASE_GetADD_INVEN_COUNT(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  36);} 
	public byte RESTRICTION_DATABASE_GetADD_INVEN_CASH(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  37);} 	


	/// <summary>
	/// Five 4-byte maximums fill bytes 38 to 57.
	/// </summary>
	public uint RESTRICTION_DATABASE_GetMAX_GOLD(int nIndex) { return memFunc.MEM_ReadUint32(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  38);} 
	public uint RESTRICTION_DATABASE_GetMAX_AP(int nIndex) { return memFunc.MEM_ReadUint32(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  42);} 
	public uint RESTRICTION_DATABASE_GetMAX_FP(int nIndex) { return memFunc.MEM_ReadUint32(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  46);}
	public uint RESTRICTION_DATABASE_GetMAX_PP(int nIndex) { return memFunc.MEM_ReadUint32(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  50);} 
	public uint RESTRICTION_DATABASE_GetMAX_GP(int nIndex) { return memFunc.MEM_ReadUint32(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  54);} 

	/// <summary>
	/// From byte 58, 2-byte and 1-byte fields alternate, so several 2-byte values sit at odd
	/// offsets such as 61 and 65.
	/// </summary>
	public ushort RESTRICTION_DATABASE_GetAP_RECOVERY_SEC(int nIndex) { return memFunc.MEM_ReadUint16(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  58);} 

	
	public byte RESTRICTION_DATABASE_GetAP_RECOVERY_MAX(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  60);} 

	public ushort RESTRICTION_DATABASE_GetFP_RECOVERY_SEC(int nIndex) { return memFunc.MEM_ReadUint16(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  61);} 

	public byte RESTRICTION_DATABASE_GetFP_ADD_CASH(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  63);} 
	
	public byte RESTRICTION_DATABASE_GetFP_RECOVERY_MAX(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  64);} 

	public ushort RESTRICTION_DATABASE_GetPP_RECOVERY_SEC(int nIndex) { return memFunc.MEM_ReadUint16(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  65);} 

	public byte RESTRICTION_DATABASE_GetPP_ADD_CASH(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  67);} 
	
	public byte RESTRICTION_DATABASE_GetPP_RECOVERY_MAX(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  68);} 


	public ushort RESTRICTION_DATABASE_GetGP_RECOVERY_SEC(int nIndex) { return memFunc.MEM_ReadUint16(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  69);} 

	public byte RESTRICTION_DATABASE_GetGP_ADD_CASH(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  71);} 
	
	public byte RESTRICTION_DATABASE_GetGP_RECOVERY_MAX(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  72);} 


	/// <summary>
	/// Bytes 73 to 80 hold four 2-byte values.
	/// </summary>
	public ushort RESTRICTION_DATABASE_GetPVP_WIN_POINT(int nIndex) { return memFunc.MEM_ReadUint16(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  73);} 

	public ushort RESTRICTION_DATABASE_GetPVP_LOSE_POINT(int nIndex) { return memFunc.MEM_ReadUint16(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  75);} 

	public ushort RESTRICTION_DATABASE_GetPVP_BATTLE_TIME(int nIndex) { return memFunc.MEM_ReadUint16(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  77);} 
	
	public ushort RESTRICTION_DATABASE_GetADD_SP_CASH(int nIndex) { return memFunc.MEM_ReadUint16(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  79);} 
	public byte RESTRICTION_DATABASE_GetADD_SKILL_MAX(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  81);} 
	
	public byte RESTRICTION_DATABASE_GetSURVIVAL_CASH(int nIndex) { return memFunc.MEM_ReadUint8(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  82);} 
	
	public ushort RESTRICTION_DATABASE_GetFREE_GOTCHA_1_SEC(int nIndex) { return memFunc.MEM_ReadUint16(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  83);} 	

	/// <summary>
	/// The last four 2-byte fields fill bytes 85 to 92.
	/// </summary>
	public ushort RESTRICTION_DATABASE_GetMAX_STAT_ATT(int nIndex) { return memFunc.MEM_ReadUint16(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  85);}
	public ushort RESTRICTION_DATABASE_GetMAX_STAT_DEF(int nIndex) { return memFunc.MEM_ReadUint16(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  87);} 
	public ushort RESTRICTION_DATABASE_GetMAX_STAT_GOLD(int nIndex) { return memFunc.MEM_ReadUint16(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  89);} 
	public ushort RESTRICTION_DATABASE_GetMAX_STAT_COIN(int nIndex) { return memFunc.MEM_ReadUint16(RESTRICTION_DATABASE_pData,nIndex * RESTRICTION_DATABASE_nRecordSize +  91);} 

	
	
	
	
	
	/// <summary>
	/// Created lazily on first access; the constructor loads nothing, so Create must still be
	/// called before any getter.
	/// </summary>
	public static CExcelData_RESTRICTION_DATA instance
	{
		get 
		{
			if (m_Instance == null) 
			{
				m_Instance = new CExcelData_RESTRICTION_DATA();
			}
			
			return m_Instance;
		}
	}

	//==================================================	
	public bool Create()
	{
		// Game 데이터 접속이 실패하면 리턴 
		if(!LoadGameData())
		{
			return false;
		}
		
		
		// 지정된 인덱스의 Sheet로 GameData를 생성합니다.
		if(!CreateGameData(0 , out RESTRICTION_DATABASE_pData, ref RESTRICTION_DATABASE_nRecordCount, ref RESTRICTION_DATABASE_nRecordSize , ref RESTRICTION_DATABASE_nMAC))
		{
			// CreateGameData fills the public count and size fields and the MAC in place; only
			// sheet 0 is read.
			return false;
		}

		return true;
	}
	
	
	//==================================================	
	bool LoadGameData()
	{
		byte [] byData;
		
		// The file must be at least 8 bytes: its last 8 are a 4-byte MAC followed by a 4-byte key.
		this.EXCELDATA_LoadFullFile(strDataFileName, out byData);
		
		byte [] byTmp = new byte[4];  
		
		for(int i=0; i<4; ++i) byTmp[i] = byData[byData.Length - 8 + i];
		// BitConverter uses the machine's byte order.
		uint nMAC = System.BitConverter.ToUInt32(byTmp,0);
		for(int i=0; i<4; ++i) byTmp[i] = byData[byData.Length - 4 + i];
		
		// Checks everything but the trailing 8 bytes against the stored MAC and key; a mismatch
		// only clears bValid, and loading goes on.
		CheckDataValid(byData,byData.Length - 8,nMAC,byTmp);
		
		// bitmask
		for(int i=0; i<4; ++i) byTmp[i] = (byte) (byTmp[i] ^ byTmp[ (i+1) % 4] ^ (byte)UnityEngine.Random.Range(0,255));

		// Each key byte was XORed with the next byte and a Random.Range(0,255) value (0 to 254).
		// Because the update is in place, byte 3 mixes with the already changed byte 0. The key
		// differs on every load, so every MAC made by this instance is only comparable within the
		// same run.
		byBitmask = byTmp;
		EXCELDATA_pData = byData;
        return true;
	}
	
	bool CreateGameData(int nSheetIndex , out byte [] ppGameData, ref ushort pRecordCount ,ref ushort  pRecordSize , ref uint pMAC)
	{
		ppGameData =null;
		int idx=0;



		// Fails on a negative sheet index or if LoadGameData has not stored the file.
		if(nSheetIndex < 0 || EXCELDATA_pData == null)
		{
			return false;
		}
		
		byte [] p = this.EXCELDATA_pData;
		
			
		
		// The file starts with a 2-byte sheet count, followed by a table of nSheetCount+1 3-byte
		// offsets.
		uint nSheetCount = memFunc.MEM_ReadUint16_S(p, ref idx);
		
		if( nSheetIndex >= nSheetCount)
		{
			return false;
		}
		
		// Moves to entry nSheetIndex; that entry and the next one give this sheet's start and end.
		memFunc.MEM_Skip_S(p, ref idx, nSheetIndex * 3); 
		
		uint nRecordStart = memFunc.MEM_ReadUint24_S(p,ref idx);		
		uint nRecordEnd = memFunc.MEM_ReadUint24_S(p,ref idx);	
	
		
		// seek records
		idx=0;
		// Sheet offsets count from the end of the header, which is 2 + 3*(nSheetCount+1) bytes
		// long; with one sheet starting at 0 the records begin at byte 8.
		memFunc.MEM_Skip_S(p, ref idx, 2 + 3 * (int)(nSheetCount + 1) + (int)nRecordStart);
		
		// The count is stored in 4 bytes but kept as ushort, so values above 65535 wrap.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(p,ref idx);		
		pRecordSize = memFunc.MEM_ReadUint16_S(p,ref idx);
		
		ppGameData = new byte[pRecordCount * pRecordSize];		
		// Copies count*size bytes that follow the 6-byte sheet header; Buffer.BlockCopy throws if
		// the file is shorter.
		Buffer.BlockCopy(p,idx,ppGameData,0, pRecordCount * pRecordSize);
		
		
		// Uses byBitmask, which is why LoadGameData must run first.
		pMAC = memFunc.MakeMAC(ppGameData,pRecordCount * pRecordSize,byBitmask);
		
		return true;
	}
	
		
	
	
	public bool MEMORYTEXT_Create()
	{
		// Independent of Create; it must run before any MEMORYTEXT_GetText call.
		return EXCELDATA_LoadMemoryText(strTextFileName , out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
	}
	public string MEMORYTEXT_GetText(int nIndex) 
	{ 	
		if(nIndex < MEMORYTEXT_nRecordCount)
			return 	this.EXCELDATA_GetMemoryText(MEMORYTEXT_pData,nIndex); 
		else
			return null; 
	} 	
	string EXCELDATA_GetMemoryText(byte [] pData , int nIndex)
	{
		int idx;
		
		// Text file layout: a 4-byte count, then 3-byte offsets, where string n spans from entry n
		// to entry n+1.
		int nStartPos = 4 + nIndex * 3;

		int nEndPos   = 4 + (nIndex+1) * 3;
	
		uint nStart 	= memFunc.MEM_ReadUint24(pData,nStartPos);
		uint nEnd 		= memFunc.MEM_ReadUint24(pData,nEndPos);
		
		if(nIndex == 0)
		{
			// The first string begins 2 bytes after its table offset.
			nStart += 2;
		}
			
	
	
		int nByteCount = (int)(nEnd -nStart);
		
		// Bytes are copied raw into UTF-16 chars; 10 bytes give 5 chars, while 11 give 6 chars
		// with the last one half filled.
		char [] chStringData = new char[(nByteCount + 1) / 2];
		Buffer.BlockCopy(pData , (int) nStart , chStringData , 0, nByteCount);
	
		// Stops at the first carriage return; if there is none, idx ends at the array length and
		// the whole string is kept.
		for(idx = 0; idx < chStringData.Length; ++idx)
		{
			if(chStringData[idx] == '\r')
			{
				break;
			}						
		}
		
		char[] chSubStr = new char[idx];
		// Copies idx chars, which is idx*2 bytes.
		Buffer.BlockCopy(chStringData , 0 , chSubStr , 0, idx  * 2);
		
		string strData = new string(chSubStr);
		return strData;		
	}
	
	bool EXCELDATA_LoadMemoryText(string pName , out byte [] ppData , ref ushort pRecordCount)
	{
		int nFileSize , nIndex =0;
		byte [] byMemory = null;
		ppData = null;
		nIndex = 0;
		nFileSize = 0;
		
		// Returns the byte count of the loaded asset.
		nFileSize = this.EXCELDATA_LoadFullFile(pName,out byMemory);	
		if(nFileSize < 0)
		{	
			return false;
		}

		ppData = new byte[nFileSize];		
		Buffer.BlockCopy(byMemory,0,ppData,0, nFileSize);
		
		nIndex = 0;
		// The count comes from the first 4 bytes, which are the same in byMemory and the copy.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(byMemory, ref nIndex);
		

		return true;
	}	
	
	int EXCELDATA_LoadFullFile(string pName , out byte[] ppData)
	{
	    // Looks up "Data/" plus the name in the asset bundle; the as cast gives null if the object
	    // is not a TextAsset.
	    TextAsset bindData = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
	    Stream file = new MemoryStream(bindData.bytes);
		int nIndex;
		int nSize;
		
		ppData = null;
		
		nSize = (int) file.Length;

		ppData = new byte[nSize];
        // Copies one byte per iteration until the stream position reaches its length.
        for (nIndex = 0; file.Position < file.Length; nIndex++)
        {
            ppData[nIndex] = (byte)file.ReadByte();
        }

		file.Close();

		// Returns the full stream length, which is the size of ppData.
		return nSize;
	}	
}
