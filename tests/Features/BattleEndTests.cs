using blame_messages;
using Fun;
using GameServer;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	[Collection("Engine")]
	public class BattleEndTests
	{
		// The raid room that the hero makes (Raid02) and the rival joins, started by the hero: on once both are loaded.
		static PvpTests.Rival StartRaid(FeatureGame game, Character rival)
		{
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Battle");
			FeatureGame.Click("UIRoot/UI_WorldMap/Raid02/Sp_UnLock");
			FeatureGame.Click("UIRoot/UI_PopupRaidDungeonInfo/UI_PopupBase/UI_GroupButton/Bt_Open");
			FeatureGame.Click("UIRoot/UI_PopupRaidDungeonInfo/UI_PopupBase/UI_GroupButton/Bt_MakeRoom");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_RaidLobby/BottomUtilGroup/Master/Bt_Start") != null);

			var other = new PvpTests.Rival(game, rival);
			other.Send(new JoinMultiReq { dungeon_uid = 20001, mode = MultiMode.REAL }, MessageType.JoinMultiReq);
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_RaidLobby/SlotGroup/Sp_PartySlot1/Lb_Name")?.GetComponent<UILabel>().text == "Rival");
			FeatureGame.Click("UIRoot/UI_RaidLobby/BottomUtilGroup/Master/Bt_Start");
			FeatureGame.Until(() => GameObject.Find("Npc_101") != null && PlayerManager.instance.m_PlayerInfo.Count == 2, 20);
			other.Send(new CompleteMultiLoadReq(), MessageType.CompleteMultiLoadReq);
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			return other;
		}

		[Fact]
		public void TheRaidBossKillsAHeroWhoRebirthsAndTheRaidEnds()
		{
			using var game = new FeatureGame(hero => { hero.Info.level = 30; hero.Info.gold = 1000; hero.MyShop.Add(new MyShopInfo { code = 101 }); });
			Character rival = PvpTests.Player(game, "Rival");

			using PvpTests.Rival other = StartRaid(game, rival);

			// The boss, played by the hero's client (the room's host), hits through the server: the hero dies once and rebirths.
			var hero = PlayerManager.instance.m_PlayerInfo[0].playerCharBase;
			FeatureGame.Until(() => SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.PopupRaidRebirth) != null, 30);
			Assert.Equal(CHAR_STATE.DEATH, hero.m_CharState);
			FeatureGame.Click(SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.PopupRaidRebirth).transform.Find("Bt_Right").gameObject);
			FeatureGame.Until(() => hero.m_CharState != CHAR_STATE.DEATH);

			Assert.Equal(hero.damageCalculationData.fMAX_HIT_POINT, hero.damageCalculationData.fCURRENT_HIT_POINT);

			// Reborn, the hero beats the boss: the raid's result, its gold slot the stage's gold that the balance gained.
			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");
			FeatureGame.Until(() => SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.RaidEnd) != null, 60);
			Transform end = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.RaidEnd).transform;
			Assert.Equal("300골드", end.Find("UI_Top/victory_info/UI_ItemGroup/UI_Item2/Lb_Item").GetComponent<UILabel>().text);
			Assert.Equal(1300, PlayerManager.instance.m_PlayerInfo[0].gold);
		}

		[Fact]
		public void ARaidEndedByTheRivalsBlowShowsTheWholeGoldGainedAndShares()
		{
			using var game = new FeatureGame(hero => { hero.Info.level = 30; hero.Info.gold = 1000.5; hero.MyShop.Add(new MyShopInfo { code = 101 }); });
			Character rival = PvpTests.Player(game, "Rival");
			using PvpTests.Rival other = StartRaid(game, rival);

			// The hero hurts the boss, then the rival's blow takes more than it has left: the shares make no more than 100%;
			// the hero's gold with a fraction gains the stage's 300.
			CharacterBase boss = NpcManager.instance.NpcBoss;
			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");
			FeatureGame.Until(() => boss.damageCalculationData.fCURRENT_HIT_POINT < boss.damageCalculationData.fMAX_HIT_POINT, 30);
			var blow = new PcAttackReq { object_id = 1, pos = new Vec3(), new_pos = new Vec3() };
			blow.targets.Add(new AffectedTargetInfo { object_id = boss.m_IngameObjectID, damage = 100000, current_pos = new Vec3(), new_pos = new Vec3() });
			other.Send(blow, MessageType.PcAttackReq);
			FeatureGame.Until(() => SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.RaidEnd) != null, 30);
			Transform end = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.RaidEnd).transform;
			Assert.Equal("300골드", end.Find("UI_Top/victory_info/UI_ItemGroup/UI_Item2/Lb_Item").GetComponent<UILabel>().text);
			int share(int i) => int.Parse(end.Find("UI_Top/UI_PartyRank/UI_PartyMember" + i + "/UI_LevelOfContribution/Lb_Value").GetComponent<UILabel>().text.TrimEnd('%'));
			Assert.InRange(share(0) + share(1), 99, 100);
		}

		[Fact]
		public void ARaidHeroLeftWithNoHitPointsByASkillDies()
		{
			using var game = new FeatureGame(hero => { hero.Info.level = 30; hero.MyShop.Add(new MyShopInfo { code = 101 }); });
			Character rival = PvpTests.Player(game, "Rival");
			using PvpTests.Rival other = StartRaid(game, rival);

			// A skill this client has no info on (code 0) leaves the hero with no hit points on the server: he dies at once.
			var hero = PlayerManager.instance.m_PlayerInfo[0].playerCharBase;
			var skill = new PcActiveSkillReq { object_id = 1, pos = new Vec3(), new_pos = new Vec3(), area = new Vec3(), isdamage = true };
			skill.affected_targets.Add(new AffectedTargetInfo { object_id = 0, damage = 100000, current_pos = new Vec3(), new_pos = new Vec3() });
			other.Send(skill, MessageType.PcActiveSkillReq);
			FeatureGame.Until(() => hero.damageCalculationData.fCURRENT_HIT_POINT == 0);
			Assert.Equal(CHAR_STATE.DEATH, hero.m_CharState);
			FeatureGame.Until(() => SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.PopupRaidRebirth) != null);
		}

		[Fact]
		public void APvpEndPlaysTheVictorySceneAndSavesTheRecord()
		{
			using var game = new FeatureGame(hero => { hero.Info.level = 5; hero.MyShop.Add(new MyShopInfo { code = 101 }); });
			Character rival = PvpTests.Player(game, "Rival", new PvpInfo());

			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Battle");
			FeatureGame.Click("UIRoot/UI_WorldMap/PvP/Sp_UnLock");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_PvpManagement/UI_Right/Bt_BattleStart") != null);
			FeatureGame.Click("UIRoot/UI_PvpManagement/UI_Right/Bt_BattleStart");
			using var other = new PvpTests.Rival(game, rival);
			other.Send(new JoinMultiReq { dungeon_uid = 20010, mode = MultiMode.REAL }, MessageType.JoinMultiReq);
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY && PlayerManager.instance.m_PlayerInfo.Count == 2, 20);
			other.Send(new CompleteMultiLoadReq(), MessageType.CompleteMultiLoadReq);

			// The end's victory scene (blank art) plays on the winner, and the record is kept on the device.
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_PvpEnd/Result/Outcome/UI_Win") != null, 60);
			var victory = GameObject.Find("Victory_PVP(Clone)").GetComponent<CinemaDirector.Cutscene>();
			Assert.Equal(CinemaDirector.Cutscene.CutsceneState.Playing, victory.State);
			Assert.Equal(PlayerManager.instance.m_PlayerInfo[0].playerObj.transform, victory.transform.parent);
			Assert.Equal(1, JsonUtility.FromJson<PlayerPvpInfo>(PlayerPrefs.GetString("pvpData_" + eCharacter.eWarrior)).winCount);
		}
	}
}
