/// <summary>
/// Prefab asset paths, all under Gacha/Prefabs with no file extension; the summon card has a _R
/// variant and its animation has Normal and Rare variants.
/// </summary>
public static class GachaPrefabs
{
  public const string GACHA_SYSTEM       = "Gacha/Prefabs/GachaSystem";
  public const string RANDOMBOX          = "Gacha/Prefabs/RandomBox";
  public const string SUMMONCARD         = "Gacha/Prefabs/SummonCard";
  public const string SUMMONCARD_R       = "Gacha/Prefabs/SummonCard_R";
  public const string SUMMONCARD_ANI_NORMAL = "Gacha/Prefabs/SummonCardAnimation_Normal";
  public const string SUMMONCARD_ANI_RARE = "Gacha/Prefabs/SummonCardAnimation_Rare";
}
