using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	// What the game keeps up around play: the local copy of the character, the offline reward of a
	// player who was away, the crash report.
	[Collection("Engine")]
	public class UpkeepTests
	{
		static void EnterTheFirstStage()
		{
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage00/Sp_StageOn0");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
		}

		// A local copy newer than the server's save is read back at the log-in; a floor save writes it again.
		[Fact]
		public void TheLocalCopyIsReadBackWhenNotBehindAndWrittenOnASave()
		{
			using var game = new FeatureGame(hero =>
			{
				hero.Info.savedversion = 3;
				hero.Info.gold = 500;
				PlayerPrefs.SetString("MyCharacter_eWarrior", "{\"Level\":7,\"Exp\":5,\"CurFloor\":2,\"jobType\":1}");
				PlayerPrefs.SetString("sVersion_eWarrior", "4");
			});
			PlayerInfo hero = PlayerManager.instance.m_PlayerInfo[0];
			Assert.Equal(7, hero.level);
			Assert.Equal(2, hero.m_CurFloor);

			EnterTheFirstStage();
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY);
			hero = PlayerManager.instance.m_PlayerInfo[0];
			hero.exp = 9;
			InGameManager.instance.RetryFloor();

			Assert.Equal("4", PlayerPrefs.GetString("sVersion_eWarrior"));
			Assert.Equal(9, JsonUtility.FromJson<LocalDBManager.DBDataInfo_Character>(PlayerPrefs.GetString("MyCharacter_eWarrior")).Exp);
			Assert.Equal(hero.gold, JsonUtility.FromJson<LocalDBManager.DBDataInfo_Goods>(PlayerPrefs.GetString("Goods")).Gold);
			FeatureGame.Until(() => game.Hero.Info.savedversion == 4);
		}

		// Each class keeps its own potions in the local copy: a wizard's save leaves the warrior's.
		[Fact]
		public void EachClassKeepsItsOwnPotionsInTheLocalCopy()
		{
			using var game = new FeatureGame();
			PlayerInfo hero = PlayerManager.instance.m_PlayerInfo[0];
			foreach (var (job, count) in new[] { (eCharacter.eWarrior, 3u), (eCharacter.eWizard, 5u) })
			{
				hero.jobType = job;
				LocalDBManager.instance.m_DbDataInfo_Potion.Clear();
				LocalDBManager.instance.m_DbDataInfo_Potion.Add(new LocalDBManager.DBData_Potion { Code = 1, Count = count });
				LocalDBManager.instance.SavePotions();
			}
			hero.jobType = eCharacter.eWarrior;
			LocalDBManager.instance.LoadPotionData();
			Assert.Equal(3u, hero.myPotionDic[1].PotionCount);
		}

		// A rebirth counts on the client and, with its save, on the server: past it, the offline reward is reached.
		[Fact]
		public void ARebirthIsCountedOnTheServer()
		{
			using var game = new FeatureGame();
			EnterTheFirstStage();
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			FeatureGame.Click("UIRoot/UI_InGameMenu/UI_ButtonGroup/Bt_Rebirth");
			// Gold picked up since the last save stays with the reward's.
			PlayerInfo player = PlayerManager.instance.m_PlayerInfo[0];
			UserManager.instance.SetGoods(blame_messages.RewardType.Gold, 50);
			double gold = player.gold + InGameManager.instance.m_RebirthGoldRewardInifo;
			FeatureGame.Click("UIRoot/UI_Rebirth/Bt_Rebirth");

			FeatureGame.Until(() => player.m_SavedVersion > 0 && game.Hero.Info.savedversion == player.m_SavedVersion, 20);
			Assert.Equal(gold, player.gold);
			Assert.Equal(1u, player.m_MaxRebirthTimes);
			Assert.Equal(1, game.Hero.Info.rebirthtimes);
			Assert.Equal(1, game.Hero.Info.max_rebirthtimes);
		}

		// Away for twenty minutes after a fight past the first rebirth: the lobby runs the offline
		// simulation, the next fight shows its reward, and its button pays the gold.
		[Fact]
		public void APlayerBackFromAwayGetsTheOfflineReward()
		{
			using var game = new FeatureGame(hero =>
			{
				hero.Info.max_rebirthtimes = 1;
				hero.Info.currentstage = 2;
				PlayerPrefs.SetString("BgTime_eWarrior", DateTime.Now.AddMinutes(-20).Ticks.ToString());
			});
			Assert.True(MainManager.instance.m_bSimReward && MainManager.instance.m_SimKillCount > 0);
			EnterTheFirstStage();
			FeatureGame.Until(() => SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.SimulResult) != null);
			BaseUIComponent result = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.SimulResult);
			int reward = MainManager.instance.m_SimReward;
			double gold = PlayerManager.instance.m_PlayerInfo[0].gold;

			FeatureGame.Click(result.transform.Find("Bt_Rebirth").gameObject);

			Assert.Equal(gold + reward, PlayerManager.instance.m_PlayerInfo[0].gold);
			Assert.False(PlayerPrefs.HasKey("BgTime_eWarrior"));
			Assert.Null(SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.SimulResult));
		}

		// Leaving the app in a fight keeps the time the offline reward counts from.
		[Fact]
		public void LeavingTheAppInAFightKeepsTheTimeAway()
		{
			using var game = new FeatureGame(hero => hero.Info.max_rebirthtimes = 2);
			MainManager.instance.currentFlow = eMAIN_FLOW.eINGAME;

			EngineHost.SetPaused(true);

			Assert.True(PlayerPrefs.HasKey("BgTime_eWarrior"));
		}

		// An exception in play sends a report, with the player's id, that the server keeps, also after a second reporter came and went.
		[Fact]
		public void AnExceptionSendsACrashReportWithThePlayersId()
		{
			string folder = Path.Combine(Path.GetTempPath(), "crash-" + Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("GAME_CRASH_REPORTS", folder);
			try
			{
				using var game = new FeatureGame();
				// A second reporter, as a scene loaded again makes, is destroyed and leaves the first one listening.
				new GameObject("CrashReporter").AddComponent<CrashReporter>();
				for (int i = 0; i < 3; i++) EngineHost.Frame();
				Debug.LogException(new InvalidOperationException("test crash"));

				// one report for the reporter's life: the first exception's (this one, unless the start logged one)
				string report = "";
				FeatureGame.Until(() => Directory.Exists(folder) && Directory.GetFiles(folder, "*.txt").Length > 0
					&& (report = File.ReadAllText(Directory.GetFiles(folder, "*.txt").Single())).Contains("debug:"));
				Assert.Contains("id: ID : " + game.Hero.Account.Id, report);
				Assert.Contains("Exception at", report);
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_CRASH_REPORTS", null);
				if (Directory.Exists(folder)) Directory.Delete(folder, true);
			}
		}
	}
}
