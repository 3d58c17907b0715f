/// <summary>
/// Thirteen target kinds numbered 0 to 12 by declaration order; inserting a member shifts every
/// later value wherever these are stored as integers.
/// </summary>
public enum PDT_TARGET_TYPE
{
    ePDT_TARGET_TYPE_NONE,
	ePDT_TARGET_TYPE_CURRENT,
	ePDT_TARGET_TYPE_SKILLRULE,
	ePDT_TARGET_TYPE_EOGEURORANKING,
	ePDT_TARGET_TYPE_SELF,
	ePDT_TARGET_TYPE_NPC_OR_Object,
	ePDT_TARGET_TYPE_CLASS,
	ePDT_TARGET_TYPE_RANDOM,
	ePDT_TARGET_TYPE_ALL_ENEMY,
	ePDT_TARGET_TYPE_TERRAIN_POSITION,
	ePDT_TARGET_TYPE_DIRECTION,
	ePDT_TARGET_TYPE_GUARD_CURRENT,
	ePDT_TARGET_TYPE_LONGEST,
}
