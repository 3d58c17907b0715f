using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameServer;
using Host;
using UnityEngine;
using Xunit;

namespace Tests.Start
{
	// The start path driven as the host drives it: the host's scenes, frames, clicks sent as touches and
	// typed text, with the servers' stand-in started here (the server check on a free port, the game
	// server on its own port). The back stack tests use SceneManager on its own (no MainManager), on
	// screens that need no player.
	[Collection("Engine")]
	public class StartPathTests : IDisposable
	{
		const string Lobby = "UIRoot/UI_MyLobby";

		readonly string m_prefs = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N") + ".json");
		readonly string m_savedPrefs = Environment.GetEnvironmentVariable("GAME_PLAYERPREFS");
		readonly string m_savedHost = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
		readonly List<string> m_exceptions = new List<string>();
		ServerCheck m_check;
		FunapiGameServer m_game;

		public StartPathTests()
		{
			Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", m_prefs);
			EngineHost.Reset();
			FreshPhone();
			Application.logMessageReceived += OnLog;
		}

		public void Dispose()
		{
			Application.logMessageReceived -= OnLog;
			EngineHost.Reset();
			FreshPhone();
			m_game?.Stop();
			m_check?.Stop();
			Environment.SetEnvironmentVariable("GAME_SERVER_HOST", m_savedHost);
			Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", m_savedPrefs);
			File.Delete(m_prefs);
		}

		void OnLog(string condition, string stackTrace, LogType type)
		{
			if (type == LogType.Exception) m_exceptions.Add(condition + "\n" + stackTrace);
		}

		// The phone's permissions not yet confirmed, as on a new install (the phone's bridge is no engine
		// object: EngineHost.Reset doesn't end it).
		static void FreshPhone() =>
			typeof(SelreTix.NBGSNativeUtil).GetField("m_inst", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

		void StartServers()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			m_check = new ServerCheck(port);
			m_check.Start();
			m_game = new FunapiGameServer(IPAddress.Loopback, FunapiGameServer.DefaultPort);
			m_game.Start();
			Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1:" + port);
		}

		// Frames until the condition holds (the servers answer meanwhile).
		static void RunUntil(Func<bool> done, string what)
		{
			var clock = Stopwatch.StartNew();
			while (!done() && clock.Elapsed < TimeSpan.FromSeconds(30))
			{
				EngineHost.Frame();
				Thread.Sleep(1);
			}
			Assert.True(done(), "never reached: " + what);
		}

		static bool Active(string path) => GameObject.Find(path) != null;

		static void Click(string path)
		{
			RunUntil(() => Active(path), path);
			GameObject.Find(path).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			for (int i = 0; i < 5; i++) EngineHost.Frame();
		}

		static void Type(string path, string text)
		{
			RunUntil(() => Active(path), path);
			GameObject.Find(path).GetComponent<UIInput>().value = text;
		}

		// A new player from the first scene to the lobby: the permission prompt, guest log-in, a warrior.
		void NewPlayerToTheLobby()
		{
			StartServers();
			Scenes.Start();

			Click("AppStart/UI_Permissions/Panel/Button");
			Click("UIRoot/UI_Title/UI_LoginPopup/Bt_GuestLogin");
			Type("UIRoot/UI_CharacterSelect/Panel/UI_Create/UI_Input", "Tester");
			Click("UIRoot/UI_CharacterSelect/Panel/UI_Create/Bt_Create");
			RunUntil(() => Active(Lobby), "the lobby");
		}

		[Fact]
		public void NewPlayerReachesTheLobby()
		{
			NewPlayerToTheLobby();

			Assert.Equal(eMAIN_FLOW.eCONTENTS, MainManager.instance.currentFlow);
			Assert.Equal(SceneManager.eSCENE_STATE.MyLobby, SceneManager.instance.GetCurSceneState());
			Assert.Equal("Tester", GameObject.Find(Lobby + "/UI_CharacterInfo/UI_Icon/Lb_Name").GetComponent<UILabel>().text);
			Assert.Equal(1, PlayerPrefs.GetInt("IsConfirmPermission"));
			Assert.Empty(m_exceptions);

			// a screen of the lobby, and its back button
			Click(Lobby + "/Tg_SideButtons/UI_Left/UI_Buttons/Bt_Friend");
			Assert.Equal(SceneManager.eSCENE_STATE.Friend, SceneManager.instance.GetCurSceneState());
			Assert.True(Active("UIRoot/UI_Friend") && !Active(Lobby));

			Click("UIRoot/UI_BackButton/Bt_Back");
			Assert.Equal(SceneManager.eSCENE_STATE.MyLobby, SceneManager.instance.GetCurSceneState());
			Assert.True(Active(Lobby) && !Active("UIRoot/UI_Friend"));
		}

		// Adventure, the first chapter's first stage, its stage lobby's start: the server is told, the
		// stage's map scene loads and the in-game flow plays with the player's hero on it.
		[Fact]
		public void FromTheLobbyTheFirstStageStartsWithThePlayerOnItsMap()
		{
			NewPlayerToTheLobby();

			Click(Lobby + "/UI_Buttons/UI_Right/Bt_Advanture");
			Click("UIRoot/UI_NChapter_1/UI_Stage00/Sp_StageOn0");
			Assert.Equal(SceneManager.eSCENE_STATE.StageNewLobby, SceneManager.instance.GetCurSceneState());
			MapData stage = MapManager.instance.LastPlayMapData;
			Assert.Equal(MapManager.instance.GetMapDataByChapter(1)[0], stage);

			Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			RunUntil(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, "the stage's play");

			Assert.Equal(stage.StageIndex, m_game.State.Characters.Single().Dungeon.Id);
			Assert.Equal(eMAIN_FLOW.eINGAME, MainManager.instance.currentFlow);
			Assert.Equal(SceneManager.eGAMEMODE.eMODE_CHAPTER, SceneManager.instance.GetCurGameMode());
			Assert.Equal(stage.StageFileName, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			GameObject hero = PlayerManager.instance.m_PlayerInfo[0].playerObj;
			Assert.True(hero != null && hero.activeInHierarchy);
			Assert.Same(hero.GetComponent<CharacterBase>(), PlayerManager.instance.m_PlayerInfo[0].playerCharBase);
			Assert.Empty(m_exceptions);
		}

		[Fact]
		public void BackGoesToTheStateLeftAndTheSameStatePushesNothing()
		{
			SceneManager scenes = SceneManager.instance;
			scenes.SetSceneState(SceneManager.eSCENE_STATE.NickName);
			scenes.SetSceneState(SceneManager.eSCENE_STATE.MainLobby);
			scenes.SetSceneState(SceneManager.eSCENE_STATE.MainLobby);

			scenes.GoPrevScene();

			Assert.Equal(SceneManager.eSCENE_STATE.NickName, scenes.GetCurSceneState());
			Assert.IsType<UI_NickName>(scenes.GetCurrentScene());
			Assert.Equal(SceneManager.eSCENE_STATE.WAIT, scenes.GetPrevScene());
			EngineHost.Frame();
			Assert.Null(GameObject.Find("UI_MainLobby"));
		}

		[Fact]
		public void StageLobbyShortcutGoesBackThroughStageSelectToMyLobby()
		{
			SceneManager scenes = SceneManager.instance;
			scenes.SetSceneState(SceneManager.eSCENE_STATE.NickName);

			scenes.GoDirectToStageLobby();

			var back = new List<SceneManager.eSCENE_STATE>();
			for (int i = 0; i < 3; i++)
			{
				scenes.GoPrevScene();
				back.Add(scenes.GetCurSceneState());
			}
			Assert.Equal(new[] { SceneManager.eSCENE_STATE.StageNewLobby, SceneManager.eSCENE_STATE.StageSelect, SceneManager.eSCENE_STATE.MyLobby }, back);
		}

		[Fact]
		public void SetReplacesAPanelAndAChangeOfSceneDropsThem()
		{
			SceneManager scenes = SceneManager.instance;
			scenes.SetSceneState(SceneManager.eSCENE_STATE.NickName);
			BaseUIComponent first = scenes.SetUIComponent(SceneManager.eCOMPONENT.Version);

			BaseUIComponent second = scenes.SetUIComponent(SceneManager.eCOMPONENT.Version);
			EngineHost.Frame();

			Assert.True(first == null && second != null);
			Assert.Same(second, scenes.GetUIComponent(SceneManager.eCOMPONENT.Version));

			scenes.SetSceneState(SceneManager.eSCENE_STATE.MainLobby);
			EngineHost.Frame();

			Assert.Null(scenes.GetUIComponent(SceneManager.eCOMPONENT.Version));
			Assert.True(second == null);
		}

		// The server check's and the log-in's answers from the stand-in's settings: maintenance shows the
		// server's message; a client older than the minimum is told to update.
		[Theory]
		[InlineData("GAME_SERVER_STATUS", "1", "Back at noon")]
		[InlineData("GAME_MIN_CLIENT_VERSION", "51", null)]
		public void TheServerCheckAndTheLogInTellTheirRefusals(string setting, string value, string message)
		{
			Environment.SetEnvironmentVariable(setting, value);
			Environment.SetEnvironmentVariable("GAME_SERVER_MESSAGE", message);
			try
			{
				StartServers();
				Scenes.Start();
				Click("AppStart/UI_Permissions/Panel/Button");
				if (message == null) Click("UIRoot/UI_Title/UI_LoginPopup/Bt_GuestLogin");
				RunUntil(() => PopupManager.instance.m_PopupOneButton != null, "the popup");
				Assert.Equal(message ?? CDataManager.m_LocalText["app_update"],
					PopupManager.instance.m_PopupOneButton.transform.Find("Lb_Message").GetComponent<UILabel>().text);
				Assert.NotEqual(SceneManager.eSCENE_STATE.CreateCharacter, SceneManager.instance.GetCurSceneState());
			}
			finally
			{
				Environment.SetEnvironmentVariable(setting, null);
				Environment.SetEnvironmentVariable("GAME_SERVER_MESSAGE", null);
			}
		}

		// The patch step between the server check and the title downloads what the patch server lists.
		[Fact]
		public void ThePatchStepDownloadsTheNewFilesThenOpensTheTitle()
		{
			string patch = Path.Combine(Path.GetTempPath(), "patch-" + Guid.NewGuid().ToString("N"));
			string saved = Path.Combine(Application.persistentDataPath, "resources", "test_extra.uab");
			Directory.CreateDirectory(Path.Combine(patch, "android", "resources", "7"));
			File.WriteAllText(Path.Combine(patch, "android", "resources", "7", "test_extra.uab"), "new art");
			if (File.Exists(saved)) File.Delete(saved);
			Environment.SetEnvironmentVariable("GAME_PATCH_DIR", patch);
			try
			{
				StartServers();
				Scenes.Start();
				Click("AppStart/UI_Permissions/Panel/Button");
				RunUntil(() => Active("UIRoot/UI_Title/UI_LoginPopup/Bt_GuestLogin"), "the title");
				Assert.Equal("new art", File.ReadAllText(saved));
				Assert.Empty(m_exceptions);
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_PATCH_DIR", null);
				Directory.Delete(patch, true);
			}
		}
	}
}
