// The game server stand-in: the shop (products of SHOP_DATA: gold and coin boxes, stat books, potions,
// skill points, packages, pet random boxes), skill points and multi-play tickets bought with gems, and
// the free gift (drop group 10000 of NPC_DROP_DATA, as UI_FreeGiftButton reads it). A product bought
// with real money needs a store receipt, which the stand-in cannot check: it answers that the receipt is
// not valid.
using blame_messages;
using Fun;

namespace GameServer;

public sealed partial class FunapiGameServer
{
	const int FreeGiftDropGroup = 10000;

	// eDROP_TYPE values the free gift gives.
	const long DropGold = 1, DropCoin = 2, DropCash = 3, DropGoldAd = 8, DropCoinAd = 9, DropCashAd = 10, DropPotionHeal = 11, DropPotionGameSpeed = 13;

	// The wallet a price is paid from: gold, gems or coins (ShopData.eNCOST_TYPE); a free price always.
	static bool CanPay(Character c, int costType, long price) => costType switch
	{
		GameTables.CostGold => c.Info.gold >= price,
		GameTables.CostCash => c.Account.Cash >= price,
		GameTables.CostCoin => c.Info.coin >= price,
		GameTables.CostFree => true,
		_ => false,
	};

	static void Pay(Character c, int costType, long price)
	{
		if (costType == GameTables.CostGold)
			c.Info.gold -= price;
		else if (costType == GameTables.CostCash)
			c.Account.Cash -= price;
		else if (costType == GameTables.CostCoin)
			c.Info.coin -= price;
	}

	// The shop's answer to a price that can't be paid.
	static ErrorCode ShortOf(int costType) =>
		costType == GameTables.CostCash ? ErrorCode.not_enough_gem : costType == GameTables.CostCoin ? ErrorCode.not_enough_coin : ErrorCode.kNotEnoughGold;

	static void AddCoin(Character c, double coin)
	{
		c.Info.coin += coin;
		c.Info.max_gaincoin = Math.Max(c.Info.max_gaincoin, c.Info.coin);
	}

	// A purchase counted under its product (ShopPurchasedInfo).
	static ShopPurchasedInfo Purchased(Character c, long shopCode)
	{
		ShopPurchasedInfo bought = c.Purchased.FirstOrDefault(p => p.shop_code == shopCode);
		if (bought == null)
			c.Purchased.Add(bought = new ShopPurchasedInfo { shop_code = shopCode });
		return bought;
	}

	static bool OverLimit(Character c, GameTables.ShopRow row) =>
		row.ItemLimit != 0 && (c.Purchased.FirstOrDefault(p => p.shop_code == row.Index)?.count ?? 0) >= row.ItemLimitMax;

	static PotionInfo AddPotion(Character c, long code, long count)
	{
		PotionInfo potion = c.Potions.FirstOrDefault(p => p.code == code);
		if (potion == null)
			c.Potions.Add(potion = new PotionInfo { code = code });
		potion.count += count;
		return potion;
	}

	void RegisterShop()
	{
		// The gold box a shop code names: its COST_VALUE paid, its ITEM_VALUE of gold given.
		On<PurchaseGoldBoxReq>(MessageType.PurchaseGoldBoxReq, (s, req) =>
		{
			Character c = Selected(s);
			GameTables.ShopRow row = Tables.Shop.FirstOrDefault(r => r.Index == req.shop_code && r.ItemType == GameTables.GiveGold);
			var repl = new PurchaseGoldBoxRepl { error_code = ErrorCode.SUCCESS };
			if (c == null || row == null)
				repl.error_code = ErrorCode.INVALID_REQUEST;
			else if (!CanPay(c, row.CostType, row.CostValue))
				repl.error_code = row.CostType == GameTables.CostCash ? ErrorCode.NOT_ENOUGH_CASH : ErrorCode.kNotEnoughGold;
			else
			{
				Pay(c, row.CostType, row.CostValue);
				c.Info.gold += row.ItemValue;
				repl.remain_cash = c.Account.Cash;
				repl.add_gold = row.ItemValue;
			}
			s.Reply(MessageType.PurchaseGoldBoxRepl, MessageType.PURCHASE_GOLD_BOX_REPL, repl);
		});

		// The coin box of the inventory's gold shop (SHOP_TYPE INVENTORY_POPUP_GOLD, ITEM_TYPE COIN).
		On<PurchaseCoinBoxReq>(MessageType.PurchaseCoinBoxReq, (s, req) =>
		{
			Character c = Selected(s);
			GameTables.ShopRow row = Tables.Shop.FirstOrDefault(r => r.ShopType == GameTables.ShopInventoryPopupGold && r.ItemType == GameTables.GiveCoin);
			var repl = new PurchaseCoinBoxRepl { error_code = ErrorCode.SUCCESS };
			if (c == null || row == null)
				repl.error_code = ErrorCode.INVALID_REQUEST;
			else if (!CanPay(c, row.CostType, row.CostValue))
				repl.error_code = row.CostType == GameTables.CostCash ? ErrorCode.NOT_ENOUGH_CASH : ErrorCode.kNotEnoughGold;
			else
			{
				Pay(c, row.CostType, row.CostValue);
				AddCoin(c, row.ItemValue);
				repl.remain_cash = c.Account.Cash;
				repl.remain_coin = c.Info.coin;
				repl.max_coin = c.Info.max_gaincoin;
			}
			s.Reply(MessageType.PurchaseCoinBoxRepl, MessageType.PURCHASE_COIN_BOX_REPL, repl);
		});

		// A product: every row of its INDEX is given (a package has several), for the first row's price
		// (a stat book's price by the level it buys, up to its stat's MAX_STAT_* level).
		On<PurchaseShopItemReq>(MessageType.PurchaseShopItemReq, (s, req) =>
		{
			Character c = Selected(s);
			List<GameTables.ShopRow> rows = Tables.Shop.Where(r => r.Index == req.shopindex).ToList();
			GameTables.ShopRow first = rows.FirstOrDefault();
			var repl = new PurchaseShopItemRepl { error_code = ErrorCode.ok, shopindex = req.shopindex };
			MyShopInfo owned = c?.MyShop.FirstOrDefault(m => m.code == req.shopindex);
			long price = first == null ? 0 : Tables.ShopCost(first, owned?.level ?? 0);
			if (c == null)
				repl.error_code = ErrorCode.require_login;
			else if (first == null || first.ItemType == GameTables.GivePetRandomBox || c.Info.level < first.LevelLimit
				|| rows.Any(r => r.ItemType == GameTables.GiveSummon && !Tables.Pets.Contains((int)r.ItemValue)))
				repl.error_code = ErrorCode.INVALID_REQUEST;
			else if (first.CostType == GameTables.CostRealMoney)
				repl.error_code = ErrorCode.validation;
			else if (OverLimit(c, first))
				repl.error_code = ErrorCode.randombox_purchase_limit_over;
			else if (first.ItemType == GameTables.GiveStatItem && (owned?.level ?? 0) >= Tables.MaxStatLevel.GetValueOrDefault(first.ItemValue, int.MaxValue))
				repl.error_code = ErrorCode.shop_stat_max_ownership;
			else if (!CanPay(c, first.CostType, price))
				repl.error_code = ShortOf(first.CostType);
			else
			{
				Pay(c, first.CostType, price);
				foreach (GameTables.ShopRow row in rows)
				{
					switch (row.ItemType)
					{
						case GameTables.GiveGold: c.Info.gold += row.ItemValue; break;
						case GameTables.GiveCash: c.Account.Cash += row.ItemValue; break;
						case GameTables.GiveCoin: AddCoin(c, row.ItemValue); repl.max_coin = c.Info.max_gaincoin; break;
						case >= GameTables.GiveHealPotion and <= GameTables.GiveAutoSkillPotion:
							AddPotion(c, row.ItemValue, row.GiveCount);
							repl.p_potion.Add(new PotionInfo { code = row.ItemValue, count = row.GiveCount });
							break;
						case GameTables.GiveSkillPoint:
							c.Info.skillpoint1 += row.ItemValue;
							c.PurchasedSkillPoints += row.ItemValue;
							repl.p_skillpoint = (repl.p_skillpointSpecified ? repl.p_skillpoint : 0) + row.ItemValue;
							break;
						case GameTables.GiveStatItem:
							if (owned == null)
								c.MyShop.Add(owned = new MyShopInfo { code = row.Index });
							owned.level++;
							owned.start_time = Now;
							repl.p_stats.Add(new MyShopInfo { code = owned.code, level = owned.level, start_time = owned.start_time });
							break;
						case GameTables.GiveSummon:
							GivePet(c, (int)row.ItemValue, 1);
							repl.p_petcode = row.ItemValue;
							break;
					}
				}
				ShopPurchasedInfo bought = Purchased(c, first.Index);
				bought.count++;
				repl.purchase_time = bought.purchased_time = Now;
			}
			if (c != null)
			{
				repl.total_remain_cash = c.Account.Cash;
				repl.total_remain_coin = c.Info.coin;
			}
			s.Reply(MessageType.PurchaseShopItemRepl, MessageType.purchase_shop_item_repl, repl);
		});

		// A pet random box: GIVE_COUNT pets of the summon list, one card each; the free one once in
		// FREE_GOTCHA_1_SEC.
		On<UsePetRandomBoxReq>(MessageType.UsePetRandomBoxReq, (s, req) =>
		{
			Character c = Selected(s);
			GameTables.ShopRow row = Tables.Shop.FirstOrDefault(r => r.Index == req.shop_index && r.ItemType == GameTables.GivePetRandomBox);
			var repl = new UsePetRandomBoxRepl { error_code = ErrorCode.ok };
			if (c == null)
				repl.error_code = ErrorCode.require_login;
			else if (row == null || Tables.Pets.Count == 0)
				repl.error_code = ErrorCode.INVALID_REQUEST;
			else if (OverLimit(c, row) || row.CostType == GameTables.CostFree && Now - (c.Purchased.FirstOrDefault(p => p.shop_code == row.Index)?.purchased_time ?? 0) < Tables.FreeGotchaSec)
				repl.error_code = ErrorCode.randombox_purchase_limit_over;
			else if (!CanPay(c, row.CostType, row.CostValue))
				repl.error_code = ShortOf(row.CostType);
			else
			{
				Pay(c, row.CostType, row.CostValue);
				for (int i = 0; i < Math.Max(1, row.GiveCount); i++)
				{
					PetInfo pet = GivePet(c, Tables.Pets[rng.Next(Tables.Pets.Count)], 1);
					repl.pets.Add(new PetInfo { index = pet.index, cont_index = pet.cont_index, grade = pet.grade, exp_level = pet.exp_level, acquire = true, is_acquire = true, count = 1 });
				}
				ShopPurchasedInfo bought = Purchased(c, row.Index);
				bought.count++;
				bought.purchased_time = Now;
				repl.total_cash = c.Account.Cash;
				repl.total_coin = c.Info.coin;
			}
			s.Reply(MessageType.usePetRandomBox, MessageType.use_pet_random_box_repl, repl);
		});

		// One entry of the free gift group by DROP_RATE, its value VALUE_COUNT's min to below its max; a
		// group with a reward group id scales gold by the dearest toughen of the worn items (/100) and
		// coins by the cheapest stat book (/250), as UI_FreeGiftButton does. Gold is given at once; the
		// rest waits for the ad and TakeFreeGift.
		On<FreeGiftReq>(MessageType.FreeGiftReq, (s, req) =>
		{
			Character c = Selected(s);
			GameTables.DropRow drop = c != null && Tables.Drops.TryGetValue(FreeGiftDropGroup, out var group) ? GameTables.Roll(group, d => d.Rate, rng) : null;
			if (drop == null)
			{
				s.Reply(MessageType.FreeGiftRepl, MessageType.FREE_GIFT_REPL, new FreeGiftRepl { error_code = c == null ? ErrorCode.require_login : ErrorCode.INVALID_REQUEST });
				return;
			}
			double value = drop.Max > drop.Min ? rng.Next(drop.Min, drop.Max) : drop.Min;
			if (drop.RewardGroup != 0)
			{
				if (drop.DropType == DropGold || drop.DropType == DropGoldAd)
					value = value * c.Info.items.Where(i => i.status == blame_messages.ItemStatus.Worn && RowOf(i) != null)
						.Select(i => Tables.ItemPrice(RowOf(i), i.level + 1)).DefaultIfEmpty(0).Max() / 100;
				else if (drop.DropType == DropCoin || drop.DropType == DropCoinAd)
					value = value * c.MyShop.Select(m => Tables.Shop.FirstOrDefault(r => r.Index == m.code && r.ShopType == GameTables.ShopStatItem) is { } r
						? Tables.ShopCost(r, m.level) : -1).Where(p => p >= 0).DefaultIfEmpty(0).Min() / 250;
				value = Math.Max(1, value);
			}
			var gift = new FreeGiftInfo { drop_type = drop.DropType, drop_value = value };
			bool now = drop.DropType == DropGold;
			if (now)
				c.Info.gold += value;
			c.PendingGift = now ? null : gift;
			s.Reply(MessageType.FreeGiftRepl, MessageType.FREE_GIFT_REPL, new FreeGiftRepl { error_code = ErrorCode.SUCCESS, popup_type = now ? 1 : 0, drop_info = gift });
		});

		// The gift offered last, after its ad.
		On<TakeFreeGiftReq>(MessageType.TakeFreeGiftReq, (s, req) =>
		{
			Character c = Selected(s);
			FreeGiftInfo gift = c?.PendingGift;
			if (gift == null || req.gift_info == null || req.gift_info.drop_type != gift.drop_type || req.gift_info.drop_value != gift.drop_value)
			{
				s.Reply(MessageType.TakeFreeGift, MessageType.TAKE_FREE_GIFT_REPL, new TakeFreeGiftRepl { error_code = ErrorCode.INVALID_REQUEST });
				return;
			}
			c.PendingGift = null;
			var repl = new TakeFreeGiftRepl { error_code = ErrorCode.SUCCESS, type = gift.drop_type, value = gift.drop_value };
			switch (gift.drop_type)
			{
				case DropGold or DropGoldAd:
					c.Info.gold += gift.drop_value;
					repl.add_gold = gift.drop_value;
					break;
				case DropCoin or DropCoinAd:
					AddCoin(c, gift.drop_value);
					break;
				case DropCash or DropCashAd:
					c.Account.Cash += gift.drop_value;
					break;
				case >= DropPotionHeal and <= DropPotionGameSpeed:
					// eDROP_TYPE's potions in the order of PotionData.ePOTION_KIND, from HEAL.
					if (Tables.PotionOfKind.TryGetValue((int)(gift.drop_type - DropPotionHeal + 1), out uint code))
					{
						AddPotion(c, code, (long)gift.drop_value);
						repl.p_potion = new PotionInfo { code = code, count = (long)gift.drop_value };
					}
					break;
			}
			repl.remain_coin = c.Info.coin;
			repl.remain_cash = c.Account.Cash;
			s.Reply(MessageType.TakeFreeGift, MessageType.TAKE_FREE_GIFT_REPL, repl);
		});

		// ADD_SP_CASH gems a point (UI_BuySkillPoint).
		On<PurchaseSkillPointReq>(MessageType.PurchaseSkillPointReq, (s, req) =>
		{
			Character c = Selected(s);
			long price = req.skillPoint_num * Tables.AddSkillPointCash;
			var repl = new PurchaseSkillPointRepl { error_code = ErrorCode.ok };
			if (c == null || req.skillPoint_num < 0)
				repl.error_code = ErrorCode.INVALID_REQUEST;
			else if (c.Account.Cash < price)
				repl.error_code = ErrorCode.NOT_ENOUGH_CASH;
			else
			{
				c.Account.Cash -= price;
				c.Info.skillpoint1 += req.skillPoint_num;
				repl.purchase_skillpoint = c.PurchasedSkillPoints += req.skillPoint_num;
				// Bought as SHOP_DATA's one-point product, which the sign-in lists (SetMyPurchasedSkillPoint).
				ShopPurchasedInfo bought = Purchased(c, Tables.Shop.First(r => r.ItemType == GameTables.GiveSkillPoint && r.ItemValue == 1).Index);
				bought.count += req.skillPoint_num;
				bought.purchased_time = Now;
				repl.wallet = Wallet(RewardType.Cash, c.Account.Cash);
			}
			s.Reply(MessageType.PurchaseSkillPointRepl, MessageType.purchase_skillpoint_repl, repl);
		});

		// An entry ticket of a pvp mode for its gems (PP_ADD_CASH for pvp, FP_ADD_CASH for the free fight).
		On<PurchaseMultiTicketReq>(MessageType.PurchaseMultiTicketReq, (s, req) =>
		{
			Character c = Selected(s);
			long price = req.mode == MultiMode.PVP ? Tables.PvpTicketCash : req.mode == MultiMode.MultiMode_Free ? Tables.FreeFightTicketCash : -1;
			var repl = new PurchaseMultiTicketRepl { error_code = ErrorCode.ok };
			if (c == null || price < 0)
				repl.error_code = ErrorCode.INVALID_REQUEST;
			else if (c.Account.Cash < price)
				repl.error_code = ErrorCode.NOT_ENOUGH_CASH;
			else
			{
				c.Account.Cash -= price;
				c.Tickets[req.mode] = c.Tickets.GetValueOrDefault(req.mode) + 1;
			}
			s.Reply(MessageType.PurchaseMultiTicket, MessageType.purchase_multi_ticket_repl, repl);
		});
	}
}
