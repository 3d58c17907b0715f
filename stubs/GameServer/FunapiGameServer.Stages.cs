// The game server stand-in: stages and dungeons (enter, monster kills, clear), the day, gold and trial
// dungeons, scenarios, the stage ranking and the pvp / free-fight records (free fight: its own score and rank). A clear counts toward its
// chapter's reward (FunapiGameServer.Rewards.cs); what a clear or a kill earns is left out of the
// replies, which carry the wallets the stand-in keeps.
using blame_messages;
using Fun;

namespace GameServer;

public sealed partial class FunapiGameServer
{
	static WalletInfo Wallet(RewardType type, double value) => new() { type = type, value = (long)value };

	static List<WalletInfo> Wallets(Character c) => new() { Wallet(RewardType.Gold, c.Info.gold), Wallet(RewardType.Cash, c.Account.Cash) };

	// The stage ranking's grades, best first: a grade holds the ranked up to its share of all of them.
	static readonly (string Name, double Rate)[] RankGrades = { ("Gold", 0.1), ("Silver", 0.3), ("Bronze", 1.0) };

	void RegisterStages()
	{
		On<EnterDungeonReq>(MessageType.EnterDungeonReq, (s, req) =>
		{
			// A stage whose BEFORE_STAGE_INDEX is not cleared is closed; the buffs bought (buff_wallet) are
			// paid in gold. The code keeps no AP, so no AP is asked.
			Character c = Selected(s);
			Tables.Maps.TryGetValue((uint)req.dungeon_id, out var stage);
			var repl = new EnterDungeonRepl { error_code = c == null ? ErrorCode.require_login
				: stage != null && stage.BeforeStage != 0 && !c.Info.maps.Any(m => m.dungeon_id == stage.BeforeStage) ? ErrorCode.kEnterDungeon_NotClearPreviousDungeon
				: req.buff_wallet > c.Info.gold ? ErrorCode.kNotEnoughGold : ErrorCode.kSuccess };
			if (repl.error_code == ErrorCode.kSuccess)
			{
				c.Info.gold -= req.buff_wallet;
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

		// The cleared dungeon joins the character's maps with its rank (3 within CLEAR_RANK_1 seconds, 2 within
		// CLEAR_RANK_2, else 1; the best one kept); the player goes on into the stage's next floor. The run's gold
		// is the client's until its floor is saved (PutInCharacterInfoReq), so the wallet sent is the cash.
		On<ClearDungeonReq>(MessageType.ClearDungeonReq, (s, req) =>
		{
			Character c = s.Character;
			Dungeon dungeon = c?.Dungeon;
			if (dungeon == null)
			{
				s.Reply(MessageType.ClearDungeonRepl, MessageType.blame_ClearDungeonRepl, new ClearDungeonRepl { error_code = ErrorCode.INVALID_REQUEST });
				return;
			}
			Tables.Maps.TryGetValue((uint)dungeon.Id, out var map);
			c.Dungeon = map != null && Tables.Maps.ContainsKey(map.NextStage) ? new Dungeon(map.NextStage) : null;
			long rank = map == null ? 1 : req.clear_time <= map.ClearRank1 ? 3 : req.clear_time <= map.ClearRank2 ? 2 : 1;
			WorldMapInfo cleared = c.Info.maps.FirstOrDefault(m => m.dungeon_id == dungeon.Id);
			if (cleared == null)
				c.Info.maps.Add(cleared = new WorldMapInfo { dungeon_id = dungeon.Id });
			cleared.rank = Math.Max(cleared.rank, rank);
			// A clear counts toward its chapter's reward (MAP_DATA's THEME_INDEX).
			if (map != null)
				c.ChapterClears[map.Theme] = c.ChapterClears.GetValueOrDefault(map.Theme) + 1;
			s.Reply(MessageType.ClearDungeonRepl, MessageType.blame_ClearDungeonRepl,
				new ClearDungeonRepl { error_code = ErrorCode.kSuccess, rank = rank, wallet = Wallet(RewardType.Cash, c.Account.Cash) });
		});

		// Characters ranked by the highest floor reached, in grades (RankGrades) by their share of the
		// ranked: the character's grade is listed, with every grade's size and floors. A grade nobody is
		// in takes the lowest floor of the grades above it.
		On<StageRankingListReq>(MessageType.StageRankingListReq, (s, req) =>
		{
			Character me = Selected(s, req.character_uid);
			if (me == null)
			{
				s.Reply(MessageType.StageRanking, MessageType.RANKING_LIST_REPL, new StageRankingListRepl { error_code = ErrorCode.RANK_NOT_EXIST });
				return;
			}
			var ranked = State.Characters.OrderByDescending(c => c.Info.max_floor).ToList();
			int Grade(int i) => Array.FindIndex(RankGrades, g => i < Math.Ceiling(g.Rate * ranked.Count));
			int myGrade = Grade(ranked.IndexOf(me));
			var repl = new StageRankingListRepl { error_code = ErrorCode.SUCCESS, my_group_grade = myGrade };
			long floorAbove = ranked[0].Info.max_floor;
			for (int g = 0; g < RankGrades.Length; g++)
			{
				var members = ranked.Select((c, i) => (c, i)).Where(r => Grade(r.i) == g).ToList();
				if (members.Count > 0)
					floorAbove = members[^1].c.Info.max_floor;
				repl.grade_ranks.Add(new RankGradeInfo
				{
					grade = g, people_num = members.Count, rank_rate = RankGrades[g].Rate,
					floor_area_min = floorAbove, floor_area_max = members.Count > 0 ? members[0].c.Info.max_floor : floorAbove,
				});
				if (g == myGrade)
					repl.cur_group_rankers.AddRange(members.Select((r, n) => new RankerInfo
					{
						name = r.c.Info.name, rank = n + 1, floor = r.c.Info.max_floor, grade_number = g, grade_name = RankGrades[g].Name,
						up_rankers_count = r.i, total_rankers_count = ranked.Count,
					}));
			}
			s.Reply(MessageType.StageRanking, MessageType.RANKING_LIST_REPL, repl);
		});

		// The reply lists the scenarios the character has opened.
		On<OpenScenarioReq>(MessageType.OpenScenarioReq, (s, req) =>
		{
			s.Character?.OpenedScenarios.Add(req.scenario_id);
			var repl = new OpenScenarioRepl { error_code = s.Character != null ? ErrorCode.kSuccess : ErrorCode.require_login };
			if (s.Character != null)
				repl.scenarios.AddRange(s.Character.OpenedScenarios.Select(i => new ScenarioInfo()));
			s.Reply(MessageType.OpenScenarioRepl, MessageType.blame_OpenScenarioRepl, repl);
		});

		On<CompleteScenarioReq>(MessageType.CompleteScenarioReq, (s, req) =>
		{
			s.Character?.CompletedScenarios.Add(req.scenario_id);
			s.Reply(MessageType.CompleteScenarioRepl, MessageType.blame_CompleteScenarioRepl, s.Character != null
				? new CompleteScenarioRepl { error_code = ErrorCode.kSuccess, complete_scenario_id = req.scenario_id }
				: new CompleteScenarioRepl { error_code = ErrorCode.require_login });
		});

		// Day, gold and trial dungeons: entered (their mini shop's buffs paid in gold, buff_wallet), then cleared once.
		// A day dungeon: today's FREE_TRY_COUNT tries free, then REENTRY_PRICE; another day's DIFFERENT_REENTRY_PRICE.
		On<EnterDayDungeonReq>(MessageType.EnterDayDungeonReq, (s, req) =>
		{
			Character c = Selected(s);
			var repl = new EnterDayDungeonRepl { error_code = c != null ? ErrorCode.ERROR_NONE : ErrorCode.require_login };
			if (c != null && Tables.EventMaps.TryGetValue(((int)req.day, (int)req.level), out var row))
			{
				bool today = (int)req.day == (int)DateTime.Now.DayOfWeek;
				long price = !today ? row.DifferentReentryPrice : EntriesToday(c, "day") >= row.FreeTries ? row.ReentryPrice : 0;
				if (Pay(c, price + req.buff_wallet))
				{
					if (today)
						CountEntry(c, "day");
					c.Dungeon = new Dungeon((long)req.day * 100 + (long)req.level);
					repl.wallet.AddRange(Wallets(c));
				}
				else
					repl.error_code = ErrorCode.kNotEnoughGold;
			}
			else if (c != null)
				repl.error_code = ErrorCode.INVALID_REQUEST;
			s.Reply(MessageType.EnterDayDungeon, MessageType.Enter_DayDungeon_Repl, repl);
		});

		// The clear gives the difficulty's material (REWARD_GROUP's item, REWARD_COUNT of it).
		On<ClearDayDungeonReq>(MessageType.ClearDayDungeonReq, (s, req) =>
		{
			Dungeon dungeon = s.Character?.Dungeon;
			var repl = new ClearDayDungeonRepl { error_code = EndDungeon(s) ? ErrorCode.ERROR_NONE : ErrorCode.INVALID_REQUEST };
			if (dungeon != null && Tables.EventMaps.TryGetValue(((int)(dungeon.Id / 100), (int)(dungeon.Id % 100)), out var row))
				repl.getmaterial = AddMaterial(s.Character, row.RewardItem, row.RewardCount);
			s.Reply(MessageType.ClearDayDungeon, MessageType.Clear_DayDungeon_Repl, repl);
		});

		// The gold dungeon: RESTRICTION_DATA's START_GP entries a day.
		On<EnterGoldDungeonReq>(MessageType.EnterGoldDungeonReq, (s, req) =>
		{
			Character c = Selected(s);
			var repl = new EnterGoldDungeonRepl { error_code = c != null ? ErrorCode.ERROR_NONE : ErrorCode.require_login };
			if (c != null && EntriesToday(c, "gold") >= Tables.StartGp)
				repl.error_code = ErrorCode.ERROR_ENTER_EVENT_GOLD_DUNGEON_NOT_ENOUGH_STAMINA;
			else if (c != null && !Pay(c, req.buff_wallet))
				repl.error_code = ErrorCode.kNotEnoughGold;
			else if (c != null)
			{
				CountEntry(c, "gold");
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
			if (c != null && !Pay(c, req.buff_wallet))
				repl.error_code = ErrorCode.kNotEnoughGold;
			else if (c != null)
			{
				c.Dungeon = new Dungeon(req.dungeon_id);
				repl.wallets.AddRange(Wallets(c));
			}
			s.Reply(MessageType.EnterTrialDungeon, MessageType.Enter_TrialDungeon_Repl, repl);
		});

		// A floor cleared gives its REWARD_GOLD; the highest floor cleared joins the character's maps.
		On<ClearTrialDungeonReq>(MessageType.ClearTrialDungeonReq, (s, req) =>
		{
			Character c = s.Character;
			Dungeon dungeon = c?.Dungeon;
			if (!EndDungeon(s))
			{
				s.Reply(MessageType.ClearTrialDungeon, MessageType.Clear_TrialDungeon_Repl, new ClearTrialDungeonRepl { error_code = ErrorCode.INVALID_REQUEST });
				return;
			}
			if (req.is_clear && Tables.Maps.TryGetValue((uint)dungeon.Id, out var map))
			{
				c.Info.gold += map.RewardGold;
				if (!c.Info.maps.Any(m => m.dungeon_id == dungeon.Id))
					c.Info.maps.Add(new WorldMapInfo { dungeon_id = dungeon.Id });
			}
			s.Reply(MessageType.ClearTrialDungeon, MessageType.Clear_TrialDungeon_Repl,
				new ClearTrialDungeonRepl { error_code = ErrorCode.ERROR_NONE, wallet = Wallet(RewardType.Gold, c.Info.gold) });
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
					error_code = ErrorCode.kSuccess, current_rank = PvpRank(c), score = pvp.pvp_myscore,
					daypoint = c.DayPoints.GetValueOrDefault(MultiMode.PVP), dayrewardstep = c.DayRewardSteps.GetValueOrDefault(MultiMode.PVP),
					is_week_reward = !HasWeeklyReward(c, RankType.PVP),
					current_rank_friend = 1 + c.Friends.Select(State.FindCharacter).Count(f => f?.Info.pvpinfo?.pvp_myscore > pvp.pvp_myscore),
				}
				: new PvpInfoRepl { error_code = ErrorCode.require_login });
		});

		// The free fight's score (kills), rank, day points and streak step, and whether its week's rank
		// reward is out of reach or taken.
		On<FreeFightInfoReq>(MessageType.FreeFightInfoReq, (s, req) =>
		{
			Character c = s.Character;
			s.Reply(MessageType.FreeFightInfo, MessageType.blame_FreeFightInfoRepl, c != null
				? new FreeFightInfoRepl
				{
					error_code = ErrorCode.kSuccess, current_rank = c.FreeFightRank, score = c.FreeFightScore,
					daypoint = c.DayPoints.GetValueOrDefault(MultiMode.MultiMode_Free), dayrewardstep = c.DayRewardSteps.GetValueOrDefault(MultiMode.MultiMode_Free),
					is_week_reward = !HasWeeklyReward(c, RankType.RankType_FreeFight), current_rank_friend = c.FreeFightRank > 0
						? 1 + c.Friends.Select(State.FindCharacter).Count(f => f?.FreeFightScore > c.FreeFightScore) : 0,
				}
				: new FreeFightInfoRepl { error_code = ErrorCode.require_login });
		});
	}

	static int EntriesToday(Character c, string kind) => c.DayEntries.TryGetValue(kind, out var e) && e.Day == Today ? e.Count : 0;

	static void CountEntry(Character c, string kind) => c.DayEntries[kind] = (Today, EntriesToday(c, kind) + 1);

	// Takes the price in gold; false (nothing taken) when the character has less.
	static bool Pay(Character c, long price)
	{
		if (c.Info.gold < price)
			return false;
		c.Info.gold -= price;
		return true;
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
