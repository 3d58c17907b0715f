/// <summary>
/// AI kinds with explicit values 0 to 3; eNPC and eHERONPC are 2 and 3 here but 4 and 5 in
/// eCharacter, so casting between the two does not match by name.
/// </summary>
public enum eAIType
{
    eNONE                               = 0,
    ePC                                 = 1,
    eNPC                                = 2,
    eHERONPC                            = 3,
}
