/*
 * Connects to the coupon server and turns its replies into coupon UI state. The constructor
 * registers the server list. Each startCouponServer call then either reuses a running ServerCoupon
 * or builds a new one through makeServer, which wires three handlers onto it. Failures,
 * disconnects and received packets come back through those handlers. Failures and coupon
 * rejections become localized error text on UI_Coupon, a disconnect is passed to InGameManager,
 * and a successful reply fills UI_Coupon's currency fields before SetSuccess is called.
 */
using System;
using UnityEngine;
using Server;
using ObteVex;
using Common;

using System.Collections.Generic;

namespace Coupon_Client
{
	public class Client // NetworkManager 시점에 생성됨.
	{
		protected static string DEBUG_TAG = "*** Client ***";

		/// <summary>
		/// Holds the current connection. It is null until the first startCouponServer call and is
		/// replaced whenever a new one has to be built.
		/// </summary>
		private Server.ServerCoupon mCoupon =null;
		private string m_strGameID =string.Empty;
		protected static bool m_bFlagLog =true;

		public string GameID {
			get { return m_strGameID; }
			set { this.m_strGameID =value; }
		}

		public Client(string _game_id, bool _isTest)
		{
			this.GameID =_game_id;
			
			// The first entry's host comes from GAME_SERVER_HOST with any ":port" suffix dropped,
			// and a built-in host is used when the variable is unset. Both entries use port 21004,
			// and _isTest is passed to ServerInfo.set along with them.
			Server.ServerInfo.set(1001, 100, new List<Server.ServerInfo>()
			                     {	new Server.ServerInfo((Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "203.0.113.10").Split(':')[0], 21004), 	// 상용
                                 	new Server.ServerInfo("192.168.1.99", 21004)},	// 본사
			                     _isTest);
		}

		/// <summary>
		/// Only a connection that is still running is interrupted; the object itself stays in
		/// mCoupon with its handlers attached.
		/// </summary>
		public void releaseServer() {
			if(this.mCoupon!=null && this.mCoupon.isRunning()==true) {
				this.mCoupon.setInterrupt();
			}
		}

		private void makeServer()
		{
			// 기존에 있던 Server 정리
			if(mCoupon!=null) {
				// The old connection is interrupted and its handlers removed before it is
				// replaced, so late events it raises no longer reach this Client or fire twice.
				mCoupon.setInterrupt();
				mCoupon.onConnectFailedListener -= CouponServerConnectFailed;
				mCoupon.onDisconnectListener -= ServerDisconnect;
				mCoupon.onReceiveListener -=ServerReceive;
			}
			
			// Each new ServerCoupon is built with the current GameID, so a changed GameID takes
			// effect only on the next rebuild.
			mCoupon =new ServerCoupon(this.m_strGameID);
			mCoupon.onConnectFailedListener += CouponServerConnectFailed;
			mCoupon.onDisconnectListener += ServerDisconnect;
			mCoupon.onReceiveListener +=ServerReceive;
		}
		
		/// <summary>
		/// Returns true for COUPON_GET and false for every other packet kind.
		/// </summary>
		public bool sendPacket(ClientPacket _packet)
		{
			switch(_packet)
			{
			case ClientPacket.COUPON_GET:
				return true;
			}
			
			return false;
		}
		
		// 서버와 통신 시도. 성공/실패 리스너 설정 가능.
		public bool startCouponServer(ClientPacket _packet, params object[] _objs)
		{
			if(m_bFlagLog==true) {
				Debug.Log(string.Format("startCouponServer .. _packet {0}, _objs {1}", _packet, (_objs!=null ? _objs.Length : 0)));
			}
			
			if(mCoupon !=null)
			{
				// Returns false without touching the connection, so a second request on the same
				// connection is dropped rather than queued.
				if(mCoupon.isPacketSent() == true) // 이미 패킷을 보냈으면 더 이상 패킷 보내지 않음.
				{	
					return false;
				}

				// A running connection is reused as is.
				if(mCoupon.isRunning()==true)
				{
					mCoupon.startServer(_packet, _objs);
					return true;
				}
			}
			
			// 핸들 재설정.
			this.makeServer();
			// This is reached when there is no connection or it is not running; makeServer has
			// just replaced mCoupon, so the start goes to a fresh instance.
			mCoupon.startServer(_packet, _objs);
			
			return true;
		}		
		
		// 쿠폰 서버 통신 실패
		private void CouponServerConnectFailed(Server.Server.Type _type, ClientPacket _packet, Exception e)
		{
			// With a null exception, only the localized message and a trailing newline are shown.
			string error =string.Empty;
			
			if(e != null) {
				error =e.ToString();
			}
			
			UI_Coupon.SetError(CDataManager.m_LocalText["network_error_popup"] +"\n" +error);
			
			switch(_packet)
			{
			case ClientPacket.COUPON_GET:
				break;
			}
		}

		// 서버와 연결 해제 감지
		private void ServerDisconnect(Server.Server.Type _type) {
			
			InGameManager.instance.CouponServerDisconnect();
		}

		private void ServerReceive(Server.Server.Type _type, PacketBuffer _packet)
		{
			// The first value selects the reply kind. Every later read must follow the server's
			// field order because the buffer is read in sequence.
			E_PACKET_GETTYPE get_type =(E_PACKET_GETTYPE)_packet.getPacket();

			switch(get_type)
			{
			case E_PACKET_GETTYPE.GET_SUCCESS : 
				{
					// This value is read so that the reads after it start at the right field.
					int resultMessageLength =_packet.getInt32();
					byte GiveAmount =_packet.getByte(); 
										
					// Each record holds a short type, the amount added and the new total. Example:
					// GiveAmount 2 with a CASH record (add 100, total 600) sets CASH=600 and
					// recvCASH=100, and a GOLD record sets the GOLD pair. Records of any other
					// type are read and ignored.
					for(byte i = 0 ; i < GiveAmount ; i++)
					{
						short GiveType  =_packet.getShort();
						int addAmount = _packet.getInt32();
						int resultValue =_packet.getInt32();
												
						if(GiveType == (short)UI_Coupon.E_COUPON_GIVE.REWARD_TYPE_CASH)
						{
							UI_Coupon.CASH = resultValue;
							UI_Coupon.recvCASH = addAmount;
						}
						else if(GiveType == (short)UI_Coupon.E_COUPON_GIVE.REWARD_TYPE_GOLD)
						{
							UI_Coupon.GOLD = resultValue;
							UI_Coupon.recvGOLD = addAmount;
						}
						else if(GiveType == (short)UI_Coupon.E_COUPON_GIVE.REWARD_TYPE_COIN)
						{
							UI_Coupon.COIN = resultValue;
							UI_Coupon.recvCOIN = addAmount;
						}
					}
					
					UI_Coupon.SetSuccess();
				}
				break;
			case E_PACKET_GETTYPE.GET_FAIL:
				{
					// Only failKind 1 carries a reason code; any other value reads nothing more
					// and shows no error.
					byte failKind = _packet.getByte();

					if(failKind == 1)
					{
						byte E_COUPON = _packet.getByte();
											
						// Reason codes are matched against E_PACKET_GETTYPE values cast to int.
						// Each case reads its own extra fields before formatting its localized
						// message.
						switch(E_COUPON)
						{
						case (int)E_PACKET_GETTYPE.NOT_USER:
							UI_Coupon.SetError(CDataManager.m_LocalText["no_user"]);				
						break;

						case (int)E_PACKET_GETTYPE.NOT_EXIST_COUPON_KEY:
						{
								string couponKey =_packet.getString();
								UI_Coupon.SetError(string.Format(CDataManager.m_LocalText["coupon_not"], couponKey));
						}

						break;

						case (int)E_PACKET_GETTYPE.ALREADY_USE_KEY: //중복 사용 불가능!!
						{
							string couponKey =_packet.getString();
							UI_Coupon.SetError(string.Format(CDataManager.m_LocalText["coupon_already_use"], couponKey));
						}
						break;
						
						case (int)E_PACKET_GETTYPE.NOT_AVAIL_PERIOD_KEY: //기간이..
						{
							string couponKey =_packet.getString();
							UI_Coupon.SetError(string.Format(CDataManager.m_LocalText["coupon_validity_exceeds"], couponKey));
						}
						break;
						
						case (int)E_PACKET_GETTYPE.COUPON_COUNT_OVER: //카운터 넘었을 때..
						{	
							string couponKeyName =_packet.getString();
							int count =_packet.getInt32();
							
							if(m_bFlagLog==true) {
								Common.Log.i(DEBUG_TAG, "ServerReceive E_COUPON COUPON_COUNT_OVER .. '{0}' 쿠폰은 {1} 개까지만 중복 사용할 수 있습니다.", 
									couponKeyName, count);
							}
							
							
							// The message is formatted with both the coupon name and the allowed
							// use count.
							UI_Coupon.SetError(string.Format(CDataManager.m_LocalText["coupon_count_over"], couponKeyName, count));
						}
						break;
						
						case (int)E_PACKET_GETTYPE.ELSE: //알수 없음
						{
							string text =_packet.getString();
							UI_Coupon.SetError(string.Format(CDataManager.m_LocalText["coupon_failed"], text));
						}
						break;
						
						case (int)E_PACKET_GETTYPE.K_COUPON_DAY: //경고 HourTime 단위
						{
							string couponKeyName =_packet.getString();
							int Time =_packet.getInt32();
							
							UI_Coupon.SetError(string.Format(CDataManager.m_LocalText["coupon_day_not"], couponKeyName));
						}
						break;
						
						case (int)E_PACKET_GETTYPE.COUPON_NOT_ALLOWED: //쿠폰 지급 금지
						{	
							//긴급공지
							string coupon_limited_reason =_packet.getString();
							
							UI_Coupon.SetError(string.Format(CDataManager.m_LocalText["coupon_not_allow"], coupon_limited_reason));
						}
						break;
						}
					}
				}
						break;		
			}
		}
	}
}
