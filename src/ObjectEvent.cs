/// <summary>
/// A debug panel action; it gets the entry's option value and returns a result code.
/// </summary>
public delegate int ObjectEvent(int p_iOption);
