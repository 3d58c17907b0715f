/*
 * Drives the day-of-the-week dungeon through its lobby screen and the networked game: a free
 * entry, its clear's rewards, the charged re-entry and a bought buff. Each test builds a
 * FeatureGame whose setup callback seeds the hero's gold, opens the lobby with LobbyDungeonJoin
 * and lets one engine frame build its UI before clicking. FeatureGame.Until then waits for the
 * server's replies to change client state.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	[Collection("Engine")]
	public class DayOfTheWeekDungeonTests
	{
		[Fact]
		public void TodaysFreeTryEntersTheClearGivesItsMaterialAndTheNextTryIsCharged()
		{
			// 15 gold covers one charged re-entry at 10 and leaves 5, which the last assertion
			// checks; the free entry must leave it at 15.
			using var game = new FeatureGame(hero => hero.Info.gold = 15);
			DayOfTheWeekDungeonManager.instance.LobbyDungeonJoin();
			EngineHost.Frame();
			FeatureGame.Click("UIRoot/UI_DayOfTheWeekDungeon/UI_Right/Bt_Start");
			FeatureGame.Until(() => MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME);
			Assert.Equal(SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON, SceneManager.instance.GetCurGameMode());
			Assert.Equal(15, game.Hero.Info.gold);

			// The stage's last trigger (EventTriggerManager's mission complete) reports the clear: EVENT_MAP_DATA's material.
			NetworkManager.instance.networkSender.SendClearDayDungeon();
			// bFreePassUse turning true marks the clear's reply as handled; the inventory, the
			// server's material and the daily mission count are read only after it.
			FeatureGame.Until(() => DayOfTheWeekDungeonManager.instance.bFreePassUse);
			Assert.Equal(1, InventoryManager.instance.inventoryItems.Single(i => i.ItemCode == 900001).m_nCurrentStackCount);
			Assert.Equal(1, game.Hero.Info.materials.Single(m => m.material_index == 900001).remain);
			Assert.Equal(1, MissionManager.instance.GetCurrMissionDataList(eMISSION_TYPE.eDAILY).First(m => m.mission_Index == 114001).currentProgress);

			// Today's second try costs REENTRY_PRICE (10).
			var manager = DayOfTheWeekDungeonManager.instance;
			// Re-sent with the manager's current day, level and map, the same entry the start
			// button made; Hero.Dungeon being set marks the server's acceptance.
			NetworkManager.instance.networkSender.SendEnterDayDungeon(manager.eDayOfTheWeek, manager.eDungeonLevel, manager.nMapIndex);
			FeatureGame.Until(() => game.Hero.Dungeon != null);
			// 15 - 10 = 5: the day's free pass is spent, so this entry is charged.
			Assert.Equal(5, game.Hero.Info.gold);
		}

		[Fact]
		public void ABoughtBuffIsDescribedPaidAndOnTheHero()
		{
			// 100 gold going to 0 on a first entry of the day is the buff's price alone.
			using var game = new FeatureGame(hero => hero.Info.gold = 100);
			DayOfTheWeekDungeonManager.instance.LobbyDungeonJoin();
			EngineHost.Frame();
			// Setting the toggle's value directly selects the first buff slot, which fills the
			// description label checked next.
			GameObject.Find("UIRoot/UI_DayOfTheWeekDungeon/UI_Right/UI_BuffItem0/Tg_BuffItem").GetComponent<UIToggle>().value = true;
			Assert.Equal("Physical attack +20% on this floor.", GameObject.Find("UIRoot/UI_DayOfTheWeekDungeon/UI_Right/Lb_BuffItemDescription").GetComponent<UILabel>().text);
			FeatureGame.Click("UIRoot/UI_DayOfTheWeekDungeon/UI_Right/Bt_Start");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			Assert.Equal(0, game.Hero.Info.gold);
			Assert.NotEmpty(PlayerManager.instance.GetMyPlayerInfo().playerCharBase.m_BuffController.GetUIBuffData());
		}
	}
}
