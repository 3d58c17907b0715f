/// <summary>
/// Point kinds eAP, eCP, eLP, eGP and eGOLD, numbered 0 to 4 by order.
/// </summary>
public enum eDUNGEONPOINT_TYPE
{
	eAP,
	eCP,
	eLP,
	eGP,
	eGOLD,
}
