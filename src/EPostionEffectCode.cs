/// <summary>
/// The EFFECT_LIST ids of the potion effects played on the hero.
/// </summary>
public enum EPostionEffectCode
{
	FX_HEALING_POSION = 9001,
	FX_POWER_POTION = 9002,
}
