/*
 * Loads the PVP table from a binary asset and reads its fixed-size records by index. LoadGameData
 * and CreateGameData run inside Create, in that order: the first keeps the whole file and
 * byBitmask, the second copies sheet 0's records and their MAC into the PVP_DATABASE fields.
 * String getters read a two-byte text index from a record and resolve it against the text table
 * that MEMORYTEXT_Create loads separately. CheckAllData rehashes the records and ANDs the result
 * into bValid.
 */
using UnityEngine;
using System.IO;

public class CExcelData_PVP_DATA
{
    /* ----------------- 엑셀 데이터 ----------------- */
    byte[] EXCELDATA_pData;
    /* ------------ 텍스트 저장용 메모리 ------------ */
    byte[] MEMORYTEXT_pData;
    /// <summary>
    /// Zero until MEMORYTEXT_Create runs, which makes every string getter return null up to then.
    /// </summary>
    ushort MEMORYTEXT_nRecordCount;

    string strTextFileName;
    string strDataFileName;

    /* ------------------ 펑션 묶음 ------------------ */
    MemFunction.CMemFunc memFunc;

    /* ----------------- 임시 데이터 ----------------- */
    byte[] byBitmask;
    /// <summary>
    /// Once any MAC comparison fails this stays false, since each check is ANDed into it.
    /// </summary>
    bool bValid;

    /* ------------------- 시트 1 -------------------- */
    public ushort PVP_DATABASE_nRecordCount;
    public ushort PVP_DATABASE_nRecordSize;
    byte[] PVP_DATABASE_pData; // PVP_DATABASE
    /// <summary>
    /// Taken with byBitmask at load time; PVP_DATABASE_CheckValid compares a fresh MAC against it.
    /// </summary>
    uint PVP_DATABASE_nMAC;

    static CExcelData_PVP_DATA m_Instance;

    public CExcelData_PVP_DATA()
    {
        EXCELDATA_pData = null;

        memFunc = new MemFunction.CMemFunc();

        strTextFileName = "text_PVP_DATA";
        strDataFileName = "gamedata_PVP_DATA";
    }

    public bool IsValid()
    {
        return bValid;
    }

    /// <summary>
    /// Returns the updated bValid, so a pass here still returns false if an earlier check failed.
    /// </summary>
    bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        return (bValid &= (memFunc.MakeMAC(data, len, key) == nMAC));
    }

    public bool CheckAllData()
    {
        PVP_DATABASE_CheckValid();
        return bValid;
    }

    /* ------------------ 시트 1 체크 ------------------ */

    public bool PVP_DATABASE_CheckValid()
    {
        return (CheckDataValid(PVP_DATABASE_pData, PVP_DATABASE_nRecordCount * (int)PVP_DATABASE_nRecordSize, PVP_DATABASE_nMAC, byBitmask));
    }

    /* ------------------ 시트 1 쿼리 ------------------ */

    public byte PVP_DATABASE_GetPVP_CODE(int nIndex)
    {
        // Record layout: one byte at 0, a two-byte value at 1, and text indices at 3, 5 and 7,
        // ending at byte 9. With a record size of 9, record 3's STREAK_POINT is read at 3 * 9 + 1
        // = 28.
        return memFunc.MEM_ReadUint8(PVP_DATABASE_pData, nIndex * (int)PVP_DATABASE_nRecordSize + 0);
    }

    public ushort PVP_DATABASE_GetSTREAK_POINT(int nIndex)
    {
        return memFunc.MEM_ReadUint16(PVP_DATABASE_pData, nIndex * (int)PVP_DATABASE_nRecordSize + 1);
    }

    public string PVP_DATABASE_GetREWARD_TYPE(int nIndex)
    {
        // The stored value is a text index, not the text; indices at or above the loaded count
        // give null.
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(PVP_DATABASE_pData, nIndex * (int)PVP_DATABASE_nRecordSize + 3));
    }

    public string PVP_DATABASE_GetREWARD_AMOUNT(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(PVP_DATABASE_pData, nIndex * (int)PVP_DATABASE_nRecordSize + 5));
    }

    public string PVP_DATABASE_GetREWARD_IMG(int nIndex)
    {
        return MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(PVP_DATABASE_pData, nIndex * (int)PVP_DATABASE_nRecordSize + 7));
    }

    /* ------------------------------------------------------ */
    /* --------------------- 인터페이스 --------------------- */

    public static CExcelData_PVP_DATA instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_PVP_DATA();
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// Fails only when CreateGameData fails; the file MAC check inside LoadGameData affects bValid,
    /// not this result.
    /// </summary>
    public bool Create()
    {
        if (!LoadGameData())
        {
            return false;
        }

        if (!CreateGameData(0, out PVP_DATABASE_pData, ref PVP_DATABASE_nRecordCount, ref PVP_DATABASE_nRecordSize, ref PVP_DATABASE_nMAC))
        {
            return false;
        }

        return true;
    }

    bool LoadGameData()
    {
        byte[] pData;
        // The returned size is not used; a file under eight bytes puts the trailer reads below
        // outside the array.
        EXCELDATA_LoadFullFile(strDataFileName, out pData);
        byte[] key = new byte[4];

        /* ---------------- 파일 레벨 체크 ---------------- */
        // 마지막 8글자에는 파일체크용 데이터가 들어감 : MAC 4바이트, 키 4바이트
        for (int i = 0; i < 4; ++i)
            key[i] = pData[pData.Length - 8 + i];
        // The four MAC bytes are read in the machine's byte order.
        uint nMAC = System.BitConverter.ToUInt32(key, 0);
        for (int i = 0; i < 4; ++i)
            key[i] = pData[pData.Length - 4 + i];

        CheckDataValid(pData, pData.Length - 8, nMAC, key);

        // Each byte is XORed with its neighbour and a random 0 to 254 value, writing in place, so
        // key[3] is mixed with the already changed key[0] and byBitmask changes between runs.
        for (int i = 0; i < 4; ++i)
            key[i] = (byte)(key[i] ^ key[(i + 1) % 4] ^ (byte)Random.Range(0, 255));

        byBitmask = key;
        EXCELDATA_pData = pData;

        return true;
    }

    bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
    {
        uint nNumSheets;
        uint nGameDataOffset;

        byte[] pOffsetTable;
        int offset = 0;

        ppGameData = null;
        if (nSheetIndex < 0 || EXCELDATA_pData == null)
        {
            return false;
        }

        pOffsetTable = EXCELDATA_pData;

        nNumSheets = memFunc.MEM_ReadUint16_S(pOffsetTable, ref offset);

        // Sheet indices run from 0 to the two-byte sheet count minus one.
        if (nSheetIndex >= nNumSheets)
        {
            return false;
        }

        // 2 + (nNumSheets + 1) * 3 + nGameDataOffset
        memFunc.MEM_Skip_S(pOffsetTable, ref offset, (nSheetIndex) * 3);
        nGameDataOffset = memFunc.MEM_ReadUint24_S(pOffsetTable, ref offset);

        offset = 0;
        // For two sheets with sheet 0's entry at 0, the header starts at 2 + 3 * 3 = 11; after the
        // 4-byte count and 2-byte size, records start at 17.
        memFunc.MEM_Skip_S(pOffsetTable, ref offset, (int)(2 + 3 * (nNumSheets + 1) + nGameDataOffset));

        // Only the low 16 bits of the four-byte count are kept.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pOffsetTable, ref offset);
        pRecordSize = memFunc.MEM_ReadUint16_S(pOffsetTable, ref offset);

        ppGameData = new byte[pRecordCount * pRecordSize];

        System.Buffer.BlockCopy(pOffsetTable, offset, ppGameData, 0, (int)(pRecordCount * pRecordSize));

        pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

        return true;
    }

    /* ------------------------------------------------------ */
    /* --------------------- 텍스트 버퍼 --------------------- */
    /* ------------------------------------------------------ */

    public bool MEMORYTEXT_Create()
    {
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
        int OffsetBegin = (int)memFunc.MEM_ReadUint24(pData, 4 + nIndex * 3);
        // Offsets sit in three-byte entries after a four-byte count; string i runs from entry i to
        // entry i + 1.
        int OffsetEnd = (int)memFunc.MEM_ReadUint24(pData, 4 + (nIndex + 1) * 3);

        // 첫번째 문자는 BOM에 대한 것이므로 무시
        if (nIndex == 0)
        {
            OffsetBegin += 2;
        }

        int nLength = OffsetEnd - OffsetBegin;

        // Two bytes per char: offsets 40 and 50 give 10 bytes and 5 chars.
        char[] CharBuf = new char[(nLength + 1) / 2];
        // Bytes are copied into chars directly, so text is taken as UTF-16 in the machine's byte
        // order.
        System.Buffer.BlockCopy(pData, OffsetBegin, CharBuf, 0, nLength);

        // '\r' 이전까지만 사용
        int nRtn = 0;
        while (nRtn < CharBuf.Length)
        {
            if (CharBuf[nRtn] == '\r')
                break;
            nRtn++;
        }

        return new string(CharBuf, 0, nRtn);
    }

    bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
    {
        int nSize, offset;
        byte[] pData = null;

        ppData = null;

        nSize = EXCELDATA_LoadFullFile(pName, out pData);
        if (nSize < 0)
        {
            return false;
        }

        ppData = new byte[nSize];
        System.Buffer.BlockCopy(pData, 0, ppData, 0, nSize);

        offset = 0;
        // The first four bytes hold the string count; only their low 16 bits are kept.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref offset);

        return true;
    }

    int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int nSize, offset;

        // The asset is looked up under the Data/ prefix, and the cast yields null if it is not a
        // TextAsset, making the bytes read below throw.
        var oLoadAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName);
        var oTextAsset = oLoadAsset as TextAsset;
        Stream oFile = new MemoryStream(oTextAsset.bytes);

        nSize = (int)oFile.Length;
        ppData = new byte[nSize];
        offset = 0;

        while (oFile.Position < oFile.Length)
        {
            ppData[offset] = (byte)oFile.ReadByte();
            offset++;
        }

        oFile.Close();
        return nSize;
    }
}
