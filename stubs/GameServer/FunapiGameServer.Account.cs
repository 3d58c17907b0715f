// The game server stand-in: sign-in and characters (Login, LogOut, CreateCharacter, DeleteCharacter,
// SelectCharacter), the client's saves (SimpleCharacterInfo, PutInCharacterInfo, PutInInventory,
// PutInPet, SyncDailyMissions, UpdateSkill) and the heartbeat.
using blame_messages;
using Fun;

namespace GameServer;

public sealed partial class FunapiGameServer
{
	static long Now => DateTimeOffset.UtcNow.ToUnixTimeSeconds();

	// The session's selected character when the request names it (uid 0: the request names none).
	static Character Selected(Session s, long uid = 0) =>
		s.Character != null && (uid == 0 || s.Character.Info.uid == uid) ? s.Character : null;

	void RegisterAccount()
	{
		On<LoginReq>(MessageType.LoginReq, (s, req) =>
		{
			if (string.IsNullOrEmpty(req.id))
			{
				s.Reply(MessageType.Login, MessageType.LoginRepl, new LoginRepl { error_code = ErrorCode.INVALID_ID });
				return;
			}
			// A client older than GAME_MIN_CLIENT_VERSION is told to update.
			if (int.TryParse(Environment.GetEnvironmentVariable("GAME_MIN_CLIENT_VERSION"), out int minVersion)
				&& (!int.TryParse(req.client_version, out int version) || version < minVersion))
			{
				s.Reply(MessageType.Login, MessageType.LoginRepl, new LoginRepl { error_code = ErrorCode.VERSION_CHECK });
				return;
			}
			// A changed id (a guest account linked to a platform id) takes the account over.
			string id = req.id;
			if (!string.IsNullOrEmpty(req.changed_id) && req.changed_id != "NONE" && req.changed_id != req.id)
			{
				if (!State.Accounts.ContainsKey(req.changed_id) && State.Accounts.Remove(req.id, out Account linked))
				{
					linked.Id = req.changed_id;
					State.Accounts[linked.Id] = linked;
				}
				id = req.changed_id;
			}
			if (!State.Accounts.TryGetValue(id, out Account account))
				State.Accounts[id] = account = new Account(id) { Cash = Tables.StartCash };
			foreach (Session other in SessionsOf(account).Where(o => o != s).ToList())
			{
				other.Reply(MessageType.BroadCastDuplicatedLogIn, MessageType.BroadCastDuplicatedLogInRepl,
					new BroadCastDuplicatedLogInRepl { error_code = ErrorCode.ALREADY_LOGINED });
				LeaveRoom(other);
				other.Account = null;
				other.Character = null;
			}
			s.Account = account;
			s.Character = null;
			var repl = new LoginRepl { error_code = ErrorCode.OK, current_time = Now, cash = (long)account.Cash };
			repl.characters.AddRange(account.Characters.Select(c => c.Info));
			if (account.LastSelected != 0)
				repl.select_character = account.LastSelected;
			s.Reply(MessageType.Login, MessageType.LoginRepl, repl);
		});

		On<LogOutReq>(MessageType.LogOutReq, (s, req) =>
		{
			LeaveRoom(s);
			s.Reply(MessageType.LogOut, MessageType.LogOutRepl, new LogOutRepl { error_code = ErrorCode.OK });
			s.Closing = true;
		});

		On<HeartBeatReq>(MessageType.HeartBeatReq, (s, req) =>
			s.Reply(MessageType.HeartBeatRepl, MessageType.heartbeat_repl, req));

		On<CreateCharacterReq>(MessageType.CreateCharacterReq, (s, req) =>
		{
			var repl = new CreateCharacterRepl();
			if (s.Account == null)
				repl.error_code = ErrorCode.NO_EXIST;
			else if (string.IsNullOrWhiteSpace(req.name) || State.FindCharacter(req.name) != null)
				repl.error_code = ErrorCode.DUPLICATED_ID;
			else
			{
				var info = new CharacterInfo
				{
					uid = State.NewUid(), name = req.name, attrclass = req.attrclass, level = 1,
					current_stance = StanceType.NORMAL_ATTACK, currentstage = 1, max_floor = 1, gold = Tables.StartGold, coin = Tables.StartCoin,
					pvpinfo = new PvpInfo(), extendinventorySlotCount = Tables.StartInvenSlot,
				};
				var character = new Character(s.Account, info);
				// The active skills of the class's first stance, no points in them, in its four slots.
				GameTables.StanceRow stance = Tables.Stances.FirstOrDefault(r => r.ClassId == (int)req.attrclass);
				if (stance != null)
					character.Skills.AddRange(stance.ActiveSkills.Select((id, at) => new SkillInfo { id = id, slot_no = at + 1, stance = (long)StanceType.NORMAL_ATTACK }));
				// The stat books of the shop (SHOP_TYPE 1), not read yet (level 0): the hero's powers read them.
				character.MyShop.AddRange(Tables.Shop.Where(r => r.ShopType == GameTables.ShopStatItem).Select(r => r.Index).Distinct()
					.Select(code => new MyShopInfo { code = code }));
				// The starting armour (SET_ITEM_DATA's set 1) of the class, worn.
				foreach (GameTables.ItemRow row in Tables.Items.Values.Where(r => r.SetGroup == 1 && r.ClassKind == (int)req.attrclass))
					GiveItem(character, row, 0).status = blame_messages.ItemStatus.Worn;
				// The first pet, the summon list's first (a pet's index is its place in that list; first_pet_index counts from 1).
				character.Pets.Add(new PetInfo { index = 0, cont_index = 0, grade = 1, exp_level = 1, acquire = true, is_acquire = true, count = 1 });
				s.Account.Characters.Add(character);
				repl.error_code = ErrorCode.OK;
				repl.character = info;
				repl.first_pet_index = 1;
			}
			s.Reply(MessageType.CreateCharacter, MessageType.CreateCharacterRepl, repl);
		});

		On<DeleteCharacterReq>(MessageType.DeleteCharacterReq, (s, req) =>
		{
			Character character = s.Account?.Characters.FirstOrDefault(c => c.Info.uid == req.character_uid);
			if (character != null)
			{
				s.Account.Characters.Remove(character);
				if (s.Character == character)
					s.Character = null;
				if (s.Account.LastSelected == req.character_uid)
					s.Account.LastSelected = 0;
			}
			s.Reply(MessageType.DeleteCharacter, MessageType.DeleteCharacterRepl,
				new DeleteCharacterRepl { error_code = character != null ? ErrorCode.OK : ErrorCode.NO_EXIST });
		});

		On<SelectCharacterReq>(MessageType.SelectCharacterReq, (s, req) =>
		{
			Character c = s.Account?.Characters.FirstOrDefault(x => x.Info.uid == req.character_uid);
			if (c == null)
			{
				s.Reply(MessageType.SelectCharacterRepl, MessageType.SelectCharacterRepl, new SelectCharacterRepl { error_code = ErrorCode.INVALID_ID });
				return;
			}
			s.Character = c;
			s.Account.LastSelected = c.Info.uid;
			c.LastSeen = Now;
			var repl = new SelectCharacterRepl
			{
				error_code = ErrorCode.OK, select_character = c.Info,
				mailbox_tab_new_0 = c.MailboxNew[0], mailbox_tab_new_1 = c.MailboxNew[1], mailbox_tab_new_2 = c.MailboxNew[2],
				tutorial_type = c.TutorialType, tutorial_step = c.TutorialStep, tutorial_is_complete = c.TutorialComplete,
				remain_cash = s.Account.Cash,
			};
			repl.missions.AddRange(c.Missions);
			repl.skills.AddRange(c.Skills);
			repl.potions.AddRange(c.Potions);
			repl.myshop.AddRange(c.MyShop);
			repl.mypets.AddRange(c.Pets);
			repl.purchasedShop_TimeInfo.AddRange(c.Purchased);
			s.Reply(MessageType.SelectCharacterRepl, MessageType.SelectCharacterRepl, repl);
		});

		On<SimpleCharacterInfoReq>(MessageType.SimpleCharacterInfoReq, (s, req) =>
		{
			Character c = Selected(s, req.character_uid);
			if (c != null)
			{
				CharacterInfo i = c.Info;
				i.level = req.character_level;
				i.exp = req.character_exp;
				i.skillpoint1 = req.skillpoint_1;
				i.playtime = req.pi_playtime;
				i.total_playtime = req.pi_total_playtime;
				i.killmonster = req.pi_killmonster;
				i.total_killmonster = req.pi_total_killmonster;
				i.gaingold = req.pi_gaingold;
				i.max_gaingold = req.pi_max_gaingold;
				i.gold = req.total_gold;
				// The equipped pets' exp gained in play (their levels come from PetExpLevelUp).
				foreach (PetInfo pet in req.petinfo)
					if (FindPet(c, pet.index) is PetInfo kept)
						kept.exp = pet.exp;
			}
			s.Reply(MessageType.SimpleCharacterInfoRepl, MessageType.SimpleCharacterInfoRepl,
				new SimpleCharacterInfoRepl { error_code = c != null ? ErrorCode.OK : ErrorCode.FALSE_DATA_ACCESS });
		});

		On<PutInCharacterInfoReq>(MessageType.PutInCharacterInfoReq, (s, req) =>
		{
			Character c = Selected(s, req.character_uid);
			if (c == null)
			{
				s.Reply(MessageType.PutInCharacterInfoRepl, MessageType.PUT_IN_CHARACTER_INFO_REPL,
					new PutInCharacterInfoRepl { error_code = ErrorCode.FALSE_DATA_ACCESS });
				return;
			}
			CharacterInfo i = c.Info;
			i.level = req.character_level;
			i.exp = req.character_exp;
			i.rebirthtimes = req.rebirthtimes;
			i.skillpoint1 = req.skillpoint_1;
			i.max_floor = Math.Max(i.max_floor, req.pi_max_floor);
			i.max_rebirthtimes = req.pi_max_rebirthtimes;
			i.playtime = req.pi_playtime;
			i.total_playtime = req.pi_total_playtime;
			i.killmonster = req.pi_killmonster;
			i.total_killmonster = req.pi_total_killmonster;
			i.gaingold = req.pi_gaingold;
			i.max_gaingold = req.pi_max_gaingold;
			i.gold = req.gold;
			i.savedversion = req.savedversion;
			// 416 marks the save after a rebirth (ReceiveRebirthReward), whose floor the rebirth has set.
			if (req.stageSelectNum > 0 && req.stageSelectNum != 416)
				i.currentstage = req.stageSelectNum;
			c.Skills = req.skills;
			// A reward taken stays taken: the client's save carries the counts only.
			foreach (MissionInfo m in req.missions)
				m.is_reward |= c.Missions.Any(o => o.index == m.index && o.is_reward);
			c.Missions = req.missions;
			c.Potions = req.potions;
			c.TutorialType = req.tutorial_type;
			c.TutorialStep = req.tutorial_step;
			c.TutorialComplete = req.tutorial_is_complete;
			s.Reply(MessageType.PutInCharacterInfoRepl, MessageType.PUT_IN_CHARACTER_INFO_REPL,
				new PutInCharacterInfoRepl { error_code = ErrorCode.SUCCESS, current_stage = i.currentstage, max_stage = i.max_floor });
		});

		On<PutInInventoryReq>(MessageType.PutInInventoryReq, (s, req) =>
		{
			Character c = Selected(s, req.character_uid);
			if (c != null)
			{
				// Materials stay the server's stock: the client's save carries no stack counts.
				List<ItemInfo> saved = req.citeminfo.Where(i => !IsMaterial(i.code)).Select(i => ToItemInfo(i, FindItem(c, i.uids))).ToList();
				c.Info.items.Clear();
				c.Info.items.AddRange(saved);
				c.Info.gold = req.total_gold;
			}
			s.Reply(MessageType.PutInInventory, MessageType.PutInInventoryRepl,
				new PutInInventoryRepl { error_code = c != null ? ErrorCode.OK : ErrorCode.FALSE_DATA_ACCESS });
		});

		On<PutInPetReq>(MessageType.PutInPetReq, (s, req) =>
		{
			Character c = Selected(s, req.character_uid);
			if (c != null)
			{
				// The summon screen's save: the new marks it has seen.
				foreach (PetInfo pet in req.mypets)
					if (FindPet(c, pet.index) is PetInfo kept)
						kept.is_acquire = pet.is_acquire;
				c.Info.gold = req.total_gold;
			}
			s.Reply(MessageType.PutInPet, MessageType.PutInPetRepl,
				new PutInPetRepl { error_code = c != null ? ErrorCode.OK : ErrorCode.FALSE_DATA_ACCESS });
		});

		On<SyncDailyMissionsReq>(MessageType.SyncDailyMissionsReq, (s, req) =>
		{
			Character c = Selected(s, req.character_uid);
			if (c != null)
			{
				// A new day: the daily missions the client lists start over, the others stay.
				c.Missions.RemoveAll(m => req.missions.Any(d => d.index == m.index));
				c.Missions.AddRange(req.missions);
			}
			s.Reply(MessageType.SyncDailyMissionsRepl, MessageType.SyncDailyMissionsRepl,
				new SyncDailyMissionsRepl { error_code = c != null ? ErrorCode.OK : ErrorCode.FALSE_DATA_ACCESS });
		});

		// The client's skills and spare points, kept when they hold no more points than the character
		// owns (LEVELUP_DATA's SKILL_POINT of each level reached, and the points bought), none past 5.
		On<UpdateSkillReq>(MessageType.UpdateSkillReq, (s, req) =>
		{
			Character c = Selected(s);
			long owned = c == null ? 0 : c.PurchasedSkillPoints + Enumerable.Range(2, Math.Max(0, (int)c.Info.level - 1))
				.Sum(l => Tables.Levels.TryGetValue(((int)c.Info.attrclass, l), out var row) ? row.SkillPoint : 0);
			bool fair = c != null && req.skillpoint >= 0 && req.skills.Sum(k => k.first + k.second + k.third + k.fourth) + req.skillpoint <= owned
				&& req.skills.All(k => new[] { k.first, k.second, k.third, k.fourth }.All(p => p >= 0 && p <= 5));
			if (fair)
			{
				c.Skills = req.skills;
				c.Info.skillpoint1 = req.skillpoint;
			}
			s.Reply(MessageType.UpgradeSkill, MessageType.UPDATE_SKILL_REPL,
				new UpdateSkillRepl { error_code = fair ? ErrorCode.OK : ErrorCode.FALSE_DATA_ACCESS });
		});
	}

	// An item as the client saves it (ClintItemDBInfo), in the shape the server hands out (ItemInfo). The
	// save's jewels carry no socket or option: those of the item the server knows stay.
	static ItemInfo ToItemInfo(ClintItemDBInfo item, ItemInfo known)
	{
		var info = new ItemInfo { id = item.code, uid = item.uids, level = item.level, status = item.equipState, gettime = Now };
		info.stats.AddRange(item.statInfo);
		info.options.AddRange(item.rand_option.Select(o => new StatInfo { type = o.affect, value = o.value }));
		info.jewels.AddRange(known?.jewels ?? item.jewels);
		foreach (ItemSocketProperty socket in item.socket_prop)
		{
			while (info.socketProps.Count <= socket.socketIdx)
				info.socketProps.Add(new SocketProp());
			info.socketProps[(int)socket.socketIdx].grade = socket.jewel_kind;
		}
		return info;
	}
}
