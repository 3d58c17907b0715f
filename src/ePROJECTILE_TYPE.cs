/// <summary>
/// Byte projectile kinds: 0 normal, 1 penetration.
/// </summary>
public enum ePROJECTILE_TYPE : byte
{
    eNORMAL             = 0,
    ePENETRATION        = 1,
}
