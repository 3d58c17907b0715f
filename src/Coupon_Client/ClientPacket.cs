namespace Common
{
	/// <summary>
	/// Request ids a client sends to the coupon server; the id is the first short of a packet.
	/// </summary>
	public enum ClientPacket : short
	{
		NONE = 0,
		REQ_COUPON = 1,		// game code, version, account, request type byte, coupon code
		COUPON_GET = 2,
	}
}
