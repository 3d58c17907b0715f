/// <summary>
/// How a character dies: falling with the death motion, or standing (a model without a death
/// animation, which is then faded out on a timer).
/// </summary>
public enum DIE_TYPE : byte
{
	eDIE_NORMAL		= 0,
	eDIE_STAND		= 1,
}
