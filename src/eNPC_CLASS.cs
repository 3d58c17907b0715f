/// <summary>
/// NPC ranks rising by order from NONE 0 to RAIDBOSS 4, so a check of at least eBOSS also takes
/// eRAIDBOSS.
/// </summary>
public enum eNPC_CLASS
{
    eNONE,
    eNORMAL,
    eELITE,
    eBOSS,
    eRAIDBOSS,
}
