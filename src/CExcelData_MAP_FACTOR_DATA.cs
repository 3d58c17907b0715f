/*
 * Loads a packed binary table from an asset bundle, checks it against a MAC stored at the end of
 * the file, and serves typed per-record reads of map factor values. Create must run first.
 * LoadGameData reads the whole data asset and derives a mask key. CreateGameData then copies sheet
 * 0's records into MAP_FACTOR_DATABASE_pData and keeps a MAC of that copy made with the mask.
 * Getters read fixed byte offsets inside each record, and CheckAllData recomputes the MAC so that
 * a changed copy clears bValid. The text buffer is filled separately by MEMORYTEXT_Create and is
 * read through MEMORYTEXT_GetText.
 */
using UnityEngine;
using System.IO;

public class CExcelData_MAP_FACTOR_DATA
{
    /* ----------------- 엑셀 데이터 ----------------- */
    byte[] EXCELDATA_pData;
    /* ------------ 텍스트 저장용 메모리 ------------ */
    byte[] MEMORYTEXT_pData;
    /// <summary>
    /// Entry count taken from the first 4 bytes of the text file and cut to 16 bits. It stays 0
    /// until MEMORYTEXT_Create runs, so until then MEMORYTEXT_GetText returns null for every
    /// non-negative index.
    /// </summary>
    ushort MEMORYTEXT_nRecordCount;

    string strTextFileName;
    string strDataFileName;

    /* ------------------ 펑션 묶음 ------------------ */
    MemFunction.CMemFunc memFunc;

    /* ----------------- 임시 데이터 ----------------- */
    byte[] byBitmask;
    /// <summary>
    /// Starts false as a field default and is changed only by AND-ing in each MAC comparison in
    /// CheckDataValid, so once false it stays false for the life of the instance.
    /// </summary>
    bool bValid;

    /* ------------------- 시트 1 -------------------- */
    public ushort MAP_FACTOR_DATABASE_nRecordCount;
    /// <summary>
    /// Bytes per record, as read from the sheet header. Every getter multiplies the row index by
    /// it, and the fields read below span bytes 0 to 51 of a record.
    /// </summary>
    public ushort MAP_FACTOR_DATABASE_nRecordSize;
    byte[] MAP_FACTOR_DATABASE_pData; // MAP_FACTOR_DATABASE
    /// <summary>
    /// MAC of the record copy, taken in CreateGameData with byBitmask as key.
    /// MAP_FACTOR_DATABASE_CheckValid recomputes it and compares against this value.
    /// </summary>
    uint MAP_FACTOR_DATABASE_nMAC;

    /* ------------------------------------------------------ */
    /* ---------------- 엑셀 인스턴스 생성/삭제 ---------------- */

    static CExcelData_MAP_FACTOR_DATA m_Instance;

    public CExcelData_MAP_FACTOR_DATA()
    {
        EXCELDATA_pData = null;

        memFunc = new MemFunction.CMemFunc();

        strTextFileName = "text_MAP_FACTOR_DATA";
        strDataFileName = "gamedata_MAP_FACTOR_DATA";
    }

    public bool IsValid()
    {
        return bValid;
    }

    /// <summary>
    /// Computes the MAC of the first len bytes of data with key and ANDs the match into bValid. It
    /// returns the combined flag, not just this comparison, so after any earlier failure every call
    /// returns false.
    /// </summary>
    bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        return (bValid &= (memFunc.MakeMAC(data, len, key) == nMAC));
    }

    /// <summary>
    /// With one sheet this re-verifies only MAP_FACTOR_DATABASE_pData, but the returned bValid also
    /// carries the whole-file comparison made in LoadGameData.
    /// </summary>
    public bool CheckAllData()
    {

        MAP_FACTOR_DATABASE_CheckValid();
        return bValid;
    }

    /* ------------------ 시트 1 체크 ------------------ */

    public bool MAP_FACTOR_DATABASE_CheckValid()
    {
        // The length is count times size in int arithmetic, e.g. 10 records of 52 bytes gives 520.
        // That is the same span and the same byBitmask key CreateGameData hashed, so the result
        // matches the stored MAC unless the copy was changed.
        return (CheckDataValid(MAP_FACTOR_DATABASE_pData,
            MAP_FACTOR_DATABASE_nRecordCount * (int)MAP_FACTOR_DATABASE_nRecordSize, MAP_FACTOR_DATABASE_nMAC, byBitmask));
    }

    /* ------------------ 시트 1 쿼리 ------------------ */

    public float MAP_FACTOR_DATABASE_GetGOLD_QUOT(int nIndex)
    {
        // Record nIndex starts at nIndex * nRecordSize. For example, index 3 with 52-byte records
        // reads the float at byte 156. Nothing here checks the index, so callers must keep it
        // below MAP_FACTOR_DATABASE_nRecordCount.
        return memFunc.MEM_ReadFloat32(MAP_FACTOR_DATABASE_pData, nIndex * (int)MAP_FACTOR_DATABASE_nRecordSize + 0);
    }

    public float MAP_FACTOR_DATABASE_GetGOLD_NORM(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(MAP_FACTOR_DATABASE_pData, nIndex * (int)MAP_FACTOR_DATABASE_nRecordSize + 4);
    }

    public float MAP_FACTOR_DATABASE_GetBASE_GOLD_VALUE(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(MAP_FACTOR_DATABASE_pData, nIndex * (int)MAP_FACTOR_DATABASE_nRecordSize + 8);
    }

    public float MAP_FACTOR_DATABASE_GetMEDAL_QUOT(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(MAP_FACTOR_DATABASE_pData, nIndex * (int)MAP_FACTOR_DATABASE_nRecordSize + 12);
    }

    public float MAP_FACTOR_DATABASE_GetMEDAL_NORM(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(MAP_FACTOR_DATABASE_pData, nIndex * (int)MAP_FACTOR_DATABASE_nRecordSize + 16);
    }

    public float MAP_FACTOR_DATABASE_GetBASE_MEDAL_VALUE(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(MAP_FACTOR_DATABASE_pData, nIndex * (int)MAP_FACTOR_DATABASE_nRecordSize + 20);
    }

    public float MAP_FACTOR_DATABASE_GetMONSTER_QUOT(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(MAP_FACTOR_DATABASE_pData, nIndex * (int)MAP_FACTOR_DATABASE_nRecordSize + 24);
    }

    public float MAP_FACTOR_DATABASE_GetMONSTER_NORM(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(MAP_FACTOR_DATABASE_pData, nIndex * (int)MAP_FACTOR_DATABASE_nRecordSize + 28);
    }

    public float MAP_FACTOR_DATABASE_GetBASE_MONSTER_VALUE(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(MAP_FACTOR_DATABASE_pData, nIndex * (int)MAP_FACTOR_DATABASE_nRecordSize + 32);
    }

    /// <summary>
    /// The one-byte fields at 36 and 37 mean the next floats start at 38 and 42, not on a multiple
    /// of four. All reads are by byte offset into the array.
    /// </summary>
    public byte MAP_FACTOR_DATABASE_GetMAX_MONSTER_LEVEL(int nIndex)
    {
        return memFunc.MEM_ReadUint8(MAP_FACTOR_DATABASE_pData, nIndex * (int)MAP_FACTOR_DATABASE_nRecordSize + 36);
    }

    public byte MAP_FACTOR_DATABASE_GetMAX_STAGE(int nIndex)
    {
        return memFunc.MEM_ReadUint8(MAP_FACTOR_DATABASE_pData, nIndex * (int)MAP_FACTOR_DATABASE_nRecordSize + 37);
    }

    public float MAP_FACTOR_DATABASE_GetHP_NORM(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(MAP_FACTOR_DATABASE_pData, nIndex * (int)MAP_FACTOR_DATABASE_nRecordSize + 38);
    }

    public float MAP_FACTOR_DATABASE_GetHP_QUOT(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(MAP_FACTOR_DATABASE_pData, nIndex * (int)MAP_FACTOR_DATABASE_nRecordSize + 42);
    }

    /// <summary>
    /// A 32-bit unsigned value at 46. MAX_FLOOR follows as a 16-bit value at 50, the last field
    /// read from a record.
    /// </summary>
    public uint MAP_FACTOR_DATABASE_GetHP_START(int nIndex)
    {
        return memFunc.MEM_ReadUint32(MAP_FACTOR_DATABASE_pData, nIndex * (int)MAP_FACTOR_DATABASE_nRecordSize + 46);
    }

    public ushort MAP_FACTOR_DATABASE_GetMAX_FLOOR(int nIndex)
    {
        return memFunc.MEM_ReadUint16(MAP_FACTOR_DATABASE_pData, nIndex * (int)MAP_FACTOR_DATABASE_nRecordSize + 50);
    }

    /* ------------------------------------------------------ */
    /* --------------------- 인터페이스 --------------------- */

    public static CExcelData_MAP_FACTOR_DATA instance
    {
        get
        {
            // The instance is created on first access with no locking. Its constructor loads
            // nothing, so callers still need Create.
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_MAP_FACTOR_DATA();
            }
            return m_Instance;
        }
    }
	
    /// <summary>
    /// The order matters: CreateGameData needs EXCELDATA_pData and byBitmask, which LoadGameData
    /// sets. If sheet 0 is missing, MAP_FACTOR_DATABASE_pData is left null and false is returned.
    /// </summary>
    public bool Create()
    {
        if (!LoadGameData())
        {
            return false;
        }


        /* ------------------ 시트 1 ------------------ */

        if (!CreateGameData(0, out MAP_FACTOR_DATABASE_pData,
            ref MAP_FACTOR_DATABASE_nRecordCount,
            ref MAP_FACTOR_DATABASE_nRecordSize,
            ref MAP_FACTOR_DATABASE_nMAC))
        {
            return false;
        }



        return true;
    }

    bool LoadGameData()
    {
        byte[] pData;
        // The returned size is ignored, and pData.Length is used below. A file shorter than 8
        // bytes makes the indexing below throw.
        EXCELDATA_LoadFullFile(strDataFileName, out pData);
        byte[] key = new byte[4];

        /* ---------------- 파일 레벨 체크 ---------------- */
        // 마지막 8글자에는 파일체크용 데이터가 들어감
        // MAC과 쓰루틴이 반대임..

        for (int i = 0;i < 4; ++i)
            key[i] = pData[pData.Length - 8 + i];
        // Bytes Length-8 to Length-5 hold the expected MAC, and bytes Length-4 to Length-1 hold
        // the key. The MAC covers every byte before them.
        uint nMAC = System.BitConverter.ToUInt32(key, 0);
        for (int i = 0; i < 4; ++i)
            key[i] = pData[pData.Length - 4 + i];

        // The result only feeds bValid. LoadGameData returns true whatever the comparison gives.
        CheckDataValid(pData, pData.Length - 8, nMAC, key);

        // Each byte is XORed with its right neighbour and a random byte. Because key changes in
        // place, at i = 3 the neighbour key[0] is already the new value. Unity's integer
        // Random.Range excludes 255, so the random byte is 0 to 254.
        for (int i = 0; i < 4; ++i)
            key[i] = (byte)(key[i] ^ key[(i + 1) % 4] ^ (byte)Random.Range(0, 255));

        // The same array becomes the mask for this run, and every later sheet MAC uses it.
        byBitmask = key;
        EXCELDATA_pData = pData;

        return true;
    }

    /// <summary>
    /// Layout read here: a 16-bit sheet count, then nNumSheets + 1 offsets of 24 bits each, then
    /// sheet data. Sheet i starts offset[i] bytes past the end of that table and begins with a
    /// 32-bit record count and a 16-bit record size.
    /// </summary>
    bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
    {
        uint nNumSheets;
        uint nGameDataOffset, nGameDataSize;

        byte[] pData;
        byte[] pOffsetTable;
        int offset = 0;

        ppGameData = null;
        // This fails with ppGameData null when no file was loaded or the index is negative.
        if (nSheetIndex < 0 || EXCELDATA_pData == null)
        {
            return false;
        }

        pData = EXCELDATA_pData;
        pOffsetTable = pData;

        // The _S readers take offset by ref and move it past what they read, so the skip below
        // starts right after the count.
        nNumSheets = memFunc.MEM_ReadUint16_S(pOffsetTable, ref offset);

        if (nSheetIndex >= nNumSheets)
        {
            return false;
        }

        // 2 + (nNumSheets + 1) * 3 + nTextTableSize
        memFunc.MEM_Skip_S(pOffsetTable, ref offset, (nSheetIndex) * 3);
        // With 2 sheets, asking for sheet 1 skips 3 bytes, reads offset[1] from bytes 5 to 7, then
        // reads offset[2] from bytes 8 to 10.
        nGameDataOffset = memFunc.MEM_ReadUint24_S(pOffsetTable, ref offset);
        nGameDataSize = memFunc.MEM_ReadUint24_S(pOffsetTable, ref offset) - nGameDataOffset;

        offset = 0;
        // Restarts at 0 and jumps to the sheet. With one sheet and offset[0] = 0 this is 2 + 3*2 +
        // 0 = 8, so the count sits at 8 to 11, the size at 12 to 13, and the records start at 14.
        memFunc.MEM_Skip_S(pOffsetTable, ref offset, (int)(2 + 3 * (nNumSheets + 1) + nGameDataOffset));

        // The 32-bit count is cut to 16 bits. The copy below takes exactly count * size bytes
        // after the 6-byte header.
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
        // Fills MEMORYTEXT_pData and MEMORYTEXT_nRecordCount, which MEMORYTEXT_GetText depends on.
        return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
    }

    public string MEMORYTEXT_GetText(int nIndex)
    {
        // Only the upper bound is tested, so callers must also pass a non-negative index.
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
        // Text layout: a 32-bit entry count, then 24-bit offsets of 3 bytes each. Entry i runs
        // from offset[i] to offset[i+1], so entry 2 reads its bounds at bytes 10 and 13. The
        // offsets are positions in the same buffer.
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

        // Two bytes per char, rounded up. 10 bytes give 5 chars, and 9 bytes also give 5, with the
        // last char's high byte left zero. The bytes are copied raw, so the platform's char byte
        // order decides how they read as UTF-16.
        char[] CharBuf = new char[(nLength + 1) / 2];


        System.Buffer.BlockCopy(pData, OffsetBegin, CharBuf, 0, nLength);

        

        // '\r' 이전까지만 사용
        nRtn = 0;
        // Stops at the first carriage return and drops everything from it on. Without one, the
        // whole entry is kept.
        up = CharBuf.Length;
        while (nRtn < up)
        {
            if (CharBuf[nRtn] == '\r')
                break;
            nRtn++;
        }

        char[] Buf = new char[nRtn];
        // BlockCopy counts bytes, hence Buf.Length * 2.
        System.Buffer.BlockCopy(CharBuf, 0, Buf, 0, Buf.Length * 2);

        string str = new string(Buf);
        return str;
    }


    /// <summary>
    /// Keeps its own copy of the loaded bytes and reads the entry count from the first 4 bytes, cut
    /// to 16 bits.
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

        // The asset must be a TextAsset under Data/. Otherwise the as-cast gives null and reading
        // .bytes throws.
        var oLoadAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/"+pName);        
        var oTextAsset = oLoadAsset as TextAsset;
        Stream oFile = new MemoryStream(oTextAsset.bytes);
        ppData = null;
        
        nSize = (int)oFile.Length;
        ppData = new byte[nSize];
        offset = 0;

        // Copies one byte at a time until the stream is exhausted, so every slot of the nSize-long
        // array is filled.
        while (oFile.Position < oFile.Length)
        {
            ppData[offset] = (byte)oFile.ReadByte();
            offset++;
        }

        oFile.Close();
        return nSize;
    }
}
