/// <summary>
/// Byte direction filter: everywhere 0, forward 1, backward 2, horizon 3, vertical 4.
/// </summary>
public enum eDirTypeSelect : byte
{
    eEVERYWHERE         = 0,
    eFOWARD             = 1,
    eBACKWARD           = 2,
    eHORIZON            = 3,
    eVERTICAL           = 4,
}
