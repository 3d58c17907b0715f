/*
 * Tests friends, mail and ranking between the hero and a second character placed directly into the
 * server's state. Other builds that character, and each test seeds server records for both sides.
 * Each test then drives the UI by scene path, waits with Until for replies, and asserts on both
 * client and server objects.
 */
using System.Linq;
using blame_messages;
using GameServer;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	// Mail, friends and the ranking between two characters kept on the game server: the player's hero and
	// another account's character.
	[Collection("Engine")]
	public class SocialTests
	{
		/// <summary>
		/// The root of the friend table. Its rows are addressed below as Sp_Content0 onward.
		/// </summary>
		const string Friends = "UIRoot/UI_Friend/Sp_GameFriend/UI_Table/ScrollView/Table";

		/// <summary>
		/// Adds a separate account holding one character, so the server finds it like any signed-up
		/// player. The uid comes from NewUid so it cannot clash with the hero's. LastSelected
		/// points at the new character. maxFloor feeds the ranking.
		/// </summary>
		static Character Other(FeatureGame game, string name, long maxFloor = 1)
		{
			var account = new Account("other-" + name);
			var c = new Character(account, new CharacterInfo
			{
				uid = game.Server.State.NewUid(), name = name, attrclass = CharacterClass.CLASS_WARRIOR, level = 1, max_floor = maxFloor, pvpinfo = new PvpInfo(),
			});
			account.Characters.Add(c);
			account.LastSelected = c.Info.uid;
			game.Server.State.Accounts[account.Id] = account;
			return c;
		}

		[Fact]
		public void AFriendRequestAcceptedMakesFriendsWhoSendPointsAndSeeEachOthersInfo()
		{
			using var game = new FeatureGame();
			// Kai wears one weapon, which the detail view below shows as the only filled slot.
			Character kai = Other(game, "Kai");
			kai.Info.items.Add(ItemTests.Item(950, 106001, status: blame_messages.ItemStatus.Worn));
			// A friend mail on the hero is a pending request from Kai, listed on the application
			// tab.
			game.Hero.FriendMails.Add(new FriendMailInfo { index = 900, cname = "Kai", level = 1, attrclass = CharacterClass.CLASS_WARRIOR });

			FeatureGame.Click("UIRoot/UI_MyLobby/Tg_SideButtons/UI_Left/UI_Buttons/Bt_Friend");
			// The rows are clones created after the list reply, so the row is looked up by name
			// only once one exists.
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_Friend/Sp_FriendApplication/UI_Left/UI_Table/ScrollView/Table/Sp_Content(Clone)") != null);
			Transform request = FeatureGame.Row("UIRoot/UI_Friend/Sp_FriendApplication/UI_Left/UI_Table/ScrollView/Table", "Lb_Name", "Kai");
			FeatureGame.Click(request.Find("Bt_Ok").gameObject);
			// The accepted request leaves the list.
			FeatureGame.Until(() => request == null);
			// Accepting stores the friendship on both characters.
			Assert.Contains(game.Hero.Info.uid, kai.Friends);
			Assert.Contains(kai.Info.uid, game.Hero.Friends);

			// The friends tab asks for the list again when the screen opens anew.
			FeatureGame.Click("UIRoot/UI_BackButton/Bt_Back");
			FeatureGame.Click("UIRoot/UI_MyLobby/Tg_SideButtons/UI_Left/UI_Buttons/Bt_Friend");
			// The ?. is needed because Find is null until the reloaded list has drawn its first
			// row.
			FeatureGame.Until(() => GameObject.Find(Friends + "/Sp_Content0/Lb_Name")?.GetComponent<UILabel>().text == "Kai");
			FeatureGame.Click("UIRoot/UI_Friend/Sp_GameFriend/Bt_SendAll");
			// The send-point button gets Sp_Block once the point is sent. The point reaches Kai as
			// a FriendPoint mail with the hero's name as memo.
			FeatureGame.Until(() => GameObject.Find(Friends + "/Sp_Content0/Bt_SendPoint/Sp_Block") != null);
			Assert.Contains(kai.Mails, m => m.type == RewardType.FriendPoint && m.memo == "Hero");

			FeatureGame.Click(Friends + "/Sp_Content0/Bt_Detail");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_FriendCharacterInfo/UI_Name/Lb_Name")?.GetComponent<UILabel>().text == "Kai");

			// The friend's item is only shown: its open socket's button equips nothing.
			FeatureGame.Click(Enumerable.Range(0, 9).Select(i => GameObject.Find("UIRoot/UI_FriendCharacterInfo/UI_Slot/Sp_Slot" + i + "/Bt_Item")).Single(b => b != null));
			FeatureGame.Click("UIRoot/UI_ItemPopup_Friend/Sp_Jewels/UI_Socket0/UI_UnEquiped/Bt");
			Assert.Null(SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.EquipJewelPopup));
		}

		[Fact]
		public void AFriendshipPointMailIsReceived()
		{
			// One FriendPoint mail worth 1, which Bt_GetAll should turn into FriendPoint 1 and
			// empty the mailbox.
			using var game = new FeatureGame(hero => hero.Mails.Add(new MailInfo { mailnum = 900, memo = "Kai", type = RewardType.FriendPoint, value = 1 }));
			// The mail button's request (UI_InGameMenu.ClickMail).
			NetworkManager.instance.networkSender.SendMailListReq();
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_Mail/Panel/UI_ScrollView/Grid/UI_MailItem0") != null);
			FeatureGame.Click("UIRoot/UI_Mail/Panel/Bt_GetAll");
			FeatureGame.Until(() => UserManager.instance.m_CurPlayingCharInfo.FriendPoint == 1);

			// The server holds the point and no mail left.
			Assert.Equal((1L, 0), (game.Hero.FriendPoint, game.Hero.Mails.Count));
			Assert.Equal("FriendPoint +1", GameObject.Find("UIRoot/UI_ReceiveMail/Panel/RewardPopup/Lb_RewardTxt").GetComponent<UILabel>().text);
		}

		[Fact]
		public void TheRankingListsTheGradesAndItsRewardComesByMail()
		{
			// Hero at floor 3 and Kai at 2, so the hero ranks first.
			using var game = new FeatureGame(hero => hero.Info.max_floor = 3);
			Character kai = Other(game, "Kai", 2);
			// The menu's rank row, in a fight.
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage00/Sp_StageOn0");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			UI_Menu.Instance.SetState(UI_Menu.eSTATE.RANKING);
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_Ranking/Panel/MyInfo/Lb_Myrank")?.GetComponent<UILabel>().text == "1" + CDataManager.m_LocalText["rank_order"]);
			// Each of the two characters falls in its own group, and the middle group holds none.
			Assert.Equal(new long[] { 1, 0, 1 }, InGameManager.instance.m_GroupRankers.Select(g => g.people_num));
			Assert.Equal("Gold", GameObject.Find("UIRoot/UI_Ranking/Panel/Title/Lb_gradeName").GetComponent<UILabel>().text);

			// The reward is the pvp place's: none without a pvp record, then the second place's behind Kai.
			FeatureGame.Click("UIRoot/UI_Ranking/Panel/MyInfo/Bt_Recv");
			FeatureGame.Until(() => PopupManager.instance.m_PopupOneButton?.transform.Find("Lb_Message").GetComponent<UILabel>().text == CDataManager.m_LocalText["cant_reward"]);
			// The popup is closed so that the next wait sees a new popup instead of this one.
			PopupManager.instance.PopupOneButtonClose();
			// Kai's score of 3 is above the hero's 1, which puts the hero second in pvp and earns
			// the 200 cash mail.
			kai.Info.pvpinfo = new PvpInfo { pvp_wincount = 1, pvp_myscore = 3 };
			game.Hero.Info.pvpinfo = new PvpInfo { pvp_losecount = 1, pvp_myscore = 1 };
			FeatureGame.Click("UIRoot/UI_Ranking/Panel/MyInfo/Bt_Recv");
			FeatureGame.Until(() => game.Hero.Mails.Any(m => m.type == RewardType.Cash && m.value == 200));
			FeatureGame.Until(() => PopupManager.instance.m_PopupOneButton != null);
			// A second time in the week it can't be taken.
			PopupManager.instance.PopupOneButtonClose();
			FeatureGame.Click("UIRoot/UI_Ranking/Panel/MyInfo/Bt_Recv");
			FeatureGame.Until(() => PopupManager.instance.m_PopupOneButton?.transform.Find("Lb_Message").GetComponent<UILabel>().text == CDataManager.m_LocalText["cant_reward"]);
			// Only the first reward's mail exists, so the second claim added nothing.
			Assert.Single(game.Hero.Mails);
		}
	}
}
