/*
 * Exercises missions and achievements through the lobby's mission window and through fights:
 * claiming rewards, the progress gauge, counts taken outside a floor save, the daily reset and
 * saves. Tests seed the hero's mission counts and shop entries on the server before the client
 * starts. They then find rows by their name label with FeatureGame.Row and click each row's common
 * button. EnterFirstStage goes from the lobby into the first stage's play. TakeReward switches the
 * in-fight menu to a list and claims one row.
 */
using System.Linq;
using blame_messages;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	[Collection("Engine")]
	public class MissionTests
	{
		[Fact]
		public void ClaimingACompletedMissionTakesItsReward()
		{
			// A count of 1 is enough for the eCLEAR state asserted below; the MyShop entry is
			// seeded with it.
			using var game = new FeatureGame(hero => { hero.Missions.Add(new MissionInfo { index = 115001, count = 1 }); hero.MyShop.Add(new MyShopInfo { code = 101 }); });
			FeatureGame.Click("UIRoot/UI_MyLobby/Tg_SideButtons/UI_Left/UI_Buttons/Bt_Achievement");
			MissionData mission = MissionManager.instance.GetCurrMissionDataList(eMISSION_TYPE.eDAILY).First(m => m.mission_Index == 115001);
			Assert.Equal(eMISSION_CLEAR_STATE.eCLEAR, mission.missionState);

			Transform row = FeatureGame.Row("UIRoot/UI_Mission/Panel/UI_ScrollView/Grid", "Lb_MissionName", "Gold Digger");
			FeatureGame.Click(row.Find("Bt_ButtonCommon").gameObject);
			// The state moving to eHAVE_CLEARED shows the claim's reply was applied; the server
			// flag, the gold and the complete stamp are read only after it.
			FeatureGame.Until(() => mission.missionState == eMISSION_CLEAR_STATE.eHAVE_CLEARED);

			Assert.True(game.Hero.Missions.Single(m => m.index == 115001).is_reward);
			Assert.Equal(500, PlayerManager.instance.m_PlayerInfo[0].gold);
			Assert.True(row.Find("Bt_ButtonCommon/Sp_img_complete").gameObject.activeSelf);
		}

		// A mission partly done fills its gauge in part: the hunt at 1 of 3 kills.
		[Fact]
		public void APartlyDoneMissionFillsItsGaugeInPart()
		{
			using var game = new FeatureGame(hero => hero.Missions.Add(new MissionInfo { index = 122001, count = 1 }));
			FeatureGame.Click("UIRoot/UI_MyLobby/Tg_SideButtons/UI_Left/UI_Buttons/Bt_Achievement");
			Transform row = FeatureGame.Row("UIRoot/UI_Mission/Panel/UI_ScrollView/Grid", "Lb_MissionName", "Hunter");
			// A count of 1 out of 3 gives 0.333…, compared to three decimal places.
			Assert.Equal(1f / 3, row.Find("Sp_Gauge").GetComponent<UIProgressBar>().value, 3);
		}

		// A count outside a floor save (the trial tower's clear) reaches the server before the claim,
		// and the lobby's window shows the reward.
		[Fact]
		public void AMissionCountedOutsideAFloorSaveIsClaimedInTheLobby()
		{
			using var game = new FeatureGame(hero => hero.MyShop.Add(new MyShopInfo { code = 101 }));
			// Called before the window opens, so the window's list already holds the counted
			// mission.
			MissionManager.instance.CheckMission(eMISSION_KIND.eCLEAR_TRIAL_DUNGEON);
			FeatureGame.Click("UIRoot/UI_MyLobby/Tg_SideButtons/UI_Left/UI_Buttons/Bt_Achievement");
			Transform row = FeatureGame.Row("UIRoot/UI_Mission/Panel/UI_ScrollView/Grid", "Lb_MissionName", "Climber");
			FeatureGame.Click(row.Find("Bt_ButtonCommon").gameObject);
			// Cash reaching 10 on the client means the reward was applied; the server account must
			// hold the same 10.
			FeatureGame.Until(() => UserManager.instance.cash == 10);
			Assert.Equal(10, game.Hero.Account.Cash);
			Assert.NotNull(GameObject.Find("UIRoot/UI_MissionReward/Panel/Bt_Ok"));
		}

		// The lobby's achievement button opens the missions with the achievements' tab, whose reward says so.
		[Fact]
		public void AnAchievementIsClaimedInTheLobbyAsAnAchievement()
		{
			using var game = new FeatureGame(hero => { hero.Missions.Add(new MissionInfo { index = 911001, count = 1 }); hero.MyShop.Add(new MyShopInfo { code = 101 }); });
			FeatureGame.Click("UIRoot/UI_MyLobby/Tg_SideButtons/UI_Left/UI_Buttons/Bt_Achievement");
			// The second tab replaces the list with the achievements, so the row is looked up only
			// after this click.
			FeatureGame.Click("UIRoot/UI_Mission/Panel/UI_Tab/Tg_2");
			Transform row = FeatureGame.Row("UIRoot/UI_Mission/Panel/UI_ScrollView/Grid", "Lb_MissionName", "First Steps");
			FeatureGame.Click(row.Find("Bt_ButtonCommon").gameObject);
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_MissionReward/Panel/Lb_Title") != null);
			// The title is compared with the local text table's entry, so the test follows the
			// shipped text.
			Assert.Equal(CDataManager.m_LocalText["achievement_reward"], GameObject.Find("UIRoot/UI_MissionReward/Panel/Lb_Title").GetComponent<UILabel>().text);
			Assert.Equal(5, game.Hero.Account.Cash);
			Assert.True(row.Find("Bt_ButtonCommon/Sp_img_complete").gameObject.activeSelf);
		}

		/// <summary>
		/// Adventure, the first chapter's first stage, then start; the wait for play gets a larger
		/// limit because loading the stage takes many frames.
		/// </summary>
		static void EnterFirstStage()
		{
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage00/Sp_StageOn0");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
		}

		/// <summary>
		/// Sets the in-fight menu's state directly instead of clicking through it, then claims the
		/// named row's reward from the given list.
		/// </summary>
		static void TakeReward(UI_Menu.eSTATE menu, string list, string name)
		{
			UI_Menu.Instance.SetState(menu);
			FeatureGame.Click(FeatureGame.Row(list, "Lb_MissionName", name).Find("Bt_ButtonCommon").gameObject);
		}

		[Fact]
		public void KillsAndAFloorClearCompleteTheDailyHunterAndAnAchievement()
		{
			using var game = new FeatureGame(FeatureGame.Warrior);
			// Marks the daily check as done now, so no new-day reset runs during this fight and
			// the counts grow undisturbed.
			UI_Menu.DailyCheckTime = UI_Menu.CurrTime;
			EnterFirstStage();
			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");
			// The floor's clear is saved with the missions' counts (the server's thread writes the floor first).
			FeatureGame.Until(() => game.Hero.Info.max_floor == 2 && game.Hero.Missions.Any(m => m.index == 911001 && m.count == 1), 90);
			// Waits for play to resume after the floor change before reading counts; 3 hunter
			// kills mean the daily hunt is complete.
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 30);
			Assert.Equal(3, game.Hero.Missions.Single(m => m.index == 122001).count);

			TakeReward(UI_Menu.eSTATE.ACHIEVEMENT, "UIRoot/UI_Achievement/Panel/UI_ScrollView/Grid", "First Steps");
			FeatureGame.Until(() => UserManager.instance.cash == 5);
			Assert.Equal(5, game.Hero.Account.Cash);
			FeatureGame.Click("UIRoot/UI_MissionReward/Panel/Bt_Ok");

			// The hunt repeats: its count starts over once its reward is taken.
			double gold = PlayerManager.instance.m_PlayerInfo[0].gold;
			// The claim must add exactly 100 to the gold read just before it, which kills and
			// pickups during the fight can't fake.
			TakeReward(UI_Menu.eSTATE.MISSION, "UIRoot/UI_Mission/Panel/UI_ScrollView/Grid", "Hunter");
			FeatureGame.Until(() => PlayerManager.instance.m_PlayerInfo[0].gold == gold + 100);
			Assert.Equal(0, game.Hero.Missions.Single(m => m.index == 122001).count);
			Assert.True(game.Hero.Missions.Single(m => m.index == 911001).is_reward);
		}

		[Fact]
		public void ANewDaysSyncStartsTheDailyMissionsOverAndASaveKeepsTheRewardsTaken()
		{
			// Hunter at 3 and the achievement already rewarded: the day's reset must clear the
			// first and keep the second's reward.
			using var game = new FeatureGame(hero => hero.Missions.AddRange(new[]
			{
				new MissionInfo { index = 122001, count = 3 }, new MissionInfo { index = 911001, count = 1, is_reward = true },
			}));
			MissionData hunter = MissionManager.instance.GetCurrMissionDataList(eMISSION_TYPE.eDAILY).First(m => m.mission_Index == 122001);
			Assert.Equal(eMISSION_CLEAR_STATE.eCLEAR, hunter.missionState);

			// In a fight, UI_Menu.CheckDaily's request on a new day; then a save, which sends the counts only.
			EnterFirstStage();
			// Sent directly in place of the menu's new-day check; the hunter's state falling to
			// eNOT_CLEAR shows the reply was applied.
			NetworkManager.instance.networkSender.SendSyncDailyMissionsReq();
			FeatureGame.Until(() => hunter.missionState == eMISSION_CLEAR_STATE.eNOT_CLEAR);
			// -1 is a marker the save must overwrite, so the wait below can tell that the save
			// arrived.
			game.Hero.Info.savedversion = -1;
			// The save goes out with version 1; the server must take the zeroed count from it and
			// keep the reward flag it already holds.
			LocalDBManager.instance.SetSaveVersionNSendPutInCharInfo(1);
			// (the server's thread writes the save's fields one by one)
			FeatureGame.Until(() => game.Hero.Info.savedversion != -1
				&& game.Hero.Missions.Single(m => m.index == 122001).count == 0 && game.Hero.Missions.Single(m => m.index == 911001).is_reward);
		}
	}
}
