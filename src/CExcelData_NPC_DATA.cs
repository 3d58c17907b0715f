/*
 * Loads the NPC table from two asset-bundle files and exposes one getter per column. Create reads
 * the packed data file and checks a keyed MAC stored in its last 8 bytes. It then derives a
 * session key and copies sheet 0's fixed-size records into NPC_DATABASE_pData, along with a MAC
 * over those bytes. MEMORYTEXT_Create separately loads the string table. Numeric getters read a
 * field at record index times record size plus a fixed column offset, while string getters read a
 * 16-bit text index there and resolve it through MEMORYTEXT_GetText. Every MAC check folds into
 * the shared bValid flag, so one failed check leaves IsValid false for the life of the object.
 */
using UnityEngine;
using System;
using System.IO;

public class CExcelData_NPC_DATA
{
    /// <summary>
    /// The whole data file as loaded by LoadGameData, trailer included; CreateGameData slices
    /// sheets out of it and returns false while it is still null.
    /// </summary>
    private byte[] EXCELDATA_pData = null;

    /// <summary>
    /// String table bytes: a 4-byte count, then a table of 3-byte offsets, then the text itself;
    /// null until MEMORYTEXT_Create runs.
    /// </summary>
    byte[] MEMORYTEXT_pData;
    /// <summary>
    /// Zero until MEMORYTEXT_Create runs, so every string getter returns null before that.
    /// </summary>
    ushort MEMORYTEXT_nRecordCount;
    string strTextFileName;
    string strDataFileName;

    private MemFunction.CMemFunc memFunc = new MemFunction.CMemFunc();
    /// <summary>
    /// Session key for the per-sheet MAC, derived in LoadGameData from the file's key plus a random
    /// byte per position, so it differs between runs; NPC_DATABASE_nMAC only matches when
    /// recomputed with this same array.
    /// </summary>
    byte[] byBitmask;
    /// <summary>
    /// Sticky result of all MAC checks: CheckDataValid only ever ANDs into it, so once it is false
    /// it cannot become true again.
    /// </summary>
    private bool bValid;

    /// <summary>
    /// Filled by CreateGameData from the sheet header, where the count is a 4-byte value; the cast
    /// to ushort keeps only its low 16 bits.
    /// </summary>
    public ushort NPC_DATABASE_nRecordCount;
    /// <summary>
    /// Bytes per record, read from the sheet header; every getter's offset is a multiple of this
    /// plus a column offset.
    /// </summary>
    public ushort NPC_DATABASE_nRecordSize;
    private byte[] NPC_DATABASE_pData;
    /// <summary>
    /// MAC over the copied record bytes, made with byBitmask when the sheet was created;
    /// NPC_DATABASE_CheckValid recomputes it and compares.
    /// </summary>
    private uint NPC_DATABASE_nMAC;

    public CExcelData_NPC_DATA()
    {
        strTextFileName = "text_NPC_DATA";
        strDataFileName = "gamedata_NPC_DATA";
    }
    public bool IsValid()
    {
        return bValid;
    }
    /// <summary>
    /// Recomputes the MAC of the first len bytes with key and ANDs the match into bValid. It
    /// returns the accumulated flag rather than this check alone, so a passing check after an
    /// earlier failure still returns false.
    /// </summary>
    bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        return bValid &= memFunc.MakeMAC(data, len, key) == nMAC;
    }
    /// <summary>
    /// This class holds a single sheet, so the method runs that sheet's check and reports the
    /// accumulated flag.
    /// </summary>
    public bool CheckAllData()
    {
        NPC_DATABASE_CheckValid();
        return bValid;
    }
    public bool NPC_DATABASE_CheckValid()
    {
        // len is record count times record size, exactly the bytes CreateGameData copied, so the
        // comparison covers the same bytes the stored MAC was made from.
        return CheckDataValid(NPC_DATABASE_pData, NPC_DATABASE_nRecordCount * NPC_DATABASE_nRecordSize, NPC_DATABASE_nMAC, byBitmask);
    }
    /// <summary>
    /// Column at offset 0, 4 bytes wide. With a record size of 175, record 2 starts at 2 * 175 =
    /// 350, so this field spans bytes 350 to 353.
    /// </summary>
    public uint NPC_DATABASE_GetNPC_CODE(int nIndex)
    {
        return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 0);
    }
    /// <summary>
    /// String columns hold a 2-byte index into the text table, not the text itself. Here the index
    /// at offset 4 is passed to MEMORYTEXT_GetText, which returns null if the table is not loaded
    /// or the index is past its end.
    /// </summary>
    public string NPC_DATABASE_GetNPC_NAME_ID(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 4));
    }
    public string NPC_DATABASE_GetNOT_FILE_NAME(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 6));
    }
    public string NPC_DATABASE_GetNOT_STAGE(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 8));
    }
    /// <summary>
    /// Fields are packed with no alignment: this 1-byte field at 10 puts the next 2-byte field at
    /// the odd offset 11.
    /// </summary>
    public byte NPC_DATABASE_GetNOT_SMOB_INDEX(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 10);
    }
    public ushort NPC_DATABASE_GetNOT_CHAPTER(int nIndex)
    {
        return memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 11);
    }
    /// <summary>
    /// 4-byte float right after the 2-byte field at 11; for record 2 with a record size of 175 it
    /// is read from 350 + 13 = 363.
    /// </summary>
    public float NPC_DATABASE_GetNPC_SCALE(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 13);
    }
    public uint NPC_DATABASE_GetNPC_ARCHETYPE(int nIndex)
    {
        return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 17);
    }
    public byte NPC_DATABASE_GetBATTLE_TYPE(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 21);
    }
    public byte NPC_DATABASE_GetNPC_TYPE(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 22);
    }
    public byte NPC_DATABASE_GetNPC_SIZE(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 23);
    }
    public byte NPC_DATABASE_GetNPC_CLASS(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 24);
    }
    public byte NPC_DATABASE_GetNOT_CLASS_BALANCE(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 25);
    }
    public byte NPC_DATABASE_GetATT_CANCEL(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 26);
    }
    public byte NPC_DATABASE_GetHIT_ANI(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 27);
    }
    public byte NPC_DATABASE_GetTARGET_RULING(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 28);
    }
    public byte NPC_DATABASE_GetNPC_LEVEL(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 29);
    }
    public byte NPC_DATABASE_GetNPC_STAGE_ROTATE(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 30);
    }
    public float NPC_DATABASE_GetNOT_EXP_REVISION(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 31);
    }
    public uint NPC_DATABASE_GetNCP_EXP(int nIndex)
    {
        return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 35);
    }
    public uint NPC_DATABASE_GetDROP_ID(int nIndex)
    {
        return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 39);
    }
    public uint NPC_DATABASE_GetDROP_COUNT(int nIndex)
    {
        return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 43);
    }
    public byte NPC_DATABASE_GetIDENTITY_FRIENDLY(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 47);
    }
    public byte NPC_DATABASE_GetNPC_SEARCH(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 48);
    }
    public byte NPC_DATABASE_GetSEARCH_RANGE(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 49);
    }
    public byte NPC_DATABASE_GetFREE_ACTIVITY(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 50);
    }
    public uint NPC_DATABASE_GetPATROL_LINK_ID(int nIndex)
    {
        return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 51);
    }
    public ushort NPC_DATABASE_GetFIRST_AGRO(int nIndex)
    {
        return memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 55);
    }
    public ushort NPC_DATABASE_GetFAMILY_GROUP(int nIndex)
    {
        return memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 57);
    }
    public string NPC_DATABASE_GetENEMY_GROUP(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 59));
    }
    public uint NPC_DATABASE_GetAI_TYPE(int nIndex)
    {
        return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 61);
    }
    public uint NPC_DATABASE_GetAI_PATTERN_ID(int nIndex)
    {
        return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 65);
    }
    public uint NPC_DATABASE_GetTIME_TRIGGER_ID(int nIndex)
    {
        return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 69);
    }
    public float NPC_DATABASE_GetDEAD_ZONE(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 73);
    }
    public float NPC_DATABASE_GetALERT_DISTANCE_MIN(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 77);
    }
    public float NPC_DATABASE_GetALERT_DISTANCE_MAX(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 81);
    }
    public float NPC_DATABASE_GetATT_COOL_BASE(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 85);
    }
    public string NPC_DATABASE_GetATT_COOLTIME(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 89));
    }
    public float NPC_DATABASE_GetATTACK_SPEED(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 91);
    }
    public ushort NPC_DATABASE_GetWALK_SPEED(int nIndex)
    {
        return memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 95);
    }
    public ushort NPC_DATABASE_GetRUN_SPEED(int nIndex)
    {
        return memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 97);
    }
    public uint NPC_DATABASE_GetNOT_ATT_BASE(int nIndex)
    {
        return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 99);
    }
    public float NPC_DATABASE_GetATT_REVISION(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 103);
    }
    public uint NPC_DATABASE_GetNPC_ATT_MIN(int nIndex)
    {
        return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 107);
    }
    public uint NPC_DATABASE_GetNPC_ATT_MAX(int nIndex)
    {
        return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 111);
    }
    public string NPC_DATABASE_GetNORMAL_ATT_ID(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 115));
    }
    public string NPC_DATABASE_GetNPC_SKILL_ID(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 117));
    }
    public float NPC_DATABASE_GetNPC_DEFENSE(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 119);
    }
    public float NPC_DATABASE_GetHP_REVISION(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 123);
    }
    public uint NPC_DATABASE_GetNPC_MAX_HP(int nIndex)
    {
        return memFunc.MEM_ReadUint32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 127);
    }
    public float NPC_DATABASE_GetNPC_CRITICAL_RATE(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 131);
    }
    public float NPC_DATABASE_GetNPC_CRITICAL_POWER(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 135);
    }
    public float NPC_DATABASE_GetNPC_ACCURACY(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 139);
    }
    public float NPC_DATABASE_GetNPC_DODGE(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 143);
    }
    public float NPC_DATABASE_GetNPC_DEBUFF_RESIST(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 147);
    }
    public ushort NPC_DATABASE_GetNPC_BATTLE_LV_VALUE(int nIndex)
    {
        return memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 151);
    }
    public float NPC_DATABASE_GetNOT_CHAPTER_REVISION(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 153);
    }
    public float NPC_DATABASE_GetNOT_STAGE_REVISION(int nIndex)
    {
        return memFunc.MEM_ReadFloat32(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 157);
    }
    public ushort NPC_DATABASE_GetDIE_EFFECT(int nIndex)
    {
        return memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 161);
    }
    public ushort NPC_DATABASE_GetSPAWN_EFFECT(int nIndex)
    {
        return memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 163);
    }
    public string NPC_DATABASE_GetNOT_SHAPE_NAME(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 165));
    }
    /// <summary>
    /// A summon's description of what each star grade (2 to 5) adds.
    /// </summary>
    public string NPC_DATABASE_GetTWO_STAR_HISTORY(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 167));
    }
    public string NPC_DATABASE_GetTHREE_STAR_HISTORY(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 169));
    }
    public string NPC_DATABASE_GetFOUR_STAR_HISTORY(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 171));
    }
    public string NPC_DATABASE_GetFIVE_STAR_HISTORY(int nIndex)
    {
        // The last field ends at byte 175, so every record must be at least 175 bytes long.
        // NPC_DATABASE_nRecordSize comes from the file and is not checked against this.
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(NPC_DATABASE_pData, nIndex * NPC_DATABASE_nRecordSize + 173));
    }

    /// <summary>
    /// Creates one shared object lazily on first access. The getter calls neither Create nor
    /// MEMORYTEXT_Create, so callers must run both before reading fields.
    /// </summary>
    public static CExcelData_NPC_DATA instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_NPC_DATA();
            }
            return m_Instance;
        }
    }

    static CExcelData_NPC_DATA m_Instance;

    /// <summary>
    /// Order matters: LoadGameData must set EXCELDATA_pData and byBitmask before CreateGameData can
    /// slice sheet 0 and MAC it with that key. The MAC result is not part of this return value and
    /// shows only through IsValid.
    /// </summary>
    public bool Create()
    {
        if (!LoadGameData())
        {
            return false;
        }

        if (!CreateGameData(0, out NPC_DATABASE_pData, ref NPC_DATABASE_nRecordCount, ref NPC_DATABASE_nRecordSize, ref NPC_DATABASE_nMAC))
        {
            return false;
        }
        return true;
    }


    private bool LoadGameData()
    {
        byte[] temp;
        // 데이터 크기 구하기
        EXCELDATA_LoadFullFile(strDataFileName, out temp);
        // The file ends in an 8-byte trailer: a 4-byte MAC at Length - 8, then a 4-byte key at
        // Length - 4. BitConverter reads the MAC in the machine's byte order.
        byte[] val_4byte = new byte[4];
        uint mac;
        for (int k = 0; k < 4; k++)
        {
            val_4byte[k] = temp[temp.Length - 8 + k];
        }
        mac = System.BitConverter.ToUInt32(val_4byte, 0);
        for (int k = 0; k < 4; k++)
        {
            val_4byte[k] = temp[temp.Length - 4 + k];
        }
        // Verifies everything before the trailer using the file's own key. This must run before
        // the loop below, because that loop overwrites val_4byte in place.
        CheckDataValid(temp, temp.Length - 8, mac, val_4byte);
        // Each key byte is XORed in place with the next byte, wrapping around, and with a random
        // value. The last step therefore uses an already changed byte: at k = 3, val_4byte[0]
        // already holds its new value from k = 0.
        for (int k = 0; k < 4; k++)
        {
            val_4byte[k] = (byte)(val_4byte[k] ^ val_4byte[(k + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
        }
        // byBitmask now refers to the same array as val_4byte, and the file's original key is no
        // longer kept anywhere.
        byBitmask = val_4byte;

        // The whole file, trailer included, stays in memory for CreateGameData to slice.
        EXCELDATA_pData = temp;

        return true;
    }

    //-----------------------------------
    // 시트별 데이터 가져오기
    bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
    {
        // Header layout read below: a 2-byte sheet count, then count + 1 offsets of 3 bytes each.
        // Entry i is where sheet i starts and entry i + 1 is where it ends, both counted from the
        // end of that table.
        uint nSheetCount;
        uint nSheetDataStart;
        uint nSheetDataSize;
        byte[] dataTemp;
        byte[] data;
        int position = 0;

        ppGameData = null;
        if (nSheetIndex < 0 || EXCELDATA_pData == null)
            return false;
        dataTemp = EXCELDATA_pData;
        data = dataTemp;
        // 시트 갯수 구하기
        nSheetCount = memFunc.MEM_ReadUint16_S(data, ref position);
        // Indices past the last sheet fail here; ppGameData was already set to null, so the out
        // parameter is defined on this path.
        if (nSheetIndex >= nSheetCount)
            return false;
        // The _S readers take position by ref, and this code relies on them moving it forward.
        // Skipping 3 bytes per earlier sheet lands on this sheet's start entry, and the next read
        // gives the following entry.
        memFunc.MEM_Skip_S(data, ref position, nSheetIndex * 3);
        nSheetDataStart = memFunc.MEM_ReadUint24_S(data, ref position);
        nSheetDataSize = memFunc.MEM_ReadUint24_S(data, ref position) - nSheetDataStart;

        // Sheet offsets are relative to the end of the offset table. With 1 sheet and a start of
        // 0, the table holds 2 entries, so the sheet begins at 2 + 3 * 2 + 0 = 8.
        position = 0;
        memFunc.MEM_Skip_S(data, ref position, 2 + 3 * ((int)nSheetCount + 1) + (int)nSheetDataStart);
        // Each sheet begins with a 4-byte record count, cut to ushort here, and a 2-byte record
        // size; the records follow immediately.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(data, ref position);
        pRecordSize = memFunc.MEM_ReadUint16_S(data, ref position);

        // The copy gives the sheet its own array, so the getters index records from 0 rather than
        // from the sheet's position in the file.
        ppGameData = new byte[pRecordCount * pRecordSize];
        Buffer.BlockCopy(data, position, ppGameData, 0, pRecordCount * pRecordSize);

        // The MAC uses the session key from LoadGameData, so a later check only matches when it is
        // recomputed with the same byBitmask.
        pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);
        return true;
    }


    // 텍스트 읽기

    public bool MEMORYTEXT_Create()
    {
        // Must run before any string getter; otherwise the record count stays 0 and each string
        // getter returns null.
        return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
    }

    public string MEMORYTEXT_GetText(int nIndex)
    {
        // nIndex comes from a ushort field in the getters, so it is never negative there; only the
        // upper bound needs checking.
        if (nIndex < MEMORYTEXT_nRecordCount)
        {
            return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
        }

        return null;
    }

    string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        // Offset entries follow the 4-byte count. Entry nIndex gives the text's start and entry
        // nIndex + 1 its end, so the table needs count + 1 entries; entries of 100 and 112, for
        // example, give 12 bytes.
        int nStart = 4 + nIndex * 3;
        int nEnd = 4 + (nIndex + 1) * 3;
        int nLength = 0;

        int nBegin;
        int nTextLen = (int)memFunc.MEM_ReadUint24(pData, nStart);
        int nTextTotalLen = (int)memFunc.MEM_ReadUint24(pData, nEnd);
        // bom 부분 오프셋
        if (nIndex == 0)
            nTextLen += 2;

        // For index 0 the start was moved 2 bytes past a byte order mark, so with entries of 100
        // and 112 that text is read from 102 and is 10 bytes long.
        nLength = nTextTotalLen - nTextLen;
        // The raw bytes are reinterpreted as 2-byte chars, rounding an odd length up. BlockCopy
        // does no decoding, so the text is taken as UTF-16 in the machine's byte order.
        char[] RawBuffer = new char[(nLength + 1) / 2];
        Buffer.BlockCopy(pData, nTextLen, RawBuffer, 0, nLength);
        // 줄 끝 문자 검사 / Find carriage return
        nBegin = 0;
        // The text ends at the first carriage return or at the end of the buffer; if 12 bytes hold
        // 6 chars with '\r' at position 4, the result has 4 chars.
        while (nBegin < RawBuffer.Length)
        {
            if (RawBuffer[nBegin] == '\r')
                break;
            nBegin++;
        }
        char[] TextBuffer = new char[nBegin];
        // BlockCopy counts bytes, so the char count is multiplied by sizeof(char).
        Buffer.BlockCopy(RawBuffer, 0, TextBuffer, 0, TextBuffer.Length * sizeof(char));
        string Out = new string(TextBuffer);
        return Out;
    }

    bool EXCELDATA_LoadMemoryText(string pName, out byte[] ppData, ref ushort pRecordCount)
    {
        int nLength;
        byte[] temp = null;
        ppData = null;
        int nPosition = 0;
        nLength = 0;

        nLength = EXCELDATA_LoadFullFile(pName, out temp);
        if (nLength < 0)
        {
            return false;
        }
        // Gives the caller its own copy of the file bytes.
        ppData = new byte[nLength];
        Buffer.BlockCopy(temp, 0, ppData, 0, nLength);

        nPosition = 0;
        // The first 4 bytes hold the string count, cut to ushort; this is the same 4-byte prefix
        // that EXCELDATA_GetMemoryText steps over.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(temp, ref nPosition);

        return true;
    }

    // 파일 읽어오기
    int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int i;
        int nLength;

        // Both files are read as the binary contents of a TextAsset from the shared asset bundle,
        // under the Data/ prefix.
        UnityEngine.TextAsset asset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;

        Stream FS = new MemoryStream(asset.bytes);

        ppData = null;
        nLength = (int)FS.Length;
        ppData = new byte[nLength];
        i = 0;

        // Copies one byte at a time until the stream ends; the array is sized to the stream
        // length, so the index stays in range.
        while (FS.Position < FS.Length)
        {
            ppData[i] = (byte)FS.ReadByte();
            i++;
        }
        FS.Close();

        return nLength;
    }
}
