using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace Tests.Coupon
{
	// A coupon typed into the coupon screen, opened from the options screen, and sent with its button:
	// Coupon_Client.Client takes it to the coupon server stand-in, started here on the coupon port, and
	// the screen shows the result in a popup.
	[Collection("Engine")]
	public class CouponTests : IDisposable
	{
		readonly string m_prefs = Path.Combine(Path.GetTempPath(), "coupon-" + Guid.NewGuid().ToString("N") + ".json");
		readonly string m_savedPrefs = Environment.GetEnvironmentVariable("GAME_PLAYERPREFS");
		readonly string m_savedHost = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
		readonly FunapiGameServer m_game = new FunapiGameServer(0);
		readonly CouponServer m_server;
		readonly UI_Coupon m_screen;

		public CouponTests()
		{
			Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", m_prefs);
			Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
			EngineHost.Reset();
			// The game server's account that the coupon pays (the server itself is not started).
			var account = new Account("player1") { LastSelected = 1 };
			account.Characters.Add(new Character(account, new blame_messages.CharacterInfo { uid = 1, name = "Hero" }));
			m_game.State.Accounts[account.Id] = account;
			m_server = new CouponServer(m_game, CouponServer.DefaultPort, "WELCOMEGIFT1=cash:100,gold:5000");
			m_server.Start();
			PlayerPrefs.SetString("ID", "player1");

			// MainManager with its managers and tables, its flow left idle (the village flow has no
			// flow manager); the player in a battle floor with the tutorial done.
			var main = new GameObject("MainManager");
			main.SetActive(false);
			main.AddComponent<MainManager>().currentFlow = eMAIN_FLOW.eVILLAGE;
			main.SetActive(true);
			InGameManager.instance.m_eStatus = InGameManager.eSTATUS.ePLAY;
			TutorialManager.instance.m_CompleteTutoria = true;

			// The menu's options screen, as UI_Menu opens it, and its coupon button.
			var options = (UI_Option)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Option);
			options.Show(null);
			options.transform.Find("Panel/Bt_Coupon").gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			m_screen = (UI_Coupon)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Coupon);
		}

		public void Dispose()
		{
			m_server.Stop();
			EngineHost.Reset();
			Environment.SetEnvironmentVariable("GAME_SERVER_HOST", m_savedHost);
			Environment.SetEnvironmentVariable("GAME_PLAYERPREFS", m_savedPrefs);
			File.Delete(m_prefs);
		}

		// Types the code, clicks OK and runs frames until the result popup shows; gives its message
		// and closes it.
		string Redeem(string code)
		{
			Assert.True(m_screen.gameObject.activeInHierarchy);
			m_screen.transform.Find("Panel/UI_Input/Input").GetComponent<UIInput>().value = code;
			m_screen.transform.Find("Panel/UI_Input/Bt_Ok").gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

			var clock = Stopwatch.StartNew();
			while (PopupManager.instance.m_PopupOneButton == null && clock.Elapsed < TimeSpan.FromSeconds(10))
			{
				EngineHost.Frame();
				Thread.Sleep(10);
			}
			UI_PopupOneButton popup = PopupManager.instance.m_PopupOneButton;
			Assert.True(popup != null, "no result popup");
			string message = popup.transform.Find("Lb_Message").GetComponent<UILabel>().text;
			PopupManager.instance.PopupOneButtonClose();
			EngineHost.Frame();
			return message;
		}

		[Fact]
		public void KnownCouponGivesItsRewards()
		{
			Assert.Equal(CDataManager.m_LocalText["coupon_success"], Redeem("WELCOMEGIFT1"));
			Assert.Equal((100, 100, 5000, 5000), (UI_Coupon.recvCASH, UI_Coupon.CASH, UI_Coupon.recvGOLD, UI_Coupon.GOLD));
			Character hero = m_game.State.FindCharacter(1);
			Assert.Equal((100.0, 5000.0, 100L), (hero.Account.Cash, hero.Info.gold, UserManager.instance.cash));
			// The indicator's stop of time ends with the reply (the top bar's refresh runs on it).
			Assert.Equal(1f, Time.timeScale);
		}

		[Fact]
		public void UsedOrUnknownCouponShowsItsError()
		{
			Redeem("WELCOMEGIFT1");
			Assert.Equal(string.Format(CDataManager.m_LocalText["coupon_already_use"], "WELCOMEGIFT1"), Redeem("WELCOMEGIFT1"));
			Assert.Equal(string.Format(CDataManager.m_LocalText["coupon_not"], "NOSUCHCODE"), Redeem("NOSUCHCODE"));
		}
	}
}
