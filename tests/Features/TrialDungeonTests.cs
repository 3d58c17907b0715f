/*
 * Runs the trial tower: entering and clearing its first floor, keeping picked-up gold, entering
 * the next floor from a stored record, opening the lobby with every floor cleared, giving up and
 * buying a buff. EnterTheTower sets the lobby scene state, gives it one frame to build, clicks
 * enter and waits for play. Clears are sent either through the network sender or by invoking the
 * private mission-complete trigger. The tests then wait for TrialDungeonManager.m_LastFloor before
 * checking the server hero.
 */
using System.Linq;
using blame_messages;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	[Collection("Engine")]
	public class TrialDungeonTests
	{
		// From the tower's lobby, its enter button, to the fight's play.
		static void EnterTheTower()
		{
			SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.TrialTowerLobby);
			EngineHost.Frame();
			FeatureGame.Click("UIRoot/UI_TrialTowerLobby/UI_Right/UI_Buttons/Bt_Enter");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
		}

		[Fact]
		public void EnteringAndClearingTheFirstFloorPaysItsGold()
		{
			using var game = new FeatureGame();
			SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.TrialTowerLobby);
			EngineHost.Frame();
			FeatureGame.Click("UIRoot/UI_TrialTowerLobby/UI_Right/UI_Buttons/Bt_Enter");
			FeatureGame.Until(() => MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME);
			Assert.Equal(SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON, SceneManager.instance.GetCurGameMode());
			// 36001 is the first floor's id; a stored map record for it sends the next entry to
			// 36002, as a later test shows.
			Assert.Equal(36001, game.Hero.Dungeon.Id);

			// The floor's last trigger (EventTriggerManager's mission complete) reports the clear.
			NetworkManager.instance.networkSender.SendClearTrialDungeonReq(true);
			FeatureGame.Until(() => TrialDungeonManager.instance.m_LastFloor == 1);
			// 500 with nothing else earned; the next test adds 50 picked up and expects 550.
			Assert.Equal(500, game.Hero.Info.gold);
			Assert.Contains(game.Hero.Info.maps, m => m.dungeon_id == 36001);
			Assert.NotNull(SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.TrialDungeonClear));
			Assert.Equal(1, MissionManager.instance.GetCurrMissionDataList(eMISSION_TYPE.eDAILY).First(m => m.mission_Index == 116001).currentProgress);
		}

		// The gold picked up on the floor stays with the clear's (its reply holds the server's total).
		[Fact]
		public void TheClearKeepsTheGoldPickedUpOnTheFloor()
		{
			using var game = new FeatureGame();
			EnterTheTower();
			// 50 gold added on the client only, as a pickup would be; the clear's reply must keep
			// it: 50 + 500 = 550 on both sides.
			UserManager.instance.SetGoods(RewardType.Gold, 50);

			typeof(EventTriggerManager).GetMethod("Run_MissionComplete", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(EventTriggerManager.instance, new object[] { null, null, EventTriggerManager.instance.m_cameraManager });
			FeatureGame.Until(() => TrialDungeonManager.instance.m_LastFloor == 1);
			Assert.Equal(550, PlayerManager.instance.m_PlayerInfo[0].gold);
			Assert.Equal(550, game.Hero.Info.gold);
		}

		[Fact]
		public void TheFloorReachedIsKeptOnTheServerAndTheNextFloorIsEntered()
		{
			// A map record for 36001 marks the first floor cleared, so the lobby offers the second
			// floor and the entry goes to 36002.
			using var game = new FeatureGame(hero => hero.Info.maps.Add(new WorldMapInfo { dungeon_id = 36001 }));
			SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.TrialTowerLobby);
			EngineHost.Frame();
			Assert.Equal("시련의 탑 2층", GameObject.Find("UIRoot/UI_TrialTowerLobby/UI_Right/UI_Floor/Label").GetComponent<UILabel>().text);
			FeatureGame.Click("UIRoot/UI_TrialTowerLobby/UI_Right/UI_Buttons/Bt_Enter");
			FeatureGame.Until(() => game.Hero.Dungeon != null);
			Assert.Equal(36002, game.Hero.Dungeon.Id);
		}

		// With every floor cleared the lobby still sets itself up (the last floor's reward shown).
		[Fact]
		public void TheLobbyOpensWhenEveryFloorIsCleared()
		{
			using var game = new FeatureGame();
			// The floor count comes from the map table, so the test follows the shipped data.
			int floors = TrialDungeonManager.instance.GetTrialTowerMapdatas(CDataManager.MapDatas).Count;
			TrialDungeonManager.instance.SetDungeonFloor(floors);
			SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.TrialTowerLobby);
			EngineHost.Frame();
			// With all floors cleared the index is one past the last: 10 floors, say, give 36000 +
			// 10 + 1 = 36011.
			Assert.Equal(36000 + floors + 1, TrialDungeonManager.instance.curTrialDungeonIdx);
		}

		[Fact]
		public void GivingUpShowsTheFailScreenWithTheFightsTime()
		{
			using var game = new FeatureGame();
			EnterTheTower();
			FeatureGame.Click("UIRoot/UI_InGamePause/Bt_Pause");
			FeatureGame.Click("UIRoot/UI_PopupTwoButton/Bt_Right");
			// Whole seconds formatted as hh:mm:ss with the first three characters dropped: 75
			// seconds gives "00:01:15", then "01:15".
			string time = System.TimeSpan.FromSeconds((int)InGameManager.instance.m_TrialDungeonPTime).ToString().Substring(3);
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_TrialDungeonFail/UI_Infos/UI_Time/Lb_Value").GetComponent<UILabel>().text == time);
		}

		// A give-up while the boss's death scene plays: no clear comes when the scene ends (the next entry's
		// reply comes after any reply to a clear sent then).
		[Fact]
		public void AGiveUpDuringTheBossDeathSceneClearsNothing()
		{
			using var game = new FeatureGame(hero => hero.Info.level = 7);
			EnterTheTower();
			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");
			FeatureGame.Until(() => CinemaSceneManager.instance.m_bBossCutScenePlaying, 60);
			FeatureGame.Click("UIRoot/UI_InGamePause/Bt_Pause");
			FeatureGame.Click("UIRoot/UI_PopupTwoButton/Bt_Right");
			FeatureGame.Until(() => !CinemaSceneManager.instance.m_bBossCutScenePlaying, 20);
			// Two more seconds after the scene ends, past the moment a clear would have been sent.
			EngineHost.RunFor(2);
			FeatureGame.Click("UIRoot/UI_TrialDungeonFail/UI_Buttons/Bt_Retry");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_TrialTowerLobby/UI_Right/UI_Buttons/Bt_Enter") != null, 20);
			FeatureGame.Click("UIRoot/UI_TrialTowerLobby/UI_Right/UI_Buttons/Bt_Enter");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			// Floor 0 and no 36001 map: the scene's end sent no clear.
			Assert.Equal(0, TrialDungeonManager.instance.m_LastFloor);
			Assert.DoesNotContain(game.Hero.Info.maps, m => m.dungeon_id == 36001);
		}

		[Fact]
		public void ABoughtBuffIsPaidAndOnTheHero()
		{
			// 100 gold going to 0 on entry is the bought buff's price.
			using var game = new FeatureGame(hero => hero.Info.gold = 100);
			SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.TrialTowerLobby);
			EngineHost.Frame();
			GameObject.Find("UIRoot/UI_TrialTowerLobby/UI_Right/UI_Buff/Slot0/Tg_Slot").GetComponent<UIToggle>().value = true;
			FeatureGame.Click("UIRoot/UI_TrialTowerLobby/UI_Right/UI_Buttons/Bt_Enter");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			Assert.Equal(0, game.Hero.Info.gold);
			Assert.NotEmpty(PlayerManager.instance.GetMyPlayerInfo().playerCharBase.m_BuffController.GetUIBuffData());
		}
	}
}
