using System;
using System.Net.Sockets;
using System.Threading;
using blame_messages;
using Fun;
using GameServer;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	[Collection("Engine")]
	public class PvpTests
	{
		// A second player at the same server, speaking its frames as a client does; it joins and never fights.
		internal sealed class Rival : IDisposable
		{
			readonly TcpClient m_client;

			// Connects to the game's server and signs in as the character.
			public Rival(FeatureGame game, Character character)
			{
				m_client = new TcpClient(Environment.GetEnvironmentVariable("GAME_SERVER_HOST").Split(':')[0], game.Server.Port);
				Send(new LoginReq { id = character.Account.Id }, MessageType.LoginReq);
				Send(new SelectCharacterReq { character_uid = character.Info.uid }, MessageType.SelectCharacterReq);
			}

			public void Send(object request, MessageType type)
			{
				byte[] frame = FunapiFrame.Encode(type.ToString(), "", FunapiMessage.CreateFunMessage(request, type));
				m_client.GetStream().Write(frame);
				Thread.Sleep(100);
			}

			public void Dispose() => m_client.Dispose();
		}

		// A level-1 warrior of its own account, kept on the game's server.
		internal static Character Player(FeatureGame game, string name, PvpInfo pvp = null)
		{
			var account = new Account(name);
			var c = new Character(account, new CharacterInfo { uid = game.Server.State.NewUid(), name = name, attrclass = CharacterClass.CLASS_WARRIOR, level = 1, pvpinfo = pvp });
			account.Characters.Add(c);
			game.Server.State.Accounts[account.Id] = account;
			return c;
		}

		// The match that the hero starts from the PvP management screen and the rival joins: on once both are loaded.
		static Rival StartMatch(FeatureGame game, Character rival)
		{
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Battle");
			FeatureGame.Click("UIRoot/UI_WorldMap/PvP/Sp_UnLock");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_PvpManagement/UI_Right/Bt_BattleStart") != null);
			FeatureGame.Click("UIRoot/UI_PvpManagement/UI_Right/Bt_BattleStart");
			var other = new Rival(game, rival);
			other.Send(new JoinMultiReq { dungeon_uid = 20010, mode = MultiMode.REAL }, MessageType.JoinMultiReq);
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY && PlayerManager.instance.m_PlayerInfo.Count == 2, 20);
			other.Send(new CompleteMultiLoadReq(), MessageType.CompleteMultiLoadReq);
			return other;
		}

		[Fact]
		public void APvpMatchFromTheManagementScreenIsWonByTheFightAndRanked()
		{
			// The world map opens PvP at level 5; the hero's powers read its attack book (shop 101).
			using var game = new FeatureGame(hero =>
			{
				hero.Info.level = 5;
				hero.MyShop.Add(new MyShopInfo { code = 101 });
			});
			Character rival = Player(game, "Rival", new PvpInfo());

			using Rival other = StartMatch(game, rival);

			// The hero beats the rival, whose hit points the server kept from the damage the hero's client reported.
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_PvpEnd/Result/Outcome/UI_Win") != null, 60);
			Assert.Equal(1, game.Hero.Info.pvpinfo.pvp_wincount);
			Assert.Equal(1, game.Hero.Info.pvpinfo.pvp_myrank);
			Assert.Equal(1, rival.Info.pvpinfo.pvp_losecount);
			Assert.Equal(2, rival.Info.pvpinfo.pvp_myrank);
			Assert.Equal(1, game.Hero.DayPoints[MultiMode.PVP]);
		}

		[Fact]
		public void ASecondPvpMatchInTheSessionStartsAndEnds()
		{
			using var game = new FeatureGame(hero => { hero.Info.level = 5; hero.MyShop.Add(new MyShopInfo { code = 101 }); });
			Character rival = Player(game, "Rival", new PvpInfo());
			using Rival other = StartMatch(game, rival);
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_PvpEnd/Result/Outcome/UI_Win") != null, 60);
			FeatureGame.Click("UIRoot/UI_PvpEnd/Result/UI_Button/Bt_Exit");

			// Back at the management screen (the week's reward taken), the hero meets the rival, who joined first, again.
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_WorldMap/PvP/Sp_UnLock") != null, 20);
			FeatureGame.Click("UIRoot/UI_WorldMap/PvP/Sp_UnLock");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_PvpManagement/UI_Right/Bt_GetReward") != null);
			FeatureGame.Click("UIRoot/UI_PvpManagement/UI_Right/Bt_GetReward");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_PvpManagement/UI_Right/Bt_BattleStart") != null);
			other.Send(new JoinMultiReq { dungeon_uid = 20010, mode = MultiMode.REAL }, MessageType.JoinMultiReq);
			FeatureGame.Click("UIRoot/UI_PvpManagement/UI_Right/Bt_BattleStart");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY && PlayerManager.instance.m_PlayerInfo.Count == 2, 20);
			other.Send(new CompleteMultiLoadReq(), MessageType.CompleteMultiLoadReq);
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_PvpEnd/Result/Outcome/UI_Win") != null, 60);
			Assert.Equal(2, game.Hero.Info.pvpinfo.pvp_wincount);
		}

		[Fact]
		public void APvpMatchLostShowsTheWinnersName()
		{
			using var game = new FeatureGame(hero => { hero.Info.level = 5; hero.MyShop.Add(new MyShopInfo { code = 101 }); });
			Character rival = Player(game, "Rival", new PvpInfo());
			using Rival other = StartMatch(game, rival);

			// The rival's blow (object 1 on object 0, the hero) takes all the hero's hit points.
			var blow = new PcAttackReq { object_id = 1, pos = new Vec3(), new_pos = new Vec3() };
			blow.targets.Add(new AffectedTargetInfo { object_id = 0, damage = 100000, current_pos = new Vec3(), new_pos = new Vec3() });
			other.Send(blow, MessageType.PcAttackReq);
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_PvpEnd/Result/Outcome/UI_Lose") != null, 30);
			Assert.Equal("Rival", GameObject.Find("UIRoot/UI_PvpEnd/Result/Lb_WinnerName").GetComponent<UILabel>().text);
		}
	

		// The free fight that the hero starts from its management screen and the rival joins: both on its map, the rival not yet loaded.
		static Rival JoinFreeFight(FeatureGame game, Character rival)
		{
			FeatureGame.Click("UIRoot/UI_FreeFightManagement/UI_Right/Bt_BattleStart");
			var other = new Rival(game, rival);
			other.Send(new JoinMultiReq { dungeon_uid = 20020, mode = MultiMode.MultiMode_Free }, MessageType.JoinMultiReq);
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY && PlayerManager.instance.m_PlayerInfo.Count == 2, 20);
			return other;
		}

		[Fact]
		public void AFreeFightCountsTheKillsToItsEndAndRank()
		{
			// The world map opens the free fight at level 8; the hero has two kills of earlier fights.
			using var game = new FeatureGame(hero =>
			{
				hero.Info.level = 8;
				hero.MyShop.Add(new MyShopInfo { code = 101 });
				hero.FreeFightScore = 2;
			});
			game.Server.FreeFightTime = TimeSpan.FromSeconds(5);
			Character rival = Player(game, "Rival");

			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Battle");
			FeatureGame.Click("UIRoot/UI_WorldMap/FreeFight/Sp_UnLock");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_FreeFightManagement/UI_Right/Bt_BattleStart") != null);
			// Its weekly rank rewards list the league table's free-fight rows, each with its rank range.
			FeatureGame.Click("UIRoot/UI_FreeFightManagement/UI_Right/Bt_RankingReward");
			Assert.Equal("1등", GameObject.Find("UIRoot/UI_WeeklyRewardInfo/UI_List/Row/Lb_Subject").GetComponent<UILabel>().text);
			Assert.Equal("x300", GameObject.Find("UIRoot/UI_WeeklyRewardInfo/UI_List/Row/UI_Reward_0/Lb_Reward").GetComponent<UILabel>().text);
			FeatureGame.Click("UIRoot/UI_WeeklyRewardInfo/Btn_Close");
			using Rival other = JoinFreeFight(game, rival);
			other.Send(new CompleteMultiLoadReq(), MessageType.CompleteMultiLoadReq);
			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");

			// The rival rises after each kill; at the fight's end the kills join the hero's score.
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_FreeFightEnd") != null, 20);
			long kills = game.Hero.FreeFightScore - 2;
			Assert.True(kills > 0);
			Assert.Equal(1, game.Hero.FreeFightRank);
			Assert.Equal("2 [6eeb32](+" + kills + ")[-]", GameObject.Find("UIRoot/UI_FreeFightEnd/Result/TotalScore/Lb_Value").GetComponent<UILabel>().text);

			// Its exit goes back to the management screen, which shows the new score and day's kills.
			FeatureGame.Click("UIRoot/UI_FreeFightEnd/Result/ExitButton/Bt_Exit");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_FreeFightManagement/UI_Right/UI_AccumulateScore/Lb_AccumulateScore")?.GetComponent<UILabel>().text == game.Hero.FreeFightScore + " 킬", 20);
			Assert.Equal(kills + " 킬", GameObject.Find("UIRoot/UI_FreeFightManagement/UI_Right/UI_WinningStreakCount/Lb_WinningStreak").GetComponent<UILabel>().text);
		}
	

		[Fact]
		public void AFreeFightsClockStartsWhenEveryoneHasLoadedAndKeepsToTheRealOneSoLateKillsCount()
		{
			using var game = new FeatureGame(hero => { hero.Info.level = 8; hero.MyShop.Add(new MyShopInfo { code = 101 }); });
			Character rival = Player(game, "Rival");
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Battle");
			FeatureGame.Click("UIRoot/UI_WorldMap/FreeFight/Sp_UnLock");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_FreeFightManagement/UI_Right/Bt_BattleStart") != null);
			using Rival other = JoinFreeFight(game, rival);

			// The rival loads longer than the fight's 150 s; the hero's clock, like the server's, starts once both have.
			float loaded = Time.time;
			FeatureGame.Until(() => Time.time > loaded + 160, 60);
			other.Send(new CompleteMultiLoadReq(), MessageType.CompleteMultiLoadReq);
			UILabel countdown = null;
			FeatureGame.Until(() => (countdown = GameObject.Find("UIRoot/UI_InGameFreeFightInfo/CountDown/Lb_CountDown")?.GetComponent<UILabel>())?.text == "02 : 30");

			// Three seconds of typed commands, each with the host's frames: the clock has gone three seconds, as the server's.
			var clock = System.Diagnostics.Stopwatch.StartNew();
			while (clock.Elapsed.TotalSeconds < 3) Host.RealTime.Run(5 * EngineHost.FrameTime);
			Assert.InRange(countdown.text, "02 : 26", "02 : 28");
			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_InGameFreeFightInfo/UserInfo/User0/Lb_ScoreValue").GetComponent<UILabel>().text == "1점", 30);
		}

		[Fact]
		public void ARaidRoomTakesTheInvitedPlayerToItsLobbyAndMap()
		{
			using var game = new FeatureGame(hero => hero.MyShop.Add(new MyShopInfo { code = 101 }));
			Character rival = Player(game, "Rival");

			// The rival makes a raid room and invites the hero, who accepts.
			using var other = new Rival(game, rival);
			other.Send(new CreateMultiReq { dungeon_uid = 20001 }, MessageType.CreateMultiReq);
			other.Send(new InviteRaidReq { invitee_name = "Hero" }, MessageType.InviteRaidReq);
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_PopupTwoButton/Bt_Right") != null);
			FeatureGame.Click("UIRoot/UI_PopupTwoButton/Bt_Right");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_RaidLobby/SlotGroup/Sp_PartySlot1/Lb_Name")?.GetComponent<UILabel>().text == "Hero");
			Assert.Equal("Rival", GameObject.Find("UIRoot/UI_RaidLobby/SlotGroup/Sp_PartySlot0/Lb_Name").GetComponent<UILabel>().text);

			// The rival starts: both players are put on the raid's map with its boss.
			other.Send(new StartMultiReq(), MessageType.StartMultiReq);
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY && GameObject.Find("Npc_101") != null, 20);
			Assert.Equal(SceneManager.eGAMEMODE.eMODE_RAID, SceneManager.instance.GetCurGameMode());
			Assert.Equal(new[] { "Hero", "Rival" }, PlayerManager.instance.m_PlayerInfo.ConvertAll(p => p.strName).ToArray());

			// The hero beats the boss, whose hit points the server kept from the damage reported: the raid's result.
			FeatureGame.Click("UIRoot/UI_InGameButtons/Bt_AutoSkill");
			FeatureGame.Until(() => SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.RaidEnd) != null, 30);
			Assert.Equal(300, game.Hero.Info.gold);
			Assert.Contains(game.Hero.Info.items, i => i.status != blame_messages.ItemStatus.Worn);
		}
	}
}
