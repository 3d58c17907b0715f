/*
 * Feature tests that press the lobby's buttons through FeatureGame and check both the screens and
 * the server state behind them. Each test builds a FeatureGame, sometimes with a setup callback
 * that changes the hero or its account before the lobby opens. It then clicks UI paths, waits with
 * Until for screens or server replies, and asserts on labels, singletons and game.Server.State.
 * MakeMagician, PickHero and PlayAndLeave chain longer flows out of the same clicks, each ending
 * back in the lobby. Tests that change GAME_PLAYER_ID or log handlers restore them in finally
 * blocks, because these are process-wide and other tests read them.
 */
using System;
using System.Linq;
using blame_messages;
using GameServer;
using UnityEngine;
using Xunit;
using Tests.Features;

namespace Tests.Lobby
{
	// The lobby's buttons (UI_MyLobby and its top bar UI_TopInfo), touched as a player touches them.
	[Collection("Engine")]
	public class LobbyTests
	{
		/// <summary>
		/// Prefix of the lobby's left side buttons (attendance, character change), joined to a
		/// button name.
		/// </summary>
		const string SIDE = "UIRoot/UI_MyLobby/Tg_SideButtons/UI_Left/UI_Buttons/";

		static GameObject Find(string path) => GameObject.Find(path);

		[Fact]
		public void TheOptionScreenOpensInTheLobbyAndItsGoogleLinkKeepsTheGuestsCharacter()
		{
			// The player id is process-wide, so it is saved here and restored in the finally
			// block.
			string savedPlayer = Environment.GetEnvironmentVariable("GAME_PLAYER_ID");
			// A new GUID each run gives a Google id the server state cannot already hold as an
			// account.
			Environment.SetEnvironmentVariable("GAME_PLAYER_ID", "google-" + Guid.NewGuid().ToString("N"));
			try
			{
				using var game = new FeatureGame();
				FeatureGame.Click("UIRoot/UI_TopInfo/Bt_Option");
				FeatureGame.Click("UIRoot/UI_Option/Panel/Bt_Google");
				// The right button of the two-button popup confirms the link.
				FeatureGame.Click("UIRoot/UI_PopupTwoButton/Bt_Right");
				string googleId = Environment.GetEnvironmentVariable("GAME_PLAYER_ID");
				// The wait ends only once the server holds the Google account and the client is
				// back in the lobby scene with the lobby UI built.
				FeatureGame.Until(() => game.Server.State.Accounts.ContainsKey(googleId)
					&& SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.MyLobby && Find("UIRoot/UI_MyLobby") != null, 20);
				// Assert.Same checks identity, so the guest's own character object must now be the
				// Google account's first character, not a copy.
				Assert.Same(game.Hero, game.Server.State.Accounts[googleId].Characters[0]);
			}
			finally
			{
				// Logout runs only when a sign-in took place, so a test that failed earlier does
				// not add a second failure here.
				if (SOLVITIX.CGPGS.Authenticated)
					SOLVITIX.CGPGS.Logout();
				Environment.SetEnvironmentVariable("GAME_PLAYER_ID", savedPlayer);
			}
		}

		[Fact]
		public void ThePostButtonOpensTheMailboxAndPutsOutItsNewMark()
		{
			using var game = new FeatureGame(hero =>
			{
				hero.Mails.Add(new MailInfo { mailnum = 77, memo = "welcome", type = RewardType.Gold, value = 500 });
				// The first mailbox flag is raised so that the lobby shows the new mark before
				// anything is clicked.
				hero.MailboxNew[0] = true;
			});
			Assert.NotNull(Find("UIRoot/UI_TopInfo/Bt_Post/Sp_Icon/Sp_New"));
			FeatureGame.Click("UIRoot/UI_TopInfo/Bt_Post");
			FeatureGame.Until(() => Find("UIRoot/UI_Mail/Panel/UI_ScrollView/Grid/UI_MailItem0") != null);
			Assert.Equal("welcome", Find("UIRoot/UI_Mail/Panel/UI_ScrollView/Grid/UI_MailItem0/Lb_Message").GetComponent<UILabel>().text);
			// Opening the mailbox must remove the new mark.
			Assert.Null(Find("UIRoot/UI_TopInfo/Bt_Post/Sp_Icon/Sp_New"));
			FeatureGame.Click("UIRoot/UI_Mail/Panel/Bt_Close");
			// The wait ends only once the mail panel has gone from the scene, not just been
			// hidden.
			FeatureGame.Until(() => Find("UIRoot/UI_Mail") == null);
		}

		[Fact]
		public void TheSkillButtonOpensTheSkillPanelOverTheLobbyAndItsCloseShutsIt()
		{
			// The warrior's first stance skills, as a character gets them at its creation.
			using var game = new FeatureGame(hero => hero.Skills.AddRange(new GameTables().Stances.First(r => r.ClassId == (int)CharacterClass.CLASS_WARRIOR)
				.ActiveSkills.Select((id, at) => new SkillInfo { id = id, slot_no = at + 1, stance = (long)StanceType.NORMAL_ATTACK })));
			// The panel opens on the click itself, with no wait, while the lobby stays loaded
			// under it.
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Skill");
			Assert.True(InGameManager.instance.m_uiSkill.gameObject.activeSelf);
			Assert.NotNull(Find("UIRoot/UI_MyLobby"));
			// Its close sends the skills to the server, whose reply hides it.
			FeatureGame.Click("UIRoot/UI_Skill/UI_Buttons/Bt_Close");
			FeatureGame.Until(() => !InGameManager.instance.m_uiSkill.gameObject.activeSelf);
		}

		[Fact]
		public void TheShopButtonsOpenTheShopPanelOnTheirTabs()
		{
			using var game = new FeatureGame();
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Left/Bt_Shop");
			Assert.True(InGameManager.instance.m_uiShop.gameObject.activeSelf);
			Assert.Equal(UI_Shop.eSTATE.STAT_ITEM, InGameManager.instance.m_uiShop.STATE);
			Assert.NotNull(Find("UIRoot/UI_MyLobby"));

			// The shop is hidden by hand so that the cash button has to open it again on its own
			// tab.
			InGameManager.instance.m_uiShop.gameObject.SetActive(false);
			FeatureGame.Click("UIRoot/UI_TopInfo/Bt_Cash");
			Assert.Equal(UI_Shop.eSTATE.CASH, InGameManager.instance.m_uiShop.STATE);
		}

		[Fact]
		public void TheTopBarShowsTheCharactersGoldAndTheUsersCash()
		{
			using var game = new FeatureGame(hero => { hero.Info.gold = 1234; hero.Account.Cash = 56; });
			// Both labels go through the same formatting, so the test does not depend on how
			// NumToUnitStr abbreviates numbers.
			Assert.Equal(UI_Menu.NumToUnitStr(1234.0), Find("UIRoot/UI_TopInfo/Bt_Gold/Label").GetComponent<UILabel>().text);
			Assert.Equal(UI_Menu.NumToUnitStr(56.0), Find("UIRoot/UI_TopInfo/Bt_Cash/Label").GetComponent<UILabel>().text);
		}

		[Fact]
		public void AttendanceAsksTheServerAndTheSeventhDaysRewardGoesByMail()
		{
			// Six days taken, the last one yesterday: today is the seventh card of the first week.
			using var game = new FeatureGame(hero => { hero.AttendCount = 6; hero.AttendDay = DateOnly.FromDateTime(DateTime.UtcNow).AddDays(-1); });
			FeatureGame.Click(SIDE + "Bt_Attend");
			// The receive button appears only after the server has answered the attendance
			// request.
			FeatureGame.Until(() => Find("UIRoot/UI_AttendNew/receive_item_slot/Bt_Receive") != null);
			Assert.Equal("7", Find("UIRoot/UI_AttendNew/receive_item_slot/banner/count").GetComponent<UILabel>().text);
			FeatureGame.Click("UIRoot/UI_AttendNew/receive_item_slot/Bt_Receive");
			// The reward reaches the hero as a mail, not as gold added straight to the character.
			FeatureGame.Until(() => game.Hero.Mails.Count == 1);
			Assert.Equal(700, game.Hero.Mails[0].value);
			Assert.Equal(eATTEND_STATE.DONE, UserManager.instance.m_attendState);
		}

		[Fact]
		public void TheCharacterChangeScreenDeletesACharacterAndShowsTheOnesLeft()
		{
			Character second = null;
			using var game = new FeatureGame(hero =>
			{
				// The second character shares the hero's account, so the change screen lists both.
				second = new Character(hero.Account, new CharacterInfo
				{
					uid = 999999, name = "Second", attrclass = CharacterClass.CLASS_MAGICIAN, level = 1,
					current_stance = StanceType.NORMAL_ATTACK, currentstage = 1, max_floor = 1, pvpinfo = new PvpInfo(),
				});
				hero.Account.Characters.Add(second);
			});
			FeatureGame.Click(SIDE + "Bt_SelChar");
			// Row finds the slot row whose name label reads the given text.
			Transform row = FeatureGame.Row("UIRoot/UI_ChangeCharacter/UI_Slot", "UI_Character/Lb_Name", "Second");
			FeatureGame.Click(row.Find("UI_Character/Bt_Delete").gameObject);
			FeatureGame.Click("UIRoot/UI_PopupTwoButton/Bt_Right");
			// Row_1 showing an empty slot means the screen redrew itself after the server removed
			// the character.
			FeatureGame.Until(() => game.Hero.Account.Characters.Count == 1 && Find("UIRoot/UI_ChangeCharacter/UI_Slot/Row_1/UI_Empty") != null);
			// Row throws an xUnit failure when no row matches, which is how the deleted character
			// is shown to be gone.
			Assert.Throws<Xunit.Sdk.XunitException>(() => FeatureGame.Row("UIRoot/UI_ChangeCharacter/UI_Slot", "UI_Character/Lb_Name", "Second"));
			Assert.NotNull(FeatureGame.Row("UIRoot/UI_ChangeCharacter/UI_Slot", "UI_Character/Lb_Name", "Hero"));
		}

		[Fact]
		public void ChangingCharacterTwiceLeavesOneModelInTheLobby()
		{
			using var game = new FeatureGame();
			// A new character from the change screen's empty slot, then back to the first one.
			MakeMagician();
			PickHero();
			// Only one active, parentless character model may stay in the lobby after the two
			// changes.
			Assert.Single(UnityEngine.Object.FindObjectsOfType<CharacterBase>().Where(c => c.gameObject.activeInHierarchy && c.transform.parent == null));
		}

		// A magician ("Other...") made from the change screen's empty slot, now in the lobby.
		static void MakeMagician()
		{
			FeatureGame.Click(SIDE + "Bt_SelChar");
			FeatureGame.Click("UIRoot/UI_ChangeCharacter/UI_Slot/Row_1/UI_Empty/Bt_Create");
			FeatureGame.Click("UIRoot/UI_CharacterSelect/Panel/UI_Create/Tg_Magician");
			// A six-character hex suffix keeps the name unique across runs, while the "Other"
			// prefix is what the wait below looks for.
			Find("UIRoot/UI_CharacterSelect/Panel/UI_Create/UI_Input").GetComponent<UIInput>().value = "Other" + Guid.NewGuid().ToString("N").Substring(0, 6);
			FeatureGame.Click("UIRoot/UI_CharacterSelect/Panel/UI_Create/Bt_Create");
			// The null-conditional and == true let the wait keep polling while the name label does
			// not exist yet.
			FeatureGame.Until(() => Find("UIRoot/UI_MyLobby/UI_CharacterInfo/UI_Icon/Lb_Name")?.GetComponent<UILabel>().text.StartsWith("Other") == true);
		}

		// The first character ("Hero") picked again on the change screen, now in the lobby.
		static void PickHero()
		{
			FeatureGame.Click(SIDE + "Bt_SelChar");
			// The click goes to the row itself, which selects that character before the start
			// button is pressed.
			FeatureGame.Click(FeatureGame.Row("UIRoot/UI_ChangeCharacter/UI_Slot", "UI_Character/Lb_Name", "Hero").gameObject);
			FeatureGame.Click("UIRoot/UI_ChangeCharacter/UI_FrontPanel/Bt_GameStart");
			FeatureGame.Until(() => Find("UIRoot/UI_MyLobby/UI_CharacterInfo/UI_Icon/Lb_Name")?.GetComponent<UILabel>().text == "Hero");
		}

		// The first stage played (while CONDITION is awaited), then left for the lobby.
		static void PlayAndLeave(Func<bool> p_Condition)
		{
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage00/Sp_StageOn0");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			// The auto-skill button is pressed only after the stage is in play, with a limit of 20
			// for loading.
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");
			FeatureGame.Until(p_Condition, 60);
			// After the condition holds, leaving goes through the pause button, the confirm popup
			// and the back button, each waited for in turn.
			FeatureGame.Until(() => Find("UIRoot/UI_InGamePause/Bt_Pause") != null, 60);
			FeatureGame.Click("UIRoot/UI_InGamePause/Bt_Pause");
			FeatureGame.Until(() => Find("UIRoot/UI_PopupTwoButton/Bt_Right") != null);
			FeatureGame.Click("UIRoot/UI_PopupTwoButton/Bt_Right");
			FeatureGame.Until(() => Find("UIRoot/UI_BackButton/Bt_Back") != null, 20);
			FeatureGame.Click("UIRoot/UI_BackButton/Bt_Back");
			// The lobby's character change button appearing is taken as the sign the lobby is
			// back.
			FeatureGame.Until(() => Find(SIDE + "Bt_SelChar") != null, 20);
		}

		static string Label(string path) => Find(path).GetComponent<UILabel>().text;

		[Fact]
		public void CharactersChangedAfterPlayingShowTheirOwnLevelsWithoutAnException()
		{
			const string LEVEL = "UIRoot/UI_MyLobby/UI_CharacterInfo/UI_Icon/Lb_Level_Value";
			var exceptions = new System.Collections.Generic.List<string>();
			// Only messages of type Exception are collected, each with its stack, to show in the
			// final assert's message.
			Application.LogCallback onLog = (text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text + stack); };
			using var game = new FeatureGame(hero => hero.Info.level = 10);
			// The warrior clears a floor (kept on the phone too), then a magician is made for the account.
			PlayAndLeave(() => game.Hero.Info.max_floor == 2);
			// The warrior's level label is read before any change, to compare with later.
			string heroLevel = Label(LEVEL);
			// The handler is added only after the first play, so exceptions from that run are not
			// counted; it is removed in the finally block so it does not outlive the test.
			Application.logMessageReceived += onLog;
			try
			{
				MakeMagician();
				// A new character shows level 1, not the warrior's level.
				Assert.Equal("1", Label(LEVEL));

				// She plays too, and the warrior is picked again.
				PlayAndLeave(() => true);
				PickHero();
				Assert.Equal(heroLevel, Label(LEVEL));
				Assert.True(exceptions.Count == 0, string.Join("\n----\n", exceptions));
			}
			finally
			{
				Application.logMessageReceived -= onLog;
			}
		}
	}
}
