/*
 * Loads a packed binary table of skill-attribute records and a companion string table from asset
 * bundles, and serves reads of single fields by record index. Create reads the data file, checks
 * its trailing MAC, derives a randomized key, then copies sheet 0's records into
 * STANCE_DATABASE_pData and stores a MAC of that copy. MEMORYTEXT_Create separately loads the
 * string table that the string getters index into. Every getter finds its field at nIndex times
 * the record size plus a fixed byte offset, so Create must run before any getter and
 * MEMORYTEXT_Create before the string ones.
 */
using UnityEngine;

//SKILL_ATTRIBUTE_DATA.cs

using System;
using System.IO;
using MemFunction;

public class CExcelData_SKILL_ATTRIBUTE_DATA
{
    /// <summary>
    /// Whole data file as loaded; CreateGameData reads the sheet header and records from it.
    /// </summary>
    private byte[] EXCELDATA_pData;
    private byte[] MEMORYTEXT_pData;
    /// <summary>
    /// Taken from the text file's first four bytes and truncated to ushort; MEMORYTEXT_GetText
    /// treats it as the upper bound on indexes.
    /// </summary>
    private ushort MEMORYTEXT_nRecordCount;

    private string strTextFileName;
    private string strDataFileName;

    private CMemFunc memFunc;

    /// <summary>
    /// Key for the in-memory MACs: the file's last four bytes mixed with random values, so it
    /// differs from one load to the next.
    /// </summary>
    private byte[] byBitmask;
    private bool bValid;

    public CExcelData_SKILL_ATTRIBUTE_DATA()
    {
        EXCELDATA_pData = null;
        memFunc = new CMemFunc();

        strTextFileName = "text_SKILL_ATTRIBUTE_DATA";
        strDataFileName = "gamedata_SKILL_ATTRIBUTE_DATA";
    }

    public bool IsValid() { return bValid; }
    /// <summary>
    /// Recomputes the MAC of the first len bytes under key and ANDs the match into bValid, so one
    /// failed comparison keeps bValid false until it is reassigned; the return is the updated flag,
    /// not this comparison alone.
    /// </summary>
    bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        return (bValid &= memFunc.MakeMAC(data, len, key) == nMAC);
    }

    public bool CheckAllData()
    {
        // STANCE_DATABASE is the only table in this class, so this is the only check to run.
        STANCE_DATABASE_CheckValid();

        return bValid;
    }

	/********************* STANCE_DATABASE *********************/
    ///STANCE_DATABASE//////////////////////////////////////////////
    public ushort STANCE_DATABASE_nRecordCount;
    public ushort STANCE_DATABASE_nRecordSize;
    byte[] STANCE_DATABASE_pData;
    uint STANCE_DATABASE_nMAC;
    public bool STANCE_DATABASE_CheckValid()
    {
        // Hashes exactly the span that CreateGameData copied and hashed with the same byBitmask,
        // so any change to STANCE_DATABASE_pData after Create makes the comparison fail.
        return CheckDataValid(STANCE_DATABASE_pData, STANCE_DATABASE_nRecordCount * STANCE_DATABASE_nRecordSize, STANCE_DATABASE_nMAC, byBitmask);
    }
    public ushort STANCE_DATABASE_GetSKILL_CODE(int nIndex)
    {
        // Records are packed with no padding: a uint16 at 0, single bytes at 2 to 4, a text index
        // at 5, a uint16 at 7, a float at 9, a uint32 at 13, and text indexes at 17, 19 and 21, so
        // a record spans at least 23 bytes. Example: with a record size of 23, record 2 starts at
        // 46.
        return memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 0);
    }
    public byte STANCE_DATABASE_GetATTRIBUTE_LEVEL(int nIndex)
    {
        return memFunc.MEM_ReadUint8(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 2);
    }
    public byte STANCE_DATABASE_GetATTRIBUTE_POINT(int nIndex)
    {
        return memFunc.MEM_ReadUint8(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 3);
    }
    public byte STANCE_DATABASE_GetATTRIBUTE_POS(int nIndex)
    {
        return memFunc.MEM_ReadUint8(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 4);
    }
    public string STANCE_DATABASE_GetNOT_AFFECT_NAME(int nIndex)
    {
        // The uint16 stored here is an index into the string table, not the text; the result is
        // null when that index is at or past MEMORYTEXT_nRecordCount.
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 5)));
    }
    public ushort STANCE_DATABASE_GetADD_AFFECT_ID(int nIndex)
    {
        return memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 7);
    }
    public float STANCE_DATABASE_GetAFFECT_VALUE(int nIndex)
    {
        // Offset 9 is not a multiple of four, so this float sits unaligned inside the packed
        // record.
        return memFunc.MEM_ReadFloat32(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 9);
    }
    public uint STANCE_DATABASE_GetAFFECT_ICON(int nIndex)
    {
        return memFunc.MEM_ReadUint32(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 13);
    }
    public string STANCE_DATABASE_GetATTRIBUTE_NAME(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 17)));
    }
    public string STANCE_DATABASE_GetATTRIBUTE_TEXT(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 19)));
    }
    public string STANCE_DATABASE_GetNOT_LINK_SKILL_NAME(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(STANCE_DATABASE_pData, nIndex * STANCE_DATABASE_nRecordSize + 21)));
    }
    /// <summary>
    /// Built on first access through instance; the getter only constructs the object, so Create and
    /// MEMORYTEXT_Create still have to be called.
    /// </summary>
    static CExcelData_SKILL_ATTRIBUTE_DATA m_Instance = null;
    public static CExcelData_SKILL_ATTRIBUTE_DATA instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_SKILL_ATTRIBUTE_DATA();
            }
            return m_Instance;
        }

    }
    /********************* EXCELDATA *********************/
    public bool Create()
    {
        // LoadGameData sets byBitmask and EXCELDATA_pData, and CreateGameData reads both, so this
        // order is required.
        if (LoadGameData() == false)
        {
            return false;
        }
        if (CreateGameData(0, out STANCE_DATABASE_pData, ref STANCE_DATABASE_nRecordCount, ref STANCE_DATABASE_nRecordSize, ref STANCE_DATABASE_nMAC) == false)
        {
            return false;
        }
        return true;
    }
    bool LoadGameData()
    {
        byte[] pData;

        // The file ends with four MAC bytes followed by four key bytes, and the MAC covers
        // everything before those eight bytes.
        EXCELDATA_LoadFullFile(strDataFileName,out pData);

        byte[] byTemp = new byte[4];
        uint nTempMAC;
        for (int j = 0; j < 4; j++)
        {
            byTemp[j] = pData[pData.Length - 8 + j];
        }
        nTempMAC = BitConverter.ToUInt32(byTemp, 0);
        for (int j = 0; j < 4; j++)
        {
            byTemp[j] = pData[pData.Length - 4 + j];
        }
        // The outcome only feeds bValid; LoadGameData returns true either way.
        CheckDataValid(pData, pData.Length - 8, nTempMAC, byTemp);
        for (int j = 0; j < 4; j++)
        {
            // Each key byte is XORed with its neighbour (byte 3 takes byte 0, which is already
            // updated) and with Range(0, 255), which for ints yields 0 to 254.
            byTemp[j] = (byte)(byTemp[j] ^ byTemp[(j + 1) % 4] ^ UnityEngine.Random.Range(0, 255));
        }
        byBitmask = byTemp;

        EXCELDATA_pData = pData;

        return true;
    }
    /// <summary>
    /// Data file layout: a uint16 sheet count, then sheetCount + 1 24-bit offsets, then the sheet
    /// bodies. Each body holds a uint32 record count (kept as ushort), a uint16 record size, and
    /// then the records. Example: with two sheets, the offsets span bytes 2 to 10, so a sheet at
    /// offset 0 starts at 11.
    /// </summary>
    bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
    {
        uint nSheetCount;
        uint nSheetOffsetBegin, nSheetSize;
        byte[] pData;       
        int i = 0;

        ppGameData = null;
        if (nSheetIndex < 0 || EXCELDATA_pData == null) return false;

        pData = (byte[])EXCELDATA_pData;
        byte[] buffer = pData;
        nSheetCount = memFunc.MEM_ReadUint16_S(buffer,ref i);

        if (nSheetIndex >= nSheetCount) return false;
        memFunc.MEM_Skip_S(buffer, ref i, nSheetIndex * 3);
        nSheetOffsetBegin = memFunc.MEM_ReadUint24_S(buffer, ref i);
        nSheetSize = memFunc.MEM_ReadUint24_S(buffer, ref i) - nSheetOffsetBegin;

        i = 0;
        // i restarts at 0 because the sheet offsets count from the end of the offsets table, not
        // from the read cursor.
        memFunc.MEM_Skip_S(buffer, ref i, 2 + (3 * ((int)nSheetCount + 1)) + (int)nSheetOffsetBegin);

        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(buffer, ref i);
        pRecordSize = (ushort)memFunc.MEM_ReadUint16_S(buffer, ref i);

        ppGameData = new byte[pRecordCount * pRecordSize];
        Buffer.BlockCopy(buffer, i, ppGameData, 0, pRecordCount * pRecordSize);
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
    string EXCELDATA_GetMemoryText(byte[] pData, int index)
    {
        int nOffstesBegin = (4 + index * 3);
        int nOffstesEnd = (4 + (index + 1) * 3);
        int nSizeBegin = 0, nSizeEnd, nSize = 0;
        int i;

        nSizeBegin = (int)memFunc.MEM_ReadUint24(pData,nOffstesBegin);
        nSizeEnd = (int)memFunc.MEM_ReadUint24(pData, nOffstesEnd);

        if (0 == index)
        {
            nSizeBegin += 2;
        }

        nSize = nSizeEnd - nSizeBegin;

        char[] data = new char[(nSize + 1) / 2];

        Buffer.BlockCopy(pData, nSizeBegin, data, 0, nSize);
        //  \r 사이즈를 구한다.

        for (i = 0; i < data.Length; i++)
        {
            if (data[i] == '\r')
            {
                break;
            }
        }

        char[] text = new char[i];

        Buffer.BlockCopy(data, 0, text, 0, text.Length * sizeof(char));

        string str = new string(text);

        return str;
    }
    bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
    {
        int nSize, i;
        byte[] pData = null;

        ppData = null;
        i = 0;
        nSize = 0;

        nSize = EXCELDATA_LoadFullFile(pName, out pData);

        if (nSize < 0)
        {
            return false;
        }
        ppData = new byte[nSize];
        Buffer.BlockCopy(pData, 0, ppData, 0, nSize);

        i = 0;
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref i);
        
        return true;
    }
    int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int nSize, i;
        TextAsset textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;
        Stream fileStream = new MemoryStream(textAsset.bytes);
        ppData = null;
        nSize = (int)fileStream.Length;
        ppData = new byte[nSize];
        i = 0;
        while (fileStream.Position < fileStream.Length)
        {
            ppData[i] = (byte)fileStream.ReadByte();
            i++;
        }
        fileStream.Close();
        return nSize;
    }
}
