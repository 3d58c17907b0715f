/// <summary>
/// Byte top-level flow steps numbered 0 to 4 by order, from eLOGO to eINGAME.
/// </summary>
public enum eMAIN_FLOW : byte
{
	eLOGO,
	eTITLE,
	eCONTENTS,
	eVILLAGE,
	eINGAME,
}
