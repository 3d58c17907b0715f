using System;
using System.Diagnostics;
using System.Net;
using blame_messages;
using Fun;
using funapi.network.fun_message;
using GameServer;
using UnityEngine;
using Xunit;

namespace Tests.Network
{
	// Requests sent through the funapi client the way NetworkManager sends them (NetworkManager and the
	// receivers are not in the build yet), answered by the game server stand-in started here on a free
	// loopback port; the replies are read the way the receivers' handlers read them.
	[Collection("Engine")]
	public class GameServerTests : IDisposable
	{
		readonly FunapiGameServer server = new FunapiGameServer(IPAddress.Loopback, 0);
		readonly FunapiNetwork network = new FunapiNetwork(true);

		public GameServerTests()
		{
			server.Start();
			network.AttachTransport(new FunapiTcpTransport("127.0.0.1", server.Port, FunEncoding.kProtobuf));
			network.Start();
		}

		public void Dispose()
		{
			network.Stop(true, false);
			server.Stop();
		}

		void Send(object message, MessageType type)
		{
			network.SendMessage(type, FunapiMessage.CreateFunMessage(message, type), EncryptionType.kEncryptedFakeRsaAes,
				TransportProtocol.kDefault, null, 0f, null);
		}

		// Registers a handler under the reply's type text, sends the request and runs frames until it ran.
		T Request<T>(object request, MessageType requestType, MessageType replyType, MessageType replyField) where T : class
		{
			T reply = null;
			network.RegisterHandler(replyType.ToString(), (type, body) => reply = FunapiMessage.GetMessage(body as FunMessage, replyField) as T);
			Send(request, requestType);
			var clock = Stopwatch.StartNew();
			while (reply == null && clock.Elapsed < TimeSpan.FromSeconds(10))
				EngineHost.Frame();
			Assert.NotNull(reply);
			return reply;
		}

		[Fact]
		public void CreatedCharacterComesBackOnTheNextLogin()
		{
			var login = Request<LoginRepl>(new LoginReq { id = "player-1", changed_id = "NONE", client_version = "50" },
				MessageType.LoginReq, MessageType.Login, MessageType.LoginRepl);
			Assert.Equal(ErrorCode.OK, login.error_code);
			Assert.Empty(login.characters);

			var created = Request<CreateCharacterRepl>(new CreateCharacterReq { attrclass = CharacterClass.CLASS_RANGER, name = "Archer" },
				MessageType.CreateCharacterReq, MessageType.CreateCharacter, MessageType.CreateCharacterRepl);
			Assert.Equal(ErrorCode.OK, created.error_code);

			var again = Request<LoginRepl>(new LoginReq { id = "player-1", changed_id = "NONE", client_version = "50" },
				MessageType.LoginReq, MessageType.Login, MessageType.LoginRepl);
			Assert.Equal(new[] { "Archer" }, again.characters.ConvertAll(c => c.name));
			Assert.Equal(created.character.uid, again.characters[0].uid);
			Assert.True(network.Connected && network.Started);
		}

		[Fact]
		public void TakenCharacterNameIsRefused()
		{
			Request<LoginRepl>(new LoginReq { id = "player-2", changed_id = "NONE" }, MessageType.LoginReq, MessageType.Login, MessageType.LoginRepl);
			var request = new CreateCharacterReq { attrclass = CharacterClass.CLASS_WARRIOR, name = "Knight" };
			Request<CreateCharacterRepl>(request, MessageType.CreateCharacterReq, MessageType.CreateCharacter, MessageType.CreateCharacterRepl);

			var second = Request<CreateCharacterRepl>(request, MessageType.CreateCharacterReq, MessageType.CreateCharacter, MessageType.CreateCharacterRepl);

			Assert.Equal(ErrorCode.DUPLICATED_ID, second.error_code);
			Assert.Null(second.character);
		}
	}
}
