/*
 * Loads the map reward table from an asset bundle and answers per-record lookups, three of which
 * resolve to strings through a separate text buffer. Create reads the whole data asset, checks it
 * against its trailing MAC, derives a random mask, copies sheet 0's records and stores a masked
 * MAC of the copy. The string getters read a 16-bit text index from the record and pass it to
 * MEMORYTEXT_GetText, so MEMORYTEXT_Create must also have run. CheckAllData later recomputes the
 * MAC and folds the result into bValid.
 */
using UnityEngine;
using System.IO;

public class CExcelData_MAP_REWARD_INFO
{
    /* ----------------- 엑셀 데이터 ----------------- */
    byte[] EXCELDATA_pData;
    /* ------------ 텍스트 저장용 메모리 ------------ */
    byte[] MEMORYTEXT_pData;
    /// <summary>
    /// Stays 0 until MEMORYTEXT_Create, so before then the three string getters return null.
    /// </summary>
    ushort MEMORYTEXT_nRecordCount;

    string strTextFileName;
    string strDataFileName;

    /* ------------------ 펑션 묶음 ------------------ */
    MemFunction.CMemFunc memFunc;

    /* ----------------- 임시 데이터 ----------------- */
    byte[] byBitmask;
    /// <summary>
    /// Starts false and is only AND-ed with each MAC comparison, so one mismatch keeps it false
    /// from then on.
    /// </summary>
    bool bValid;

    /* ------------------- 시트 1 -------------------- */
    public ushort MAP_REWARD_INFOBASE_nRecordCount;
    /// <summary>
    /// Bytes per record as stored in the sheet header. The fields read below cover bytes 0 to 7.
    /// </summary>
    public ushort MAP_REWARD_INFOBASE_nRecordSize;
    byte[] MAP_REWARD_INFOBASE_pData; // MAP_REWARD_INFOBASE
    /// <summary>
    /// Reference MAC of the record copy under byBitmask, set once in CreateGameData.
    /// </summary>
    uint MAP_REWARD_INFOBASE_nMAC;

    /* ------------------------------------------------------ */
    /* ---------------- 엑셀 인스턴스 생성/삭제 ---------------- */

    static CExcelData_MAP_REWARD_INFO m_Instance;

    public CExcelData_MAP_REWARD_INFO()
    {
        EXCELDATA_pData = null;

        memFunc = new MemFunction.CMemFunc();

        strTextFileName = "text_MAP_REWARD_INFO";
        strDataFileName = "gamedata_MAP_REWARD_INFO";
    }

    public bool IsValid()
    {
        return bValid;
    }

    /// <summary>
    /// Folds this comparison into bValid and returns the running flag, not the single result.
    /// </summary>
    bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        return (bValid &= (memFunc.MakeMAC(data, len, key) == nMAC));
    }

    public bool CheckAllData()
    {

        // Only one sheet exists here, so this re-checks MAP_REWARD_INFOBASE_pData. The returned
        // flag still includes the whole-file check from load time.
        MAP_REWARD_INFOBASE_CheckValid();
        return bValid;
    }

    /* ------------------ 시트 1 체크 ------------------ */

    public bool MAP_REWARD_INFOBASE_CheckValid()
    {
        return (CheckDataValid(MAP_REWARD_INFOBASE_pData,
            MAP_REWARD_INFOBASE_nRecordCount * (int)MAP_REWARD_INFOBASE_nRecordSize, MAP_REWARD_INFOBASE_nMAC, byBitmask));
    }

    /* ------------------ 시트 1 쿼리 ------------------ */

    public ushort MAP_REWARD_INFOBASE_GetSTAGE_INDEX(int nIndex)
    {
        // With 8-byte records, row 4 reads the stage index at byte 32. Callers must keep nIndex
        // below MAP_REWARD_INFOBASE_nRecordCount, since nothing checks it here.
        return memFunc.MEM_ReadUint16(MAP_REWARD_INFOBASE_pData, nIndex * (int)MAP_REWARD_INFOBASE_nRecordSize + 0);
    }

    public string MAP_REWARD_INFOBASE_GetATLAS_NAME(int nIndex)
    {
        // The record holds a 16-bit index into the text buffer, not the string itself. Row 4 with
        // 8-byte records reads that index at byte 34.
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(MAP_REWARD_INFOBASE_pData, nIndex * (int)MAP_REWARD_INFOBASE_nRecordSize + 2));
    }

    public string MAP_REWARD_INFOBASE_GetSPRITE_NAME(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(MAP_REWARD_INFOBASE_pData, nIndex * (int)MAP_REWARD_INFOBASE_nRecordSize + 4));
    }

    public string MAP_REWARD_INFOBASE_GetDESCRIPTION(int nIndex)
    {
        // The third text field at offset 6 ends the bytes these getters use. An index at or past
        // MEMORYTEXT_nRecordCount gives null.
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(MAP_REWARD_INFOBASE_pData, nIndex * (int)MAP_REWARD_INFOBASE_nRecordSize + 6));
    }

    /* ------------------------------------------------------ */
    /* --------------------- 인터페이스 --------------------- */

    public static CExcelData_MAP_REWARD_INFO instance
    {
        get
        {
            // Created lazily and without locking. Data still has to be loaded through Create.
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_MAP_REWARD_INFO();
            }
            return m_Instance;
        }
    }
	
    /// <summary>
    /// LoadGameData must come first, since it sets the buffer and mask that CreateGameData reads.
    /// If sheet 0 is absent, MAP_REWARD_INFOBASE_pData is set to null and false is returned.
    /// </summary>
    public bool Create()
    {
        if (!LoadGameData())
        {
            return false;
        }


        /* ------------------ 시트 1 ------------------ */

        if (!CreateGameData(0, out MAP_REWARD_INFOBASE_pData,
            ref MAP_REWARD_INFOBASE_nRecordCount,
            ref MAP_REWARD_INFOBASE_nRecordSize,
            ref MAP_REWARD_INFOBASE_nMAC))
        {
            return false;
        }



        return true;
    }

    bool LoadGameData()
    {
        byte[] pData;
        // The size result is not used. A file shorter than 8 bytes makes the indexing below throw.
        EXCELDATA_LoadFullFile(strDataFileName, out pData);
        byte[] key = new byte[4];

        /* ---------------- 파일 레벨 체크 ---------------- */
        // 마지막 8글자에는 파일체크용 데이터가 들어감
        // MAC과 쓰루틴이 반대임..

        for (int i = 0;i < 4; ++i)
            key[i] = pData[pData.Length - 8 + i];
        // The expected MAC is the 4 bytes at Length-8, and the key is the last 4 bytes. The hash
        // covers everything before both.
        uint nMAC = System.BitConverter.ToUInt32(key, 0);
        for (int i = 0; i < 4; ++i)
            key[i] = pData[pData.Length - 4 + i];

        // This only updates bValid. The method still returns true.
        CheckDataValid(pData, pData.Length - 8, nMAC, key);

        // The mask changes in place, so byte 3 mixes with the already-updated byte 0. The random
        // part is 0 to 254, because Unity's integer Random.Range excludes its maximum.
        for (int i = 0; i < 4; ++i)
            key[i] = (byte)(key[i] ^ key[(i + 1) % 4] ^ (byte)Random.Range(0, 255));

        byBitmask = key;
        EXCELDATA_pData = pData;

        return true;
    }

    /// <summary>
    /// Reads a 16-bit sheet count and nNumSheets + 1 offsets of 3 bytes each. Sheet data starts
    /// after that table, at its 24-bit offset, with a 32-bit count and a 16-bit size ahead of the
    /// records.
    /// </summary>
    bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
    {
        uint nNumSheets;
        uint nGameDataOffset, nGameDataSize;

        byte[] pData;
        byte[] pOffsetTable;
        int offset = 0;

        ppGameData = null;
        if (nSheetIndex < 0 || EXCELDATA_pData == null)
        {
            return false;
        }

        pData = EXCELDATA_pData;
        pOffsetTable = pData;

        // The _S readers advance offset by ref, so the skip below starts after the count.
        nNumSheets = memFunc.MEM_ReadUint16_S(pOffsetTable, ref offset);

        if (nSheetIndex >= nNumSheets)
        {
            return false;
        }

        // 2 + (nNumSheets + 1) * 3 + nTextTableSize
        memFunc.MEM_Skip_S(pOffsetTable, ref offset, (nSheetIndex) * 3);
        nGameDataOffset = memFunc.MEM_ReadUint24_S(pOffsetTable, ref offset);
        nGameDataSize = memFunc.MEM_ReadUint24_S(pOffsetTable, ref offset) - nGameDataOffset;

        offset = 0;
        // With 1 sheet at offset 0, this lands at 2 + 6 = 8. The count is at 8 to 11, the size at
        // 12 to 13, and the records start at 14.
        memFunc.MEM_Skip_S(pOffsetTable, ref offset, (int)(2 + 3 * (nNumSheets + 1) + nGameDataOffset));

        // Only the low 16 bits of the stored count are kept.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pOffsetTable, ref offset);
        pRecordSize = memFunc.MEM_ReadUint16_S(pOffsetTable, ref offset);

        ppGameData = new byte[pRecordCount * pRecordSize];

        System.Buffer.BlockCopy(pOffsetTable, offset, ppGameData, 0, (int)(pRecordCount * pRecordSize));

        /* ------------------------------------------------ */

        pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

        return true;
    }


    /* ------------------------------------------------------ */
    /* --------------------- 텍스트 버퍼 --------------------- */
    /* ------------------------------------------------------ */

    public bool MEMORYTEXT_Create()
    {
        // Needed before the string getters. Loads the text asset and its entry count.
        return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
    }

    public string MEMORYTEXT_GetText(int nIndex)
    {
        if (nIndex < MEMORYTEXT_nRecordCount)
        {
            return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
        }

        return null;
    }

    /* ------------------------------------------------------ */
    /* ------------------------ 펑션 ------------------------ */
    /* ------------------------------------------------------ */

    string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        // Entry i's start and end come from the 24-bit offsets at 4 + 3i and 4 + 3(i+1). For i = 1
        // these are bytes 7 and 10.
        int textOffset = 4 + nIndex * 3;
        int textOffsetNext = 4 + (nIndex + 1) * 3;
        int nLength = 0;
	    
	    int nRtn, up; 
    	
        int OffsetBegin = (int)memFunc.MEM_ReadUint24(pData, textOffset);
        int OffsetEnd = (int)memFunc.MEM_ReadUint24(pData, textOffsetNext);

        // 첫번째 문자는 BOM에 대한 것이므로 무시
        if (nIndex == 0)
        {
            OffsetBegin += 2;
        }

        // 오프셋 - 2 했는데 도 길이 만큼 트림되는 것임.
        nLength = OffsetEnd - OffsetBegin;

        // Byte length halved and rounded up. For example, 7 bytes give 4 chars, the last one half
        // filled.
        char[] CharBuf = new char[(nLength + 1) / 2];


        System.Buffer.BlockCopy(pData, OffsetBegin, CharBuf, 0, nLength);

        

        // '\r' 이전까지만 사용
        nRtn = 0;
        // Everything from the first carriage return on is dropped. If there is none, the full
        // entry stays.
        up = CharBuf.Length;
        while (nRtn < up)
        {
            if (CharBuf[nRtn] == '\r')
                break;
            nRtn++;
        }

        char[] Buf = new char[nRtn];
        // The length argument is in bytes, two per char.
        System.Buffer.BlockCopy(CharBuf, 0, Buf, 0, Buf.Length * 2);

        string str = new string(Buf);
        return str;
    }


    /// <summary>
    /// Copies the loaded bytes into ppData and takes the entry count from the first 4 bytes,
    /// truncated to 16 bits.
    /// </summary>
    bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
    {
        int nSize, offset;
        byte[] pData = null;

        ppData = null;
        offset = 0;

        nSize = 0;

        nSize = EXCELDATA_LoadFullFile(pName, out pData);
        if (nSize < 0)
        {
            return false;
        }

        ppData = new byte[nSize];
        System.Buffer.BlockCopy(pData, 0, ppData, 0, nSize);

        offset = 0;
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref offset);

        return true;
    }
    int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int nSize, offset;

        // Looks the asset up as Data/ plus the name. A missing or non-TextAsset object gives null
        // here, and .bytes then throws.
        var oLoadAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/"+pName);        
        var oTextAsset = oLoadAsset as TextAsset;
        Stream oFile = new MemoryStream(oTextAsset.bytes);
        ppData = null;
        
        nSize = (int)oFile.Length;
        ppData = new byte[nSize];
        offset = 0;

        // Copies byte by byte until the stream ends, filling the whole array.
        while (oFile.Position < oFile.Length)
        {
            ppData[offset] = (byte)oFile.ReadByte();
            offset++;
        }

        oFile.Close();
        return nSize;
    }
}
