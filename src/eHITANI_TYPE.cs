/// <summary>
/// Byte hit kinds: 0 none, 1 NPC, 2 PC, 3 both, where 3 equals 1 OR 2.
/// </summary>
public enum eHITANI_TYPE : byte
{
    eNONE                               = 0,
    eNPC                                = 1,
    ePC                                 = 2,
    eNPC_PC                             = 3,
}
