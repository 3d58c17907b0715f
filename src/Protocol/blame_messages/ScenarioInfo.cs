using ProtoBuf;

namespace blame_messages
{
	/// <summary>
	/// A scenario the character opened.
	/// </summary>
	[ProtoContract]
	public class ScenarioInfo
	{
	}
}
