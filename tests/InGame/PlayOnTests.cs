using blame_messages;
using Tests.Features;
using UnityEngine;
using Xunit;

namespace Tests.InGame
{
	// Playing on past the first floor, as the host plays it: a stage chosen on stage select is the floor
	// played with that floor's goblins, the entry checks of the server stand-in, the skill buttons, the
	// level-up, the skill notice and the first floor's tutorial to its end.
	[Collection("Engine")]
	public class PlayOnTests
	{
		static void Enter(int p_iSlot)
		{
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage0" + p_iSlot + "/Sp_StageOn0");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
		}

		static void Play()
		{
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			for (int i = 0; i < 3; i++) EngineHost.Frame();
		}

		static string Label(string path) => GameObject.Find(path).GetComponent<UILabel>().text;

		static PlayerInfo Player => PlayerManager.instance.m_PlayerInfo[0];

		static GameObject Popup() => GameObject.Find("UIRoot/UI_PopupOneButton");

		// With the first stage cleared the chapter marks the second as the one to go to.
		[Fact]
		public void TheChapterMarksTheFirstStageNotClearedAsTheNext()
		{
			using var game = new FeatureGame(hero => hero.Info.maps.Add(new WorldMapInfo { dungeon_id = 10001, rank = 3 }));
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			Transform chapter = GameObject.Find("UIRoot/UI_NChapter_1").transform;
			Assert.True(chapter.Find("UI_Stage01/UI_Going").gameObject.activeSelf);
			Assert.False(chapter.Find("UI_Stage00/UI_Going").gameObject.activeSelf);
		}

		[Fact]
		public void TheSecondStageIsTheSecondFloorWithItsGoblins()
		{
			using var game = new FeatureGame(hero => hero.Info.maps.Add(new WorldMapInfo { dungeon_id = 10001, rank = 3 }));
			Enter(1);
			Play();
			Assert.Equal(10002, MapManager.instance.LastPlayMapData.StageIndex);
			Assert.Equal("2 Floor", Label("UIRoot/UI_InGameFloor/Lb_Floor"));
			Assert.NotEmpty(NpcManager.instance.GetNpcTargetsBySpwaned());
			Assert.All(NpcManager.instance.GetNpcTargetsBySpwaned(), npc => Assert.InRange(npc.m_CharAi.GetNpcProp().Npc_Code, 10021u, 10022u));
		}

		[Fact]
		public void AStageIsClosedUntilTheOneBeforeIsClearedAndBuffsArePaidInGold()
		{
			using var game = new FeatureGame();
			Enter(1);
			FeatureGame.Until(() => Popup() != null, 10);
			Assert.Equal("이전 던전이 클리어 안되어있습니다.", Label("UIRoot/UI_PopupOneButton/Lb_Message"));
			Assert.Null(game.Hero.Dungeon);

			// A buff of the first stage bought with no gold to pay it.
			FeatureGame.Click("UIRoot/UI_PopupOneButton/Bt_OK");
			FeatureGame.Click("UIRoot/UI_BackButton/Bt_Back");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage00/Sp_StageOn0");
			foreach (var shop in UserManager.instance.m_CurPlayingCharInfo.mShopInfos.Values) shop.bMiniShopBuy[0] = true;
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			FeatureGame.Until(() => game.Hero.Dungeon != null || GameObject.Find("UIRoot/UI_PopupTwoButton") != null || Popup() != null, 10);
			Assert.Null(game.Hero.Dungeon);
			Assert.Equal(0, game.Hero.Info.gold);
		}

		[Fact]
		public void TheSkillButtonsUseTheSlottedSkills()
		{
			using var game = new FeatureGame(FeatureGame.Warrior);
			Enter(0);
			Play();
			Assert.Equal(new long[] { 1111, 1112, 1113, 1114 }, Player.curSkillSlots);
			AutoAI ai = (AutoAI)Player.playerCharBase.m_CharAi;
			Assert.True(ai.IsSkillReady(1111));
			FeatureGame.Click("UIRoot/UI_InGameButtons/UI_ButtonGroup/Bt_Skill0");
			Assert.False(ai.IsSkillReady(1111));
		}

		[Fact]
		public void TheHeroLevelsUpInPlayAndTheBattleShowsIt()
		{
			// LEVELUP_DATA: 50 exp make level 2; the next goblin's 10 is sent with the level-up.
			using var game = new FeatureGame(hero => hero.Info.exp = 50);
			Enter(0);
			Play();
			Assert.Equal("Level short 1", Label("UIRoot/UI_InGameCharacterInfo/Lb_Level"));
			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");
			FeatureGame.Until(() => Player.level == 2, 60);
			Assert.Equal(2, game.Hero.Info.level);
			EngineHost.Frame();
			Assert.Equal("Level short 2", Label("UIRoot/UI_InGameCharacterInfo/Lb_Level"));
		}

		[Fact]
		public void TheNewSkillNoticeHidesAgain()
		{
			using var game = new FeatureGame(FeatureGame.Warrior);
			Enter(0);
			Play();
			GameObject notice = InGameManager.instance.m_uiNotice.m_SkillAcquire;
			Assert.True(notice.activeSelf);
			FeatureGame.Until(() => notice.activeSelf == false, 10);
		}

		// Floor 15's chief drops the pet of group 30008 (RANDOMBOX_DATA: the first of the summon list); the
		// clear waits for his death scene, in which the drop comes back, and shows the pet. The hero is of level
		// 10, who outlasts him (at level 1 he falls to him now and then).
		[Fact]
		public void TheChiefOfFloor15DropsHisPetAndTheClearShowsIt()
		{
			using var game = new FeatureGame(hero =>
			{
				hero.Info.level = 10;
				hero.Info.maps.Add(new WorldMapInfo { dungeon_id = 10001, rank = 3 });
				hero.Info.maps.Add(new WorldMapInfo { dungeon_id = 10002, rank = 3 });
			});
			Enter(2);
			Play();
			Player.m_CurFloor = Player.m_MaxFloor = 15;
			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_StageClear/Panel/Rewards/UI_Reward/Lb_Name") != null, 90);
			Assert.Equal(NpcManager.instance.m_PlayerSummonList[0].m_PlayerSummonName, Label("UIRoot/UI_StageClear/Panel/Rewards/UI_Reward/Lb_Name"));
			Assert.Contains(game.Hero.Pets, pet => pet.index == 0 && pet.count == 1);
			Assert.False(InGameManager.instance.m_bAutoNextFloor);
			Assert.Equal("Next: floor 16", Label("UIRoot/UI_StageClear/Panel/Bt_Next/Lb_next"));
			FeatureGame.Click("UIRoot/UI_StageClear/Panel/Bt_Next");
			FeatureGame.Until(() => game.Hero.Info.max_floor == 16, 30);
		}

		[Fact]
		public void ANewCharacterPlaysTheFirstFloorsTutorialToItsEnd()
		{
			using var game = new FeatureGame(hero => { FeatureGame.Warrior(hero); hero.TutorialComplete = false; });
			Enter(0);
			FeatureGame.Until(() => TutorialManager.instance.m_TutoriaStart, 20);
			FeatureGame.Click("UIRoot/UI_Talk/Lb_Skip");
			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");

			// Nine kills: the talk of step 1 (group 11), then the skill button held for a touch.
			FeatureGame.Until(() => TutorialManager.instance.m_TutoriaStep == 1 && GameObject.Find("UIRoot/UI_Talk") != null, 60);
			FeatureGame.Click("UIRoot/UI_Talk/Lb_Skip");
			Assert.Equal(eTUTORIAL_STEP.SKILLBUTTON, TutorialManager.instance.m_TutorialStepType);
			EngineHost.Frame();
			Assert.True(InGameManager.instance.m_bPauseAll);
			FeatureGame.Click("UIRoot/UI_InGameButtons/UI_ButtonGroup/Bt_Skill0");
			Assert.Equal(3, TutorialManager.instance.m_TutoriaStep);
			Assert.False(InGameManager.instance.m_bPauseAll);

			// Fifteen kills more: the closing talk (group 13); its end is saved with the floor.
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_Talk") != null, 60);
			Assert.Equal("The first floor is clear of goblins. Their chief waits above.", Label("UIRoot/UI_Talk/Lb_Text"));
			FeatureGame.Click("UIRoot/UI_Talk/Lb_Skip");
			Assert.Equal(4, TutorialManager.instance.m_TutoriaStep);
			// (the server's thread writes the save's fields one by one)
			FeatureGame.Until(() => game.Hero.Info.max_floor == 2 && game.Hero.TutorialStep == 4, 60);
			Assert.Null(GameObject.Find("UIRoot/UI_Tutorial_1Floor"));
			Assert.Null(GameObject.Find("UIRoot/UI_InGameButtons/UI_ButtonGroup/Bt_Skill3/Sp_Lock"));
		}

		[Fact]
		public void AFinishedFirstFloorsTutorialKeepsItsStepOnTheNextFloor()
		{
			using var game = new FeatureGame(hero => { hero.TutorialComplete = false; hero.TutorialStep = 4; hero.Info.maps.Add(new WorldMapInfo { dungeon_id = 10001, rank = 3 }); });
			Enter(1);
			Play();
			Assert.Equal(4, TutorialManager.instance.m_TutoriaStep);
		}
	}
}
