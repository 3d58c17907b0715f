namespace blame_messages
{
	/// <summary>
	/// Kinds of goods. Names on one line of the protocol's history share a value: gold, cash (gems), coin
	/// (blue jewels), rebirth stones; the other kinds have one name each.
	/// </summary>
	public enum RewardType
	{
		Gold = 1,
		GOLD = 1,
		kGold = 1,
		eGOLD = 1,
		REWARD_TYPE_GOLD = 1,
		REWARD_MONEY = 1,
		SILVER = 1,
		Cash = 2,
		CASH = 2,
		cash = 2,
		eCASH = 2,
		REWARD_TYPE_CASH = 2,
		GEM = 2,
		REWARD_GEM = 2,
		Coin = 3,
		COIN = 3,
		coin = 3,
		REWARD_TYPE_COIN = 3,
		BlueJewel = 3,
		REWARD_NEWMONEY = 3,
		RebirthStone = 4,
		REWARD_TYPE_REBIRTH_STONE = 4,
		REWARD_REBIRTHSTONE = 4,
		FriendPoint = 5,
		Item = 6,
		eAP = 7,
		RT_TITLE = 8,
		RT_TITLE_QUANTITY_1 = 9
	}
}
