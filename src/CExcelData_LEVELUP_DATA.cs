/*
 * Loads a packed binary game-data asset holding one level-up table and reads each column of a
 * record at a fixed byte offset. Create must run before any getter. LoadGameData reads the whole
 * file, checks a MAC over all but its 8-byte trailer and builds byBitmask from the trailer's key
 * bytes. CreateGameData then cuts sheet 0 out of that buffer and stores a MAC of it made with the
 * same mask, which LEVELUP_DATABASE_CheckValid later recomputes and folds into bValid. A separate
 * text asset is loaded by MEMORYTEXT_Create and read by index.
 */
using System;
using System.IO;

public class CExcelData_LEVELUP_DATA
{
    /// <summary>
    /// The whole game-data file as loaded, trailer included; CreateGameData parses sheets from its
    /// start.
    /// </summary>
    private byte[] EXCELDATA_pData;

    // memory text data
    private byte[] MEMORYTEXT_pData;
    /// <summary>
    /// Read from the first four bytes of the text file and cut to 16 bits. It stays 0 until
    /// MEMORYTEXT_Create runs, so before that every non-negative lookup returns null.
    /// </summary>
    private ushort MEMORYTEXT_nRecordCount;

    // other
    private string strTextFileName;
    private string strDataFileName;
    private MemFunction.CMemFunc memFunc;
    /// <summary>
    /// Key for every MakeMAC call on sheet data. It is rebuilt with random bytes on each load, so a
    /// stored MAC only matches checks made within the same load.
    /// </summary>
    private byte[] byBitmask = null;
    /// <summary>
    /// Each check ANDs its result into this flag, so one mismatch keeps it false; no method here
    /// sets it back to true.
    /// </summary>
    private bool bValid;

    // sheet1 data
    public ushort LEVELUP_DATABASE_nRecordCount;
    /// <summary>
    /// Bytes per record, as read from the sheet header; every getter multiplies the index by it.
    /// </summary>
    public ushort LEVELUP_DATABASE_nRecordSize;
    private byte[] LEVELUP_DATABASE_pData = null;
    private uint LEVELUP_DATABASE_nMAC;
    private static CExcelData_LEVELUP_DATA m_Instance = null;

    public CExcelData_LEVELUP_DATA()
    {
        // initialize
        EXCELDATA_pData = null;
        memFunc = new MemFunction.CMemFunc();

        strTextFileName = "text_LEVELUP_DATA";
        strDataFileName = "gamedata_LEVELUP_DATA";
    }

    public bool IsValid()
    {
        return bValid;
    }

    private bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        // Returns the combined flag, not just this comparison, so an earlier failure also makes a
        // later matching check return false.
        return (bValid &= (memFunc.MakeMAC(data, len, key) == nMAC));
    }

    public bool CheckAllData()
    {
        // LEVELUP_DATABASE
        LEVELUP_DATABASE_CheckValid();

        return bValid;
    }

    public bool LEVELUP_DATABASE_CheckValid()
    {
        // Covers the same count*size span that CreateGameData copied and hashed, so an unchanged
        // buffer reproduces nMAC.
        return CheckDataValid(LEVELUP_DATABASE_pData, LEVELUP_DATABASE_nRecordCount * LEVELUP_DATABASE_nRecordSize, LEVELUP_DATABASE_nMAC, byBitmask);
    }

    public byte LEVELUP_DATABASE_GetCLASS_GROUP(int nIndex)
    {
        // Records are packed without padding, and the last field, GET_SKILL, ends at byte 46. The
        // index is not range-checked.
        return (byte)memFunc.MEM_ReadUint8(LEVELUP_DATABASE_pData, (nIndex * LEVELUP_DATABASE_nRecordSize) + 0);
    }

    public ushort LEVELUP_DATABASE_GetLEVEL_INDEX(int nIndex)
    {
        return (ushort)memFunc.MEM_ReadUint16(LEVELUP_DATABASE_pData, (nIndex * LEVELUP_DATABASE_nRecordSize) + 1);
    }

    public uint LEVELUP_DATABASE_GetNEXT_EXP(int nIndex)
    {
        // With a record size of 46, record 2 starts at 92, so NEXT_EXP occupies bytes 95 to 98.
        return (uint)memFunc.MEM_ReadUint32(LEVELUP_DATABASE_pData, (nIndex * LEVELUP_DATABASE_nRecordSize) + 3);
    }

    public ushort LEVELUP_DATABASE_GetSKILL_POINT(int nIndex)
    {
        return (ushort)memFunc.MEM_ReadUint16(LEVELUP_DATABASE_pData, (nIndex * LEVELUP_DATABASE_nRecordSize) + 7);
    }

    public ushort LEVELUP_DATABASE_GetLV_ATTACK(int nIndex)
    {
        return (ushort)memFunc.MEM_ReadUint16(LEVELUP_DATABASE_pData, (nIndex * LEVELUP_DATABASE_nRecordSize) + 9);
    }

    public float LEVELUP_DATABASE_GetLV_DEFENSE(int nIndex)
    {
        return (float)memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, (nIndex * LEVELUP_DATABASE_nRecordSize) + 11);
    }

    public ushort LEVELUP_DATABASE_GetLV_MAX_HP(int nIndex)
    {
        return (ushort)memFunc.MEM_ReadUint16(LEVELUP_DATABASE_pData, (nIndex * LEVELUP_DATABASE_nRecordSize) + 15);
    }

    public float LEVELUP_DATABASE_GetLV_CRITICAL_RATE(int nIndex)
    {
        return (float)memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, (nIndex * LEVELUP_DATABASE_nRecordSize) + 17);
    }

    public float LEVELUP_DATABASE_GetLV_CRITICAL_POWER(int nIndex)
    {
        return (float)memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, (nIndex * LEVELUP_DATABASE_nRecordSize) + 21);
    }

    public float LEVELUP_DATABASE_GetLV_ACCURACY(int nIndex)
    {
        return (float)memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, (nIndex * LEVELUP_DATABASE_nRecordSize) + 25);
    }

    public float LEVELUP_DATABASE_GetLV_DODGE(int nIndex)
    {
        return (float)memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, (nIndex * LEVELUP_DATABASE_nRecordSize) + 29);
    }

    public float LEVELUP_DATABASE_GetLV_DEBUFF_RESIST(int nIndex)
    {
        return (float)memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, (nIndex * LEVELUP_DATABASE_nRecordSize) + 33);
    }

    public float LEVELUP_DATABASE_GetLV_HP_DRAIN(int nIndex)
    {
        return (float)memFunc.MEM_ReadFloat32(LEVELUP_DATABASE_pData, (nIndex * LEVELUP_DATABASE_nRecordSize) + 37);
    }

    public byte LEVELUP_DATABASE_GetLV_AP(int nIndex)
    {
        // A single byte at 41, which puts GET_SKILL at the odd offset 42.
        return (byte)memFunc.MEM_ReadUint8(LEVELUP_DATABASE_pData, (nIndex * LEVELUP_DATABASE_nRecordSize) + 41);
    }

    public uint LEVELUP_DATABASE_GetGET_SKILL(int nIndex)
    {
        return (uint)memFunc.MEM_ReadUint32(LEVELUP_DATABASE_pData, (nIndex * LEVELUP_DATABASE_nRecordSize) + 42);
    }

    public static CExcelData_LEVELUP_DATA instance
    {
        get
        {
            // Creates the shared instance on first access but does not call Create, so callers
            // must still load it.
            if (m_Instance == null)
                m_Instance = new CExcelData_LEVELUP_DATA();
            return m_Instance;
        }
    }

    public bool Create()
    {
        // The order is needed because CreateGameData reads EXCELDATA_pData and hashes with
        // byBitmask, and both are set by LoadGameData.
        if (false == LoadGameData()) return false;
        if (false == CreateGameData(0, out LEVELUP_DATABASE_pData, ref LEVELUP_DATABASE_nRecordCount, ref LEVELUP_DATABASE_nRecordSize, ref LEVELUP_DATABASE_nMAC)) return false;
        return true;
    }

    private bool LoadGameData()
    {
        byte[] pData;

        EXCELDATA_LoadFullFile(strDataFileName, out pData);

        byte[] bDataMac = new byte[4];
        uint crc;
        // The file ends in an 8-byte trailer: bytes Length-8 to Length-5 hold the expected MAC,
        // read by BitConverter in platform byte order, and the last four are the key. A file
        // shorter than 8 bytes gives negative indexes here and throws.
        for (int i = 0; i < 4; i++)
            bDataMac[i] = pData[pData.Length - 8 + i];
        crc = BitConverter.ToUInt32(bDataMac, 0);
        for (int i = 0; i < 4; i++)
            bDataMac[i] = pData[pData.Length - 4 + i];
        // The result only changes bValid; the load goes on and returns true either way.
        CheckDataValid(pData, pData.Length - 8, crc, bDataMac);
        // Each key byte is XORed in place with the next one, wrapping from 3 to 0, and with a
        // random byte. Byte 3 therefore mixes in the already changed byte 0.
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
        // The header is a 16-bit sheet count followed by sheetCount+1 three-byte offsets. Sheet n
        // spans from entry n to entry n+1, measured from the end of the header.
        xSheetCount = (uint)memFunc.MEM_ReadUint16_S(dataRef, ref offset);
        if (nSheetIndex >= xSheetCount)
            return false;

        // Steps to entry nSheetIndex; the two reads below take that entry and the one after it.
        memFunc.MEM_Skip_S(dataRef, ref offset, nSheetIndex * 3);
        xOffset = memFunc.MEM_ReadUint24_S(dataRef, ref offset);
        xCount = memFunc.MEM_ReadUint24_S(dataRef, ref offset) - xOffset;

        // skip the header
        offset = 0;
        // With one sheet at offset 0, this skips 2 + 3*2 + 0 = 8 bytes.
        memFunc.MEM_Skip_S(dataRef, ref offset, 2 + (3 * ((int)xSheetCount + 1)) + (int)xOffset);

        // read the record count & size
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(dataRef, ref offset);
        pRecordSize = (ushort)memFunc.MEM_ReadUint16_S(dataRef, ref offset);
        // get a game data
        ppGameData = new byte[pRecordCount * pRecordSize];
        // The records follow the 4-byte count and the 2-byte size, so in the example above they
        // start at byte 14. The count was cut to 16 bits by the cast.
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
        if (nIndex < MEMORYTEXT_nRecordCount)
            return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
        return null;
    }

    private string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        // The offset table starts after the 4-byte count, and string n ends where entry n+1
        // begins. For index 2, entries are read at 10 and 13.
        int offset1 = 4 + nIndex * 3;
        int offset2 = 4 + (nIndex + 1) * 3;
        int length = 0, l;

        int from = (int)memFunc.MEM_ReadUint24(pData, offset1);
        int to = (int)memFunc.MEM_ReadUint24(pData, offset2);

        // Only the first string has its two leading bytes dropped.
        if (nIndex == 0) from += 2;

        // get byte size
        length = to - from;
        char[] chString1 = new char[(length + 1) / 2];
        // The bytes are copied raw into chars, two bytes per char, so the text is read as UTF-16
        // in the platform byte order. The (length + 1) / 2 chars are all filled.
        Buffer.BlockCopy(pData, from, chString1, 0, length);
        // real size exclude cr, lf
        l = 0;
        // Cuts at the first carriage return, dropping it and anything after it; if there is none,
        // all chars are kept.
        for (; l < chString1.Length; l++)
        {
            if (chString1[l] == (char)0x0d)
                break;
        }
        char[] chString2 = new char[l];
        // BlockCopy counts bytes, so l chars need l*2 bytes.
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
        // Keeps the whole file, count and offset table included, because EXCELDATA_GetMemoryText
        // indexes from the file's start.
        Buffer.BlockCopy(pData, 0, ppData, 0, length);

        offset = 0;
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref offset);

        return true;
    }

    private int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int read, length;

        // open the file
        UnityEngine.TextAsset textAsset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as UnityEngine.TextAsset;
        // If the asset is missing or is not a TextAsset, the as cast yields null, and reading
        // bytes then throws.
        Stream pFile = new MemoryStream(textAsset.bytes);

        ppData = null;

        // get the length
        length = (int)pFile.Length;

        // alloc
        ppData = new byte[length];

        // read the data
        read = 0;
        // Copies one byte at a time, so read ends equal to length.
        while (pFile.Position < pFile.Length)
        {
            ppData[read] = (byte)pFile.ReadByte();
            read++;
        }
        pFile.Close();

        return length;
    }
}
