/// <summary>
/// Seven byte equipment slots, contiguous from eHead 0 to eRightWeapon 6.
/// </summary>
public enum eEquipment : byte
{
    eHead = 0,
    eUpperBody,
    eLowerBody,
    eArm,
    eLeg,
    eLeftWeapon,
    eRightWeapon,
}
