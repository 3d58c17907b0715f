// The game server stand-in: rewards (missions by MISSION_DATA, scenarios, attendance by ATTEND_REWARD,
// the weekly pvp rank rewards by PVP_LEAGUE_WEEKLY_REWARD_DATA, the day streak rewards by PVP_DATA,
// chapter rewards by REWARD_CHAPTER_DATA) and friendship points sent to friends. Rewards the client
// says go to the mailbox arrive as mail.
using blame_messages;
using Fun;

namespace GameServer;

public sealed partial class FunapiGameServer
{
	const int ChapterClearsForReward = 5;
	const int FriendshipSendsADay = 10;

	static DateOnly Today => DateOnly.FromDateTime(DateTime.UtcNow);

	void Mail(Character c, RewardType type, long value, string memo)
	{
		c.Mails.Add(new MailInfo { mailnum = State.NewUid(), memo = memo, type = type, value = value });
		c.MailboxNew[0] = true;
	}

	// A reward row of the pvp tables (ePVP_REWARD_TYPE: 1 gems, 2 gold) by mail.
	void MailPvpReward(Character c, GameTables.RewardRow reward, string memo)
	{
		for (int i = 0; i < reward.Types.Count && i < reward.Amounts.Count; i++)
			if (reward.Types[i] == (int)ePVP_REWARD_TYPE.eCASH || reward.Types[i] == (int)ePVP_REWARD_TYPE.eGOLD)
				Mail(c, reward.Types[i] == (int)ePVP_REWARD_TYPE.eCASH ? RewardType.Cash : RewardType.Gold, reward.Amounts[i], memo);
	}

	// The character's place among all by pvp score (equal scores share a place), kept in its pvp record.
	long PvpRank(Character c)
	{
		c.Info.pvpinfo ??= new PvpInfo();
		return c.Info.pvpinfo.pvp_myrank = 1 + State.Characters.Count(o => (o.Info.pvpinfo?.pvp_myscore ?? 0) > c.Info.pvpinfo.pvp_myscore);
	}

	GameTables.RankRewardRow WeeklyReward(Character c, RankType type)
	{
		long rank = type == RankType.PVP ? PvpRank(c) : c.FreeFightRank;
		return Tables.WeeklyRewards.FirstOrDefault(r => r.RankType == (int)type && rank >= r.Min && rank <= r.Max);
	}

	// Whether the character has fought in that rank type, and its score there.
	static bool HasRecord(Character c, RankType type) =>
		type == RankType.PVP ? c.Info.pvpinfo?.pvp_wincount + c.Info.pvpinfo?.pvp_losecount > 0 : c.FreeFightRank > 0;

	static long Score(Character c, RankType type) => type == RankType.PVP ? c.Info.pvpinfo?.pvp_myscore ?? 0 : c.FreeFightScore;

	// A rank reward this week not taken yet, for a character that has fought in that rank type (the
	// management screens offer it in place of the start).
	bool HasWeeklyReward(Character c, RankType type) =>
		HasRecord(c, type)
		&& WeeklyReward(c, type) != null && !(c.WeekRewardTaken.TryGetValue(type, out long taken) && taken == Today.DayNumber / 7);

	// The weekly reward of the character's rank in a rank type (none without a record there), once a week.
	ErrorCode TakeWeeklyReward(Character c, RankType type)
	{
		GameTables.RankRewardRow row = HasRecord(c, type) ? WeeklyReward(c, type) : null;
		long week = Today.DayNumber / 7;
		if (row == null)
			return ErrorCode.RANK_NOT_EXIST;
		if (c.WeekRewardTaken.TryGetValue(type, out long taken) && taken == week)
			return ErrorCode.ALREADY_HAVE_REWARD;
		c.WeekRewardTaken[type] = week;
		MailPvpReward(c, row.Reward, "weekly rank reward");
		return ErrorCode.ok;
	}

	public bool HasCharacter(string accountId)
	{
		lock (gate)
			return State.Accounts.TryGetValue(accountId, out Account a) && State.FindCharacter(a.LastSelected) != null;
	}

	// A coupon's goods (UI_Coupon.E_COUPON_GIVE: 1 cash, 2 gold, 3 coin) to the account, the gold and coin
	// to its last played character; gives the new total.
	public double Coupon(string accountId, short type, int amount)
	{
		lock (gate)
		{
			Account a = State.Accounts[accountId];
			Character c = State.FindCharacter(a.LastSelected);
			return type == 1 ? a.Cash += amount : type == 2 ? c.Info.gold += amount : c.Info.coin += amount;
		}
	}

	void RegisterRewards()
	{
		// A mission whose count reached its MISSION_VALUE pays its REWARD_TYPE (eMISSION_REWARD_TYPE: gold,
		// the abyss points now paid as gold, gems, potions) and is taken once, or starts over when it repeats.
		On<RewardMissionReq>(MessageType.RewardMissionReq, (s, req) =>
		{
			Character c = Selected(s);
			MissionInfo mission = c?.Missions.FirstOrDefault(m => m.index == req.missionIndex);
			var repl = new RewardMissionRepl { error_code = ErrorCode.SUCCESS };
			if (mission == null || !Tables.Missions.TryGetValue(mission.index, out var row))
				repl.error_code = ErrorCode.INVALID_REQUEST;
			else if (mission.is_reward)
				repl.error_code = ErrorCode.ALREADY_HAVE_REWARD;
			else if (mission.count < row.Value)
				repl.error_code = ErrorCode.INVALID_REQUEST;
			else
			{
				switch ((eMISSION_REWARD_TYPE)row.RewardType)
				{
					case eMISSION_REWARD_TYPE.eGOLD:
					case eMISSION_REWARD_TYPE.eAP:
						c.Info.gold += row.RewardValue;
						repl.reward_gold = row.RewardValue;
						break;
					case eMISSION_REWARD_TYPE.eCASH:
						repl.reward_cash = c.Account.Cash += row.RewardValue;
						break;
					case eMISSION_REWARD_TYPE.ePOTION:
						PotionInfo potion = AddPotion(c, row.RewardIndex, row.RewardValue);
						repl.reward_potion = new PotionInfo { code = potion.code, count = potion.count };
						break;
				}
				if (row.Repeat == 0)
					mission.is_reward = true;
				else
					mission.count = 0;
			}
			s.Reply(MessageType.RewardMissionRepl, MessageType.REWARD_MISSION_REPL, repl);
		});

		// A completed scenario's reward, once, by mail: its stage's REWARD_GOLD (MAP_DATA).
		On<RewardScenarioReq>(MessageType.RewardScenarioReq, (s, req) =>
		{
			Character c = Selected(s);
			ErrorCode code = c == null ? ErrorCode.require_login
				: !c.CompletedScenarios.Contains(req.scenario_id) ? ErrorCode.INVALID_REQUEST
				: !c.RewardedScenarios.Add(req.scenario_id) ? ErrorCode.ALREADY_HAVE_REWARD
				: ErrorCode.kSuccess;
			if (code == ErrorCode.kSuccess && Tables.ScenarioStages.TryGetValue((uint)req.scenario_id, out uint stage) && Tables.Maps.TryGetValue(stage, out var map))
				Mail(c, RewardType.Gold, map.RewardGold, "scenario reward");
			s.Reply(MessageType.RewardScenarioRepl, MessageType.blame_RewardScenarioRepl, new RewardScenarioRepl { error_code = code });
		});

		// Whether today's attendance reward is taken, and how many of the 28 days are.
		On<CheckAttendanceReq>(MessageType.CheckAttendanceReq, (s, req) =>
		{
			Character c = Selected(s);
			var repl = new CheckAttendanceRepl { error_code = c != null ? ErrorCode.ok : ErrorCode.require_login };
			if (c != null)
			{
				// The screen shows the day after reward_count as today's card, over its four weeks:
				// the days taken before today (a missed day takes nothing, the count goes on).
				repl.status = c.AttendDay == Today ? eATTEND_STATE.DONE : eATTEND_STATE.NOT_YET;
				repl.reward_count = c.AttendDay == Today ? c.AttendCount - 1 : c.AttendCount % 28;
				repl.missions.AddRange(c.Missions);
			}
			s.Reply(MessageType.CheckAttendanceRepl, MessageType.check_attendance_repl, repl);
		});

		// Today's reward (the next of the 28 days of ATTEND_REWARD, of the user type the client shows:
		// 0, new) by mail, once a day.
		On<AttendanceRewardReq>(MessageType.AttendanceRewardReq, (s, req) =>
		{
			Character c = Selected(s);
			var repl = new AttendanceRewardRepl { error_code = ErrorCode.ok };
			if (c == null)
				repl.error_code = ErrorCode.require_login;
			else if (c.AttendDay == Today)
				repl.error_code = ErrorCode.ALREADY_HAVE_REWARD;
			else
			{
				int day = c.AttendCount % 28 + 1;
				if (!Tables.Attendance.TryGetValue((0, day), out var reward))
					repl.error_code = ErrorCode.INVALID_REQUEST;
				else
				{
					Mail(c, (RewardType)reward.Type, reward.Quantity, "attendance day " + day);
					c.AttendCount = day;
					c.AttendDay = Today;
					repl.status = eATTEND_STATE.DONE;
					repl.reward_count = day;
					repl.reward_type = (RewardType)reward.Type;
					repl.new_info = true;
				}
			}
			s.Reply(MessageType.AttendanceRewardRepl, MessageType.attendance_reward_repl, repl);
		});

		On<ReceiveWeekRewardReq>(MessageType.ReceiveWeekRewardReq, (s, req) =>
		{
			Character c = Selected(s);
			s.Reply(MessageType.ReceiveWeekRewardRepl, MessageType.receive_week_reward_repl,
				new ReceiveWeekRewardRepl { error_code = c == null ? ErrorCode.require_login : TakeWeeklyReward(c, req.rtype) });
		});

		// The character's pvp record with its place, and the rank type's rankings by score: everyone who
		// has fought in it at their place, and the character and its friends who have, placed among
		// themselves (equal scores share a place).
		On<RankingListReq>(MessageType.RankingListReq, (s, req) =>
		{
			Character c = Selected(s);
			if (c == null)
			{
				s.Reply(MessageType.RankingListRepl, MessageType.blame_RankingListRepl, new RankingListRepl { error_code = ErrorCode.require_login });
				return;
			}
			PvpRank(c);
			var repl = new RankingListRepl { error_code = ErrorCode.ok, pvpinfo = c.Info.pvpinfo };
			List<Character> ranked = State.Characters.Where(o => HasRecord(o, req.rank_type)).OrderByDescending(o => Score(o, req.rank_type)).ToList();
			List<Character> friends = ranked.Where(o => o == c || c.Friends.Contains(o.Info.uid)).ToList();
			repl.rankings.AddRange(ranked.Select(o => new RankingInfo
			{
				rank = req.rank_type == RankType.PVP ? PvpRank(o) : o.FreeFightRank, name = o.Info.name, score = Score(o, req.rank_type),
			}));
			repl.friend_rankings.AddRange(friends.Select(o => new RankingInfo
			{
				rank = 1 + friends.Count(f => Score(f, req.rank_type) > Score(o, req.rank_type)), name = o.Info.name, score = Score(o, req.rank_type),
			}));
			s.Reply(MessageType.RankingListRepl, MessageType.blame_RankingListRepl, repl);
		});

		On<PvpRankRewardReq>(MessageType.PvpRankRewardReq, (s, req) =>
		{
			Character c = Selected(s);
			ErrorCode code = c == null ? ErrorCode.require_login : TakeWeeklyReward(c, RankType.PVP) == ErrorCode.ok ? ErrorCode.kSuccess : ErrorCode.kPvpRankReward_NotYet;
			s.Reply(MessageType.PvpRankRewardRepl, MessageType.blame_PvpRankRewardRepl, new PvpRankRewardRepl { error_code = code });
		});

		// The next streak step of the mode's PVP_DATA rows (code 1 pvp, 2 free fight) once the day's
		// points reach its STREAK_POINT, by mail.
		On<ReceiveMultiDayRewardReq>(MessageType.ReceiveMultiDayRewardReq, (s, req) =>
		{
			Character c = Selected(s);
			int code = req.multimode == MultiMode.PVP ? 1 : req.multimode == MultiMode.MultiMode_Free ? 2 : 0;
			int step = c?.DayRewardSteps.GetValueOrDefault(req.multimode) ?? 0;
			var repl = new ReceiveMultiDayRewardRepl { error_code = ErrorCode.ok };
			if (c == null || !Tables.StreakRewards.TryGetValue(code, out var steps))
				repl.error_code = ErrorCode.INVALID_REQUEST;
			else if (step >= steps.Count)
				repl.error_code = ErrorCode.ALREADY_HAVE_REWARD;
			else if (c.DayPoints.GetValueOrDefault(req.multimode) < steps[step].StreakPoint)
				repl.error_code = ErrorCode.INVALID_REQUEST;
			else
			{
				MailPvpReward(c, steps[step].Reward, "streak reward");
				c.DayRewardSteps[req.multimode] = step + 1;
			}
			s.Reply(MessageType.MultiDayRewardRepl, MessageType.receive_multi_day_reward_repl, repl);
		});

		// Five clears of a chapter (UI_StageNewLobby) pay its REWARD_VALUE of gold; the wallet carries the
		// gold earned, as the lobby's popup reads it.
		On<ReceiveChapterRewardReq>(MessageType.ReceiveChapterRewardReq, (s, req) =>
		{
			Character c = Selected(s);
			int chapter = (int)req.chapter_id;
			long clears = c?.ChapterClears.GetValueOrDefault(chapter) ?? 0;
			var repl = new ReceiveChapterRewardRepl { error_code = ErrorCode.ok };
			if (c == null || !Tables.ChapterRewards.TryGetValue(chapter, out uint reward) || clears < ChapterClearsForReward)
				repl.error_code = ErrorCode.INVALID_REQUEST;
			else
			{
				c.Info.gold += reward;
				repl.remain_chapter_count = c.ChapterClears[chapter] = clears - ChapterClearsForReward;
				repl.wallet = Wallet(RewardType.Gold, reward);
			}
			s.Reply(MessageType.ReceiveChapterRewardRepl, MessageType.receive_chapter_reward_repl, repl);
		});

		// A friendship point by mail to each friend not yet sent one today, ten friends a day.
		On<SendFriendShipMailReq>(MessageType.SendFriendShipMailReq, (s, req) =>
		{
			Character c = Selected(s);
			var repl = new SendFriendShipMailRepl { error_code = ErrorCode.ERROR_NONE };
			if (c == null)
			{
				s.Reply(MessageType.SendFriendShipMailRepl, MessageType.SendFriendShipMail_Repl, new SendFriendShipMailRepl { error_code = ErrorCode.require_login });
				return;
			}
			if (c.FriendshipDay != Today)
			{
				c.FriendshipDay = Today;
				c.FriendshipSent.Clear();
			}
			List<Character> friends = req.frienduids.Distinct().Where(uid => c.Friends.Contains(uid) && !c.FriendshipSent.Contains(uid))
				.Select(State.FindCharacter).Where(f => f != null).ToList();
			if (friends.Count == 0)
				repl.error_code = ErrorCode.NO_EXIST;
			else if (c.FriendshipSent.Count + friends.Count > FriendshipSendsADay)
				repl.error_code = ErrorCode.ERROR_SENDFRIENDSHIPMAIL_REMAIN_SEND_COUNT_ZERO;
			else
				foreach (Character friend in friends)
				{
					Mail(friend, RewardType.FriendPoint, 1, c.Info.name);
					c.FriendshipSent.Add(friend.Info.uid);
					repl.frienduids.Add(friend.Info.uid);
				}
			repl.wallet = Wallet(RewardType.Gold, c.Info.gold);
			s.Reply(MessageType.SendFriendShipMailRepl, MessageType.SendFriendShipMail_Repl, repl);
		});
	}
}
