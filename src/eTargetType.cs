/// <summary>
/// What a skill hits (TARGET_TYPE of SKILL_DATA): the caster itself, or everyone in its area.
/// </summary>
public enum eTargetType : byte
{
	eSELF		= 1,
	eAREA		= 2,
}
