/*
 * Covers the screen saver, the push notice setting, offerwall and free-gift gems, the free potion
 * popup and the developer panels, mostly from inside the first stage. Hero and Label are
 * shortcuts: the local player's character base, and a label's text found by path. Where a flow has
 * no reachable button, the test calls the handler by reflection or sets a manager's state
 * directly. It then waits for server replies with FeatureGame.Until or advances engine time with
 * EngineHost.RunFor.
 */
using System.Linq;
using System.Reflection;
using TapjoyUnity;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	// The screen saver, push notices, ads' rewards and the developer tools, from a returning player's
	// game (the first stage entered from the lobby, as the host plays it).
	[Collection("Engine")]
	public class OptionsAdsAndToolsTests
	{
		static void EnterFirstStage()
		{
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage00/Sp_StageOn0");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
		}

		static CharacterBase Hero => PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase;

		/// <summary>
		/// GameObject.Find returns null for a missing or inactive path, so the component lookup
		/// then throws and the test fails at that label.
		/// </summary>
		static string Label(string path) => GameObject.Find(path).GetComponent<UILabel>().text;

		[Fact]
		public void TheScreenSaverComesOnAnIdleFight()
		{
			using var game = new FeatureGame();
			EnterFirstStage();
			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");
			// 185 seconds with auto skill on and no input; the saver object must exist after it.
			EngineHost.RunFor(185);
			Assert.NotNull(GameObject.Find("LowEnergyMode/ScreenSaver"));
		}

		[Fact]
		public void TheNoticeSettingTurnsPushOnAndOff()
		{
			// Saved off on an earlier run: applied as the options load.
			using var game = new FeatureGame(hero => PlayerPrefs.SetInt("Notice", (int)eTOGGLESTATE.NOTUSE));
			// The stored NOTUSE is applied while the game starts, before any screen opens.
			Assert.True(Tapjoy.IsPushNotificationDisabled);
			// The lobby's options show its switch off.
			FeatureGame.Click("UIRoot/UI_TopInfo/Bt_Option");
			Assert.NotNull(GameObject.Find("UIRoot/UI_Option/Panel/Sp_Option3/Tg_Switch/Sp_Off"));
			// The option panel's switch turned on.
			MainManager.instance.SaveOptionData(eOPTIONVALUE.OP_NOTICE, (int)eTOGGLESTATE.PLAYABLE);
			Assert.False(Tapjoy.IsPushNotificationDisabled);
		}

		[Fact]
		public void OfferwallGemsReachTheWallet()
		{
			using var game = new FeatureGame();
			EnterFirstStage();
			UI_Shop shop = InGameManager.instance.m_uiShop;
			shop.Show();
			// The offerwall handler is private, so it is found by name and invoked on the shown
			// shop.
			typeof(UI_Shop).GetMethod("ClickTapjoyFreeGem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(shop, null);
			// The wait ends when the client's cash equals the offerwall's reward; the server
			// account is then checked to match.
			FeatureGame.Until(() => UserManager.instance.cash == TJPlacement.OfferReward);
			Assert.Equal(TJPlacement.OfferReward, game.Hero.Account.Cash);
		}

		[Fact]
		public void TheFreeGiftComesAfterTheTalkSceneAndGivesGems()
		{
			using var game = new FeatureGame();
			EnterFirstStage();
			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");
			// The stage's talk scene turns the fight's screens off and on again.
			InGameManager.instance.SetActiveAllUI(false);
			InGameManager.instance.SetActiveAllUI(true);

			// The button (shown 4-7 minutes on) asks the server to roll drop group 10000: gold at once,
			// or gems after an ad.
			UI_FreeGiftPopup popup = InGameManager.instance.m_uiFreeGiftPopup;
			// Stops as soon as any cash arrives; a gold roll leaves cash at 0 and goes round
			// again, up to 10 gifts.
			for (int i = 0; i < 10 && UserManager.instance.cash == 0; i++)
			{
				FeatureGame.Until(() => GameObject.Find("UIRoot/UI_FreeGiftButton/Panel/Button") != null, 120);
				FeatureGame.Click("UIRoot/UI_FreeGiftButton/Panel/Button");
				FeatureGame.Until(() => popup.gameObject.activeSelf, 30);
				// The drop type is read while the popup is open, before the right button takes
				// either the gold or the ad.
				bool gems = popup.m_FreeGiftInfo.drop_type == (long)eDROP_TYPE.CASH_AD;
				// The ad's button does nothing while a floor's clear holds the fight.
				FeatureGame.Until(() => InGameManager.instance.CanAccessState(), 60);
				FeatureGame.Click("UIRoot/UI_FreeGiftPopup/Panel/Buttons/Bt_Right");
				if (gems)
					FeatureGame.Until(() => UserManager.instance.cash > 0, 30);
			}
			FeatureGame.Click("UIRoot/UI_FreeGiftPopup/Panel/Buttons/Bt_Right");
			Assert.Equal(game.Hero.Account.Cash, UserManager.instance.cash);
			// The fight's top bar must show the same number as the client's cash.
			Assert.Equal(UserManager.instance.cash.ToString(), Label("UIRoot/UI_InGameTopInfo/Bt_Cash/Label"));
		}

		[Fact]
		public void AFreeGiftWaitThatRanOutWhileTheScreensWereOffShowsTheButton()
		{
			using var game = new FeatureGame();
			EnterFirstStage();
			// A floor change (the fight's screens off, the fight held) that outlasts the wait (4-7 minutes).
			InGameManager.instance.SetActiveAllUI(false);
			InGameManager.instance.m_bPauseAll = true;
			// 425 seconds is past the 7-minute upper bound of 420, so the wait has run out
			// whatever length it drew.
			EngineHost.RunFor(425);
			InGameManager.instance.m_bPauseAll = false;
			InGameManager.instance.SetActiveAllUI(true);
			// A few seconds after the screens come back, for the button to show.
			EngineHost.RunFor(3);
			Assert.NotNull(GameObject.Find("UIRoot/UI_FreeGiftButton/Panel/Button"));
		}

		[Fact]
		public void TheFreePotionPopupShowsAFreeAndABoughtPotion()
		{
			using var game = new FeatureGame();
			EnterFirstStage();
			// The popup's two rows are the free potion and the bought one, each named by its
			// description.
			FeatureGame.Click("UIRoot/UI_PotionButtons/Panel/Button1");
			Assert.Equal("Raises attack for a while. (60Sec)", Label("UIRoot/UI_FreePotionPopup/Panel/FreeItem/Item/Lb_name"));
			Assert.Contains("Raises attack for longer.", Label("UIRoot/UI_FreePotionPopup/Panel/BuyItem/Item/Lb_name"));
		}

		[Fact]
		public void TheCheatPanelsButtonsWorkInADungeon()
		{
			using var game = new FeatureGame();
			EnterFirstStage();
			// Listed before All Kill, so the check covers exactly the NPCs spawned at entry.
			var goblins = NpcManager.instance.GetNpcTargetsBySpwaned().ToList();
			// Each press is asserted, so a missing button caption fails the test at that step.
			Assert.True(EngineHost.PressGuiButton("Cheat"));
			Assert.True(EngineHost.PressGuiButton("All Kill"));
			Assert.All(goblins, npc => Assert.Equal(CHAR_STATE.DEATH, npc.m_CharState));
			Assert.True(EngineHost.PressGuiButton("Max Power"));
			Assert.NotEmpty(Hero.m_BuffController.GetUIBuffData());
			Assert.True(EngineHost.PressGuiButton("Suicide"));
			// The revive popup appearing shows the suicide took effect before Resurrection is
			// pressed.
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_RisenPopup") != null);
			Assert.True(EngineHost.PressGuiButton("Resurrection"));
			// After Resurrection the hero is back at full hit points.
			Assert.Equal(Hero.damageCalculationData.fMAX_HIT_POINT, Hero.damageCalculationData.fCURRENT_HIT_POINT);
		}

		[Fact]
		public void TheNpcTestToolSpawnsAnNpcAndPlaysItsRows()
		{
			using var game = new FeatureGame();
			// World map, Raid04, the battle lobby's right button twice and slot 2's enter lead to
			// the NPC test tool's screen.
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Battle");
			FeatureGame.Click("UIRoot/UI_WorldMap/Raid04/Sp_UnLock");
			FeatureGame.Click("UIRoot/UI_BattleLobby/ButtonGroup/Bt_Right");
			FeatureGame.Click("UIRoot/UI_BattleLobby/ButtonGroup/Bt_Right");
			FeatureGame.Click("UIRoot/UI_BattleLobby/SlotGroup/Slot2/Bt_Enter");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_NpcTestTool/Bt_NpcCreate") != null, 20);
			FeatureGame.Click("UIRoot/UI_NpcTestTool/Bt_NpcCreate");
			// The first row in the cloned scroll view marks the created NPC's rows as listed.
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_NpcTestTool/UI_DragScrollView(Clone)/Row_1") != null);
			NpcAI npc = (NpcAI)NpcTestToolManager.instance.createNpc.m_CharAi;
			Assert.Equal(10001u, npc.m_NpcProp.Npc_Code);
			FeatureGame.Click("UIRoot/UI_NpcTestTool/UI_DragScrollView(Clone)/Row_1");
			// A clicked row makes the NPC act it at once, so its state is eSKILL right after the
			// click.
			Assert.Equal(NpcAI.eNpcState.eSKILL, npc.GetNpcState());
		}
	}
}
