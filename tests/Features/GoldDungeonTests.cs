using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	[Collection("Engine")]
	public class GoldDungeonTests
	{
		[Fact]
		public void TheWorldMapLeadsInAndTheClearPaysKillAndClearGold()
		{
			using var game = new FeatureGame(hero => hero.Info.level = 4);
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Battle");
			FeatureGame.Click("UIRoot/UI_WorldMap/GoldDungeon/Sp_UnLock");
			FeatureGame.Click("UIRoot/UI_GoldDungeonLobby/UI_GroupButton/Bt_SinglePlayStart");
			// The hero of this mode has the camera and controls its stage's last trigger needs.
			FeatureGame.Until(() => Camera.main != null && Camera.main.GetComponent<CameraManager>() != null && PlayerManager.instance.m_DpadMovePlayer != null, 20);
			Assert.Equal(SceneManager.eGAMEMODE.eGOLD_DUNGEON, SceneManager.instance.GetCurGameMode());
			Assert.Equal(35001, game.Hero.Dungeon.Id);

			// Kill gold picked up, then the stage's last trigger (mission complete) adds MAP_DATA's clear gold.
			GoldDungeonManager.instance.m_nTotalGold = 700;
			typeof(EventTriggerManager).GetMethod("Run_MissionComplete", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(EventTriggerManager.instance, new object[] { null, null, EventTriggerManager.instance.m_cameraManager });
			FeatureGame.Until(() => PlayerManager.instance.m_PlayerInfo[0].gold == 1700);
			Assert.Equal(1700, game.Hero.Info.gold);
			Assert.True(SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.GoldDungeonResult).gameObject.activeSelf);
		}

		// A level gained in the dungeon stays after leaving it: the server and the local copy (read back at
		// the next log-in, its save not behind the server's) hold it.
		[Fact]
		public void ALevelGainedInTheDungeonIsKeptOnLeavingIt()
		{
			using var game = new FeatureGame(hero =>
			{
				hero.Info.level = 4;
				hero.Info.exp = 300;
				hero.Info.savedversion = 3;
				PlayerPrefs.SetString("MyCharacter_eWarrior", "{\"Level\":4,\"Exp\":300,\"CurFloor\":1,\"jobType\":1}");
				PlayerPrefs.SetString("sVersion_eWarrior", "3");
			});
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Battle");
			FeatureGame.Click("UIRoot/UI_WorldMap/GoldDungeon/Sp_UnLock");
			FeatureGame.Click("UIRoot/UI_GoldDungeonLobby/UI_GroupButton/Bt_SinglePlayStart");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);

			// 300 is level 4's NEXT_EXP: a kill's exp makes level 5.
			InGameItemManager.instance.GainExp(10);
			FeatureGame.Until(() => PlayerManager.instance.m_PlayerInfo[0].level == 5);
			typeof(EventTriggerManager).GetMethod("Run_MissionComplete", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(EventTriggerManager.instance, new object[] { null, null, EventTriggerManager.instance.m_cameraManager });
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_GoldDungeonResult/Bt_GoLobby") != null);
			FeatureGame.Click("UIRoot/UI_GoldDungeonResult/Bt_GoLobby");

			FeatureGame.Until(() => SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.MyLobby && game.Hero.Info.level == 5, 20);
			Assert.Equal(5, JsonUtility.FromJson<LocalDBManager.DBDataInfo_Character>(PlayerPrefs.GetString("MyCharacter_eWarrior")).Level);
		}

		// Each kill's gold (the drop hands it on by GoldGain) adds only itself to the run's total.
		[Fact]
		public void EachKillAddsOnlyItsOwnGoldToTheTotal()
		{
			using var game = new FeatureGame(hero => hero.Info.level = 4);
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Battle");
			FeatureGame.Click("UIRoot/UI_WorldMap/GoldDungeon/Sp_UnLock");
			FeatureGame.Click("UIRoot/UI_GoldDungeonLobby/UI_GroupButton/Bt_SinglePlayStart");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			for (int i = 0; i < 3; i++)
			{
				GoldDungeonManager.instance.nKillMonsterRewardGold = 10;
				GoldDungeonManager.instance.GoldGain();
			}
			Assert.Equal(30u, GoldDungeonManager.instance.m_nTotalGold);
		}

		[Fact]
		public void TheDaysEntriesRunOut()
		{
			using var game = new FeatureGame(hero => hero.DayEntries["gold"] = (DateOnly.FromDateTime(DateTime.UtcNow), 5));
			NetworkManager.instance.networkSender.SendEnterGoldDungeon(35001);
			FeatureGame.Until(() => PopupManager.instance.m_PopupTwoButton != null);
			Assert.Null(game.Hero.Dungeon);
			Assert.Equal(SceneManager.eSCENE_STATE.MyLobby, SceneManager.instance.GetCurSceneState());
		}
	}
}
