// The game server stand-in: multi-play rooms (create, join, public flag, start, loading, exit),
// raid invitations, and the players' moves, attacks, skills, intro skips and revivals passed on to
// the others in the room, friendly pvp invitations. A join with no open room of that dungeon and mode
// opens one; a pvp or free-fight dungeon's room (MAP_DATA MODE_TYPE 3, 4) starts once two players are in
// it. The server keeps the players' hit points (LEVELUP_DATA's LV_MAX_HP at the start) and takes off the
// damage the attackers report: the pvp player left with none loses; in a free fight the attacker scores
// a kill and the victim rises again, until the fight's time (FreeFightTime from all loaded) is up. A raid
// (MODE_TYPE 2) keeps its NPCs' hit points (its spawn file's NPCs, NPC_DATA's NPC_MAX_HP) too: once they
// have none the raid is won and each player gets the stage's gold and an item of its class.
using blame_messages;
using Fun;

namespace GameServer;

public sealed partial class FunapiGameServer
{
	readonly Dictionary<string, Room> invitations = new();
	// A free fight's length, as UI_InGameFreeFightInfo counts it down.
	public TimeSpan FreeFightTime { get; set; } = TimeSpan.FromSeconds(150);
	// Friendly pvp invitations waiting for an answer: the invited player's object id -> the host.
	readonly Dictionary<long, Session> pvpInvitations = new();

	Session SessionOfObject(long objectId) => sessions.Values.FirstOrDefault(o => o.Character?.Info.uid == objectId);

	// One entry per skill slot (1-6), as the party screen reads them.
	static MultiMemberInfo ToMember(Session s, int position)
	{
		CharacterInfo info = s.Character.Info;
		var member = new MultiMemberInfo
		{
			position = position, name = info.name, level = info.level, attrclass = info.attrclass,
			is_order = position == 0, is_public = s.Room.IsPublic,
			pvp_win_score = info.pvpinfo?.pvp_myscore ?? 0, pvp_rank = info.pvpinfo?.pvp_myrank ?? 0,
		};
		member.items.AddRange(info.items.Where(i => i.status == blame_messages.ItemStatus.Worn));
		for (int slot = 1; slot <= 6; slot++)
			member.skills.Add(s.Character.Skills.FirstOrDefault(k => k.slot_no == slot) ?? new SkillInfo { slot_no = slot });
		return member;
	}

	static void Broadcast(Room room, MessageType type, MessageType field, object payload, Session except = null)
	{
		foreach (Session member in room.Members.Where(m => m != except))
			member.Reply(type, field, payload);
	}

	static void BroadcastParty(Room room, string left = null)
	{
		var update = new BroadCastUpdateMultiPartyRepl();
		update.new_members.AddRange(room.Members.Select(ToMember));
		if (left != null)
			update.deleted_member_name.Add(left);
		Broadcast(room, MessageType.BroadCastUpdateMultiPartyRepl, MessageType.BroadCastUpdateMultiPartyRepl, update);
	}

	void EnterRoom(Session s, Room room)
	{
		LeaveRoom(s);
		room.Members.Add(s);
		s.Room = room;
		s.Loaded = false;
	}

	void RegisterMulti()
	{
		RegisterPvpInvitations();
		On<CreateMultiReq>(MessageType.CreateMultiReq, (s, req) =>
		{
			if (s.Character == null)
			{
				s.Reply(MessageType.CreateMultiMode, MessageType.CreateMultiRepl, new CreateMultiRepl { error_code = ErrorCode.require_login });
				return;
			}
			EnterRoom(s, new Room(req.dungeon_uid, MultiMode.REAL) { IsPublic = req.is_public });
			s.Reply(MessageType.CreateMultiMode, MessageType.CreateMultiRepl, new CreateMultiRepl { error_code = ErrorCode.SUCCESS });
			BroadcastParty(s.Room);
		});

		On<JoinMultiReq>(MessageType.JoinMultiReq, (s, req) =>
		{
			if (s.Character == null)
			{
				s.Reply(MessageType.JoinMulti, MessageType.JoinMultiRepl, new JoinMultiRepl { error_code = ErrorCode.require_login });
				return;
			}
			Room room = sessions.Values.Select(o => o.Room)
				.FirstOrDefault(r => r != null && r.IsPublic && !r.Started && r.DungeonId == req.dungeon_uid && r.Mode == req.mode)
				?? new Room(req.dungeon_uid, req.mode) { IsPublic = true };
			EnterRoom(s, room);
			s.Reply(MessageType.JoinMulti, MessageType.JoinMultiRepl, new JoinMultiRepl { error_code = ErrorCode.SUCCESS });
			BroadcastParty(room);
			if ((IsPvp(room) || IsFreeFight(room)) && room.Members.Count == 2)
				StartRoom(room);
		});

		On<ChangePublicReq>(MessageType.ChangePublicReq, (s, req) =>
		{
			Room room = s.Room;
			bool host = room != null && room.Members[0] == s;
			if (host)
				room.IsPublic = req.is_public;
			s.Reply(MessageType.ChangePublicRepl, MessageType.ChangePublicRepl,
				new ChangePublicRepl { error_code = host ? ErrorCode.SUCCESS : ErrorCode.INVALID_REQUEST });
			if (host)
				Broadcast(room, MessageType.BroadcastChangePublicRepl, MessageType.BroadCastChangePublicRepl,
					new BroadCastChangePublicRepl { is_public = req.is_public }, s);
		});

		// The host starts the room; everyone gets the players to put on the map.
		On<StartMultiReq>(MessageType.StartMultiReq, (s, req) =>
		{
			Room room = s.Room;
			bool host = room != null && room.Members[0] == s && !room.Started;
			if (!host)
			{
				s.Reply(MessageType.StartMulti, MessageType.StartMultiRepl, new StartMultiRepl { error_code = ErrorCode.INVALID_REQUEST });
				return;
			}
			StartRoom(room);
		});

		On<CompleteMultiLoadReq>(MessageType.CompleteMultiLoadReq, (s, req) =>
		{
			Room room = s.Room;
			s.Loaded = true;
			s.Reply(MessageType.CompleteMultiLoadRepl, MessageType.blame_CompleteMultiLoadRepl,
				new CompleteMultiLoadRepl { error_code = room != null ? ErrorCode.kSuccess : ErrorCode.INVALID_REQUEST });
			if (room != null && room.Members.All(m => m.Loaded))
			{
				Broadcast(room, MessageType.BroadcastCompleteMultiLoadRepl, MessageType.blame_BroadcastCompleteMultiLoadRepl, new BroadcastCompleteMultiLoadRepl());
				if (IsFreeFight(room))
					Task.Delay(FreeFightTime).ContinueWith(_ => { lock (gate) EndFreeFight(room); });
				// The raid's NPCs are played by the room's host.
				if (Tables.RaidNpcs.ContainsKey((uint)room.DungeonId))
					Broadcast(room, MessageType.NpcControllerRepl, MessageType.Blame_NpcControllerRepl,
						new NpcControllerRepl { error_code = ErrorCode.Success, order_name = room.Members[0].Character.Info.name });
			}
		});

		On<ExitMultiReq>(MessageType.ExitMultiReq, (s, req) =>
		{
			bool inRoom = s.Room != null;
			LeaveRoom(s);
			s.Reply(MessageType.ExitMultiRepl, MessageType.ExitMultiRepl,
				new ExitMultiRepl { error_code = inRoom ? ErrorCode.SUCCESS : ErrorCode.INVALID_REQUEST });
		});

		On<PcMoveReq>(MessageType.PcMoveReq, (s, req) =>
		{
			s.Reply(MessageType.PcMoveRepl, MessageType.Blame_PcMoveRepl, new PcMoveRepl { error_code = s.Room != null ? ErrorCode.Success : ErrorCode.INVALID_REQUEST });
			if (s.Room != null)
				Broadcast(s.Room, MessageType.BroadcastMoveRepl, MessageType.Blame_BroadcastMoveRepl, new BroadcastMoveRepl
				{
					object_id = req.object_id, type = req.type, speed = req.speed, end_pos = req.end_pos, current_pos = req.current_pos, direction = req.direction,
				}, s);
		});

		On<PcAttackReq>(MessageType.PcAttackReq, (s, req) =>
		{
			s.Reply(MessageType.PcAttackRepl, MessageType.Blame_PcAttackRepl, new PcAttackRepl { error_code = s.Room != null ? ErrorCode.Success : ErrorCode.INVALID_REQUEST });
			if (s.Room == null)
				return;
			var attack = new BroadcastAttackRepl
			{
				object_id = req.object_id, pos = req.pos, new_pos = req.new_pos, skill_code = req.skill_code,
				special_attack_type = req.special_attack_type, normal_attack_type = req.normal_attack_type,
				remain_hp = Hit(s.Room, req.object_id, req.targets),
			};
			attack.targets.AddRange(req.targets);
			Broadcast(s.Room, MessageType.BroadcastAttackRepl, MessageType.Blame_BroadcastAttackRepl, attack);
			CountKills(s.Room, req.object_id, req.targets);
			DecideRaid(s.Room);
			DecidePvp(s.Room, req.object_id, req.targets);
		});

		On<PcActiveSkillReq>(MessageType.PcActiveSkillReq, (s, req) =>
		{
			s.Reply(MessageType.PcActiveSkillRepl, MessageType.Blame_PcActiveSkillRepl, new PcActiveSkillRepl { error_code = s.Room != null ? ErrorCode.Success : ErrorCode.INVALID_REQUEST });
			if (s.Room == null)
				return;
			var skill = new BroadcastActiveSkillRepl
			{
				object_id = req.object_id, pos = req.pos, new_pos = req.new_pos, area = req.area, skill_code = req.skill_code,
				isdamage = req.isdamage, normal_attack_type = req.normal_attack_type,
				remain_hp = Hit(s.Room, req.object_id, req.affected_targets),
			};
			skill.affected_targets.AddRange(req.affected_targets);
			Broadcast(s.Room, MessageType.BroadcastActiveSkillRepl, MessageType.Blame_BroadcastActiveSkillRepl, skill);
			CountKills(s.Room, req.object_id, req.affected_targets);
			DecideRaid(s.Room);
			DecidePvp(s.Room, req.object_id, req.affected_targets);
		});

		On<PcIntroSkipReq>(MessageType.PcIntroSkipReq, (s, req) =>
		{
			if (s.Room != null)
				Broadcast(s.Room, MessageType.BroadcastPcIntroSkipRepl, MessageType.blame_BroadcastPcIntroSkipRepl,
					new BroadCastPcIntroSkipRepl { object_id = req.object_id }, s);
		});

		// The player rises again at full hit points.
		On<PcReviveReq>(MessageType.PcReviveReq, (s, req) =>
		{
			if (s.Room != null && s.Room.MaxHp.TryGetValue(req.object_id, out double max))
				s.Room.Hp[req.object_id] = max;
			if (s.Room != null)
				Broadcast(s.Room, MessageType.BroadCastReviveRepl, MessageType.blame_BroadCastReviveRepl,
					new BroadCastReviveRepl { object_id = req.object_id });
		});

		// The invitee gets the room's key (also its chat channel) and joins with it.
		On<InviteRaidReq>(MessageType.InviteRaidReq, (s, req) =>
		{
			Session invitee = sessions.Values.FirstOrDefault(o => o.Character?.Info.name == req.invitee_name && o.Room == null);
			bool sent = s.Room != null && invitee != null;
			if (sent)
			{
				string key = s.Id + ":" + s.Room.DungeonId;
				invitations[key] = s.Room;
				invitee.Reply(MessageType.InviteRaidMessageRepl, MessageType.invite_raid_message_repl, new InviteRaidMessageRepl
				{
					inviter_name = s.Character.Info.name, dungeon_uid = s.Room.DungeonId, chat_channel = key, invitation_key = key,
				});
			}
			s.Reply(MessageType.InviteRaidRepl, MessageType.invite_raid_repl,
				new InviteRaidRepl { error_code = sent ? ErrorCode.ok : ErrorCode.NO_EXIST });
		});

		On<ConfirmRaidMessageReq>(MessageType.ConfirmRaidMessageReq, (s, req) =>
		{
			bool open = req.invitation_key != null && invitations.TryGetValue(req.invitation_key, out Room room)
				&& room.Members.Count > 0 && !room.Started && s.Character != null;
			if (!open)
			{
				s.Reply(MessageType.ConfirmRaidMessageRepl, MessageType.confirm_raid_message_repl, new ConfirmRaidMessageRepl { error_code = ErrorCode.NO_EXIST });
				return;
			}
			room = invitations[req.invitation_key];
			EnterRoom(s, room);
			s.Reply(MessageType.ConfirmRaidMessageRepl, MessageType.confirm_raid_message_repl, new ConfirmRaidMessageRepl { error_code = ErrorCode.ok });
			room.Members[0].Reply(MessageType.InviteRaidMessageResultRepl, MessageType.invite_raid_message_result_repl,
				new InviteRaidMessageResultRepl { error_code = ErrorCode.ok });
			BroadcastParty(room);
		});
	}

	// Friendly pvp: the host invites a player by object id; the answer puts both in a pvp room.
	void RegisterPvpInvitations()
	{
		On<InvitePvpReq>(MessageType.InvitePvpReq, (s, req) =>
		{
			Session guest = SessionOfObject(req.guest_object_id);
			ErrorCode code = ErrorCode.kSuccess;
			if (guest == null || guest == s || s.Character?.Info.uid != req.host_object_id)
				code = ErrorCode.kInvite_Pvp_Wrong_ObjId;
			else if (pvpInvitations.ContainsKey(req.guest_object_id) || pvpInvitations.ContainsValue(s))
				code = ErrorCode.kInvite_Pvp_Already_ResultWait;
			else if (guest.Room is { Started: true, Mode: MultiMode.PVP })
				code = ErrorCode.kInvite_Pvp_Already_Multi;
			else
			{
				pvpInvitations[req.guest_object_id] = s;
				guest.Reply(MessageType.ReceiveInvitePvpRepl, MessageType.blame_ReceiveInvitePvpRepl,
					new ReceiveInvitePvpRepl { name = s.Character.Info.name, object_id = req.host_object_id });
			}
			s.Reply(MessageType.InvitePvpRepl, MessageType.blame_InvitePvpRepl, new InvitePvpRepl { error_code = code });
		});

		On<InviteResultPvpReq>(MessageType.InviteResultPvpReq, (s, req) =>
		{
			ErrorCode code = ErrorCode.ERROR_NONE;
			if (s.Character?.Info.uid != req.guest_object_id)
				code = ErrorCode.ERROR_INVITE_RESULT_PVP_WRONG_OBJID;
			else if (!pvpInvitations.TryGetValue(req.guest_object_id, out Session host) || host.Character?.Info.uid != req.host_object_id)
				code = ErrorCode.ERROR_INVITE_RESULT_PVP_NOT_EXIST_PVP;
			else
			{
				pvpInvitations.Remove(req.guest_object_id);
				if (!sessions.ContainsKey(host.Id) || host.Character == null)
					code = ErrorCode.ERROR_INVITE_RESULT_PVP_NOT_EXIST_OTHER_SESSION;
				else if (!req.result)
					host.Reply(MessageType.ReceiveInviteCancelPvpRepl, MessageType.InviteCancelPvp_Repl,
						new ReceiveInviteCancelPvpRepl { error_code = ErrorCode.ERROR_NONE });
				else
				{
					var room = new Room(host.Room?.DungeonId ?? 0, MultiMode.PVP);
					EnterRoom(host, room);
					EnterRoom(s, room);
					host.Reply(MessageType.InviteResultPvpRepl, MessageType.InviteResultPvp_Repl, new InviteResultPvpRepl { error_code = ErrorCode.ERROR_NONE });
					BroadcastParty(room);
				}
			}
			s.Reply(MessageType.InviteResultPvpRepl, MessageType.InviteResultPvp_Repl, new InviteResultPvpRepl { error_code = code });
		});

		On<CancelInvitePvpReq>(MessageType.CancelInvitePvpReq, (s, req) =>
		{
			long guestObject = pvpInvitations.FirstOrDefault(p => p.Value == s).Key;
			Session guest = guestObject != 0 ? SessionOfObject(guestObject) : null;
			if (guestObject != 0)
				pvpInvitations.Remove(guestObject);
			guest?.Reply(MessageType.ReceiveInviteCancelPvpRepl, MessageType.InviteCancelPvp_Repl,
				new ReceiveInviteCancelPvpRepl { error_code = ErrorCode.ERROR_NONE });
			s.Reply(MessageType.CancelInvitePvpRepl, MessageType.CancelInvitePvp_Repl, new CancelInvitePvpRepl
			{
				error_code = guestObject != 0 ? ErrorCode.ERROR_NONE : ErrorCode.ERROR_CANCEL_INVITE_PVP_NOT_EXIST_PVP,
			});
		});
	}

	bool IsPvp(Room room) => Tables.Maps.TryGetValue((uint)room.DungeonId, out var map) && map.Mode == (int)eMAP_MODE_TYPE.ePVP;

	bool IsFreeFight(Room room) => Tables.Maps.TryGetValue((uint)room.DungeonId, out var map) && map.Mode == (int)eMAP_MODE_TYPE.eFREEFIGHT;

	// A free-fight player with no hit points left is the attacker's kill (everyone hears it) and rises
	// again at full hit points.
	void CountKills(Room room, long attacker, List<AffectedTargetInfo> targets)
	{
		if (room.Ended || !IsFreeFight(room) || attacker < 0 || attacker >= room.Players.Count)
			return;
		foreach (AffectedTargetInfo dead in targets.Where(t => t.object_id != attacker && room.Hp.GetValueOrDefault(t.object_id, 1) <= 0))
		{
			room.Kills[attacker] = room.Kills.GetValueOrDefault(attacker) + 1;
			Broadcast(room, MessageType.BroadCastFreeFightKillRepl, MessageType.blame_BroadCastFreeFightKillRepl, new BroadCastFreeFightKillRepl
			{
				killer = room.Players[(int)attacker].Character.Info.name, victim = room.Players[(int)dead.object_id].Character.Info.name,
			});
			room.Hp[dead.object_id] = room.MaxHp[dead.object_id];
			Broadcast(room, MessageType.BroadCastReviveRepl, MessageType.blame_BroadCastReviveRepl, new BroadCastReviveRepl { object_id = dead.object_id });
		}
	}

	// The free fight's time is up: each player's kills join its score and day points, the ranks follow
	// the scores, and each player still in the room hears its kills.
	void EndFreeFight(Room room)
	{
		room.Ended = true;
		for (int at = 0; at < room.Players.Count; at++)
		{
			Character c = room.Players[at].Character;
			long kills = room.Kills.GetValueOrDefault(at);
			c.FreeFightScore += kills;
			c.DayPoints[MultiMode.MultiMode_Free] = c.DayPoints.GetValueOrDefault(MultiMode.MultiMode_Free) + kills;
		}
		var ranked = State.Characters.Where(c => c.FreeFightScore > 0).OrderByDescending(c => c.FreeFightScore).ToList();
		for (int i = 0; i < ranked.Count; i++)
			ranked[i].FreeFightRank = i + 1;
		for (int at = 0; at < room.Players.Count; at++)
			if (room.Players[at].Room == room)
				room.Players[at].Reply(MessageType.FreeFightResultRepl, MessageType.blame_FreeFightResultRepl,
					new FreeFightResultRepl { score = room.Kills.GetValueOrDefault(at) });
	}

	// Everyone gets the start and the players to put on the map, at full hit points.
	void StartRoom(Room room)
	{
		room.Started = true;
		room.Players.AddRange(room.Members);
		Broadcast(room, MessageType.StartMulti, MessageType.StartMultiRepl, new StartMultiRepl { error_code = ErrorCode.SUCCESS });
		var objects = new BroadcastPutObjectsRepl();
		objects.pcs.AddRange(room.Players.Select((m, at) =>
		{
			CharacterInfo info = m.Character.Info;
			room.Hp[at] = room.MaxHp[at] = Tables.Levels.TryGetValue(((int)info.attrclass, (int)info.level), out var row) ? row.MaxHp : 1;
			return new PcObjectInfo
			{
				object_id = at, name = info.name, stance = (long)info.current_stance, start_pos = new Vec3(),
				hp = (long)room.Hp[at], max_hp = (long)room.Hp[at],
			};
		}));
		Broadcast(room, MessageType.BroadCastPutObjectRepl, MessageType.BroadcastPutObjectsRepl, objects);
		foreach (var npc in Tables.RaidNpcs.GetValueOrDefault((uint)room.DungeonId) ?? new())
			room.Hp[npc.Key] = npc.Value;
	}

	// The raid's NPCs have no hit points left: each player still in the room gets the damage table, the
	// stage's gold (MAP_DATA REWARD_GOLD) and an item of its class.
	void DecideRaid(Room room)
	{
		var npcs = Tables.RaidNpcs.GetValueOrDefault((uint)room.DungeonId);
		if (room.Ended || npcs == null || npcs.Keys.Any(id => room.Hp.GetValueOrDefault(id) > 0))
			return;
		room.Ended = true;
		uint gold = Tables.Maps.TryGetValue((uint)room.DungeonId, out var map) ? map.RewardGold : 0;
		foreach (Session player in room.Players.Where(p => p.Room == room))
		{
			Character c = player.Character;
			c.Info.gold += gold;
			var result = new BroadCastRaidResultRepl
			{
				getitem = GiveItem(c, Tables.Items.Values.First(r => r.ClassKind == (int)c.Info.attrclass), 0),
				wallet = Wallet(RewardType.Gold, c.Info.gold),
			};
			result.rdi.AddRange(room.Players.Select((p, at) => new RaidDamageInfo { obj_id = at, damage = room.Damage.GetValueOrDefault(at) }));
			player.Reply(MessageType.BroadCastRaidResultRepl, MessageType.BroadCastRaidResult_Repl, result);
		}
	}

	// The attacker's reported damage comes off its targets' hit points (its damage counts up to what they had
	// left); each target carries what is left. Returns the attacker's hit points.
	static double Hit(Room room, long attacker, List<AffectedTargetInfo> targets)
	{
		foreach (AffectedTargetInfo target in targets.Where(t => room.Hp.ContainsKey(t.object_id)))
		{
			room.Damage[attacker] = room.Damage.GetValueOrDefault(attacker) + (long)Math.Min(target.damage, room.Hp[target.object_id]);
			target.remain_hp = room.Hp[target.object_id] = Math.Max(0, room.Hp[target.object_id] - target.damage);
		}
		return room.Hp.GetValueOrDefault(attacker);
	}

	// A pvp player with no hit points left loses to the attacker: both records change, the winner's day
	// point counts, the ranks follow the scores, and the players leave the room.
	void DecidePvp(Room room, long attacker, List<AffectedTargetInfo> targets)
	{
		AffectedTargetInfo dead = targets.FirstOrDefault(t => room.Hp.GetValueOrDefault(t.object_id, 1) <= 0 && t.object_id != attacker);
		if (room.Ended || !IsPvp(room) || dead == null || attacker < 0 || attacker >= room.Players.Count)
			return;
		room.Ended = true;
		Character winner = room.Players[(int)attacker].Character, loser = room.Players[(int)dead.object_id].Character;
		PvpInfo w = winner.Info.pvpinfo ??= new PvpInfo(), l = loser.Info.pvpinfo ??= new PvpInfo();
		w.pvpstreak++;
		w.pvp_wincount++;
		w.pvp_myscore++;
		w.pvp_winstack_point++;
		l.pvpstreak = 0;
		l.pvp_losecount++;
		winner.DayPoints[MultiMode.PVP] = winner.DayPoints.GetValueOrDefault(MultiMode.PVP) + 1;
		PvpRank(winner);
		PvpRank(loser);
		Broadcast(room, MessageType.BroadcastPVPResultRepl, MessageType.Blame_BroadCastPvpResultRepl, new BroadCastPvpResultRepl
		{
			winner = winner.Info.name, loser = loser.Info.name,
			win_streak = w.pvpstreak, win_stack_point = w.pvp_winstack_point, win_win_count = w.pvp_wincount, win_lose_count = w.pvp_losecount,
			lose_streak = l.pvpstreak, lose_stack_point = l.pvp_winstack_point, lose_win_count = l.pvp_wincount, lose_lose_count = l.pvp_losecount,
		});
		// The match is over: its players leave the room, so that their next join makes or finds a new one.
		foreach (Session player in room.Members)
			player.Room = null;
		room.Members.Clear();
	}

	// The session leaves its room; the others hear who left.
	void LeaveRoom(Session s)
	{
		Room room = s.Room;
		if (room == null)
			return;
		room.Members.Remove(s);
		s.Room = null;
		if (room.Members.Count > 0 && s.Character != null)
			BroadcastParty(room, s.Character.Info.name);
	}
}
