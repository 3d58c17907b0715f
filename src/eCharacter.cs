/// <summary>
/// Byte character kinds: NONE 0, the three classes 1 to 3, NPC 4, hero NPC 5.
/// </summary>
public enum eCharacter : byte
{
    NONE                = 0,
    eWarrior            = 1,
    eWizard             = 2,
    eArcher             = 3,
    eNPC                = 4,
    eHERONPC            = 5,
}
