/// <summary>
/// The stats DamageCalculationData.BattlePerfomance recomputes, as bit numbers of its mask counted
/// from 1: a mask of 3 recomputes both.
/// </summary>
public enum StatusFlag
{
	ATTACK_SPEED	= 1,
	MOVE_SPEED		= 2,
}
