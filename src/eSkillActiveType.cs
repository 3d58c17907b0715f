/// <summary>
/// Byte skill kinds starting at 1; 0 has no member, so a default value matches none of them.
/// </summary>
public enum eSkillActiveType : byte
{
    eACTIVE             = 1,
    ePASSIVE            = 2,
    eBUFF               = 3,
}
