using System;
using System.Runtime.CompilerServices;

namespace Tests
{
	// Every test that reaches a server address (the Logo flow's server check, the coupon client) reads
	// GAME_SERVER_HOST: unless the run names one, it is 127.0.0.1, so no test calls the code's fixed address.
	static class Settings
	{
		[ModuleInitializer]
		internal static void ServersOnThisMachine()
		{
			if (Environment.GetEnvironmentVariable("GAME_SERVER_HOST") == null)
				Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
		}
	}
}
