using System.Linq;
using blame_messages;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	// Summons in the first stage: the shop's free summon, then the summon screen of the in-game menu.
	[Collection("Engine")]
	public class SummonTests
	{
		const string Info = "UIRoot/UI_Summon/UI_SummonInfo/";
		const string Gacha = "UIRoot/UI_Shop/Panel/UI_ScrollView/Table4/UI_GACHA/";
		const string FreeSummon = "UIRoot/UI_Shop/Panel/UI_ScrollView/Table4/ScrollView/UIGrid/GachaContents0/Bt_Buy";

		// In the first stage, the shop's free normal summon (SHOP_DATA 1, one card) drawn: its result shown.
		static void DrawTheFreeSummon()
		{
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage00/Sp_StageOn0");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			FeatureGame.Click("UIRoot/UI_InGameMenu/UI_ButtonGroup/Bt_Shop");
			FeatureGame.Click("UIRoot/UI_Shop/Panel/UI_Tab/Tg_Tab4");
			FeatureGame.Click(FreeSummon);
			FeatureGame.Until(() => GameObject.Find(Gacha + "Btn_summonConfirm") != null);
		}

		[Fact]
		public void ASummonIsDrawnShownEquippedLevelledAndGradedUp()
		{
			// The first pet with the pieces of its next grade (NpcManager.NextGradePieceCount: 10).
			using var game = new FeatureGame(hero => hero.Pets.Add(new PetInfo { index = 0, cont_index = 0, grade = 1, exp_level = 1, acquire = true, count = 10 }));
			DrawTheFreeSummon();
			Assert.Equal("+1", GameObject.Find(Gacha + "SummonCards/SummonCard/Text_GainCardCount").GetComponent<UILabel>().text);
			Assert.Equal(11, game.Hero.Pets.Sum(p => p.count));
			game.Hero.Pets[0].count = 10;
			NpcManager.instance.m_PlayerSummonList[0].nCount = NpcManager.instance.m_PlayerSummonProp[0].Summon_nCount = 10;

			// The result's summon button opens the summon screen: the first pet is owned.
			FeatureGame.Click(Gacha + "Btn_summonConfirm");
			FeatureGame.Click(Info + "SummonSlotInfo_scroolView/Scroll View/GridContents/Summon_Slot (0)/Bt_Background");
			Assert.Equal("Level short 1", GameObject.Find(Info + "Summon_DetailInfoPopup/SummonLevelInfo/Lb_Level").GetComponent<UILabel>().text);
			FeatureGame.Click(Info + "Summon_DetailInfoPopup/Bt_SummonEquip");
			FeatureGame.Until(() => PetManager.Instance.EquipPets.Count == 1);
			Assert.True(game.Hero.Pets[0].is_equip);

			// Equipped, it shares the exp of a kill: 400 gives it 200 of its level's 150.
			InGameItemManager.instance.GainExp(400);
			FeatureGame.Until(() => NpcManager.instance.m_PlayerSummonProp[0].SummonExpLevel == 2);
			Assert.Equal(2, game.Hero.Pets[0].exp_level);

			FeatureGame.Click(Info + "Summon_DetailInfoPopup/Bt_GradeUp/Bt_BackGround");
			FeatureGame.Until(() => NpcManager.instance.m_PlayerSummonProp[0].Grade == 2);
			Assert.Equal(2, game.Hero.Pets[0].grade);
			Assert.Equal(0, game.Hero.Pets[0].count);

			// No pieces left: the next grade up is refused.
			FeatureGame.Click(Info + "Summon_DetailInfoPopup/Bt_GradeUp/Bt_BackGround");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_Indicator") == null);
			Assert.Equal(2, game.Hero.Pets[0].grade);

			FeatureGame.Click(Info + "bt_BackButton");
			Assert.Null(GameObject.Find("UIRoot/UI_Summon"));
		}

		// RESTRICTION_DATA's FREE_GOTCHA_1_SEC (an hour) between two free summons.
		[Fact]
		public void ASecondFreeSummonWithinTheHourIsRefused()
		{
			using var game = new FeatureGame();
			DrawTheFreeSummon();

			FeatureGame.Click(FreeSummon);
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_PopupOneButton") != null);
			Assert.Equal("Randombox error 1", GameObject.Find("UIRoot/UI_PopupOneButton/Lb_Message").GetComponent<UILabel>().text);
			Assert.Equal(1, game.Hero.Pets.Sum(p => p.count));
		}

		// The summon list is built at the fight's start: a first pet drawn there shows its level in it.
		[Fact]
		public void APetFirstDrawnInAFightShowsItsLevelInTheSummonList()
		{
			using var game = new FeatureGame();
			DrawTheFreeSummon();
			FeatureGame.Click(Gacha + "Btn_summonConfirm");
			string row = Info + "SummonSlotInfo_scroolView/Scroll View/GridContents/Summon_Slot (" + game.Hero.Pets[0].cont_index + ")/Lb_ExpLevel";
			FeatureGame.Until(() => GameObject.Find(row)?.GetComponent<UILabel>().text == "Level short1");
		}

		[Fact]
		public void AnEquippedPetFightsBesideTheHeroAfterSignIn()
		{
			using var game = new FeatureGame(hero => hero.Pets.Add(new PetInfo { index = 1, cont_index = 1, grade = 1, exp_level = 3, acquire = true, count = 1, is_equip = true, equip_index = 0 }));
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage00/Sp_StageOn0");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);

			Assert.Single(NpcManager.instance.m_PlayerSummonObjs);
			Assert.True(PetManager.Instance.EquipPets.ContainsKey(1));
			Assert.Equal(NpcManager.instance.m_PlayerSummonProp[1], NpcManager.instance.m_PlayerEquipSummonProp[0]);
			// The fight's pet slot shows its level from the first floor.
			Assert.Equal("3", GameObject.Find("UIRoot/UI_InGameSummonInfo/SummonSlot/Summon_slot_0/Sp_Level/Lb_Level").GetComponent<UILabel>().text);
		}

		// A pet that fell on a floor stands again on the next one and shares the kills' exp again.
		[Fact]
		public void AFallenPetIsAliveAgainOnTheNextFloor()
		{
			using var game = new FeatureGame(hero =>
			{
				FeatureGame.Warrior(hero);
				hero.Info.maps.Add(new WorldMapInfo { dungeon_id = 10001, rank = 3 });
				hero.Pets.Add(new PetInfo { index = 1, cont_index = 1, grade = 1, exp_level = 1, acquire = true, count = 1, is_equip = true, equip_index = 0 });
			});
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage01/Sp_StageOn0");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			NpcManager.instance.OnSummonDie(NpcManager.instance.m_PlayerSummonObjs[0]);
			Assert.Equal(0, PetManager.Instance.SummonAliveCount());

			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_InGameFloor/Lb_Floor")?.GetComponent<UILabel>().text == "3 Floor"
				&& InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 90);
			Assert.Equal(1, PetManager.Instance.SummonAliveCount());
		}
	}
}
