using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using blame_messages;
using Fun;
using GameServer;
using UnityEngine;
using Xunit;

namespace Tests.Network
{
	// Requests sent as the program sends them (NetworkManager's connection and handlers, NetworkSender),
	// answered by the game server stand-in started here on a free loopback port; the receivers' handlers
	// run during the frames and leave their results in the managers.
	[Collection("Engine")]
	public class GameServerTests : IDisposable
	{
		readonly string m_prefs = Path.Combine(Path.GetTempPath(), "server-" + Guid.NewGuid().ToString("N") + ".json");
		readonly string m_savedPrefs = Environment.GetEnvironmentVariable("GAME_PLAYERPREFS");
		readonly string m_savedPort = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
		readonly FunapiGameServer m_server;

		public GameServerTests()
		{
			Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", m_prefs);
			EngineHost.Reset();
			m_server = new FunapiGameServer(IPAddress.Loopback, 0);
			m_server.Start();
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", m_server.Port.ToString());

			// The managers the handlers fill, as MainManager.InitManagers readies them (the tables are
			// parsed once a process).
			if (CDataManager.ItemDatas == null)
				CDataManager.Init();
			PlayerManager.instance.Initialize();
			UserManager.instance.Initialize();

			// NetworkManager.Initialize's connection, to the address the server check gave.
			NetworkManager manager = NetworkManager.instance;
			manager.m_strServerIp = "127.0.0.1";
			manager.m_bNetTouch = false;
			manager.Connect(TransportProtocol.kTcp);
			typeof(NetworkManager).GetMethod("SetHandlerMessages", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, null);
			RunUntil(() => manager.network.Started);
		}

		public void Dispose()
		{
			NetworkManager.instance.Destroy();
			EngineHost.Reset();
			m_server.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_PORT", m_savedPort);
			Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", m_savedPrefs);
			File.Delete(m_prefs);
		}

		static NetworkSender Sender => NetworkManager.instance.networkSender;

		static void RunUntil(Func<bool> done)
		{
			var clock = Stopwatch.StartNew();
			while (!done() && clock.Elapsed < TimeSpan.FromSeconds(10))
				EngineHost.Frame();
			Assert.True(done());
		}

		// An account the server keeps, with a character, signed in and that character selected.
		void SignIn(string id, double cash)
		{
			var account = new Account(id) { Cash = cash };
			var info = new CharacterInfo { uid = m_server.State.NewUid(), name = id + "-hero", attrclass = CharacterClass.CLASS_WARRIOR, level = 1, currentstage = 1 };
			account.Characters.Add(new Character(account, info));
			m_server.State.Accounts[id] = account;

			Sender.SendLogin(id, "NONE");
			RunUntil(() => UserManager.instance.m_CharacterInfos.Count == 1);
			Sender.SendSelectCharacterReq(info.uid);
		}

		[Fact]
		public void CreatedCharacterComesBackOnTheNextLogin()
		{
			Sender.SendLogin("player-1", "NONE");
			RunUntil(() => m_server.State.Accounts.ContainsKey("player-1"));
			Sender.SendCreateCharacter(CharacterClass.CLASS_RANGER, "Archer");
			RunUntil(() => m_server.State.FindCharacter("Archer") != null);

			UserManager.instance.Initialize();
			NetworkManager.instance.m_bNetTouch = false;
			Sender.SendLogin("player-1", "NONE");
			RunUntil(() => UserManager.instance.m_CharacterInfos.Count == 1);

			Assert.Equal("Archer", UserManager.instance.m_CharacterInfos[0].name);
			Assert.Equal(1, UserManager.instance.iUserCount);
		}

		[Fact]
		public void SkillPointsAreBoughtWithGems()
		{
			SignIn("player-2", 100);
			Assert.Equal(100, UserManager.instance.cash);

			Sender.SendPurchaseSkillPointReq(3);
			RunUntil(() => UserManager.instance.PurchaseSkillPoint == 3);

			// UI_BuySkillPoint's price: ADD_SP_CASH gems a point.
			CExcelData_RESTRICTION_DATA.instance.Create();
			Assert.Equal(100 - 3 * CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetADD_SP_CASH(0), UserManager.instance.cash);
		}

		[Fact]
		public void RandomBoxWithoutEnoughGemsIsRefused()
		{
			SignIn("player-3", 10);
			UI_Shop.PurchaseState = UI_Shop.ePURCHASE_STATE.WAITING;

			// Product 2 of SHOP_DATA: a pet random box for 50 gems.
			Sender.SendUsePetRandomBox(2);
			RunUntil(() => PopupManager.instance.m_PopupOneButton != null);

			Assert.Equal(UI_Shop.ePURCHASE_STATE.COMPLETE, UI_Shop.PurchaseState);
			Assert.Equal(CDataManager.m_LocalText["not_enough_gem"],
				PopupManager.instance.m_PopupOneButton.transform.Find("Lb_Message").GetComponent<UILabel>().text);
			Assert.Equal(10, UserManager.instance.cash);
		}
	}
}
