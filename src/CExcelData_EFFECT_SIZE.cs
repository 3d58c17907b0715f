/*
 * Provides the effect size table: one sheet of fixed-size records, each an ID followed by five
 * floats, plus a text table that this sheet never reads from. Create loads the data file, checks
 * its MAC using the key in the 8-byte trailer, and replaces the key with a random per-run mask. It
 * then copies sheet 0 into its own buffer and hashes it under that mask.
 * EFFECT_SIZEBASE_CheckValid repeats that hash to detect later changes. Every check ANDs into one
 * validity flag.
 */
using UnityEngine;
using System.IO;

public class CExcelData_EFFECT_SIZE
{
    /* ----------------- 엑셀 데이터 ----------------- */
    byte[] EXCELDATA_pData;
    /* ------------ 텍스트 저장용 메모리 ------------ */
    byte[] MEMORYTEXT_pData;
    /// <summary>
    /// Text-table size from the first four bytes of the text file; 0 until MEMORYTEXT_Create runs.
    /// </summary>
    ushort MEMORYTEXT_nRecordCount;

    string strTextFileName;
    string strDataFileName;

    /* ------------------ 펑션 묶음 ------------------ */
    MemFunction.CMemFunc memFunc;

    /* ----------------- 임시 데이터 ----------------- */
    byte[] byBitmask;
    /// <summary>
    /// Shared by the file-level and sheet-level checks. One failure keeps it false.
    /// </summary>
    bool bValid;

    /* ------------------- 시트 1 -------------------- */
    public ushort EFFECT_SIZEBASE_nRecordCount;
    /// <summary>
    /// Record stride. The columns here end at byte 24, so with that stride row 2's SIZE_3 sits at 2
    /// × 24 + 12 = 60.
    /// </summary>
    public ushort EFFECT_SIZEBASE_nRecordSize;
    byte[] EFFECT_SIZEBASE_pData; // EFFECT_SIZEBASE
    /// <summary>
    /// Hash of the copied records under byBitmask, taken in CreateGameData and compared in
    /// EFFECT_SIZEBASE_CheckValid.
    /// </summary>
    uint EFFECT_SIZEBASE_nMAC;

    static CExcelData_EFFECT_SIZE m_Instance;

    public CExcelData_EFFECT_SIZE()
    {
        EXCELDATA_pData = null;

        memFunc = new MemFunction.CMemFunc();

        strTextFileName = "text_EFFECT_SIZE";
        strDataFileName = "gamedata_EFFECT_SIZE";
    }

    public bool IsValid()
    {
        return bValid;
    }

    bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        // The MAC is always recomputed, and the flag can only go from true to false.
        return (bValid &= (memFunc.MakeMAC(data, len, key) == nMAC));
    }

    public bool CheckAllData()
    {
        EFFECT_SIZEBASE_CheckValid();
        return bValid;
    }

    /* ------------------ 시트 1 체크 ------------------ */

    public bool EFFECT_SIZEBASE_CheckValid()
    {
        // Same span and mask as at load, so the check is only meaningful after Create.
        return (CheckDataValid(EFFECT_SIZEBASE_pData, EFFECT_SIZEBASE_nRecordCount * (int)EFFECT_SIZEBASE_nRecordSize, EFFECT_SIZEBASE_nMAC, byBitmask));
    }

    /* ------------------ 시트 1 쿼리 ------------------ */

    public uint EFFECT_SIZEBASE_GetEFFECT_ID(int nIndex)
    {
        return memFunc.MEM_ReadUint32(EFFECT_SIZEBASE_pData, nIndex * (int)EFFECT_SIZEBASE_nRecordSize + 0);
    }

    public float EFFECT_SIZEBASE_GetSIZE_1(int nIndex)
    {
        // The five float columns follow the 4-byte ID at 4-byte steps: 4, 8, 12, 16, 20.
        return memFunc.MEM_ReadFloat32(EFFECT_SIZEBASE_pData, nIndex * (int)EFFECT_SIZEBASE_nRecordSize + 4);
    }

    public float EFFECT_SIZEBASE_GetSIZE_2(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(EFFECT_SIZEBASE_pData, nIndex * (int)EFFECT_SIZEBASE_nRecordSize + 8);
    }

    public float EFFECT_SIZEBASE_GetSIZE_3(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(EFFECT_SIZEBASE_pData, nIndex * (int)EFFECT_SIZEBASE_nRecordSize + 12);
    }

    public float EFFECT_SIZEBASE_GetSIZE_4(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(EFFECT_SIZEBASE_pData, nIndex * (int)EFFECT_SIZEBASE_nRecordSize + 16);
    }

    public float EFFECT_SIZEBASE_GetSIZE_5(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(EFFECT_SIZEBASE_pData, nIndex * (int)EFFECT_SIZEBASE_nRecordSize + 20);
    }

    /* ------------------------------------------------------ */
    /* --------------------- 인터페이스 --------------------- */

    public static CExcelData_EFFECT_SIZE instance
    {
        get
        {
            if (m_Instance == null)
            {
                // Created on first use and then reused. It is not loaded until Create is called.
                m_Instance = new CExcelData_EFFECT_SIZE();
            }
            return m_Instance;
        }
    }

    public bool Create()
    {
        if (!LoadGameData())
        {
            return false;
        }

        // Must come after LoadGameData, which supplies both the file buffer and the mask this step
        // hashes with.
        if (!CreateGameData(0, out EFFECT_SIZEBASE_pData, ref EFFECT_SIZEBASE_nRecordCount, ref EFFECT_SIZEBASE_nRecordSize, ref EFFECT_SIZEBASE_nMAC))
        {
            return false;
        }

        return true;
    }

    bool LoadGameData()
    {
        byte[] pData;
        EXCELDATA_LoadFullFile(strDataFileName, out pData);
        byte[] key = new byte[4];

        /* ---------------- 파일 레벨 체크 ---------------- */
        // 마지막 8글자에는 파일체크용 데이터가 들어감 : MAC 4바이트, 키 4바이트
        for (int i = 0; i < 4; ++i)
            key[i] = pData[pData.Length - 8 + i];
        uint nMAC = System.BitConverter.ToUInt32(key, 0);
        for (int i = 0; i < 4; ++i)
            key[i] = pData[pData.Length - 4 + i];

        // Checks all but the last 8 bytes. Failure only clears bValid, and loading continues.
        CheckDataValid(pData, pData.Length - 8, nMAC, key);

        for (int i = 0; i < 4; ++i)
            key[i] = (byte)(key[i] ^ key[(i + 1) % 4] ^ (byte)Random.Range(0, 255));

        // The random mix means the mask, and so every sheet MAC, is different on each run.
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

        // Valid sheet indexes are 0 to nNumSheets − 1.
        if (nSheetIndex >= nNumSheets)
        {
            return false;
        }

        // 2 + (nNumSheets + 1) * 3 + nGameDataOffset
        memFunc.MEM_Skip_S(pOffsetTable, ref offset, (nSheetIndex) * 3);
        nGameDataOffset = memFunc.MEM_ReadUint24_S(pOffsetTable, ref offset);

        offset = 0;
        // The data region begins after the 2-byte count and nNumSheets + 1 three-byte offsets. For
        // three sheets with this one at offset 100, the header is at 2 + 12 + 100 = 114.
        memFunc.MEM_Skip_S(pOffsetTable, ref offset, (int)(2 + 3 * (nNumSheets + 1) + nGameDataOffset));

        // A 4-byte count cut to 16 bits, then a 2-byte size. The records start 6 bytes after the
        // header.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pOffsetTable, ref offset);
        pRecordSize = memFunc.MEM_ReadUint16_S(pOffsetTable, ref offset);

        ppGameData = new byte[pRecordCount * pRecordSize];

        System.Buffer.BlockCopy(pOffsetTable, offset, ppGameData, 0, (int)(pRecordCount * pRecordSize));

        // Hashes the copied records, not the file region, so later checks compare against this
        // buffer.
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
        // Offset entry n sits at 4 + 3n, after the count. String n ends where string n + 1 begins.
        int OffsetEnd = (int)memFunc.MEM_ReadUint24(pData, 4 + (nIndex + 1) * 3);

        // 첫번째 문자는 BOM에 대한 것이므로 무시
        if (nIndex == 0)
        {
            OffsetBegin += 2;
        }

        int nLength = OffsetEnd - OffsetBegin;

        // UTF-16 bytes are copied raw: 20 bytes give 10 chars, and an odd count rounds up.
        char[] CharBuf = new char[(nLength + 1) / 2];
        System.Buffer.BlockCopy(pData, OffsetBegin, CharBuf, 0, nLength);

        // '\r' 이전까지만 사용
        int nRtn = 0;
        while (nRtn < CharBuf.Length)
        {
            if (CharBuf[nRtn] == '\r')
                break;
            nRtn++;
        }

        // Drops everything from the first '\r' onward.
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
        // Only the string count is parsed now; each lookup decodes its own string.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref offset);

        return true;
    }

    int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int nSize, offset;

        // Loads the asset at Data/ plus the name. If it is not a TextAsset, the cast gives null
        // and the bytes read throws.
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
