/*
 * Loads one stage's reward lists from spreadsheet data. The given index is mapped to a reward
 * code, and that code selects the row used for Index and for two comma-separated reward lists.
 */
using System.Collections.Generic;

public class RewardStageData
{
    public uint Index { get; private set;}
    public List<uint> Reward_Class1 = new List<uint>();
    public List<uint> Reward_Class2 = new List<uint>();

    public RewardStageData(int nExcelIndex)
    {
        string[] pszSplit = null;

        int nReward_Class_CODE = CDataManager.RewardStageCodeDic[(uint)nExcelIndex];

        this.Index = CExcelData_REWARD_STAGE_INFO.instance.REWARD_STAGE_INFOBASE_GetINDEX(nReward_Class_CODE);

        pszSplit = UtilManager.instance.GetDataValue(CExcelData_REWARD_STAGE_INFO.instance.REWARD_STAGE_INFOBASE_GetREWARD_CLASS_1(nReward_Class_CODE), ",");
        // Every piece must parse as uint: pieces "101" and "205" add 101 and 205, while a
        // non-numeric piece throws FormatException.
        for (int i = 0; i < pszSplit.Length; i++)
        {
            Reward_Class1.Add(uint.Parse(pszSplit[i]));
        }

        pszSplit = UtilManager.instance.GetDataValue(CExcelData_REWARD_STAGE_INFO.instance.REWARD_STAGE_INFOBASE_GetREWARD_CLASS_2(nReward_Class_CODE), ",");
        for (int i = 0; i < pszSplit.Length; i++)
        {
            Reward_Class2.Add(uint.Parse(pszSplit[i]));
        }
    }

} // public class RewardStageData
