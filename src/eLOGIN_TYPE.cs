/// <summary>
/// Login kinds by order: NONE 0, GUEST 1, GOOGLE 2, GUEST_TO_GOOGLE 3.
/// </summary>
public enum eLOGIN_TYPE
{
    NONE,
    GUEST,
    GOOGLE,
    GUEST_TO_GOOGLE,
}
