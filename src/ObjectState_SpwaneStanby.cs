/// <summary>
/// The spawn stand-by state of an NPC: a model without a "Spawn" clip leaves stand-by once it has
/// been spawned longer than NpcspwanTime seconds.
/// </summary>
public static class ObjectState_SpwaneStanby
{
	public const float NpcspwanTime = 1.0f;
}
