/// <summary>
/// The summon (random box) tiers; the value is the Index of the gacha's SHOP_DATA row.
/// </summary>
public enum ERandomBoxTier
{
	NORMAL = 1,
	HIGH,
	PREMIUM,
	ROYAL,
}
