/*
 * Checks the ranking tables of the pvp and free-fight screens, reached from the world map, with
 * rival characters made on the same server through PvpTests.Player. Rows flattens a layer's table
 * into one comma-separated string of rank, name and score. It returns null when the table object
 * isn't active, so one assertion compares a whole ranking and another shows that a tab is hidden.
 */
using System.Linq;
using blame_messages;
using GameServer;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	[Collection("Engine")]
	public class PvpRankingTests
	{
		// A layer's rows as "rank name score" (null while its table is hidden).
		static string Rows(string layer)
		{
			GameObject table = GameObject.Find(layer + "/UI_Table/ScrollView/Table");
			// GameObject.Find skips inactive objects, hence the null; otherwise rows are joined in
			// child order, three rows giving three "rank name score" parts.
			return table == null ? null : string.Join(", ", Enumerable.Range(0, table.transform.childCount).Select(i => table.transform.GetChild(i)).Select(row =>
				row.Find("Lb_Ranking").GetComponent<UILabel>().text + " " + row.Find("Lb_Name").GetComponent<UILabel>().text + " " + row.Find("Lb_Score").GetComponent<UILabel>().text));
		}

		[Fact]
		public void ThePvpManagementScreenListsTheLeagueAndTheFriendsByScore()
		{
			using var game = new FeatureGame(hero =>
			{
				hero.Info.level = 5;
				hero.Info.pvpinfo = new PvpInfo { pvp_wincount = 1, pvp_losecount = 1, pvp_myscore = 1 };
			});
			// Scores 3, 2 and 1 order the league as Rival, Other, Hero; Idle has no record and is
			// absent from both tables.
			Character friend = PvpTests.Player(game, "Rival", new PvpInfo { pvp_wincount = 3, pvp_myscore = 3 });
			PvpTests.Player(game, "Other", new PvpInfo { pvp_wincount = 2, pvp_myscore = 2 });
			PvpTests.Player(game, "Idle");
			// Only Rival is a friend, so the friend ranking holds Rival and the hero alone.
			game.Hero.Friends.Add(friend.Info.uid);

			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Battle");
			FeatureGame.Click("UIRoot/UI_WorldMap/PvP/Sp_UnLock");
			const string Screen = "UIRoot/UI_PvpManagement/UI_Left/";
			FeatureGame.Until(() => !string.IsNullOrEmpty(Rows(Screen + "UI_PvpLeagueLayer")));
			Assert.Equal("1 Rival 3 점, 2 Other 2 점, 3 Hero 1 점", Rows(Screen + "UI_PvpLeagueLayer"));
			Assert.Null(Rows(Screen + "UI_PvpFriendLayer"));

			FeatureGame.Click("UIRoot/UI_PvpManagement/Tg_FriendRanking");
			Assert.Null(Rows(Screen + "UI_PvpLeagueLayer"));
			Assert.Equal("1 Rival 3 점, 2 Hero 1 점", Rows(Screen + "UI_PvpFriendLayer"));
		}

		[Fact]
		public void TheFreeFightRankingListsItsFightersAndNoneAmongFriendsWithoutKills()
		{
			using var game = new FeatureGame(hero => hero.Info.level = 8);
			Character rival = PvpTests.Player(game, "Rival");
			// Rival is the only fighter with a score; no friend has one, so the friend table stays
			// hidden and its none label shows.
			rival.FreeFightScore = 4;
			rival.FreeFightRank = 1;

			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Battle");
			FeatureGame.Click("UIRoot/UI_WorldMap/FreeFight/Sp_UnLock");
			const string Screen = "UIRoot/UI_FreeFightManagement/UI_Left/";
			FeatureGame.Until(() => !string.IsNullOrEmpty(Rows(Screen + "UI_FreeFightAllLayer")));
			Assert.Equal("1 Rival 4 점", Rows(Screen + "UI_FreeFightAllLayer"));

			FeatureGame.Click("UIRoot/UI_FreeFightManagement/Tg_FriendRanking");
			Assert.Null(Rows(Screen + "UI_FreeFightFriendLayer"));
			Assert.NotNull(GameObject.Find(Screen + "UI_FreeFightFriendLayer/Lb_None"));
		}
	}
}
