/*
 * Loads the mission table from an asset bundle, verifies the file against its trailing MAC, and
 * exposes per-record reads of mission numbers and text. Create runs LoadGameData, which keeps the
 * raw file and a randomised mask key, and then CreateGameData, which copies sheet 0's records and
 * records their MAC under that mask. Three getters turn a 16-bit text index into a string through
 * MEMORYTEXT_GetText, which needs MEMORYTEXT_Create first. Calling CheckAllData recomputes the
 * record MAC and ANDs the outcome into bValid, which IsValid reports.
 */
using UnityEngine;
using System.IO;

public class CExcelData_MISSION_DATA
{
    /* ----------------- 엑셀 데이터 ----------------- */
    byte[] EXCELDATA_pData;
    /* ------------ 텍스트 저장용 메모리 ------------ */
    byte[] MEMORYTEXT_pData;
    /// <summary>
    /// Zero until MEMORYTEXT_Create runs, so the text getters return null until then.
    /// </summary>
    ushort MEMORYTEXT_nRecordCount;

    string strTextFileName;
    string strDataFileName;

    /* ------------------ 펑션 묶음 ------------------ */
    MemFunction.CMemFunc memFunc;

    /* ----------------- 임시 데이터 ----------------- */
    byte[] byBitmask;
    /// <summary>
    /// Default false and only ever AND-ed with MAC comparisons, so it cannot turn back once
    /// cleared.
    /// </summary>
    bool bValid;

    /* ------------------- 시트 1 -------------------- */
    public ushort MISSION_DATABASE_nRecordCount;
    /// <summary>
    /// Bytes per record from the sheet header. The reads below touch bytes 0 to 33 of each record.
    /// </summary>
    public ushort MISSION_DATABASE_nRecordSize;
    byte[] MISSION_DATABASE_pData; // MISSION_DATABASE
    /// <summary>
    /// MAC of the record copy under byBitmask, made in CreateGameData and compared in
    /// MISSION_DATABASE_CheckValid.
    /// </summary>
    uint MISSION_DATABASE_nMAC;

    /* ------------------------------------------------------ */
    /* ---------------- 엑셀 인스턴스 생성/삭제 ---------------- */

    static CExcelData_MISSION_DATA m_Instance;

    public CExcelData_MISSION_DATA()
    {
        EXCELDATA_pData = null;

        memFunc = new MemFunction.CMemFunc();

        strTextFileName = "text_MISSION_DATA";
        strDataFileName = "gamedata_MISSION_DATA";
    }

    public bool IsValid()
    {
        return bValid;
    }

    /// <summary>
    /// The return value is the accumulated bValid, so one earlier failure makes every later call
    /// return false.
    /// </summary>
    bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        return (bValid &= (memFunc.MakeMAC(data, len, key) == nMAC));
    }

    public bool CheckAllData()
    {

        // The only sheet here. The returned flag also includes the whole-file comparison from
        // LoadGameData.
        MISSION_DATABASE_CheckValid();
        return bValid;
    }

    /* ------------------ 시트 1 체크 ------------------ */

    public bool MISSION_DATABASE_CheckValid()
    {
        return (CheckDataValid(MISSION_DATABASE_pData,
            MISSION_DATABASE_nRecordCount * (int)MISSION_DATABASE_nRecordSize, MISSION_DATABASE_nMAC, byBitmask));
    }

    /* ------------------ 시트 1 쿼리 ------------------ */

    public uint MISSION_DATABASE_GetINDEX(int nIndex)
    {
        // With a 34-byte record size, row 2 starts at 68, so INDEX is read at 68 and INDEX_DATA at
        // 72. nIndex must stay below MISSION_DATABASE_nRecordCount, since nothing checks it here.
        return memFunc.MEM_ReadUint32(MISSION_DATABASE_pData, nIndex * (int)MISSION_DATABASE_nRecordSize + 0);
    }

    public uint MISSION_DATABASE_GetINDEX_DATA(int nIndex)
    {
        return memFunc.MEM_ReadUint32(MISSION_DATABASE_pData, nIndex * (int)MISSION_DATABASE_nRecordSize + 4);
    }

    public float MISSION_DATABASE_GetMISSION_VALUE(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(MISSION_DATABASE_pData, nIndex * (int)MISSION_DATABASE_nRecordSize + 8);
    }

    public byte MISSION_DATABASE_GetMISSION_REPEAT(int nIndex)
    {
        // The single byte at 12 leaves the text index of MISSION_NAME at 13 and of MISSION_DESC at
        // 15, odd offsets read straight from the byte array.
        return memFunc.MEM_ReadUint8(MISSION_DATABASE_pData, nIndex * (int)MISSION_DATABASE_nRecordSize + 12);
    }

    public string MISSION_DATABASE_GetMISSION_NAME(int nIndex)
    {
        // Reads a 16-bit text index, not a string, and resolves it in the text buffer. An index at
        // or past MEMORYTEXT_nRecordCount gives null.
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(MISSION_DATABASE_pData, nIndex * (int)MISSION_DATABASE_nRecordSize + 13));
    }

    public string MISSION_DATABASE_GetMISSION_DESC(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(MISSION_DATABASE_pData, nIndex * (int)MISSION_DATABASE_nRecordSize + 15));
    }

    public byte MISSION_DATABASE_GetREWARD_TYPE(int nIndex)
    {
        // One byte at 17, followed by three 32-bit values at 18, 22 and 26.
        return memFunc.MEM_ReadUint8(MISSION_DATABASE_pData, nIndex * (int)MISSION_DATABASE_nRecordSize + 17);
    }

    public uint MISSION_DATABASE_GetREWARD_INDEX(int nIndex)
    {
        return memFunc.MEM_ReadUint32(MISSION_DATABASE_pData, nIndex * (int)MISSION_DATABASE_nRecordSize + 18);
    }

    public uint MISSION_DATABASE_GetREWARD_INDEX2(int nIndex)
    {
        return memFunc.MEM_ReadUint32(MISSION_DATABASE_pData, nIndex * (int)MISSION_DATABASE_nRecordSize + 22);
    }

    public uint MISSION_DATABASE_GetREWARD_VALUE(int nIndex)
    {
        return memFunc.MEM_ReadUint32(MISSION_DATABASE_pData, nIndex * (int)MISSION_DATABASE_nRecordSize + 26);
    }

    public string MISSION_DATABASE_GetNOT_REWARD_CONCEPT(int nIndex)
    {
        // Another text index, at 30. MISSION_COUNT at 32 is the last field read.
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(MISSION_DATABASE_pData, nIndex * (int)MISSION_DATABASE_nRecordSize + 30));
    }

    public ushort MISSION_DATABASE_GetMISSION_COUNT(int nIndex)
    {
        return memFunc.MEM_ReadUint16(MISSION_DATABASE_pData, nIndex * (int)MISSION_DATABASE_nRecordSize + 32);
    }

    /* ------------------------------------------------------ */
    /* --------------------- 인터페이스 --------------------- */

    public static CExcelData_MISSION_DATA instance
    {
        get
        {
            // Lazily created with no locking. The constructor only sets the asset names, so Create
            // must still be called.
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_MISSION_DATA();
            }
            return m_Instance;
        }
    }
	
    /// <summary>
    /// LoadGameData must come first, because it sets EXCELDATA_pData and byBitmask for
    /// CreateGameData. If sheet 0 is absent, MISSION_DATABASE_pData ends up null and false is
    /// returned.
    /// </summary>
    public bool Create()
    {
        if (!LoadGameData())
        {
            return false;
        }


        /* ------------------ 시트 1 ------------------ */

        if (!CreateGameData(0, out MISSION_DATABASE_pData,
            ref MISSION_DATABASE_nRecordCount,
            ref MISSION_DATABASE_nRecordSize,
            ref MISSION_DATABASE_nMAC))
        {
            return false;
        }



        return true;
    }

    bool LoadGameData()
    {
        byte[] pData;
        // The returned size is ignored. Files shorter than 8 bytes make the indexing below throw.
        EXCELDATA_LoadFullFile(strDataFileName, out pData);
        byte[] key = new byte[4];

        /* ---------------- 파일 레벨 체크 ---------------- */
        // 마지막 8글자에는 파일체크용 데이터가 들어감
        // MAC과 쓰루틴이 반대임..

        for (int i = 0;i < 4; ++i)
            key[i] = pData[pData.Length - 8 + i];
        // The MAC is read from the 4 bytes at Length-8, and the key from the last 4 bytes. Both
        // are excluded from the hashed span.
        uint nMAC = System.BitConverter.ToUInt32(key, 0);
        for (int i = 0; i < 4; ++i)
            key[i] = pData[pData.Length - 4 + i];

        // The outcome lands only in bValid. LoadGameData returns true regardless.
        CheckDataValid(pData, pData.Length - 8, nMAC, key);

        // In-place mixing means byte 3 uses the new byte 0. Each random value is 0 to 254, because
        // the integer Random.Range excludes its maximum.
        for (int i = 0; i < 4; ++i)
            key[i] = (byte)(key[i] ^ key[(i + 1) % 4] ^ (byte)Random.Range(0, 255));

        byBitmask = key;
        EXCELDATA_pData = pData;

        return true;
    }

    /// <summary>
    /// Reads a 16-bit sheet count, then nNumSheets + 1 offsets of 24 bits, then sheet data
    /// positioned past that table. Each sheet opens with a 32-bit count and a 16-bit size, followed
    /// by the records.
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

        // The _S calls advance offset by ref, so the next read picks up after the count.
        nNumSheets = memFunc.MEM_ReadUint16_S(pOffsetTable, ref offset);

        if (nSheetIndex >= nNumSheets)
        {
            return false;
        }

        // 2 + (nNumSheets + 1) * 3 + nTextTableSize
        memFunc.MEM_Skip_S(pOffsetTable, ref offset, (nSheetIndex) * 3);
        // For sheet 0 the skip is 0, so offset[0] comes from bytes 2 to 4 and offset[1] from bytes
        // 5 to 7.
        nGameDataOffset = memFunc.MEM_ReadUint24_S(pOffsetTable, ref offset);
        nGameDataSize = memFunc.MEM_ReadUint24_S(pOffsetTable, ref offset) - nGameDataOffset;

        offset = 0;
        // One sheet at offset 0 gives 2 + 6 + 0 = 8. The header then takes bytes 8 to 13, and the
        // records begin at 14.
        memFunc.MEM_Skip_S(pOffsetTable, ref offset, (int)(2 + 3 * (nNumSheets + 1) + nGameDataOffset));

        // The stored 32-bit count is narrowed to its low 16 bits.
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
        // Must run before the three string getters. It sets the buffer and the entry count.
        return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
    }

    public string MEMORYTEXT_GetText(int nIndex)
    {
        // Only the upper bound is checked, so negative indices must be avoided by callers.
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
        // Bounds for entry i come from 24-bit offsets at 4 + 3i and 4 + 3(i+1). For entry 3 these
        // are bytes 13 and 16.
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

        // Rounds the byte count up to whole chars. An 8-byte entry gives 4 chars, and a 9-byte
        // entry gives 5, with the last char half filled.
        char[] CharBuf = new char[(nLength + 1) / 2];


        System.Buffer.BlockCopy(pData, OffsetBegin, CharBuf, 0, nLength);

        

        // '\r' 이전까지만 사용
        nRtn = 0;
        // Keeps the chars before the first carriage return, or all of them if there is none.
        up = CharBuf.Length;
        while (nRtn < up)
        {
            if (CharBuf[nRtn] == '\r')
                break;
            nRtn++;
        }

        char[] Buf = new char[nRtn];
        // Bytes, not chars, are counted, hence the factor of two.
        System.Buffer.BlockCopy(CharBuf, 0, Buf, 0, Buf.Length * 2);

        string str = new string(Buf);
        return str;
    }


    /// <summary>
    /// Copies the loaded file into ppData and reads the entry count from its first 4 bytes, cut to
    /// 16 bits.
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

        // The object must be a TextAsset under Data/. Otherwise the as-cast yields null and .bytes
        // throws.
        var oLoadAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/"+pName);        
        var oTextAsset = oLoadAsset as TextAsset;
        Stream oFile = new MemoryStream(oTextAsset.bytes);
        ppData = null;
        
        nSize = (int)oFile.Length;
        ppData = new byte[nSize];
        offset = 0;

        // Byte-by-byte copy until the stream ends, so the whole nSize-long array is filled.
        while (oFile.Position < oFile.Length)
        {
            ppData[offset] = (byte)oFile.ReadByte();
            offset++;
        }

        oFile.Close();
        return nSize;
    }
}
