using System.Collections.Generic;
using Tests.Features;
using UnityEngine;
using Xunit;

namespace Tests.InGame
{
	// The first stage played from the lobby as the host plays it (the stage screen's start button, the
	// auto battle button), against the game server stand-in: goblins of spawn group 101 at the start, then
	// the waves 103-106, their chief (group 102) once they are dead, the stage cleared when he dies (EVENT_TRIGGER 10001).
	[Collection("Engine")]
	public class StageTests
	{
		static void EnterFirstStage(int buffSlot = -1)
		{
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage00/Sp_StageOn0");
			if (buffSlot >= 0)
				FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_MiniShop/UI_BuffItem" + buffSlot + "/Tg_BuffItem");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			for (int i = 0; i < 3; i++) EngineHost.Frame();
		}

		static CharacterBase Hero => PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase;

		static string Label(string path) => GameObject.Find(path).GetComponent<UILabel>().text;

		static List<CharacterBase> Goblins() => NpcManager.instance.GetMonsterCharObjects();

		[Fact]
		public void TheWarriorClearsTheFirstStageAndGoesUpAFloor()
		{
			using var game = new FeatureGame(FeatureGame.Warrior);
			EnterFirstStage();
			Assert.Equal(10001, MapManager.instance.LastPlayMapData.StageIndex);
			Assert.Equal("1 Floor", Label("UIRoot/UI_InGameFloor/Lb_Floor"));
			Assert.Equal(6, NpcManager.instance.GetNpcTargetsBySpwaned().Count);

			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_StageClear") != null, 60);

			Assert.All(Goblins(), npc => Assert.Equal(CHAR_STATE.DEATH, npc.m_CharState));
			Assert.NotEqual(CHAR_STATE.DEATH, Hero.m_CharState);
			Assert.False(InGameManager.instance.m_bCheckTime);
			// NCP_EXP: five waves of six goblins of 10 and their chief of 50.
			Assert.Equal(350, InGameManager.instance.m_nTotalGainExp);
			Assert.Equal("Hero", Label("UIRoot/UI_StageClear/Panel/Lb_name"));

			// The drops' gold is the player's (the top bar shows it); coins drop by chance (NPC_DROP_DATA).
			PlayerInfo player = PlayerManager.instance.m_PlayerInfo[0];
			Assert.True(player.gold > 0);
			Assert.Equal(UI_Menu.NumToUnitStr(player.gold), Label("UIRoot/UI_InGameTopInfo/Bt_Gold/Label"));
			// The clear goes to the server and comes back as the stage's clear and the chapter's count.
			FeatureGame.Until(() => MapManager.instance.GetMapDataByStageIndex(10001).IsClear, 10);
			Assert.Contains(game.Hero.Info.maps, m => m.dungeon_id == 10001 && m.rank > 0);
			Assert.Equal(1, UserManager.instance.ChapterCounts[0].count);

			// The clear screen moves on by itself: the floor is saved on the server, then the next one starts.
			// (the server's thread writes the save's fields one by one)
			FeatureGame.Until(() => game.Hero.Info.max_floor == 2 && game.Hero.Info.gold == player.gold, 30);
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 30);
			Assert.Null(GameObject.Find("UIRoot/UI_StageClear"));
			Assert.Equal(2, PlayerManager.instance.m_PlayerInfo[0].m_CurFloor);
			Assert.Equal(10002, InGameManager.instance.GetCurrentMapData().StageIndex);
			Assert.Equal("2 Floor", Label("UIRoot/UI_InGameFloor/Lb_Floor"));
			Assert.Equal(Hero.damageCalculationData.fMAX_HIT_POINT, Hero.damageCalculationData.fCURRENT_HIT_POINT);
		}

		// The mini shop's third buff (skill 9003, max HP +20%) is paid at the entry, on the hero in the fight
		// and shown in its buff row.
		[Fact]
		public void ABuffBoughtInTheStageLobbyIsOnTheHeroWithItsIcon()
		{
			using var game = new FeatureGame(hero => hero.Info.gold = 100);
			EnterFirstStage(2);
			Assert.Equal(0, game.Hero.Info.gold);
			Assert.Equal(20, Hero.m_BuffController.GetBuffDataValue(eAffectCode.eMAX_HP_RATIO));
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_InGameCharacterInfo/UI_Buff/Sp_Anchor/Sp_Slot0") != null);
		}

		// The scenario stage's (37001) mini shop sells the same buff, put on the hero in its fight.
		[Fact]
		public void ABuffBoughtForTheScenarioStageIsOnTheHeroWithItsIcon()
		{
			using var game = new FeatureGame(hero => hero.Info.gold = 100);
			CDataManager.ScenarioDatas[0].State = ScenarioData.eSCENARIO_STATE.OPEN;
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Quest");
			FeatureGame.Click("UIRoot/UI_Scenario/Sp_Right/Bt_Ok");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_MiniShop/UI_BuffItem2/Tg_BuffItem");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			Assert.Equal(0, game.Hero.Info.gold);
			Assert.Equal(20, Hero.m_BuffController.GetBuffDataValue(eAffectCode.eMAX_HP_RATIO));
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_InGameCharacterInfo/UI_Buff/Sp_Anchor/Sp_Slot0") != null);
		}

		[Fact]
		public void AWarriorWhoDoesNotFightFailsTheStage()
		{
			using var game = new FeatureGame();
			EnterFirstStage();

			// Without the auto battle the hero stands still: the goblins come and beat him.
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_RisenPopup") != null, 60);
			Assert.Equal(CHAR_STATE.DEATH, Hero.m_CharState);
			Assert.Equal(0f, Hero.damageCalculationData.fCURRENT_HIT_POINT);
			Assert.Contains(Goblins(), npc => npc.m_CharState != CHAR_STATE.DEATH);

			// He declines to rise again: the stage fails and the run's record goes to the server.
			FeatureGame.Click("UIRoot/UI_RisenPopup/Panel/Bt_NO");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_StageFail") != null, 10);
			Assert.True(InGameManager.instance.m_bIngameFail);
			Assert.Equal(InGameManager.eSTATUS.eEND, InGameManager.instance.m_eStatus);
			Assert.Null(GameObject.Find("UIRoot/UI_InGameButtons"));
			Assert.Equal("Hero", Label("UIRoot/UI_StageFail/UI_Infos/UI_Name/Lb_Name"));
			FeatureGame.Until(() => game.Hero.Info.playtime > 0, 10);
			Assert.Equal(1, game.Hero.Info.max_floor);
		}

		[Fact]
		public void CoinsPickedUpInAFightJoinTheAccount()
		{
			using var game = new FeatureGame();
			EnterFirstStage();
			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");

			// A goblin drops a coin one time in five (NPC_DROP_DATA): it goes to the server's gold pocket.
			FeatureGame.Until(() => InGameManager.instance.m_TotalGainCoin > 0, 60);
			FeatureGame.Until(() => game.Hero.Info.coin == PlayerManager.instance.m_PlayerInfo[0].coin, 10);
			Assert.True(game.Hero.Info.coin > 0);
		}

		[Fact]
		public void AGiveUpSavesTheGoldPickedUp()
		{
			using var game = new FeatureGame(hero => hero.Info.gold = 100);
			EnterFirstStage();
			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");
			FeatureGame.Until(() => PlayerManager.instance.m_PlayerInfo[0].gold > 100, 60);

			// The pause's leave: no floor is saved, the fight's record is.
			FeatureGame.Click("UIRoot/UI_InGamePause/Bt_Pause");
			FeatureGame.Click("UIRoot/UI_PopupTwoButton/Bt_Right");
			FeatureGame.Until(() => SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.StageSelect, 20);
			FeatureGame.Until(() => game.Hero.Info.gold == PlayerManager.instance.m_PlayerInfo[0].gold, 10);
			Assert.True(game.Hero.Info.gold > 100);
		}
	}
}

