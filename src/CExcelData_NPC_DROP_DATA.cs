/*
 * Loads the NPC drop table the same way CExcelData_NPC_DATA loads NPC data. Create reads the
 * gamedata file, checks the MAC in its trailer, derives a random session key and copies sheet 0's
 * records, while MEMORYTEXT_Create loads the matching text table. Getters read fixed-offset fields
 * from a record, and string columns resolve a 2-byte index through the text table. Every MAC
 * result folds into the single bValid flag.
 */
using UnityEngine;
using System;
using System.IO;

public class CExcelData_NPC_DROP_DATA
{
    private byte[] EXCELDATA_pData = null;

    byte[] MEMORYTEXT_pData;
    ushort MEMORYTEXT_nRecordCount;
    string strTextFileName;
    string strDataFileName;

    private MemFunction.CMemFunc memFunc = new MemFunction.CMemFunc();
    byte[] byBitmask;
    /// <summary>
    /// Only ever ANDed into, so one failed check keeps IsValid false from then on.
    /// </summary>
    private bool bValid;

    /// <summary>
    /// Low 16 bits of the sheet's 4-byte record count.
    /// </summary>
    public ushort NPC_DROP_DATABASE_nRecordCount;
    public ushort NPC_DROP_DATABASE_nRecordSize;
    private byte[] NPC_DROP_DATABASE_pData;
    private uint NPC_DROP_DATABASE_nMAC;

    public CExcelData_NPC_DROP_DATA()
    {
        strTextFileName = "text_NPC_DROP_DATA";
        strDataFileName = "gamedata_NPC_DROP_DATA";
    }
    public bool IsValid()
    {
        return bValid;
    }
    bool CheckDataValid(byte[] data, int len, uint nMAC, byte[] key)
    {
        return bValid &= memFunc.MakeMAC(data, len, key) == nMAC;
    }
    public bool CheckAllData()
    {
        NPC_DROP_DATABASE_CheckValid();
        return bValid;
    }
    public bool NPC_DROP_DATABASE_CheckValid()
    {
        // Covers exactly the record count times record size bytes that CreateGameData copied and
        // hashed.
        return CheckDataValid(NPC_DROP_DATABASE_pData, NPC_DROP_DATABASE_nRecordCount * NPC_DROP_DATABASE_nRecordSize, NPC_DROP_DATABASE_nMAC, byBitmask);
    }
    /// <summary>
    /// Records pack their fields without padding, and the last column read is 1 byte at offset 15,
    /// so these getters need records of at least 16 bytes. With a record size of 16, record 3's
    /// field here is at 48.
    /// </summary>
    public uint NPC_DROP_DATABASE_GetINDEX_GROUP(int nIndex)
    {
        return memFunc.MEM_ReadUint32(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 0);
    }
    /// <summary>
    /// 2-byte field directly after the 4-byte group. The 1-byte field at 6 that follows pushes the
    /// next 2-byte field to the odd offset 7.
    /// </summary>
    public ushort NPC_DROP_DATABASE_GetDROP_RATE(int nIndex)
    {
        return memFunc.MEM_ReadUint16(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 4);
    }
    public byte NPC_DROP_DATABASE_GetDROP_TYPE(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 6);
    }
    public ushort NPC_DROP_DATABASE_GetDROP_REWARD_GROUP_ID(int nIndex)
    {
        return memFunc.MEM_ReadUint16(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 7);
    }
    /// <summary>
    /// Returns text, not a number: the 2-byte value at offset 9 is a text-table index. The result
    /// is null when MEMORYTEXT_Create has not run or the index is out of range.
    /// </summary>
    public string NPC_DROP_DATABASE_GetVALUE_COUNT(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 9));
    }
    public string NPC_DROP_DATABASE_GetNOT_NOTE_2(int nIndex)
    {
        return MEMORYTEXT_GetText((int)memFunc.MEM_ReadUint16(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 11));
    }
    public byte NPC_DROP_DATABASE_GetNOT_NPC_LV(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 13);
    }
    public byte NPC_DROP_DATABASE_GetNOT_REWARD_GROUP(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 14);
    }
    public byte NPC_DROP_DATABASE_GetNOT_NPC_TYPE(int nIndex)
    {
        return memFunc.MEM_ReadUint8(NPC_DROP_DATABASE_pData, nIndex * NPC_DROP_DATABASE_nRecordSize + 15);
    }

    /// <summary>
    /// Lazily created shared object; callers still need Create and MEMORYTEXT_Create before reading
    /// anything.
    /// </summary>
    public static CExcelData_NPC_DROP_DATA instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new CExcelData_NPC_DROP_DATA();
            }
            return m_Instance;
        }
    }

    static CExcelData_NPC_DROP_DATA m_Instance;

    /// <summary>
    /// LoadGameData must run first, since CreateGameData needs the EXCELDATA_pData and byBitmask
    /// that it sets.
    /// </summary>
    public bool Create()
    {
        if (!LoadGameData())
        {
            return false;
        }

        if (!CreateGameData(0, out NPC_DROP_DATABASE_pData, ref NPC_DROP_DATABASE_nRecordCount, ref NPC_DROP_DATABASE_nRecordSize, ref NPC_DROP_DATABASE_nMAC))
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
        // Verifies the file with its trailing key before the loop below overwrites the same array
        // to form the session key.
        CheckDataValid(temp, temp.Length - 8, mac, val_4byte);
        for (int k = 0; k < 4; k++)
        {
            // The in-place XOR with the next byte wraps around, so k = 3 mixes in the
            // already-changed byte 0. The random term makes the key, and every sheet MAC made with
            // it, differ on each run.
            val_4byte[k] = (byte)(val_4byte[k] ^ val_4byte[(k + 1) % 4] ^ (byte)UnityEngine.Random.Range(0, 255));
        }
        byBitmask = val_4byte;

        EXCELDATA_pData = temp;

        return true;
    }

    //-----------------------------------
    // 시트별 데이터 가져오기
    bool CreateGameData(int nSheetIndex, out byte[] ppGameData, ref ushort pRecordCount, ref ushort pRecordSize, ref uint pMAC)
    {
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
        if (nSheetIndex >= nSheetCount)
            return false;
        memFunc.MEM_Skip_S(data, ref position, nSheetIndex * 3);
        nSheetDataStart = memFunc.MEM_ReadUint24_S(data, ref position);
        nSheetDataSize = memFunc.MEM_ReadUint24_S(data, ref position) - nSheetDataStart;

        position = 0;
        // Skips the 2-byte count, the count + 1 three-byte offsets, then the sheet's start; for
        // example, 3 sheets with a start of 40 give 2 + 12 + 40 = 54.
        memFunc.MEM_Skip_S(data, ref position, 2 + 3 * ((int)nSheetCount + 1) + (int)nSheetDataStart);
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(data, ref position);
        pRecordSize = memFunc.MEM_ReadUint16_S(data, ref position);

        ppGameData = new byte[pRecordCount * pRecordSize];
        Buffer.BlockCopy(data, position, ppGameData, 0, pRecordCount * pRecordSize);

        // NPC_DROP_DATABASE_CheckValid later recomputes this with the same byBitmask.
        pMAC = memFunc.MakeMAC(ppGameData, pRecordCount * pRecordSize, byBitmask);
        return true;
    }


    // 텍스트 읽기

    public bool MEMORYTEXT_Create()
    {
        return EXCELDATA_LoadMemoryText(strTextFileName, out MEMORYTEXT_pData, ref MEMORYTEXT_nRecordCount);
    }

    public string MEMORYTEXT_GetText(int nIndex)
    {
        // Text indices come from ushort fields, so only the upper bound is checked.
        if (nIndex < MEMORYTEXT_nRecordCount)
        {
            return EXCELDATA_GetMemoryText(MEMORYTEXT_pData, nIndex);
        }

        return null;
    }

    string EXCELDATA_GetMemoryText(byte[] pData, int nIndex)
    {
        int nStart = 4 + nIndex * 3;
        int nEnd = 4 + (nIndex + 1) * 3;
        int nLength = 0;

        int nBegin;
        int nTextLen = (int)memFunc.MEM_ReadUint24(pData, nStart);
        int nTextTotalLen = (int)memFunc.MEM_ReadUint24(pData, nEnd);
        // bom 부분 오프셋
        if (nIndex == 0)
            nTextLen += 2;

        // Text i spans offset entries i and i + 1, less the 2-byte byte order mark skipped for the
        // first text.
        nLength = nTextTotalLen - nTextLen;
        char[] RawBuffer = new char[(nLength + 1) / 2];
        Buffer.BlockCopy(pData, nTextLen, RawBuffer, 0, nLength);
        // 줄 끝 문자 검사 / Find carriage return
        nBegin = 0;
        // Stops at the first '\r', so only the first line of each text is returned.
        while (nBegin < RawBuffer.Length)
        {
            if (RawBuffer[nBegin] == '\r')
                break;
            nBegin++;
        }
        char[] TextBuffer = new char[nBegin];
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
        ppData = new byte[nLength];
        Buffer.BlockCopy(temp, 0, ppData, 0, nLength);

        nPosition = 0;
        // The leading 4-byte count is cut to ushort, which is the width of the indices the getters
        // pass in.
        pRecordCount = (ushort)memFunc.MEM_ReadUint32_S(temp, ref nPosition);

        return true;
    }

    // 파일 읽어오기
    int EXCELDATA_LoadFullFile(string pName, out byte[] ppData)
    {
        int i;
        int nLength;

        // The path is Data/ plus the file name set in the constructor.
        UnityEngine.TextAsset asset = AssetBundleManager.instance.GetObjectInAssetbundle("Data/" + pName) as TextAsset;

        Stream FS = new MemoryStream(asset.bytes);

        ppData = null;
        nLength = (int)FS.Length;
        ppData = new byte[nLength];
        i = 0;

        while (FS.Position < FS.Length)
        {
            ppData[i] = (byte)FS.ReadByte();
            i++;
        }
        FS.Close();

        return nLength;
    }
}
