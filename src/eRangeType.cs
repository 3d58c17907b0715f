/// <summary>
/// Byte area shapes: 0 single, 1 circle, 2 rectangle.
/// </summary>
public enum eRangeType : byte
{
    eSINGLE              = 0,  
    eCIRCLE              = 1,   
    eRACTANGLE           = 2,
}
