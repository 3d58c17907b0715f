/*
 * Loads a packed binary table of skill records and a companion string table from asset bundles,
 * and answers field reads by record index. Create loads the data file, runs a MAC check over
 * everything but its last eight bytes, and turns the file's trailing key bytes into a randomized
 * key. It then copies sheet 0's records into SKILL_DATABASE_pData and stores their MAC under that
 * key, which CheckAllData recomputes later. String getters turn a stored uint16 into text through
 * the table loaded by MEMORYTEXT_Create, so both Create calls must come before the matching
 * getters.
 */
using UnityEngine;

//SKILL_DATA.cs

using System;
using System.IO;
using MemFunction;

public class CExcelData_SKILL_DATA
{
    /// <summary>
    /// Raw data file, kept after LoadGameData so CreateGameData can find the sheet inside it.
    /// </summary>
    private byte[] EXCELDATA_pData;
    private byte[] MEMORYTEXT_pData;
    /// <summary>
    /// Read from the first four bytes of the text file and cut to ushort; indexes at or above it
    /// return null.
    /// </summary>
    private ushort MEMORYTEXT_nRecordCount;

    private string strTextFileName;
    private string strDataFileName;

    private CMemFunc memFunc;

    /// <summary>
    /// Per-load key: the file's trailing four key bytes XORed with neighbours and random values; it
    /// signs the record copy made by CreateGameData.
    /// </summary>
    private byte[] byBitmask;
    /// <summary>
    /// Every MAC comparison is ANDed in here, so one mismatch leaves it false from then on.
    /// </summary>
    private bool bValid;

    public CExcelData_SKILL_DATA()
    {
        EXCELDATA_pData = null;
        memFunc = new CMemFunc();

        strTextFileName = "text_SKILL_DATA";
        strDataFileName = "gamedata_SKILL_DATA";
    }

    public bool IsValid() { return bValid; }
    bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        // The &= makes the result sticky: a later matching MAC cannot undo an earlier failure. The
        // value returned is the flag after the update.
        return (bValid &= memFunc.MakeMAC(data, len, key) == nMAC);
    }

    public bool CheckAllData()
    {
        // The only table in this class; its check result is already folded into bValid, so the
        // method returns the flag.
        SKILL_DATABASE_CheckValid();

        return bValid;
    }

	/********************* SKILL_DATABASE *********************/
    ///SKILL_DATABASE//////////////////////////////////////////////
    public ushort SKILL_DATABASE_nRecordCount;
    public ushort SKILL_DATABASE_nRecordSize;
    byte[] SKILL_DATABASE_pData;
    uint SKILL_DATABASE_nMAC;
    public bool SKILL_DATABASE_CheckValid()
    {
        // Covers nRecordCount * nRecordSize bytes, the same span and key CreateGameData hashed, so
        // any write to SKILL_DATABASE_pData after Create shows up as a mismatch.
        return CheckDataValid(SKILL_DATABASE_pData, SKILL_DATABASE_nRecordCount * SKILL_DATABASE_nRecordSize, SKILL_DATABASE_nMAC, byBitmask);
    }
    public uint SKILL_DATABASE_GetSKILL_CODE(int nIndex)
    {
        // This table's SKILL_CODE is a four-byte uint32 at offset 0; the stance table in the
        // attribute data stores its SKILL_CODE as a uint16. Every field here is read at nIndex *
        // SKILL_DATABASE_nRecordSize plus a fixed offset, and the last field ends at byte 108, so
        // a record is at least 109 bytes. Example: with 109-byte records, record 3 starts at 327.
        return memFunc.MEM_ReadUint32(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 0);
    }
    public ushort SKILL_DATABASE_GetNEXT_SKILL(int nIndex)
    {
        return memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 4);
    }
    public string SKILL_DATABASE_GetNOT_TYPE(int nIndex)
    {
        // Offsets 6 to 14 hold five consecutive two-byte text indexes, each resolved through
        // MEMORYTEXT_GetText.
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 6)));
    }
    public string SKILL_DATABASE_GetNOT_2(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 8)));
    }
    public string SKILL_DATABASE_GetSKILL_NAME(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 10)));
    }
    public string SKILL_DATABASE_GetSKILL_HISTORY(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 12)));
    }
    public string SKILL_DATABASE_GetSKILL_AFFECT(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 14)));
    }
    public byte SKILL_DATABASE_GetCLASS_TYPE(int nIndex)
    {
        // Offsets 16 to 23 are eight single-byte fields, one per getter in this run.
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 16);
    }
    public byte SKILL_DATABASE_GetSKILL_LV(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 17);
    }
    public byte SKILL_DATABASE_GetREQUIRE_USE_STATE(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 18);
    }
    public byte SKILL_DATABASE_GetSKILL_TYPE(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 19);
    }
    public byte SKILL_DATABASE_GetCASTING_TYPE(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 20);
    }
    public byte SKILL_DATABASE_GetTARGET_STATE(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 21);
    }
    public byte SKILL_DATABASE_GetTARGET_TYPE(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 22);
    }
    public byte SKILL_DATABASE_GetACTION_TYPE(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 23);
    }
    public string SKILL_DATABASE_GetCASTING_TIME(int nIndex)
    {
        // Although the name reads like a number, CASTING_TIME is stored as a text index, so it
        // comes back as a string, or as null when the index is out of range.
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 24)));
    }
    public ushort SKILL_DATABASE_GetNOT_SKILL_VALUE(int nIndex)
    {
        return memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 26);
    }
    public float SKILL_DATABASE_GetNOT_ATTACK_SPEED(int nIndex)
    {
        // Floats at 28 and 32 follow the uint16 at 26 and are four-byte aligned, but the single
        // byte at 36 pushes the next float to 37.
        return memFunc.MEM_ReadFloat32(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 28);
    }
    public float SKILL_DATABASE_GetCOOL_TIME(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 32);
    }
    public byte SKILL_DATABASE_GetDIRECTION(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 36);
    }
    public float SKILL_DATABASE_GetAREA_SIZE(int nIndex)
    {
        // Offset 37 is not a multiple of four, so this float is unaligned within the record.
        return memFunc.MEM_ReadFloat32(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 37);
    }
    public ushort SKILL_DATABASE_GetAREA_ANGLE(int nIndex)
    {
        // Three uint16 fields follow at 41, 43 and 45, ending just before the text-index run that
        // starts at 47.
        return memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 41);
    }
    public ushort SKILL_DATABASE_GetSKILL_DISTANCE(int nIndex)
    {
        return memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 43);
    }
    public ushort SKILL_DATABASE_GetDISTANCE_RANGE(int nIndex)
    {
        return memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 45);
    }
    public string SKILL_DATABASE_GetNOT_AFFECT(int nIndex)
    {
        // Offsets 47 to 63 hold nine text indexes in steps of two.
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 47)));
    }
    public string SKILL_DATABASE_GetNOT_VALUE1(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 49)));
    }
    public string SKILL_DATABASE_GetSYSTEM_AFFECT(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 51)));
    }
    public string SKILL_DATABASE_GetSTOP_TIME(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 53)));
    }
    public string SKILL_DATABASE_GetNOT_D_1(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 55)));
    }
    public string SKILL_DATABASE_GetLINK_SKILL(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 57)));
    }
    public string SKILL_DATABASE_GetNOT_VALUE2(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 59)));
    }
    public string SKILL_DATABASE_GetCHAIN_CONDITION(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 61)));
    }
    public string SKILL_DATABASE_GetCHAIN_AFFCTE(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 63)));
    }
    public byte SKILL_DATABASE_GetBUFF_TYPE(int nIndex)
    {
        // Offsets 65 to 68 are single bytes; the float at 69 comes right after them without
        // padding.
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 65);
    }
    public byte SKILL_DATABASE_GetBUFF_TRAIT(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 66);
    }
    public byte SKILL_DATABASE_GetBUFF_GROUP(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 67);
    }
    public byte SKILL_DATABASE_GetBUFF_LV(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 68);
    }
    public float SKILL_DATABASE_GetNOT_BUFF_TIME(int nIndex)
    {
        // NOT_BUFF_TIME is a float at 69, while BUFF_TIME at 73 is a text index; the two getters
        // return different types.
        return memFunc.MEM_ReadFloat32(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 69);
    }
    public string SKILL_DATABASE_GetBUFF_TIME(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 73)));
    }
    public byte SKILL_DATABASE_GetBUFF_DEAD(int nIndex)
    {
        // Offsets 75 to 82 are eight single-byte fields.
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 75);
    }
    public byte SKILL_DATABASE_GetBUFF_LOGOUT(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 76);
    }
    public byte SKILL_DATABASE_GetBUFF_STAGE_OUT(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 77);
    }
    public byte SKILL_DATABASE_GetBUFF_HIT_CANCEL(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 78);
    }
    public byte SKILL_DATABASE_GetBUFF_ATT_CONTROL(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 79);
    }
    public byte SKILL_DATABASE_GetBUFF_MOVE_CONTROL(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 80);
    }
    public byte SKILL_DATABASE_GetBUFF_ITEM_CONTROL(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 81);
    }
    public byte SKILL_DATABASE_GetBUFF_SKILL_CONTROL(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 82);
    }
    public ushort SKILL_DATABASE_GetSKILL_ICON(int nIndex)
    {
        // SKILL_ICON is a uint16 at 83 in this table; the stance table stores AFFECT_ICON as a
        // uint32.
        return memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 83);
    }
    public string SKILL_DATABASE_GetSKILL_ANIMATION(int nIndex)
    {
        // Offsets 85 to 93 hold five text indexes.
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 85)));
    }
    public string SKILL_DATABASE_GetSKILL_SOUND(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 87)));
    }
    public string SKILL_DATABASE_GetSKILL_EFFECT(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 89)));
    }
    public string SKILL_DATABASE_GetSKILL_HIT_EFFECT(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 91)));
    }
    public string SKILL_DATABASE_GetBUFF_EFFECT(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 93)));
    }
    public ushort SKILL_DATABASE_GetGUIDE_EFFECT(int nIndex)
    {
        // GUIDE_EFFECT is a raw uint16 at 95, not a text index like the effect fields around it.
        return memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 95);
    }
    public string SKILL_DATABASE_GetPROJECTILE_SPEED(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 97)));
    }
    public string SKILL_DATABASE_GetPROJECTILE_EFFECT(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 99)));
    }
    public byte SKILL_DATABASE_GetTARGET_CHASE(int nIndex)
    {
        // Offsets 101 to 103 are single bytes, followed by a text index at 104.
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 101);
    }
    public byte SKILL_DATABASE_GetSKILL_CANCEL(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 102);
    }
    public byte SKILL_DATABASE_GetHIT_CANCEL(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 103);
    }
    public string SKILL_DATABASE_GetHIT_ANI(int nIndex)
    {
        return (MEMORYTEXT_GetText(memFunc.MEM_ReadUint16(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 104)));
    }
    public byte SKILL_DATABASE_GetDIRECTION_CONTROL(int nIndex)
    {
        // The last three fields are single bytes at 106, 107 and 108. Example: with 109-byte
        // records, record 3's ADD_CLASS_BUFF is at 327 + 108 = 435.
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 106);
    }
    public byte SKILL_DATABASE_GetATTACK_PUSH(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 107);
    }
    public byte SKILL_DATABASE_GetADD_CLASS_BUFF(int nIndex)
    {
        return memFunc.MEM_ReadUint8(SKILL_DATABASE_pData, nIndex * SKILL_DATABASE_nRecordSize + 108);
    }
    /// <summary>
    /// Lazily created on the first read of instance; loading is still done separately by Create.
    /// </summary>
    static CExcelData_SKILL_DATA m_Instance = null;
    public static CExcelData_SKILL_DATA instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_SKILL_DATA();
            }
            return m_Instance;
        }

    }
    /********************* EXCELDATA *********************/
    public bool Create()
    {
        // byBitmask must exist before CreateGameData computes the record MAC, which is why loading
        // comes first.
        if (LoadGameData() == false)
        {
            return false;
        }
        if (CreateGameData(0, out SKILL_DATABASE_pData, ref SKILL_DATABASE_nRecordCount, ref SKILL_DATABASE_nRecordSize, ref SKILL_DATABASE_nMAC) == false)
        {
            return false;
        }
        return true;
    }
    bool LoadGameData()
    {
        byte[] pData;

        // The returned length is not used; pData.Length gives the same size.
        EXCELDATA_LoadFullFile(strDataFileName,out pData);

        byte[] byTemp = new byte[4];
        uint nTempMAC;
        for (int j = 0; j < 4; j++)
        {
            byTemp[j] = pData[pData.Length - 8 + j];
        }
        // The four bytes before the trailing key are the file MAC, read in the machine's byte
        // order.
        nTempMAC = BitConverter.ToUInt32(byTemp, 0);
        for (int j = 0; j < 4; j++)
        {
            byTemp[j] = pData[pData.Length - 4 + j];
        }
        // The MAC covers pData.Length - 8 bytes, leaving out the stored MAC and key.
        CheckDataValid(pData, pData.Length - 8, nTempMAC, byTemp);
        for (int j = 0; j < 4; j++)
        {
            // The loop updates in place, so byte 3 mixes in byte 0's already changed value;
            // Range(0, 255) on ints gives 0 to 254.
            byTemp[j] = (byte)(byTemp[j] ^ byTemp[(j + 1) % 4] ^ UnityEngine.Random.Range(0, 255));
        }
        byBitmask = byTemp;

        EXCELDATA_pData = pData;

        return true;
    }
    /// <summary>
    /// Returns false when the index is negative, the file is not loaded, or the index is at least
    /// the sheet count. Otherwise it fills the record array, count, size and MAC for that sheet.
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
        // The _S readers advance i. After skipping nSheetIndex three-byte entries, the next two
        // reads are this sheet's start offset and the next sheet's start offset.
        memFunc.MEM_Skip_S(buffer, ref i, nSheetIndex * 3);
        nSheetOffsetBegin = memFunc.MEM_ReadUint24_S(buffer, ref i);
        nSheetSize = memFunc.MEM_ReadUint24_S(buffer, ref i) - nSheetOffsetBegin;

        i = 0;
        // The sheet body starts after the two-byte count and the sheetCount + 1 offsets. Example:
        // one sheet at offset 0 gives 2 + 3 * 2 + 0 = 8.
        memFunc.MEM_Skip_S(buffer, ref i, 2 + (3 * ((int)nSheetCount + 1)) + (int)nSheetOffsetBegin);

        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(buffer, ref i);
        pRecordSize = (ushort)memFunc.MEM_ReadUint16_S(buffer, ref i);

        // Only count * size bytes after the two header fields are copied; anything after them in
        // the sheet is left out.
        ppGameData = new byte[pRecordCount * pRecordSize];
        Buffer.BlockCopy(buffer, i, ppGameData, 0, pRecordCount * pRecordSize);
        // This MAC uses the randomized byBitmask rather than the key stored in the file.
        pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);

        return true;
    }

    public bool MEMORYTEXT_Create()
    {
        return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
    }
    public string MEMORYTEXT_GetText(int nIndex)
    {
        // Only the upper bound is checked; indexes from record fields are uint16 and so never
        // negative.
        if (nIndex < MEMORYTEXT_nRecordCount)
            return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
        return null;
    }
    /// <summary>
    /// The text file holds a uint32 count, then 24-bit offsets starting at byte 4, with entry k at
    /// 4 + 3k. String k runs from offset k to offset k + 1, and the first string skips two leading
    /// bytes. The bytes are taken as UTF-16 code units and cut at the first carriage return.
    /// Example: offsets 40 and 50 give 10 bytes, which is 5 chars.
    /// </summary>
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

        // Rounds up so an odd byte count still fits; the unfilled final byte stays zero.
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

        // i is either the position of the first '\r' or data.Length when there is none, so the
        // result is the full string or its text before the break.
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
        // The whole file is kept, header included, because GetMemoryText reads the offsets from
        // this same array.
        ppData = new byte[nSize];
        Buffer.BlockCopy(pData, 0, ppData, 0, nSize);

        i = 0;
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(pData, ref i);
        
        return true;
    }
    /// <summary>
    /// Loads Data/pName from the asset bundle as a TextAsset and copies its bytes one at a time
    /// into a new array; the return value is the file length.
    /// </summary>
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
