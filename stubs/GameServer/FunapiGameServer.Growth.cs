// The game server stand-in: the character's growth (level ups by LEVELUP_DATA, the rebirth reward by
// MAP_DATA, skill points spent on and taken back from skills, revival) and the pet enchant.
using blame_messages;
using Fun;

namespace GameServer;

public sealed partial class FunapiGameServer
{
	void RegisterGrowth()
	{
		// The exp gained joins the character's; each NEXT_EXP of its level reached is a level, with the
		// new level's SKILL_POINT, up to CHAR_MAX_LV.
		On<PlayerLevelUpReq>(MessageType.PlayerLevelUpReq, (s, req) =>
		{
			Character c = Selected(s, req.character_uid);
			if (c == null)
			{
				s.Reply(MessageType.PlayerLevelUp, MessageType.PlayerLevelUpRepl, new PlayerLevelUpRepl { error_code = ErrorCode.FALSE_DATA_ACCESS });
				return;
			}
			CharacterInfo i = c.Info;
			int cls = (int)i.attrclass;
			i.exp += (long)req.gain_exp;
			var repl = new PlayerLevelUpRepl { error_code = ErrorCode.OK };
			while (i.level < Tables.MaxCharacterLevel && Tables.Levels.TryGetValue((cls, (int)i.level), out var row) && i.exp >= row.NextExp
				&& Tables.Levels.TryGetValue((cls, (int)i.level + 1), out var next))
			{
				i.level++;
				i.skillpoint1 += next.SkillPoint;
				repl.level = i.level;
				repl.my_skill_point = i.skillpoint1;
			}
			repl.exp = i.exp;
			s.Reply(MessageType.PlayerLevelUp, MessageType.PlayerLevelUpRepl, repl);
		});

		// InGameManager.SetRebirthRewardTotalGold: the REWARD_GOLD of every floor up to the current one,
		// a rebirth stone a floor above the rebirth floor, the current floor's REWARD_POTION. The
		// character starts again from its rebirth floor.
		On<RebirthRewardReq>(MessageType.RebirthRewardReq, (s, req) =>
		{
			Character c = Selected(s, req.character_uid);
			if (c == null)
			{
				s.Reply(MessageType.RebirthReward, MessageType.RebirthRewardRepl, new RebirthRewardRepl { error_code = ErrorCode.FALSE_DATA_ACCESS });
				return;
			}
			CharacterInfo i = c.Info;
			const int floorBase = InGameManager.FLOOR_STAGE_INDEX_BASE;
			long floor = Math.Max(1, i.currentstage);
			var repl = new RebirthRewardRepl { error_code = ErrorCode.OK };
			for (long f = 1; f <= floor; f++)
				if (Tables.Maps.TryGetValue((uint)(floorBase + f), out var map))
					i.gold += map.RewardGold;
			i.rebirth_stone += Math.Max(0, floor - i.rebirth_floor);
			if (Tables.Maps.TryGetValue((uint)(floorBase + floor), out var here) && here.PotionCode != 0 && here.PotionCount > 0)
			{
				AddPotion(c, here.PotionCode, here.PotionCount);
				repl.reward_potion.Add(new PotionInfo { code = here.PotionCode, count = here.PotionCount });
			}
			i.rebirthtimes++;
			i.max_rebirthtimes = Math.Max(i.max_rebirthtimes, i.rebirthtimes);
			i.currentstage = Math.Max(1, i.rebirth_floor);
			repl.total_gold = i.gold;
			repl.remain_rebirth_stone = i.rebirth_stone;
			repl.rebirth_floor = i.rebirth_floor;
			s.Reply(MessageType.RebirthReward, MessageType.RebirthRewardRepl, repl);
		});

		// An enchant of an owned pet takes an enchant stone.
		On<PetEnchantLevelReq>(MessageType.PetEnchantLevelReq, (s, req) =>
		{
			Character c = Selected(s);
			var repl = new PetEnchantLevelRepl { error_code = ErrorCode.SUCCESS };
			if (FindPet(c, req.pet_index) == null)
				repl.error_code = ErrorCode.INVALID_REQUEST;
			else if (c.Info.enchant_stone < 1)
				repl.error_code = ErrorCode.NOT_ENOUGH_ENCHANT_STONE;
			else
			{
				repl.remain_enchant_stone = --c.Info.enchant_stone;
				repl.remain_gold = c.Info.gold;
			}
			s.Reply(MessageType.PetEnchantLevelUp, MessageType.PET_ENCHANT_LEVEL_UP_REPL, repl);
		});

		// The points put into the stance's skills come back.
		On<ResetSkillReq>(MessageType.ResetSkillReq, (s, req) =>
		{
			Character c = Selected(s);
			if (c != null)
				foreach (SkillInfo skill in c.Skills.Where(k => k.stance == (long)req.stancetype))
				{
					c.Info.skillpoint1 += skill.first + skill.second + skill.third + skill.fourth;
					skill.first = skill.second = skill.third = skill.fourth = 0;
				}
			s.Reply(MessageType.ResetSkillRepl, MessageType.ResetSkillRepl,
				new ResetSkillRepl { error_code = c != null ? ErrorCode.SUCCESS : ErrorCode.INVALID_REQUEST });
		});

		// A skill point into one of the four attributes of an active skill of the class's first stance
		// whose open level the character has reached (UI_Skill.CheckCanUpSkillPoint), up to 5 (UI_Skill_Property.AddPoint).
		On<UpgradeSkillReq>(MessageType.UpgradeSkillReq, (s, req) =>
		{
			Character c = Selected(s);
			GameTables.StanceRow stance = c == null ? null : Tables.Stances.FirstOrDefault(r => r.ClassId == (int)c.Info.attrclass);
			int at = stance?.ActiveSkills.IndexOf(req.skill_code) ?? -1;
			bool open = at >= 0 && at < stance.OpenLevels.Count && c.Info.level >= stance.OpenLevels[at];
			ErrorCode code = ErrorCode.SUCCESS;
			SkillInfo skill = c?.Skills.FirstOrDefault(k => k.id == req.skill_code);
			long[] points = skill == null ? new long[4] : new[] { skill.first, skill.second, skill.third, skill.fourth };
			if (!open || req.slot < 1 || req.slot > 4 || c.Info.skillpoint1 < 1 || points[req.slot - 1] >= 5)
				code = ErrorCode.INVALID_REQUEST;
			else
			{
				if (skill == null)
					c.Skills.Add(skill = new SkillInfo { id = req.skill_code, stance = (long)StanceType.NORMAL_ATTACK, isopen = true });
				switch (req.slot)
				{
					case 1: skill.first++; break;
					case 2: skill.second++; break;
					case 3: skill.third++; break;
					default: skill.fourth++; break;
				}
				c.Info.skillpoint1--;
			}
			s.Reply(MessageType.UpgradeSkillRepl, MessageType.UpgradeSkillRepl, new UpgradeSkillRepl { error_code = code });
		});

		On<RisenReq>(MessageType.RisenReq, (s, req) =>
			s.Reply(MessageType.RisenRepl, MessageType.risen_repl, new RisenRepl { error_code = Selected(s) != null ? ErrorCode.ok : ErrorCode.require_login }));
	}
}
