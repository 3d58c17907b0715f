// The game server stand-in: the smithy and the inventory (toughen, advance, dismantle, make, compose
// items and jewels, sell, extend the slots) and the items and pets a monster drops. Prices, sell values,
// recipes, the new item's rolls and the drop boxes come from the game's tables (GameTables), by the
// rules the client shows for them. Materials are the character's stock (CharacterInfo.materials).
using blame_messages;
using Fun;

namespace GameServer;

public sealed partial class FunapiGameServer
{
	GameTables.ItemRow RowOf(ItemInfo item) => item != null && Tables.Items.TryGetValue((uint)item.id, out var row) ? row : null;

	// A stackable item (STACK_COUNT above 1) is a material: the client keeps it as a stack.
	bool IsMaterial(uint code) => Tables.Items.TryGetValue(code, out var row) && row.StackCount > 1;

	// The slots the inventory has (CharacterInfo.extendinventorySlotCount), items and material stacks in them.
	bool InventoryFull(Character c) =>
		c.Info.items.Count + c.Info.materials.Count >= Math.Max(c.Info.extendinventorySlotCount, Tables.StartInvenSlot);

	MaterialInfo AddMaterial(Character c, uint code, long count)
	{
		MaterialInfo stock = c.Info.materials.FirstOrDefault(m => m.material_index == code);
		if (stock == null)
			c.Info.materials.Add(stock = new MaterialInfo { material_index = code });
		stock.remain += count;
		if (stock.remain <= 0)
			c.Info.materials.Remove(stock);
		return new MaterialInfo { material_index = code, remain = Math.Max(0, stock.remain), value = count };
	}

	long MaterialCount(Character c, uint code) => c.Info.materials.Where(m => m.material_index == code).Sum(m => m.remain);

	// An item the character may give up: owned, not worn.
	static bool Spendable(ItemInfo item) => item != null && item.status == blame_messages.ItemStatus.Normal;

	ItemInfo GiveItem(Character c, GameTables.ItemRow row, long level)
	{
		ItemInfo item = Tables.NewItem(row, State.NewUid(), level, rng);
		c.Info.items.Add(item);
		return item;
	}

	// A pet of the summon list (its content index) joins the character's pets, or one more of it.
	PetInfo GivePet(Character c, int slot, long count)
	{
		PetInfo pet = c.Pets.FirstOrDefault(p => p.cont_index % 1000 == slot);
		if (pet == null)
			c.Pets.Add(pet = new PetInfo { index = slot, cont_index = slot, grade = 1, exp_level = 1 });
		pet.acquire = pet.is_acquire = true;
		pet.count += count;
		return pet;
	}

	void RegisterForge()
	{
		// One level up for the gold price of that level (UI_Toughen), the offered items (not locked) spent.
		On<UpgradeItemReq>(MessageType.UpgradeItemReq, (s, req) =>
		{
			Character c = Selected(s);
			ItemInfo item = FindItem(c, req.item_uid);
			GameTables.ItemRow row = RowOf(item);
			List<ItemInfo> offers = req.offeritem_uids.Select(uid => FindItem(c, uid)).ToList();
			var repl = new UpgradeItemRepl { error_code = ErrorCode.SUCCESS };
			double price = row == null ? 0 : Tables.ItemPrice(row, item.level + 1);
			if (row == null || offers.Any(o => !Spendable(o) || o.islock || o == item) || offers.Distinct().Count() != offers.Count)
				repl.error_code = ErrorCode.INVALID_ID;
			else if (item.level >= row.MaxLevel)
				repl.error_code = ErrorCode.ERR_ITEM_LEVELUP;
			else if (c.Info.gold < price)
				repl.error_code = ErrorCode.kNotEnoughGold;
			else
			{
				c.Info.gold -= price;
				offers.ForEach(o => c.Info.items.Remove(o));
				item.level++;
				repl.item = item;
				repl.is_add_upgrade_chance = false;
				repl.wallet = Wallet(RewardType.Gold, c.Info.gold);
			}
			s.Reply(MessageType.UpgradeItem, MessageType.UpgradeItemRepl, repl);
		});

		// An item at its top level with a next grade (CHANGE_GRADE) becomes that item, with that item's
		// SOCKET_COUNT sockets: the old ones kept, a new one rolled as a new item's. The reply carries it.
		On<AdvanceItemReq>(MessageType.AdvanceItemReq, (s, req) =>
		{
			ItemInfo item = FindItem(Selected(s), req.item_uid);
			GameTables.ItemRow row = RowOf(item);
			bool can = row != null && row.ChangeGrade != 0 && item.level >= row.MaxLevel && Tables.Items.ContainsKey(row.ChangeGrade);
			if (can)
			{
				item.id = row.ChangeGrade;
				item.level = 0;
				item.socketProps.AddRange(Tables.NewItem(Tables.Items[row.ChangeGrade], item.uid, 0, rng).socketProps.Skip(item.socketProps.Count));
			}
			s.Reply(MessageType.AdvanceItem, MessageType.AdvanceItemRepl,
				new AdvanceItemRepl { error_code = can ? ErrorCode.SUCCESS : row == null ? ErrorCode.INVALID_ID : ErrorCode.INVALID_REQUEST, item = can ? item : null });
		});

		// The item's DIS_PRICE in gold; its dismantle row (DISMANTLE_ID) gives its material, with that
		// row's PERCENTAGE of chance.
		On<DismantleItemReq>(MessageType.DismantleItemReq, (s, req) =>
		{
			Character c = Selected(s);
			ItemInfo item = FindItem(c, req.item_uid);
			GameTables.ItemRow row = RowOf(item);
			var repl = new DismantleItemRepl { error_code = ErrorCode.SUCCESS };
			if (row == null || !Spendable(item))
				repl.error_code = ErrorCode.INVALID_ID;
			else if (!Tables.Dismantles.TryGetValue(row.DismantleId, out var dismantle))
				repl.error_code = ErrorCode.INVALID_REQUEST;
			else if (c.Info.gold < row.DisPrice)
				repl.error_code = ErrorCode.kNotEnoughGold;
			else
			{
				c.Info.gold -= row.DisPrice;
				c.Info.items.Remove(item);
				long count = rng.NextDouble() * 100 < dismantle.Percentage ? dismantle.Count : 0;
				repl.getmaterial = AddMaterial(c, dismantle.Material, count);
				repl.wallet = Wallet(RewardType.Gold, c.Info.gold);
			}
			s.Reply(MessageType.DismantleItem, MessageType.DismantleItemRepl, repl);
		});

		// A recipe of ITEM_MAKE_DATA that makes the item: its MAKE_PRICE in gold and its materials.
		On<MakeItemReq>(MessageType.MakeItemReq, (s, req) =>
		{
			Character c = Selected(s);
			GameTables.MakeRow recipe = Tables.Makes.FirstOrDefault(m => m.Item == req.item_index || m.Item2 == req.item_index);
			var repl = new MakeItemRepl { error_code = ErrorCode.SUCCESS };
			if (c == null || recipe == null || !Tables.Items.TryGetValue((uint)req.item_index, out var row))
				repl.error_code = ErrorCode.INVALID_ID;
			else if (c.Info.gold < recipe.Price)
				repl.error_code = ErrorCode.kNotEnoughGold;
			else if (recipe.Materials.GroupBy(m => m.Code).Any(g => MaterialCount(c, g.Key) < g.Sum(m => m.Count)))
				repl.error_code = ErrorCode.NO_EXIST;
			else if (InventoryFull(c))
				repl.error_code = ErrorCode.OVER_INVEN_ITEM_COUNT;
			else
			{
				c.Info.gold -= recipe.Price;
				recipe.Materials.ForEach(m => AddMaterial(c, m.Code, -m.Count));
				repl.Getitem = GiveItem(c, row, 0);
			}
			s.Reply(MessageType.MakeItem, MessageType.MakeItemRepl, repl);
		});

		// Two jewels, or two items, of one grade at their top level (UI_Composition's filter) make the
		// next grade of the first (CHANGE_GRADE).
		ErrorCode Compose(Session s, long firstUid, long secondUid, int kind, out ItemInfo made)
		{
			made = null;
			Character c = Selected(s);
			ItemInfo first = FindItem(c, firstUid), second = FindItem(c, secondUid);
			GameTables.ItemRow a = RowOf(first), b = RowOf(second);
			if (a == null || b == null || first == second || !Spendable(first) || !Spendable(second))
				return ErrorCode.INVALID_ID;
			if ((a.Kind == GameTables.KindJewel) != (kind == GameTables.KindJewel) || (b.Kind == GameTables.KindJewel) != (kind == GameTables.KindJewel)
				|| a.Grade != b.Grade || first.level < a.MaxLevel || second.level < b.MaxLevel || a.ChangeGrade == 0 || b.ChangeGrade == 0
				|| !Tables.Items.TryGetValue(a.ChangeGrade, out var next))
				return ErrorCode.INVALID_REQUEST;
			c.Info.items.Remove(first);
			c.Info.items.Remove(second);
			made = GiveItem(c, next, 0);
			return ErrorCode.kSuccess;
		}

		On<ComposeJewelReq>(MessageType.ComposeJewelReq, (s, req) =>
		{
			ErrorCode code = Compose(s, req.first_jewel_uid, req.second_jewel_uid, GameTables.KindJewel, out ItemInfo made);
			s.Reply(MessageType.ComposeJewelRepl, MessageType.blame_ComposeJewelRepl, new ComposeJewelRepl { error_code = code, new_jewel = made });
		});

		On<ComposeItemReq>(MessageType.ComposeItemReq, (s, req) =>
		{
			ErrorCode code = Compose(s, req.first_item_uid, req.second_item_uid, GameTables.KindEquip, out ItemInfo made);
			s.Reply(MessageType.ComposeItemRepl, MessageType.blame_ComposeItemRepl, new ComposeItemRepl { error_code = code, new_item = made });
		});

		// Items not worn sell for their sell value (GameTables.SellPrice), in gold.
		On<SellItemReq>(MessageType.SellItemReq, (s, req) =>
		{
			Character c = Selected(s);
			List<ItemInfo> items = req.offeritem_uids.Distinct().Select(uid => FindItem(c, uid)).ToList();
			var repl = new SellItemRepl { error_code = ErrorCode.kSuccess };
			if (items.Count == 0 || items.Any(i => !Spendable(i) || RowOf(i) == null))
				repl.error_code = ErrorCode.INVALID_ID;
			else
			{
				foreach (ItemInfo item in items)
				{
					repl.gain += Tables.SellPrice(RowOf(item), item.level);
					c.Info.items.Remove(item);
					repl.removeItem_uids.Add(item.uid);
				}
				c.Info.gold += repl.gain;
			}
			s.Reply(MessageType.SellItemRepl, MessageType.blame_SellItemRepl, repl);
		});

		// ADD_INVEN_SLOT more slots for (extensions so far + 1) x ADD_INVEN_CASH gems, up to ADD_INVEN_COUNT
		// extensions (UI_InventoryItems).
		On<ExtendInvenSlotReq>(MessageType.ExtendInvenSlotReq, (s, req) =>
		{
			Character c = Selected(s);
			var repl = new ExtendInvenSlotRepl { error_code = ErrorCode.ok };
			long price = c == null ? 0 : (c.Info.extendInventoryCount + 1) * Tables.AddInvenCash;
			if (c == null)
				repl.error_code = ErrorCode.require_login;
			else if (c.Info.extendInventoryCount >= Tables.AddInvenCount)
				repl.error_code = ErrorCode.INVALID_REQUEST;
			else if (c.Account.Cash < price)
				repl.error_code = ErrorCode.NOT_ENOUGH_CASH;
			else
			{
				repl.remain_cash = c.Account.Cash -= price;
				repl.extended_slot_count = c.Info.extendinventorySlotCount = Math.Max(c.Info.extendinventorySlotCount, Tables.StartInvenSlot) + Tables.AddInvenSlot;
				repl.extended_count = ++c.Info.extendInventoryCount;
			}
			s.Reply(MessageType.ExtendInvenSlotRepl, MessageType.extend_inven_slot_repl, repl);
		});

		// A monster's drop: an item of the random box group (a slot by SLOT_RATE, stepped back while the
		// character's floor is below its LIMIT_STAGE; an item of its tier and grade for the character's
		// class, or an accessory; its level near the worn item of that slot), or a pet of the pet group (a
		// row by SLOT_RATE, its ITEM_TIER the pet's place in the summon list).
		On<DropItemReq>(MessageType.DropItemReq, (s, req) =>
		{
			Character c = Selected(s);
			var repl = new DropItemRepl { error_code = ErrorCode.OK, is_boss = req.is_boss };
			if (c == null)
				repl.error_code = ErrorCode.FALSE_DATA_ACCESS;
			else if (!Tables.Boxes.TryGetValue(req.drop_reward_group_id, out var group) || req.drop_type != DropType.Item && req.drop_type != DropType.Pet)
				repl.error_code = ErrorCode.INVALID_REQUEST;
			else if (req.drop_type == DropType.Pet)
			{
				int pet = (GameTables.Roll(group, b => b.Rate, rng)?.Tier ?? 0) - 1;
				if (Tables.Pets.Contains(pet))
					repl.droppet = GivePet(c, pet, 1);
				else
					repl.error_code = ErrorCode.INVALID_REQUEST;
			}
			else if (InventoryFull(c))
				repl.error_code = ErrorCode.OVER_INVEN_ITEM_COUNT;
			else
			{
				int at = group.IndexOf(GameTables.Roll(group, b => b.Rate, rng));
				while (at >= 0 && c.Info.currentstage < group[at].LimitStage)
					at--;
				GameTables.BoxRow box = at >= 0 ? group[at] : null;
				List<GameTables.ItemRow> candidates = box == null ? new() : Tables.Items.Values.Where(r => r.Tier == box.Tier && r.Grade == box.Grade
					&& (box.ItemType == 3 ? r.SubKind >= GameTables.SubNecklace && r.SubKind <= GameTables.SubEarring
						: box.ItemType == GameTables.KindJewel ? r.Kind == GameTables.KindJewel
						: r.Kind == GameTables.KindEquip && r.SubKind < GameTables.SubNecklace && (r.ClassKind == 0 || r.ClassKind == (int)c.Info.attrclass))).ToList();
				if (candidates.Count == 0)
					repl.error_code = ErrorCode.INVALID_REQUEST;
				else
				{
					GameTables.ItemRow row = candidates[rng.Next(candidates.Count)];
					ItemInfo worn = c.Info.items.FirstOrDefault(i => i.status == blame_messages.ItemStatus.Worn && RowOf(i)?.SubKind == row.SubKind);
					long level = worn == null ? 0 : Math.Max(1, rng.Next((int)worn.level - 3, (int)worn.level + 3));
					repl.dropitem = GiveItem(c, row, level);
				}
			}
			s.Reply(MessageType.DropItem, MessageType.DropItemRepl, repl);
		});
	}
}
