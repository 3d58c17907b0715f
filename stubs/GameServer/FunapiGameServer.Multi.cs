using blame_messages;
using Fun;

namespace GameServer;

public sealed partial class FunapiGameServer
{
	void RegisterMulti()
	{
	}

	void LeaveRoom(Session s)
	{
		Room room = s.Room;
		if (room == null)
			return;
		room.Members.Remove(s);
		s.Room = null;
	}
}
