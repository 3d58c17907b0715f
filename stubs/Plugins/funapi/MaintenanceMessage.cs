// Stand-in for the funapi client plug-in's maintenance notice
// (funapi.management.maintenance_message.MaintenanceMessage), which NetworkManager unpacks from a
// maintenance message: the code reads none of its fields.
using ProtoBuf;

namespace funapi.management.maintenance_message
{
	[ProtoContract]
	public class MaintenanceMessage
	{
	}
}
