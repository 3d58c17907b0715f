namespace blame_messages
{
	/// <summary>
	/// Goods a UseGoodsReq spends or reports.
	/// </summary>
	public enum CostType
	{
		GEMS = 1,
		GOLD_POCKET = 2,
		ECONO = 3
	}
}
