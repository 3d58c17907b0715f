/// <summary>
/// The charge rule of a soul stone grade (CDataManager.dySoulStoneGradeSoulStoneChargeData); no table
/// fills it in this build.
/// </summary>
public class SoulStoneChargeData
{
}
