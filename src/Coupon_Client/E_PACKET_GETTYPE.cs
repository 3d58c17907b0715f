namespace Common
{
	/// <summary>
	/// Reply ids of the coupon server (GET_SUCCESS, GET_FAIL) and, in the same numbering, the fail
	/// codes a GET_FAIL reply carries.
	/// </summary>
	public enum E_PACKET_GETTYPE : short
	{
		GET_SUCCESS = 1,
		GET_FAIL = 2,

		NOT_USER = 10,
		NOT_EXIST_COUPON_KEY = 11,
		ALREADY_USE_KEY = 12,
		NOT_AVAIL_PERIOD_KEY = 13,
		COUPON_COUNT_OVER = 14,
		K_COUPON_DAY = 15,
		COUPON_NOT_ALLOWED = 16,
		ELSE = 17,
	}
}
