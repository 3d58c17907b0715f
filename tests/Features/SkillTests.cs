/*
 * Drives the skill screen by clicking scene paths, then checks the client managers and the
 * server's record of the hero (game.Hero). Each test seeds the hero in the FeatureGame lambda,
 * clicks through the screens, and uses FeatureGame.Until to wait for each server reply before
 * asserting. OpenSkills and Label are shared by the tests. Skill points move between a purchased
 * pool, a skill's `first` count and the hero's skillpoint1. Screen changes such as a swap or a
 * reset must show up on the server too.
 */
using System.Linq;
using blame_messages;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	// The skill screen of the first stage's in-game menu, against the game server stand-in.
	[Collection("Engine")]
	public class SkillTests
	{
		/// <summary>
		/// Reaches the in-game skill screen. The clicks must run in this order, because each button
		/// sits on the screen that the previous click opens.
		/// </summary>
		static void OpenSkills()
		{
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage00/Sp_StageOn0");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			// The menu's skill button is only clicked once the fight reports ePLAY. The 20 is a
			// larger wait limit than Until's default, because a stage takes longer to load.
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			FeatureGame.Click("UIRoot/UI_InGameMenu/UI_ButtonGroup/Bt_Skill");
		}

		/// <summary>
		/// GameObject.Find returns null for a path that isn't in the scene, so calling this for a
		/// missing label throws instead of returning text.
		/// </summary>
		static string Label(string path) => GameObject.Find(path).GetComponent<UILabel>().text;

		[Fact]
		public void PointsBoughtGoIntoASkillSwappedAndResetOnTheServer()
		{
			using var game = new FeatureGame(hero =>
			{
				hero.Account.Cash = 100;
				// Each skill gets the slot at + 1, so 1111 to 1114 sit in slots 1 to 4. The swap
				// below depends on 1112 being in slot 2.
				hero.Skills.AddRange(new long[] { 1111, 1112, 1113, 1114 }.Select((id, at) => new SkillInfo { id = id, slot_no = at + 1, stance = 1 }));
			});
			OpenSkills();

			// Two points for ADD_SP_CASH (10 gems) each.
			FeatureGame.Click("UIRoot/UI_Skill/Sp_SkillPoint/Bt_Buy");
			// One press of Bt_Right raises the count from one to two, which matches the 2/2 the
			// pool label reaches.
			FeatureGame.Click("UIRoot/UI_BuySkillPoint/Bt_Right");
			FeatureGame.Click("UIRoot/UI_BuySkillPoint/Bt_Confirm");
			// The cash and the label are polled separately, because the server applies the
			// purchase and the client redraws after its reply.
			FeatureGame.Until(() => game.Hero.Account.Cash == 80);
			FeatureGame.Until(() => Label("UIRoot/UI_Skill/Sp_SkillPoint/Lb_Value") == "2/2");

			// One on the screen (kept at the close), one asked of the server at once.
			FeatureGame.Click("UIRoot/UI_Skill/UI_Table/Row");
			FeatureGame.Click("UIRoot/UI_Skill/Sp_Stats/Tg_Stat0/Sp_Value/bt_Plus");
			FeatureGame.Click("UIRoot/UI_Skill/UI_Buttons/Bt_PointUp");
			// 2/5 counts both the point added on screen and the point the server granted, so the
			// pool drops to 0/2.
			FeatureGame.Until(() => Label("UIRoot/UI_Skill/Sp_Stats/Tg_Stat0/Sp_Value/Lb") == "2/5");
			Assert.Equal("0/2", Label("UIRoot/UI_Skill/Sp_SkillPoint/Lb_Value"));

			// Skill 1111 into skill 1112's slot.
			FeatureGame.Click("UIRoot/UI_Skill/UI_Buttons/Bt_Insert");
			FeatureGame.Click("UIRoot/UI_Skill_Equip/UI_Table/Row");
			FeatureGame.Click("UIRoot/UI_Skill_Equip/Sp_Equiped/Bt_Slot1");
			// The wait is on the client's copy. The server must already have swapped both skills:
			// 1111 into slot 2 and 1112 into slot 1.
			FeatureGame.Until(() => SkillDataManager.instance.MySkills[1111].slot_no == 2);
			Assert.Equal(2, game.Hero.Skills.First(k => k.id == 1111).slot_no);
			Assert.Equal(1, game.Hero.Skills.First(k => k.id == 1112).slot_no);
			FeatureGame.Click("UIRoot/UI_Skill_Equip/UI_Buttons/Bt_Close");

			FeatureGame.Click("UIRoot/UI_Skill/UI_Buttons/Bt_Close");
			// Waiting for UI_Skill to be destroyed ensures the close has sent the screen's pending
			// point before the server is checked.
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_Skill") == null);
			// first is now 2: the point sent at once plus the point kept on screen until the
			// close.
			Assert.Equal(2, game.Hero.Skills.First(k => k.id == 1111).first);
			Assert.Equal(0, game.Hero.Info.skillpoint1);

			// The reset gives both points back, on the server too.
			FeatureGame.Click("UIRoot/UI_InGameMenu/UI_ButtonGroup/Bt_Skill");
			FeatureGame.Click("UIRoot/UI_Skill/UI_Buttons/Bt_Init");
			FeatureGame.Click("UIRoot/UI_PopupTwoButton/Bt_Right");
			// The reset confirmed in the two-button popup refunds both points to skillpoint1 and
			// clears 1111's first.
			FeatureGame.Until(() => game.Hero.Info.skillpoint1 == 2);
			Assert.Equal(0, game.Hero.Skills.First(k => k.id == 1111).first);
			Assert.Equal("2/2", Label("UIRoot/UI_Skill/Sp_SkillPoint/Lb_Value"));
		}

		// The lobby's skill screen (its hero has no fight's AI): the reset gives the spent point back.
		[Fact]
		public void TheLobbysResetGivesThePointsBack()
		{
			using var game = new FeatureGame(hero =>
			{
				hero.Info.level = 2;
				// Only 1111 has a point spent (first = 1), so the reset refunds exactly one point
				// and the pool reads 1/1.
				hero.Skills.AddRange(new long[] { 1111, 1112, 1113, 1114 }.Select((id, at) => new SkillInfo { id = id, slot_no = at + 1, stance = 1, first = id == 1111 ? 1 : 0 }));
			});
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Skill");
			FeatureGame.Click("UIRoot/UI_Skill/UI_Buttons/Bt_Init");
			FeatureGame.Click("UIRoot/UI_PopupTwoButton/Bt_Right");
			FeatureGame.Until(() => game.Hero.Info.skillpoint1 == 1);
			Assert.Equal(0, game.Hero.Skills.First(k => k.id == 1111).first);
			Assert.Equal("1/1", Label("UIRoot/UI_Skill/Sp_SkillPoint/Lb_Value"));
		}

		// The lobby's swap (no fight's skill buttons): skill 1111 into skill 1112's slot, on the server
		// too; then back into slot 1 with the popup closed before the reply. Neither reply throws.
		[Fact]
		public void TheLobbysSwapIsKept()
		{
			using var game = new FeatureGame(hero =>
				hero.Skills.AddRange(new long[] { 1111, 1112, 1113, 1114 }.Select((id, at) => new SkillInfo { id = id, slot_no = at + 1, stance = 1 })));
			var exceptions = new System.Collections.Generic.List<string>();
			// Unity exceptions from the swap replies are collected here, because they would not
			// fail the test on their own.
			Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text + "\n" + stack); };
			Application.logMessageReceived += onLog;
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Skill");
			FeatureGame.Click("UIRoot/UI_Skill/UI_Buttons/Bt_Insert");
			FeatureGame.Click("UIRoot/UI_Skill_Equip/UI_Table/Row");
			FeatureGame.Click("UIRoot/UI_Skill_Equip/Sp_Equiped/Bt_Slot1");
			FeatureGame.Until(() => SkillDataManager.instance.MySkills[1111].slot_no == 2);
			Assert.Equal(2, game.Hero.Skills.First(k => k.id == 1111).slot_no);

			FeatureGame.Click("UIRoot/UI_Skill_Equip/UI_Table/Row");
			// OnClick is sent directly, and the popup is closed on the next line. The server's
			// reply therefore arrives after the equip popup is gone. DontRequireReceiver keeps a
			// missing handler from logging an error.
			GameObject.Find("UIRoot/UI_Skill_Equip/Sp_Equiped/Bt_Slot0").SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			FeatureGame.Click("UIRoot/UI_Skill_Equip/UI_Buttons/Bt_Close");
			// The server is waited on, because no popup is left to redraw the client.
			FeatureGame.Until(() => game.Hero.Skills.First(k => k.id == 1111).slot_no == 1);
			FeatureGame.Click("UIRoot/UI_Skill/UI_Buttons/Bt_Close");
			// The handler is removed before asserting, so later tests don't write into this list.
			Application.logMessageReceived -= onLog;
			Assert.Empty(exceptions);
		}

		// Points bought in the lobby count again when the character is signed in again (its
		// selection's reply lists the products bought).
		[Fact]
		public void PointsBoughtCountAtTheNextSignIn()
		{
			using var game = new FeatureGame(hero =>
			{
				// 30 gems buys exactly the three points chosen by the two Bt_Right presses below.
				hero.Account.Cash = 30;
				hero.Skills.AddRange(new long[] { 1111, 1112, 1113, 1114 }.Select((id, at) => new SkillInfo { id = id, slot_no = at + 1, stance = 1 }));
			});
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Skill");
			FeatureGame.Click("UIRoot/UI_Skill/Sp_SkillPoint/Bt_Buy");
			FeatureGame.Click("UIRoot/UI_BuySkillPoint/Bt_Right");
			FeatureGame.Click("UIRoot/UI_BuySkillPoint/Bt_Right");
			FeatureGame.Click("UIRoot/UI_BuySkillPoint/Bt_Confirm");
			FeatureGame.Until(() => Label("UIRoot/UI_Skill/Sp_SkillPoint/Lb_Value") == "3/3");

			// The current PlayerInfo is kept so the reply to the new select can be told apart by
			// reference.
			PlayerInfo before = PlayerManager.instance.m_PlayerInfo[0];
			NetworkManager.instance.networkSender.SendSelectCharacterReq(game.Hero.Info.uid);
			// Waiting for a different PlayerInfo object shows that the select reply was applied,
			// not just that the list is filled.
			FeatureGame.Until(() => PlayerManager.instance.m_PlayerInfo.Count > 0 && PlayerManager.instance.m_PlayerInfo[0] != before);
			Assert.Equal(3, UserManager.instance.PurchaseSkillPoint);
		}

		// Short of gems for the points, the lobby's way to the shop opens it on the gems' tab.
		[Fact]
		public void TheLobbysPointsShortOfGemsOpenTheShopsGems()
		{
			// 10 gems falls short of the two points at 10 each, so the confirm opens the
			// two-button popup that leads to the shop.
			using var game = new FeatureGame(hero => { hero.Account.Cash = 10; FeatureGame.Warrior(hero); });
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Skill");
			FeatureGame.Click("UIRoot/UI_Skill/Sp_SkillPoint/Bt_Buy");
			FeatureGame.Click("UIRoot/UI_BuySkillPoint/Bt_Right");
			FeatureGame.Click("UIRoot/UI_BuySkillPoint/Bt_Confirm");
			FeatureGame.Click("UIRoot/UI_PopupTwoButton/Bt_Right");
			Assert.NotNull(GameObject.Find("UIRoot/UI_Shop/Panel/UI_Tab/Tg_Tab3/On"));
		}

		[Fact]
		public void SkillsWithMorePointsThanOwnedAreNotKept()
		{
			using var game = new FeatureGame(hero => hero.Info.skillpoint1 = 1);
			// Only the client's point count is raised to 5. The server still holds 1, refuses the
			// update, and answers with a one-button popup.
			PlayerManager.instance.m_PlayerInfo[0].MySkillPoint = 5;
			NetworkManager.instance.networkSender.SendUpdateSkillReq();
			FeatureGame.Until(() => PopupManager.instance.m_PopupOneButton != null);
			// The server's count is unchanged after the refusal.
			Assert.Equal(1, game.Hero.Info.skillpoint1);
		}
	}
}
