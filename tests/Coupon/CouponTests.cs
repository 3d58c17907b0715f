using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Common;
using GameServer;
using Server;
using Xunit;

namespace Tests.Coupon
{
	// Redeems coupons through the project's coupon connection (Server.ServerCoupon) at the coupon
	// server stand-in, started here on a free port.
	public class CouponTests : IDisposable
	{
		readonly CouponServer server = new CouponServer(0, "WELCOMEGIFT1=cash:100,gold:5000");

		public CouponTests()
		{
			server.Start();
			ServerInfo.set(1001, 100, new List<ServerInfo> { new ServerInfo("127.0.0.1", server.Port) }, false);
		}

		public void Dispose() => server.Stop();

		static PacketBuffer Redeem(string account, string code)
		{
			var reply = new TaskCompletionSource<PacketBuffer>();
			var coupon = new ServerCoupon(account);
			coupon.onReceiveListener += (type, packet) => reply.TrySetResult(packet);
			coupon.onConnectFailedListener += (type, packet, e) => reply.TrySetException(e);
			coupon.startServer(ClientPacket.REQ_COUPON, (byte)1, code);
			Assert.True(reply.Task.Wait(TimeSpan.FromSeconds(10)));
			coupon.setInterrupt();
			return reply.Task.Result;
		}

		[Fact]
		public void KnownCouponGivesItsRewards()
		{
			var reply = Redeem("player1", "WELCOMEGIFT1");

			Assert.Equal(E_PACKET_GETTYPE.GET_SUCCESS, (E_PACKET_GETTYPE)reply.getPacket());
			reply.getInt32();
			Assert.Equal(2, reply.getByte());
			Assert.Equal((1, 100, 100), (reply.getShort(), reply.getInt32(), reply.getInt32()));
			Assert.Equal((2, 5000, 5000), (reply.getShort(), reply.getInt32(), reply.getInt32()));
		}

		[Fact]
		public void UsedCouponIsRefused()
		{
			Redeem("player2", "WELCOMEGIFT1");
			var reply = Redeem("player2", "WELCOMEGIFT1");

			Assert.Equal(E_PACKET_GETTYPE.GET_FAIL, (E_PACKET_GETTYPE)reply.getPacket());
			Assert.Equal(1, reply.getByte());
			Assert.Equal(E_PACKET_GETTYPE.ALREADY_USE_KEY, (E_PACKET_GETTYPE)reply.getByte());
			Assert.Equal("WELCOMEGIFT1", reply.getString());
		}
	}
}
