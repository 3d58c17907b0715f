// The game server stand-in: items (equip, lock, new mark, jewels), goods, pets, skills and the
// tutorial. What comes from the game's tables (prices, upgrades, drops, rewards) is in the Forge, Shop,
// Growth and Rewards files.
using blame_messages;
using Fun;

namespace GameServer;

public sealed partial class FunapiGameServer
{
	static ItemInfo FindItem(Character c, long uid) => c?.Info.items.FirstOrDefault(i => i.uid == uid);

	static PetInfo FindPet(Character c, long index) => c?.Pets.FirstOrDefault(p => p.index == index);

	// An owned pet whose exp reached its level's (HeroMedalLvUpFactorData) goes up a level, its exp from 0.
	static PetInfo PetLevelUp(Character c, PetInfo sent)
	{
		PetInfo pet = sent == null ? null : FindPet(c, sent.index);
		if (pet == null || !pet.acquire || sent.exp < HeroMedalLvUpFactorData.GetSummonMaxExp((int)pet.exp_level))
			return null;
		pet.exp_level++;
		pet.exp = 0;
		return pet;
	}

	void RegisterItems()
	{
		On<EquipItemReq>(MessageType.EquipItemReq, (s, req) =>
		{
			// What was worn in the item's slot goes back to the inventory.
			ItemInfo item = FindItem(s.Character, req.item_uid);
			if (item != null && req.want_status == blame_messages.ItemStatus.Worn)
				foreach (ItemInfo worn in s.Character.Info.items.Where(i => i.status == blame_messages.ItemStatus.Worn && RowOf(i)?.SubKind == RowOf(item)?.SubKind))
					worn.status = blame_messages.ItemStatus.Normal;
			if (item != null)
				item.status = req.want_status;
			s.Reply(MessageType.EquipItem, MessageType.EquipItemRepl,
				new EquipItemRepl { error_code = item != null ? ErrorCode.SUCCESS : ErrorCode.INVALID_ID });
		});

		On<LockItemReq>(MessageType.LockItemReq, (s, req) =>
		{
			ItemInfo item = FindItem(s.Character, req.item_uid);
			if (item != null)
				item.islock = true;
			s.Reply(MessageType.SetLockItem, MessageType.LockItemRepl,
				new LockItemRepl { error_code = item != null ? ErrorCode.SUCCESS : ErrorCode.INVALID_ID, item_uid = req.item_uid });
		});

		On<UnLockItemReq>(MessageType.UnLockItemReq, (s, req) =>
		{
			ItemInfo item = FindItem(s.Character, req.item_uid);
			if (item != null)
				item.islock = false;
			s.Reply(MessageType.SetLockAllItem, MessageType.UnLockItemRepl,
				new UnLockItemRepl { error_code = item != null ? ErrorCode.SUCCESS : ErrorCode.INVALID_ID, item_uid = req.item_uid });
		});

		On<RemoveItemNewMarkReq>(MessageType.RemoveItemNewMarkReq, (s, req) =>
		{
			ItemInfo item = FindItem(s.Character, req.item_uid);
			if (item != null)
				item.isNew = false;
			s.Reply(MessageType.RemoveItemNewMarkRepl, MessageType.remove_item_new_mark_repl,
				new RemoveItemNewMarkRepl { error_code = item != null ? ErrorCode.ok : ErrorCode.INVALID_ID });
		});

		// A jewel set into a socket leaves the inventory; taken out, it is gone.
		On<EquipJewelReq>(MessageType.EquipJewelReq, (s, req) =>
		{
			ItemInfo item = FindItem(s.Character, req.item_uid);
			ItemInfo jewel = FindItem(s.Character, req.jewel_uid);
			var repl = new EquipJewelRepl { error_code = ErrorCode.INVALID_ID };
			if (item != null && jewel != null && item != jewel && item.jewels.All(j => j.socket != req.slot))
			{
				s.Character.Info.items.Remove(jewel);
				item.jewels.Add(new JewelInfo { socket = req.slot, id = (uint)jewel.id, option = jewel.options.FirstOrDefault() ?? new StatInfo(), inputTime = (int)Now });
				repl.error_code = ErrorCode.SUCCESS;
				repl.iteminfo = item;
			}
			s.Reply(MessageType.EquipJewel, MessageType.EquipJewelRepl, repl);
		});

		On<UnEquipJewelReq>(MessageType.UnEquipJewelReq, (s, req) =>
		{
			ItemInfo item = FindItem(s.Character, req.item_uid);
			int removed = item?.jewels.RemoveAll(j => j.socket == req.slot) ?? 0;
			s.Reply(MessageType.UnEquipJewel, MessageType.UnEquipJewelRepl, removed > 0
				? new UnEquipJewelRepl { error_code = ErrorCode.SUCCESS, iteminfo = item, slot = req.slot }
				: new UnEquipJewelRepl { error_code = ErrorCode.INVALID_ID });
		});

		// Gems spent (GEMS) or earned from the offer wall (ECONO); coins from the gold pocket.
		On<UseGoodsReq>(MessageType.UseGoodsReq, (s, req) =>
		{
			Character c = Selected(s);
			var repl = new UseGoodsRepl { error_code = ErrorCode.SUCCESS, cost_type = req.cost_type };
			if (c == null || req.value < 0)
				repl.error_code = ErrorCode.INVALID_REQUEST;
			else if (req.cost_type == CostType.GEMS)
			{
				if (c.Account.Cash < req.value)
					repl.error_code = ErrorCode.NOT_ENOUGH_CASH;
				else
					repl.remain_total = c.Account.Cash -= req.value;
			}
			else if (req.cost_type == CostType.ECONO)
				repl.remain_total = c.Account.Cash += req.value;
			else
			{
				repl.remain_total = c.Info.coin += req.value;
				repl.max_gain_total = c.Info.max_gaincoin = Math.Max(c.Info.max_gaincoin, c.Info.coin);
			}
			s.Reply(MessageType.UseGoods, MessageType.USE_GOODS_REPL, repl);
		});

		On<EquipPetReq>(MessageType.EquipPetReq, (s, req) =>
		{
			PetInfo pet = FindPet(s.Character, req.pet_index);
			if (pet != null)
			{
				foreach (PetInfo other in s.Character.Pets.Where(p => p.is_equip && p.equip_index == req.slot_index))
					other.is_equip = false;
				pet.is_equip = true;
				pet.equip_index = req.slot_index;
			}
			s.Reply(MessageType.EquipPet, MessageType.EQUIP_PET_REPL,
				new EquipPetRepl { error_code = pet != null ? ErrorCode.SUCCESS : ErrorCode.INVALID_REQUEST });
		});

		On<UnEquipPetReq>(MessageType.UnEquipPetReq, (s, req) =>
		{
			PetInfo pet = FindPet(s.Character, req.pet_index);
			if (pet != null)
				pet.is_equip = false;
			s.Reply(MessageType.UnEquipPet, MessageType.UNEQUIP_PET_REPL,
				new UnEquipPetRepl { error_code = pet != null ? ErrorCode.SUCCESS : ErrorCode.INVALID_REQUEST });
		});

		On<PetLevelUpReq>(MessageType.PetLevelUpReq, (s, req) =>
			s.Reply(MessageType.PetLevelUp, MessageType.PET_LEVEL_UP_REPL,
				new PetLevelUpRepl { error_code = PetLevelUp(Selected(s), req.mypets) != null ? ErrorCode.SUCCESS : ErrorCode.INVALID_REQUEST }));

		On<PetExpLevelUpReq>(MessageType.PetExpLevelUpReq, (s, req) =>
		{
			Character c = Selected(s);
			var repl = new PetExpLevelUpRepl { error_code = c != null ? ErrorCode.SUCCESS : ErrorCode.INVALID_REQUEST };
			repl.petinfos.AddRange(req.mypets.Select(p => PetLevelUp(c, p)).Where(p => p != null));
			s.Reply(MessageType.PetExpLevelUp, MessageType.PET_EXP_LEVEL_UP_REPL, repl);
		});

		// The pieces of the next grade (NpcManager.NextGradePieceCount) spent, one grade more, up to 5.
		On<PetGradeUpReq>(MessageType.PetGradeUpReq, (s, req) =>
		{
			PetInfo pet = req.petinfo == null ? null : FindPet(Selected(s), req.petinfo.index);
			long pieces = pet == null ? 0 : NpcManager.SUMMON_GRADE_PIECE_BASE << (int)(Math.Max(1, pet.grade) - 1);
			bool can = pet != null && pet.acquire && pet.grade < PetManager.Instance.m_SummonMaxGrade && pet.count >= pieces;
			if (can)
			{
				pet.count -= pieces;
				pet.grade++;
			}
			s.Reply(MessageType.PetGradeUp, MessageType.PET_GRADE_UP_REPL, can
				? new PetGradeUpRepl { error_code = ErrorCode.SUCCESS, petinfo = pet }
				: new PetGradeUpRepl { error_code = ErrorCode.INVALID_REQUEST });
		});

		// The two skills trade their slots.
		On<ChangeSkillSlotReq>(MessageType.ChangeSkillSlotReq, (s, req) =>
		{
			SkillInfo first = s.Character?.Skills.FirstOrDefault(k => k.id == req.skill_code1);
			SkillInfo second = s.Character?.Skills.FirstOrDefault(k => k.id == req.skill_code2);
			if (first != null && second != null)
				(first.slot_no, second.slot_no) = (second.slot_no, first.slot_no);
			s.Reply(MessageType.ChangeSkillSlotRepl, MessageType.change_skill_slot_repl,
				new ChangeSkillSlotRepl { error_code = first != null && second != null ? ErrorCode.ok : ErrorCode.INVALID_REQUEST });
		});

		On<ChangeStanceReq>(MessageType.ChangeStanceReq, (s, req) =>
		{
			Character c = Selected(s);
			if (c != null)
				c.Info.current_stance = req.stancetype;
			s.Reply(MessageType.ChangeStanceRepl, MessageType.change_stance_repl,
				new ChangeStanceRepl { error_code = c != null ? ErrorCode.ok : ErrorCode.INVALID_REQUEST });
		});

		On<SkipTutorialReq>(MessageType.SkipTutorialReq, (s, req) =>
		{
			Character c = Selected(s);
			if (c != null && req.is_skip)
				c.TutorialComplete = true;
			s.Reply(MessageType.SkipTutorialRepl, MessageType.SKIP_TUTORIAL_REPL, c != null
				? new SkipTutorialRepl { error_code = ErrorCode.SUCCESS, result_skip = req.is_skip }
				: new SkipTutorialRepl { error_code = ErrorCode.INVALID_REQUEST });
		});
	}
}
