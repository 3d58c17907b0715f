using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using blame_messages;
using GameServer;
using Host;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	// A returning player's game, started as the host starts it: the servers' stand-ins on a loopback
	// address of their own (the game server keeps the code's port), the account with one character
	// kept on the game server, the host's scenes, and the touch on the title that logs in and enters
	// the player's room (MyLobby).
	sealed class FeatureGame : IDisposable
	{
		readonly string m_prefs = Path.Combine(Path.GetTempPath(), "features-" + Guid.NewGuid().ToString("N") + ".json");
		readonly string m_savedPrefs = Environment.GetEnvironmentVariable("GAME_PLAYERPREFS");
		readonly string m_savedHost = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
		readonly ServerCheck m_check;

		public readonly FunapiGameServer Server;
		public readonly Character Hero;

		public FeatureGame(Action<Character> prepare = null)
		{
			Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", m_prefs);
			EngineHost.Reset();

			string address = "127.0." + System.Random.Shared.Next(1, 255) + "." + System.Random.Shared.Next(2, 255);
			int httpPort = FreePort(address);
			Environment.SetEnvironmentVariable("GAME_SERVER_HOST", address + ":" + httpPort);
			m_check = new ServerCheck(httpPort, address);
			m_check.Start();
			Server = new FunapiGameServer(IPAddress.Parse(address), FunapiGameServer.DefaultPort);
			Server.Start();

			var account = new Account("player-" + Guid.NewGuid().ToString("N"));
			Hero = new Character(account, new CharacterInfo
			{
				uid = Server.State.NewUid(), name = "Hero", attrclass = CharacterClass.CLASS_WARRIOR, level = 1,
				current_stance = StanceType.NORMAL_ATTACK, currentstage = 1, max_floor = 1, pvpinfo = new PvpInfo(),
			});
			Hero.TutorialComplete = true;
			account.Characters.Add(Hero);
			account.LastSelected = Hero.Info.uid;
			Server.State.Accounts[account.Id] = account;
			prepare?.Invoke(Hero);

			PlayerPrefs.SetInt("IsConfirmPermission", 1);
			PlayerPrefs.SetString("ID", account.Id);
			PlayerPrefs.SetString("LoginType", "GUEST");
			Scenes.Start();
			Until(() => GameObject.Find("UIRoot/UI_Title/Bt_TouchArea") != null, 20);
			Click("UIRoot/UI_Title/Bt_TouchArea");
			Until(() => SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.MyLobby, 20);
		}

		// A warrior as the server stand-in makes one: the first stance's active skills in the four slots.
		// Without them a level 1 hero falls in the first stage now and then.
		public static void Warrior(Character hero)
		{
			for (int i = 0; i < 4; i++)
				hero.Skills.Add(new SkillInfo { id = 1111 + i, slot_no = i + 1, stance = (long)StanceType.NORMAL_ATTACK });
		}

		public void Dispose()
		{
			EngineHost.Reset();
			Server.Stop();
			m_check.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_HOST", m_savedHost);
			Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", m_savedPrefs);
			File.Delete(m_prefs);
		}

		static int FreePort(string address)
		{
			var probe = new TcpListener(IPAddress.Parse(address), 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		// Runs frames until the condition holds (the replies of the game server arrive over a socket).
		public static void Until(Func<bool> done, float seconds = 10)
		{
			var clock = Stopwatch.StartNew();
			while (!done())
			{
				Assert.True(clock.Elapsed.TotalSeconds < seconds, "timed out");
				EngineHost.Frame();
			}
		}

		// A touch on the active object at PATH, as the host sends it.
		public static void Click(string path)
		{
			GameObject go = GameObject.Find(path);
			Assert.True(go != null, "no active object at " + path);
			Click(go);
		}

		// The active child of the list at PATH whose label at LABEL reads TEXT.
		public static Transform Row(string path, string label, string text)
		{
			Transform list = GameObject.Find(path).transform;
			for (int i = 0; i < list.childCount; i++)
			{
				Transform row = list.GetChild(i);
				if (row.gameObject.activeSelf && row.Find(label)?.GetComponent<UILabel>().text == text)
					return row;
			}
			throw new Xunit.Sdk.XunitException("no row reading " + text + " in " + path);
		}

		public static void Click(GameObject go)
		{
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			for (int i = 0; i < 3; i++) EngineHost.Frame();
		}
	}
}
