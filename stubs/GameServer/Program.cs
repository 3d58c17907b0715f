// Stand-in for the game's servers: starts each of them on 127.0.0.1 and runs until stopped.
// One class a server, each with Start(); add a line here for each.
using GameServer;

var game = new FunapiGameServer(int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out int port) ? port : FunapiGameServer.DefaultPort);
new CouponServer(game).Start();
new ServerCheck().Start();
game.Start();

Console.WriteLine("Game servers running on 127.0.0.1; Ctrl+C to stop.");
Thread.Sleep(Timeout.Infinite);
