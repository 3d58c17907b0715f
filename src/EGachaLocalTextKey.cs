/// <summary>
/// The buttons of the gacha screen (GachaLocalTextKey gives their object names and texts).
/// </summary>
public enum EGachaLocalTextKey
{
	summonConfirm,
	retry,
	close,
}
