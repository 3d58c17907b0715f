/*
 * Loads a binary chapter-reward table and its string table from asset-bundle text assets, and
 * serves packed record fields by index. Create reads the data file through LoadGameData, which
 * checks its trailing MAC and builds a per-run key. It then copies sheet 0's record block through
 * CreateGameData and MACs it with that key. The description getter turns a stored 2-byte text
 * index into a string from the table loaded by MEMORYTEXT_Create. CheckAllData recomputes the
 * block's MAC and folds it into a flag that stays false after any failure.
 */
using System;
using System.IO; //파일 처리를 위해 추가된 Namespace
using UnityEngine;

public class CExcelData_REWARD_CHAPTER_DATA{

	byte[]				EXCELDATA_pData;

	// TEXT
	byte[]		MEMORYTEXT_pData;
	ushort		MEMORYTEXT_nRecordCount;
	string		strTextFileName;

	string		strDataFileName;
	
	//====================================================
	private MemFunction.CMemFunc 	memFunc;
	byte[]						byBitmask;
	bool						bValid;
	
	
	/// <summary>
	/// Count and stride of the record block, read from the sheet header.
	/// </summary>
	public ushort					REWARD_CHAPTER_DATABASE_nRecordCount;
	public ushort					REWARD_CHAPTER_DATABASE_nRecordSize;
	byte[]					REWARD_CHAPTER_DATABASE_pData;	
	uint					REWARD_CHAPTER_DATABASE_nMAC;	
	
	//====================================================
	static CExcelData_REWARD_CHAPTER_DATA m_Instance = null;
	
	
	//====================================================
	public CExcelData_REWARD_CHAPTER_DATA()
	{	
		EXCELDATA_pData = null;
		
		
		//============================================
		memFunc		= new MemFunction.CMemFunc();
		
		strTextFileName =  "text_REWARD_CHAPTER_DATA";
		strDataFileName =  "gamedata_REWARD_CHAPTER_DATA";
	}
	
	public bool IsValid() { return bValid; }
	
	private bool CheckDataValid(byte [] data ,int len, uint nMAC, byte [] key)
	{
		// Returns the accumulated flag, so true means no check has failed yet.
		return bValid &= (memFunc.MakeMAC(data,len,key) == nMAC);
	}
	
	public bool CheckAllData()
	{
		REWARD_CHAPTER_DATABASE_CheckValid();
		return bValid;
	}
	
	public bool REWARD_CHAPTER_DATABASE_CheckValid()
	{
		return CheckDataValid( REWARD_CHAPTER_DATABASE_pData, (int) REWARD_CHAPTER_DATABASE_nRecordCount * REWARD_CHAPTER_DATABASE_nRecordSize, REWARD_CHAPTER_DATABASE_nMAC,byBitmask);	
	}
	
	
	/// <summary>
	/// Record fields are packed: byte 0 is the chapter index, bytes 1 to 2 are a text index, and
	/// bytes 3 to 6 are the reward value. Records must therefore be at least 7 bytes; e.g. record 3
	/// of size 7 starts at byte 21.
	/// </summary>
	public byte REWARD_CHAPTER_DATABASE_GetCHAPTER_INDEX(int nIndex) { return memFunc.MEM_ReadUint8(REWARD_CHAPTER_DATABASE_pData,nIndex * REWARD_CHAPTER_DATABASE_nRecordSize +  0);} 
	/// <summary>
	/// The stored text index is resolved through MEMORYTEXT_GetText, so MEMORYTEXT_Create must run
	/// first; indexes at or above the text count give null.
	/// </summary>
	public String REWARD_CHAPTER_DATABASE_GetNOT_DESCRIPTION(int nIndex) { return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(REWARD_CHAPTER_DATABASE_pData,nIndex * REWARD_CHAPTER_DATABASE_nRecordSize +  1));} 
	public uint REWARD_CHAPTER_DATABASE_GetREWARD_VALUE(int nIndex) { return memFunc.MEM_ReadUint32(REWARD_CHAPTER_DATABASE_pData,nIndex * REWARD_CHAPTER_DATABASE_nRecordSize +  3);} 
	
	/// <summary>
	/// Lazily created; Create still has to be called before the getters.
	/// </summary>
	public static CExcelData_REWARD_CHAPTER_DATA instance
	{
		get 
		{
			if (m_Instance == null) 
			{
				m_Instance = new CExcelData_REWARD_CHAPTER_DATA();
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
		if(!CreateGameData(0 , out REWARD_CHAPTER_DATABASE_pData, ref REWARD_CHAPTER_DATABASE_nRecordCount, ref REWARD_CHAPTER_DATABASE_nRecordSize , ref REWARD_CHAPTER_DATABASE_nMAC))
		{
			return false;
		}

		return true;
	}
	
	
	//==================================================	
	bool LoadGameData()
	{
		byte [] byData;
		
		this.EXCELDATA_LoadFullFile(strDataFileName, out byData);
		
		byte [] byTmp = new byte[4];  
		
		for(int i=0; i<4; ++i) byTmp[i] = byData[byData.Length - 8 + i];
		uint nMAC = System.BitConverter.ToUInt32(byTmp,0);
		for(int i=0; i<4; ++i) byTmp[i] = byData[byData.Length - 4 + i];
		
		// Covers all but the trailing 4-byte MAC and 4-byte key; a mismatch only clears bValid.
		CheckDataValid(byData,byData.Length - 8,nMAC,byTmp);
		
		// bitmask
		for(int i=0; i<4; ++i) byTmp[i] = (byte) (byTmp[i] ^ byTmp[ (i+1) % 4] ^ (byte)UnityEngine.Random.Range(0,255));

		// The key bytes are mixed in place with their neighbours and random values, so MACs match
		// only within this run.
		byBitmask = byTmp;
		EXCELDATA_pData = byData;
        return true;
	}
	
	bool CreateGameData(int nSheetIndex , out byte [] ppGameData, ref ushort pRecordCount ,ref ushort  pRecordSize , ref uint pMAC)
	{
		ppGameData =null;
		int idx=0;



		if(nSheetIndex < 0 || EXCELDATA_pData == null)
		{
			return false;
		}
		
		byte [] p = this.EXCELDATA_pData;
		
			
		
		uint nSheetCount = memFunc.MEM_ReadUint16_S(p, ref idx);
		
		if( nSheetIndex >= nSheetCount)
		{
			return false;
		}
		
		memFunc.MEM_Skip_S(p, ref idx, nSheetIndex * 3); 
		
		uint nRecordStart = memFunc.MEM_ReadUint24_S(p,ref idx);		
		uint nRecordEnd = memFunc.MEM_ReadUint24_S(p,ref idx);	
	
		
		// seek records
		idx=0;
		// Skips the 2-byte count and the (nSheetCount+1) 3-byte offsets, then the sheet's own
		// start offset.
		memFunc.MEM_Skip_S(p, ref idx, 2 + 3 * (int)(nSheetCount + 1) + (int)nRecordStart);
		
		// A 4-byte count truncated to 16 bits, followed by the 2-byte record size.
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(p,ref idx);		
		pRecordSize = memFunc.MEM_ReadUint16_S(p,ref idx);
		
		ppGameData = new byte[pRecordCount * pRecordSize];		
		Buffer.BlockCopy(p,idx,ppGameData,0, pRecordCount * pRecordSize);
		
		
		// Needs byBitmask from LoadGameData; the same key is used again by
		// REWARD_CHAPTER_DATABASE_CheckValid.
		pMAC = memFunc.MakeMAC(ppGameData,pRecordCount * pRecordSize,byBitmask);
		
		return true;
	}
	
		
	
	
	public bool MEMORYTEXT_Create()
	{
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
		
		int nStartPos = 4 + nIndex * 3;

		int nEndPos   = 4 + (nIndex+1) * 3;
	
		uint nStart 	= memFunc.MEM_ReadUint24(pData,nStartPos);
		uint nEnd 		= memFunc.MEM_ReadUint24(pData,nEndPos);
		
		if(nIndex == 0)
		{
			// The first string starts 2 bytes after its table offset.
			nStart += 2;
		}
			
	
	
		int nByteCount = (int)(nEnd -nStart);
		
		// Raw bytes become UTF-16 chars and are cut at the first carriage return.
		char [] chStringData = new char[(nByteCount + 1) / 2];
		Buffer.BlockCopy(pData , (int) nStart , chStringData , 0, nByteCount);
	
		for(idx = 0; idx < chStringData.Length; ++idx)
		{
			if(chStringData[idx] == '\r')
			{
				break;
			}						
		}
		
		char[] chSubStr = new char[idx];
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
		
		nFileSize = this.EXCELDATA_LoadFullFile(pName,out byMemory);	
		if(nFileSize < 0)
		{	
			return false;
		}

		ppData = new byte[nFileSize];		
		Buffer.BlockCopy(byMemory,0,ppData,0, nFileSize);
		
		nIndex = 0;
		pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(byMemory, ref nIndex);
		

		return true;
	}	
	
	int EXCELDATA_LoadFullFile(string pName , out byte[] ppData)
	{
	    // Reads "Data/" plus the name from the asset bundle and copies it byte by byte.
	    TextAsset bindData = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
	    Stream file = new MemoryStream(bindData.bytes);
		int nIndex;
		int nSize;
		
		ppData = null;
		
		nSize = (int) file.Length;

		ppData = new byte[nSize];
        for (nIndex = 0; file.Position < file.Length; nIndex++)
        {
            ppData[nIndex] = (byte)file.ReadByte();
        }

		file.Close();

		
		return nSize;
	}	
}
