/*
 * Loads a packed binary asset holding one stage table and reads its fixed-size records column by
 * column. Numeric columns are read directly from a record. Text columns hold a 16-bit index into a
 * separate string table, which MEMORYTEXT_Create must load first; until then those getters return
 * null. Create reads the file, checks its trailer MAC, derives byBitmask, and then copies sheet 0
 * and stores its MAC. MAP_DATABASE_CheckValid recomputes that MAC, and a mismatch clears bValid.
 */
using System;
using System.IO;

public class CExcelData_MAP_DATA
{
    /// <summary>
    /// The full game-data file; sheet 0 is copied out of it and the buffer is kept.
    /// </summary>
    private byte[] EXCELDATA_pData;

    // memory text data
    private byte[] MEMORYTEXT_pData;
    /// <summary>
    /// Read from the text file's first four bytes and truncated to 16 bits. Text indexes at or
    /// above it give null.
    /// </summary>
    private ushort MEMORYTEXT_nRecordCount;

    // other
    private string strTextFileName;
    private string strDataFileName;
    private MemFunction.CMemFunc memFunc;
    /// <summary>
    /// Set by LoadGameData from the trailer key XORed with random bytes. It is the key both when
    /// the sheet MAC is stored and when it is rechecked.
    /// </summary>
    private byte[] byBitmask = null;
    /// <summary>
    /// Only ever ANDed with check results, so once cleared it stays false.
    /// </summary>
    private bool bValid = false;

    // sheet1 data
    public ushort MAP_DATABASE_nRecordCount;
    public ushort MAP_DATABASE_nRecordSize;
    private byte[] MAP_DATABASE_pData = null;
    /// <summary>
    /// MAC of the copied sheet bytes, made with byBitmask when the file is loaded.
    /// </summary>
    private uint MAP_DATABASE_nMAC;
    private static CExcelData_MAP_DATA m_Instance = null;

    public CExcelData_MAP_DATA()
    {
        // initialize
        EXCELDATA_pData = null;
        memFunc = new MemFunction.CMemFunc();

        strTextFileName = "text_MAP_DATA";
        strDataFileName = "gamedata_MAP_DATA";

    }

    public bool IsValid()
    {
        return bValid;
    }

    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        // Returns the accumulated flag, so it reports every earlier check too, not only this one.
        return (bValid &= (memFunc.MakeMAC(data, len, key) == nMAC));
    }

    public bool CheckAllData()
    {
        // MAP_DATABASE
        MAP_DATABASE_CheckValid();

        return bValid;
    }

    public bool MAP_DATABASE_CheckValid()
    {
        // Hashes exactly the bytes CreateGameData copied: record count times record size.
        return CheckDataValid(MAP_DATABASE_pData, MAP_DATABASE_nRecordCount * MAP_DATABASE_nRecordSize, MAP_DATABASE_nMAC, byBitmask);
    }

    public uint MAP_DATABASE_GetSTAGE_INDEX(int nIndex)
    {
        // Field offsets are packed byte positions within a record; the last field, FOG_COLOR, ends
        // at byte 85. With a record size of 85, record 1's STAGE_INDEX sits at bytes 85 to 88.
        return (uint)memFunc.MEM_ReadUint32(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 0);
    }

    public byte MAP_DATABASE_GetMODE_TYPE(int nIndex)
    {
        return (byte)memFunc.MEM_ReadUint8(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 4);
    }

    public byte MAP_DATABASE_GetTHEME_INDEX(int nIndex)
    {
        return (byte)memFunc.MEM_ReadUint8(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 5);
    }

    public string MAP_DATABASE_GetSTAGE_NAME(int nIndex)
    {
        // Reads a 16-bit string index at offset 6 and looks it up in the text table; with a record
        // size of 85, record 1 reads it from byte 91.
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 6));
    }

    public string MAP_DATABASE_GetSTAGE_HISTORY(int nIndex)
    {
        // Same lookup as STAGE_NAME, with the index at offset 8. An index past the text count
        // gives null.
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 8));
    }

    public string MAP_DATABASE_GetSTAGE_FILE_NAME(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 10));
    }

    public uint MAP_DATABASE_GetNORMAL_DROP_ID(int nIndex)
    {
        return (uint)memFunc.MEM_ReadUint32(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 12);
    }

    public uint MAP_DATABASE_GetBOSS_DROP_ID(int nIndex)
    {
        return (uint)memFunc.MEM_ReadUint32(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 16);
    }

    public uint MAP_DATABASE_GetREWARD_GOLD(int nIndex)
    {
        return (uint)memFunc.MEM_ReadUint32(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 20);
    }

    public uint MAP_DATABASE_GetREWARD_EXP(int nIndex)
    {
        return (uint)memFunc.MEM_ReadUint32(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 24);
    }

    public uint MAP_DATABASE_GetREWARD_GROUP(int nIndex)
    {
        return (uint)memFunc.MEM_ReadUint32(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 28);
    }

    public string MAP_DATABASE_GetREWARD_POTION(int nIndex)
    {
        // Text index at offset 32, right after the four-byte REWARD_GROUP at 28.
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 32));
    }

    public string MAP_DATABASE_GetSPAWN_BIN_FILE(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 34));
    }

    public uint MAP_DATABASE_GetBEFORE_STAGE_INDEX(int nIndex)
    {
        return (uint)memFunc.MEM_ReadUint32(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 36);
    }

    public uint MAP_DATABASE_GetNEXT_STAGE_INDEX(int nIndex)
    {
        return (uint)memFunc.MEM_ReadUint32(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 40);
    }

    public uint MAP_DATABASE_GetEVENTTRIGGER_INDEX(int nIndex)
    {
        return (uint)memFunc.MEM_ReadUint32(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 44);
    }

    public byte MAP_DATABASE_GetOPEN_LEVEL(int nIndex)
    {
        return (byte)memFunc.MEM_ReadUint8(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 48);
    }

    public byte MAP_DATABASE_GetTICKET_TYPE(int nIndex)
    {
        return (byte)memFunc.MEM_ReadUint8(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 49);
    }

    public ushort MAP_DATABASE_GetTICKET_POINT(int nIndex)
    {
        return (ushort)memFunc.MEM_ReadUint16(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 50);
    }

    public ushort MAP_DATABASE_GetNOT_STAGE_NUM(int nIndex)
    {
        return (ushort)memFunc.MEM_ReadUint16(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 52);
    }

    public float MAP_DATABASE_GetNOT_LEVEL(int nIndex)
    {
        // A four-byte float at offset 54, after the 16-bit NOT_STAGE_NUM at 52.
        return (float)memFunc.MEM_ReadFloat32(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 54);
    }

    public uint MAP_DATABASE_GetOPTIMAL_ATT(int nIndex)
    {
        return (uint)memFunc.MEM_ReadUint32(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 58);
    }

    public uint MAP_DATABASE_GetNormal_NPC_HP(int nIndex)
    {
        return (uint)memFunc.MEM_ReadUint32(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 62);
    }

    public string MAP_DATABASE_GetITEM_1(int nIndex)
    {
        // The three item columns are consecutive 16-bit text indexes at 66, 68 and 70.
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 66));
    }

    public string MAP_DATABASE_GetITEM_2(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 68));
    }

    public string MAP_DATABASE_GetITEM_3(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 70));
    }

    public uint MAP_DATABASE_GetAUTO_SKILL(int nIndex)
    {
        return (uint)memFunc.MEM_ReadUint32(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 72);
    }

    public ushort MAP_DATABASE_GetCLEAR_RANK_1(int nIndex)
    {
        return (ushort)memFunc.MEM_ReadUint16(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 76);
    }

    public ushort MAP_DATABASE_GetCLEAR_RANK_2(int nIndex)
    {
        return (ushort)memFunc.MEM_ReadUint16(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 78);
    }

    public byte MAP_DATABASE_GetNOT_STAGE_LV(int nIndex)
    {
        // Three single-byte fields at 80, 81 and 82, which leave FOG_COLOR at the odd offset 83.
        return (byte)memFunc.MEM_ReadUint8(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 80);
    }

    public byte MAP_DATABASE_GetNOT_STAGE_ROTATE(int nIndex)
    {
        return (byte)memFunc.MEM_ReadUint8(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 81);
    }

    public byte MAP_DATABASE_GetKILL_COUNT(int nIndex)
    {
        return (byte)memFunc.MEM_ReadUint8(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 82);
    }

    public string MAP_DATABASE_GetFOG_COLOR(int nIndex)
    {
        // Text index at offset 83; with a record size of 85, this is the last field of the record.
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(MAP_DATABASE_pData, (nIndex * MAP_DATABASE_nRecordSize) + 83));
    }

    public static CExcelData_MAP_DATA instance
    {
        get
        {
            // Makes the single shared instance on first use; loading still needs Create and
            // MEMORYTEXT_Create.
            if (m_Instance == null)
                m_Instance = new CExcelData_MAP_DATA();
            return m_Instance;
        }
    }

    public bool Create()
    {
        // LoadGameData must come first because it fills EXCELDATA_pData and byBitmask, which
        // CreateGameData parses and hashes with.
        if (false == LoadGameData()) return false;
        if (false == CreateGameData(0, out MAP_DATABASE_pData, ref MAP_DATABASE_nRecordCount, ref MAP_DATABASE_nRecordSize, ref MAP_DATABASE_nMAC)) return false;
        return true;
    }

    private bool LoadGameData()
    {
        byte[] pData;

        EXCELDATA_LoadFullFile(strDataFileName, out pData);

        byte[] bDataMac = new byte[4];
        uint crc;
        // The four bytes from Length-8 are the expected MAC and the final four are the key. A file
        // under 8 bytes throws on these indexes.
        for (int i = 0; i < 4; i++)
            bDataMac[i] = pData[pData.Length - 8 + i];
        crc = BitConverter.ToUInt32(bDataMac, 0);
        for (int i = 0; i < 4; i++)
            bDataMac[i] = pData[pData.Length - 4 + i];
        // Hashes all bytes before the trailer. A mismatch only clears bValid and does not stop the
        // load.
        CheckDataValid(pData, pData.Length - 8, crc, bDataMac);
        // For example, the new byte 0 is old byte 0 XOR old byte 1 XOR a random byte. Byte 3 wraps
        // around and uses the already updated byte 0.
        for (int i = 0; i < 4; i++)
            bDataMac[i] = (byte)(bDataMac[i] ^ bDataMac[(i + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
        byBitmask = bDataMac;

        EXCELDATA_pData = pData;

        return true;
    }

    private bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
    {
        uint xSheetCount;
        uint xOffset;
        uint xCount;
        byte[] data, dataRef;
        int offset = 0;
        ppGameData = null;

        if (nSheetIndex < 0 || EXCELDATA_pData == null)
            return false;

        // a copy to reference
        data = EXCELDATA_pData;

        // get a data stream
        dataRef = (byte[])data;
        // Fails if the sheet asked for is not below the 16-bit sheet count at the start of the
        // file.
        xSheetCount = (uint)memFunc.MEM_ReadUint16_S(dataRef, ref offset);
        if (nSheetIndex >= xSheetCount)
            return false;

        // Each offset-table entry is three bytes, so sheet n's entry is 3n bytes past the count.
        memFunc.MEM_Skip_S(dataRef, ref offset, nSheetIndex * 3);
        xOffset = memFunc.MEM_ReadUint24_S(dataRef, ref offset);
        xCount = memFunc.MEM_ReadUint24_S(dataRef, ref offset) - xOffset;

        // skip the header
        offset = 0;
        // Offsets in the table are relative to the end of the header. With two sheets, the header
        // is 2 + 3*3 = 11 bytes, so a sheet at offset 40 starts at byte 51.
        memFunc.MEM_Skip_S(dataRef, ref offset, 2 + (3 * ((int)xSheetCount + 1)) + (int)xOffset);

        // read the record count & size
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(dataRef, ref offset);
        pRecordSize = (ushort)memFunc.MEM_ReadUint16_S(dataRef, ref offset);
        // get a game data
        ppGameData = new byte[pRecordCount * pRecordSize];
        // The records start after the 32-bit count and 16-bit size, six bytes into the sheet. The
        // MAC below is taken over these copied bytes, not over the shared buffer.
        Buffer.BlockCopy(dataRef, offset, ppGameData, 0, pRecordCount * pRecordSize);
        // mac
        pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

        return true;
    }

    public bool MEMORYTEXT_Create()
    {
        // load the text data
        if (false == EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount)) return false;
        return true;
    }

    public string MEMORYTEXT_GetText(int nIndex)
    {
        // Every string getter passes through this check, so an index beyond the loaded table, or
        // any index before loading, returns null.
        if (nIndex < MEMORYTEXT_nRecordCount)
            return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
        return null;
    }

    private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        // Entries n and n+1 of the three-byte offset table, which starts at byte 4, bound string
        // n. Index 0 reads entries at 4 and 7.
        int offset1 = 4 + nIndex * 3;
        int offset2 = 4 + (nIndex + 1) * 3;
        int length = 0, l;

        int from = (int)memFunc.MEM_ReadUint24(pData, offset1);
        int to = (int)memFunc.MEM_ReadUint24(pData, offset2);

        // Only the first string skips two bytes before its text.
        if (nIndex == 0) from += 2;

        // get byte size
        length = to - from;
        char[] chString1 = new char[(length + 1) / 2];
        // BlockCopy counts bytes, so length bytes fill the array's length/2 chars.
        Buffer.BlockCopy(pData, from, chString1, 0, length);
        // real size exclude cr, lf
        l = 0;
        // Text up to the first carriage return is kept, so a CR LF ending is removed along with
        // anything after it.
        for (; l < chString1.Length; l++)
        {
            if (chString1[l] == (char)0x0d)
                break;
        }
        char[] chString2 = new char[l];
        // Copies l chars, which is l*2 bytes, because BlockCopy counts bytes.
        Buffer.BlockCopy(chString1, 0, chString2, 0, chString2.Length * 2);
        string pString = new string(chString2);

        return pString;
    }

    private bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
    {
        int length, offset;
        byte[] pData = null;
        ppData = null;

        offset = 0;
        length = 0;

        if ((length = EXCELDATA_LoadFullFile(pName, out pData)) < 0)
            return false;

        ppData = new byte[length];

        // The copy holds the whole file, so the count and offset table stay at their file
        // positions.
        Buffer.BlockCopy(pData, 0, ppData, 0, length);

        offset = 0;
        // The count is read from the loaded buffer, whose first four bytes are the same as the
        // copy's.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref offset);

        return true;
    }

    private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int read, length;

        // open the file
        UnityEngine.TextAsset textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as UnityEngine.TextAsset;
        // Looks the asset up under Data/ in the asset bundles. A missing asset or one of another
        // type leaves textAsset null, and this line then throws.
        Stream pFile = new MemoryStream(textAsset.bytes);

        ppData = null;

        // get the length
        length = (int)pFile.Length;

        // alloc
        ppData = new byte[length];

        // read the data
        read = 0;
        // Reads one byte at a time until the stream ends, filling the array exactly.
        while (pFile.Position < pFile.Length)
        {
            ppData[read] = (byte)pFile.ReadByte();
            read++;
        }
        pFile.Close();

        return length;
    }
}
