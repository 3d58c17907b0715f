/// <summary>
/// Byte cast modes with explicit values: 0 none, 1 direct, 2 casting, 3 channeling.
/// </summary>
public enum eCastingType : byte
{
    eNONE               = 0,

    eDIRECT             = 1,
    eCASTING            = 2,
    eCHANNELING         = 3,    //Duration
}
