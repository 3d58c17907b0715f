using blame_messages;
using Fun;

namespace GameServer;

public sealed partial class FunapiGameServer
{
	void RegisterItems()
	{
	}
}
