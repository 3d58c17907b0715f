/// <summary>
/// The slots of the trial tower's mini shop: 0 to 2 the stage's buff items (MapData), 3 auto skill.
/// </summary>
public enum eMINISHOP_BUFFITEM_TYPE
{
	eMAX = 4,
}
