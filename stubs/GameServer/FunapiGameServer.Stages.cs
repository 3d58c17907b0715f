// The game server stand-in: stages and dungeons (enter, monster kills, clear), the day, gold and trial
// dungeons, scenarios, the stage ranking and the pvp / free-fight records. A clear counts toward its
// chapter's reward (FunapiGameServer.Rewards.cs); what a clear or a kill earns is left out of the
// replies, which carry the wallets the stand-in keeps.
using blame_messages;
using Fun;

namespace GameServer;

public sealed partial class FunapiGameServer
{
	static WalletInfo Wallet(RewardType type, double value) => new() { type = type, value = (long)value };

	static List<WalletInfo> Wallets(Character c) => new() { Wallet(RewardType.Gold, c.Info.gold), Wallet(RewardType.Cash, c.Account.Cash) };

	void RegisterStages()
	{
		On<EnterDungeonReq>(MessageType.EnterDungeonReq, (s, req) =>
		{
			Character c = Selected(s);
			var repl = new EnterDungeonRepl { error_code = c != null ? ErrorCode.kSuccess : ErrorCode.require_login };
			if (c != null)
			{
				c.Dungeon = new Dungeon(req.dungeon_id);
				repl.wallets.AddRange(Wallets(c));
			}
			s.Reply(MessageType.EnterDungeon, MessageType.blame_EnterDungeonRepl, repl);
		});

		On<KillMonsterReq>(MessageType.KillMonsterReq, (s, req) =>
		{
			Dungeon dungeon = s.Character?.Dungeon;
			if (dungeon != null)
				dungeon.Kills++;
			s.Reply(MessageType.KillMonsterRepl, MessageType.blame_KillMonsterRepl,
				new KillMonsterRepl { error_code = dungeon != null ? ErrorCode.kSuccess : ErrorCode.INVALID_REQUEST });
		});

		// The cleared dungeon joins the character's maps; the floor reached moves on.
		On<ClearDungeonReq>(MessageType.ClearDungeonReq, (s, req) =>
		{
			Character c = s.Character;
			Dungeon dungeon = c?.Dungeon;
			if (dungeon == null)
			{
				s.Reply(MessageType.ClearDungeonRepl, MessageType.blame_ClearDungeonRepl, new ClearDungeonRepl { error_code = ErrorCode.INVALID_REQUEST });
				return;
			}
			c.Dungeon = null;
			if (!c.Info.maps.Any(m => m.dungeon_id == dungeon.Id))
				c.Info.maps.Add(new WorldMapInfo { dungeon_id = dungeon.Id });
			// A clear counts toward its chapter's reward (MAP_DATA's THEME_INDEX).
			if (Tables.Maps.TryGetValue((uint)dungeon.Id, out var map))
				c.ChapterClears[map.Theme] = c.ChapterClears.GetValueOrDefault(map.Theme) + 1;
			s.Reply(MessageType.ClearDungeonRepl, MessageType.blame_ClearDungeonRepl,
				new ClearDungeonRepl { error_code = ErrorCode.kSuccess, wallet = Wallet(RewardType.Gold, c.Info.gold) });
		});

		// Characters ranked by the highest floor reached.
		On<StageRankingListReq>(MessageType.StageRankingListReq, (s, req) =>
		{
			if (Selected(s, req.character_uid) == null)
			{
				s.Reply(MessageType.StageRanking, MessageType.RANKING_LIST_REPL, new StageRankingListRepl { error_code = ErrorCode.RANK_NOT_EXIST });
				return;
			}
			var ranked = State.Characters.OrderByDescending(c => c.Info.max_floor).ToList();
			var repl = new StageRankingListRepl { error_code = ErrorCode.SUCCESS };
			repl.cur_group_rankers.AddRange(ranked.Select((c, i) => new RankerInfo
			{
				name = c.Info.name, rank = i + 1, floor = c.Info.max_floor, up_rankers_count = i, total_rankers_count = ranked.Count,
			}));
			s.Reply(MessageType.StageRanking, MessageType.RANKING_LIST_REPL, repl);
		});

		On<OpenScenarioReq>(MessageType.OpenScenarioReq, (s, req) =>
			s.Reply(MessageType.OpenScenarioRepl, MessageType.blame_OpenScenarioRepl,
				new OpenScenarioRepl { error_code = s.Character != null ? ErrorCode.kSuccess : ErrorCode.require_login }));

		On<CompleteScenarioReq>(MessageType.CompleteScenarioReq, (s, req) =>
		{
			s.Character?.CompletedScenarios.Add(req.scenario_id);
			s.Reply(MessageType.CompleteScenarioRepl, MessageType.blame_CompleteScenarioRepl, s.Character != null
				? new CompleteScenarioRepl { error_code = ErrorCode.kSuccess, complete_scenario_id = req.scenario_id }
				: new CompleteScenarioRepl { error_code = ErrorCode.require_login });
		});

		// Day, gold and trial dungeons: entered, then cleared once.
		On<EnterDayDungeonReq>(MessageType.EnterDayDungeonReq, (s, req) =>
		{
			Character c = Selected(s);
			var repl = new EnterDayDungeonRepl { error_code = c != null ? ErrorCode.ERROR_NONE : ErrorCode.require_login };
			if (c != null)
			{
				c.Dungeon = new Dungeon((long)req.day * 100 + (long)req.level);
				repl.wallet.AddRange(Wallets(c));
			}
			s.Reply(MessageType.EnterDayDungeon, MessageType.Enter_DayDungeon_Repl, repl);
		});

		On<ClearDayDungeonReq>(MessageType.ClearDayDungeonReq, (s, req) =>
			s.Reply(MessageType.ClearDayDungeon, MessageType.Clear_DayDungeon_Repl,
				new ClearDayDungeonRepl { error_code = EndDungeon(s) ? ErrorCode.ERROR_NONE : ErrorCode.INVALID_REQUEST }));

		On<EnterGoldDungeonReq>(MessageType.EnterGoldDungeonReq, (s, req) =>
		{
			Character c = Selected(s);
			var repl = new EnterGoldDungeonRepl { error_code = c != null ? ErrorCode.ERROR_NONE : ErrorCode.require_login };
			if (c != null)
			{
				c.Dungeon = new Dungeon(req.dungeon_id);
				repl.wallets.AddRange(Wallets(c));
			}
			s.Reply(MessageType.EnterGoldDungeon, MessageType.Enter_GoldDungeon_Repl, repl);
		});

		// The gold the run picked up is the character's.
		On<ClearGoldDungeonReq>(MessageType.ClearGoldDungeonReq, (s, req) =>
		{
			Character c = s.Character;
			if (!EndDungeon(s))
			{
				s.Reply(MessageType.ClearGoldDungeon, MessageType.Clear_GoldDungeon_Repl, new ClearGoldDungeonRepl { error_code = ErrorCode.INVALID_REQUEST });
				return;
			}
			c.Info.gold += req.reward_gold;
			s.Reply(MessageType.ClearGoldDungeon, MessageType.Clear_GoldDungeon_Repl,
				new ClearGoldDungeonRepl { error_code = ErrorCode.ERROR_NONE, wallet = Wallet(RewardType.Gold, c.Info.gold) });
		});

		On<EnterTrialDungeonReq>(MessageType.EnterTrialDungeonReq, (s, req) =>
		{
			Character c = Selected(s);
			var repl = new EnterTrialDungeonRepl { error_code = c != null ? ErrorCode.ERROR_NONE : ErrorCode.require_login };
			if (c != null)
			{
				c.Dungeon = new Dungeon(req.dungeon_id);
				repl.wallets.AddRange(Wallets(c));
			}
			s.Reply(MessageType.EnterTrialDungeon, MessageType.Enter_TrialDungeon_Repl, repl);
		});

		On<ClearTrialDungeonReq>(MessageType.ClearTrialDungeonReq, (s, req) =>
		{
			Character c = s.Character;
			bool ended = EndDungeon(s);
			s.Reply(MessageType.ClearTrialDungeon, MessageType.Clear_TrialDungeon_Repl, ended
				? new ClearTrialDungeonRepl { error_code = ErrorCode.ERROR_NONE, wallet = Wallet(RewardType.Gold, c.Info.gold) }
				: new ClearTrialDungeonRepl { error_code = ErrorCode.INVALID_REQUEST });
		});

		// The record, the day's points and streak step, whether the week's rank reward is out of reach or
		// taken (is_week_reward), and the rank among the character and its friends.
		On<PvpInfoReq>(MessageType.PvpInfoReq, (s, req) =>
		{
			Character c = s.Character;
			PvpInfo pvp = c?.Info.pvpinfo;
			s.Reply(MessageType.PvpInfo, MessageType.blame_PvpInfoRepl, pvp != null
				? new PvpInfoRepl
				{
					error_code = ErrorCode.kSuccess, current_rank = pvp.pvp_myrank, score = pvp.pvp_myscore,
					daypoint = c.DayPoints.GetValueOrDefault(MultiMode.PVP), dayrewardstep = c.DayRewardSteps.GetValueOrDefault(MultiMode.PVP),
					is_week_reward = !HasWeeklyReward(c, RankType.PVP), current_rank_friend = pvp.pvp_myrank > 0
						? 1 + c.Friends.Select(State.FindCharacter).Count(f => f?.Info.pvpinfo?.pvp_myscore > pvp.pvp_myscore) : 0,
				}
				: new PvpInfoRepl { error_code = ErrorCode.require_login });
		});

		On<FreeFightInfoReq>(MessageType.FreeFightInfoReq, (s, req) =>
		{
			PvpInfo pvp = s.Character?.Info.pvpinfo;
			s.Reply(MessageType.FreeFightInfo, MessageType.blame_FreeFightInfoRepl, pvp != null
				? new FreeFightInfoRepl { error_code = ErrorCode.kSuccess, current_rank = pvp.pvp_myrank, score = pvp.pvp_myscore }
				: new FreeFightInfoRepl { error_code = ErrorCode.require_login });
		});
	}

	// Ends the dungeon the session's character is in; false when it is in none.
	static bool EndDungeon(Session s)
	{
		if (s.Character?.Dungeon == null)
			return false;
		s.Character.Dungeon = null;
		return true;
	}
}
