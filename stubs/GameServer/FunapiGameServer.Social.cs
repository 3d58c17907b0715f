// The game server stand-in: mail (list, receive, new marks, the test tool's mail), friends (find,
// friend requests by mail, accept, list, delete) and other players' info.
using blame_messages;
using Fun;

namespace GameServer;

public sealed partial class FunapiGameServer
{
	static FriendInfo ToFriendInfo(Character c) =>
		new() { frienduid = c.Info.uid, cname = c.Info.name, level = c.Info.level, attrclass = c.Info.attrclass };

	void RegisterSocial()
	{
		On<MailListReq>(MessageType.MailListReq, (s, req) =>
		{
			var repl = new MailListRepl { error_code = s.Character != null ? ErrorCode.ERROR_NONE : ErrorCode.require_login };
			if (s.Character != null)
				repl.mails.AddRange(s.Character.Mails);
			s.Reply(MessageType.MailListRepl, MessageType.Mail_ListRepl, repl);
		});

		// Each mail's goods go to the character (gold, coin, stones) or the account (cash), and the mail is gone.
		On<ReceiveMailReq>(MessageType.ReceiveMailReq, (s, req) =>
		{
			Character c = s.Character;
			List<MailInfo> mails = c?.Mails.Where(m => req.mailuids.Contains(m.mailnum)).ToList() ?? new();
			if (c == null || mails.Count == 0)
			{
				s.Reply(MessageType.ReceiveMailRepl, MessageType.Receive_Mail_Repl, new ReceiveMailRepl { error_code = ErrorCode.NO_EXIST });
				return;
			}
			var repl = new ReceiveMailRepl { error_code = ErrorCode.ERROR_NONE };
			long gold = 0, cash = 0, coin = 0, friendPoint = 0;
			double rebirthStone = 0;
			foreach (MailInfo mail in mails)
			{
				c.Mails.Remove(mail);
				repl.mailuids.Add(mail.mailnum);
				switch (mail.type)
				{
					case RewardType.Gold: gold += mail.value; break;
					case RewardType.Cash: cash += mail.value; break;
					case RewardType.Coin: coin += mail.value; break;
					case RewardType.RebirthStone: rebirthStone += mail.value; break;
					case RewardType.FriendPoint: friendPoint += mail.value; break;
				}
			}
			if (gold > 0)
			{
				c.Info.gold += gold;
				repl.add_gold = gold;
			}
			if (cash > 0)
			{
				repl.add_cash = cash;
				repl.remain_cash = (long)(c.Account.Cash += cash);
			}
			if (coin > 0)
			{
				repl.add_coin = coin;
				repl.remain_coin = (long)(c.Info.coin += coin);
			}
			if (rebirthStone > 0)
			{
				repl.add_rebirth_stone = rebirthStone;
				repl.remain_rebirth_stone = c.Info.rebirth_stone += rebirthStone;
			}
			if (friendPoint > 0)
			{
				repl.add_friend_point = friendPoint;
				repl.remain_friend_point = c.FriendPoint += friendPoint;
			}
			s.Reply(MessageType.ReceiveMailRepl, MessageType.Receive_Mail_Repl, repl);
		});

		On<MailBoxNewReq>(MessageType.MailBoxNewReq, (s, req) =>
		{
			if (s.Character != null)
			{
				s.Character.MailboxNew[0] = req.mailbox_tap_new_0;
				s.Character.MailboxNew[1] = req.mailbox_tap_new_1;
				s.Character.MailboxNew[2] = req.mailbox_tap_new_2;
			}
			s.Reply(MessageType.MailBoxNewRepl, MessageType.Mailbox_New_Repl,
				new MailBoxNewRepl { error_code = s.Character != null ? ErrorCode.ERROR_NONE : ErrorCode.require_login });
		});

		// The test tool's mail: goods sent to a character.
		On<CheatMailReq>(MessageType.CheatMailReq, (s, req) =>
		{
			Character to = State.FindCharacter(req.character_uid);
			to?.Mails.Add(new MailInfo { mailnum = State.NewUid(), memo = req.reason, type = req.rewardtype, value = req.value });
			s.Reply(MessageType.CheatMailRepl, MessageType.CheatMail_Repl,
				new CheatMailRepl { error_code = to != null ? ErrorCode.ERROR_NONE : ErrorCode.NO_EXIST });
		});

		On<FindFriendReq>(MessageType.FindFriendReq, (s, req) =>
		{
			Character found = State.FindCharacter(req.cname);
			s.Reply(MessageType.FindFriendRepl, MessageType.Find_FriendRepl, found != null
				? new FindFriendRepl { error_code = ErrorCode.ERROR_NONE, friend = new FriendMailInfo { index = found.Info.uid, cname = found.Info.name, level = found.Info.level, attrclass = found.Info.attrclass, date = found.LastSeen } }
				: new FindFriendRepl { error_code = ErrorCode.ERROR_FIND_FRIEND_NOT_EXIST_CHARACTER_ID });
		});

		// A friend request is a friend mail in the other character's box.
		On<SendFriendMailReq>(MessageType.SendFriendMailReq, (s, req) =>
		{
			Character me = s.Character, to = State.FindCharacter(req.cname);
			ErrorCode code = ErrorCode.ERROR_NONE;
			if (me == null || to == null || to == me)
				code = ErrorCode.ERROR_ACCEPT_FRIENDMAIL_NOT_EXIST_CHARACTER_ID;
			else if (me.Friends.Contains(to.Info.uid))
				code = ErrorCode.ERROR_SEND_FRIENDMAIL_ALRAEDY_FRIEND;
			else if (to.FriendMails.Any(m => m.cname == me.Info.name))
				code = ErrorCode.ERROR_SEND_FRIENDMAIL_ALREADY_SEND_MAIL;
			else
				to.FriendMails.Add(new FriendMailInfo { index = State.NewUid(), cname = me.Info.name, level = me.Info.level, attrclass = me.Info.attrclass, date = Now });
			s.Reply(MessageType.SendFriendMailRepl, MessageType.Send_FriendMailRepl, new SendFriendMailRepl { error_code = code });
		});

		On<FriendMailListreq>(MessageType.FriendMailListreq, (s, req) =>
		{
			var repl = new FriendMailListRepl { error_code = s.Character != null ? ErrorCode.ERROR_NONE : ErrorCode.require_login };
			if (s.Character != null)
				repl.friendmails.AddRange(s.Character.FriendMails);
			s.Reply(MessageType.FriendMailListRepl, MessageType.FriendMail_ListRepl, repl);
		});

		On<AcceptFriendMailReq>(MessageType.AcceptFriendMailReq, (s, req) =>
		{
			Character me = s.Character;
			FriendMailInfo mail = me?.FriendMails.FirstOrDefault(m => m.index == req.friendmailuid);
			Character from = mail == null ? null : State.FindCharacter(mail.cname);
			if (mail != null)
				me.FriendMails.Remove(mail);
			if (from != null && req.is_accept && !me.Friends.Contains(from.Info.uid))
			{
				me.Friends.Add(from.Info.uid);
				from.Friends.Add(me.Info.uid);
			}
			s.Reply(MessageType.AcceptFriendMailRepl, MessageType.Accept_FriendMailRepl, new AcceptFriendMailRepl
			{
				error_code = from != null ? ErrorCode.ERROR_NONE : ErrorCode.ERROR_ACCEPT_FRIENDMAIL_NOT_EXIST_CHARACTER_ID,
				friendmailuid = req.friendmailuid,
			});
		});

		On<FriendListReq>(MessageType.FriendListReq, (s, req) =>
		{
			var repl = new FriendListRepl { error_code = s.Character != null ? ErrorCode.ERROR_NONE : ErrorCode.require_login };
			if (s.Character != null)
				repl.friends.AddRange(s.Character.Friends.Select(State.FindCharacter).Where(c => c != null).Select(ToFriendInfo));
			s.Reply(MessageType.FriendListRepl, MessageType.Friend_ListRepl, repl);
		});

		On<DeleteFriendReq>(MessageType.DeleteFriendReq, (s, req) =>
		{
			bool removed = s.Character?.Friends.Remove(req.frienduid) ?? false;
			State.FindCharacter(req.frienduid)?.Friends.Remove(s.Character?.Info.uid ?? 0);
			s.Reply(MessageType.DeleteFriendRepl, MessageType.Delete_FriendRepl,
				new DeleteFriendRepl { error_code = removed ? ErrorCode.ERROR_NONE : ErrorCode.NO_EXIST, frienduid = req.frienduid });
		});

		On<ShowFriendInfoReq>(MessageType.ShowFriendInfoReq, (s, req) =>
		{
			Character found = State.FindCharacter(req.cname);
			s.Reply(MessageType.ShowFriendInfoRepl, MessageType.show_friend_info_repl, found != null
				? new ShowFriendInfoRepl { error_code = ErrorCode.ok, friend_info = found.Info }
				: new ShowFriendInfoRepl { error_code = ErrorCode.NO_EXIST });
		});

		On<GetUserInfoReq>(MessageType.GetUserInfoReq, (s, req) =>
		{
			Character found = State.FindCharacter(req.name);
			s.Reply(MessageType.GetUserInfoRepl, MessageType.blame_GetUserInfoRepl, found != null
				? new GetUserInfoRepl { error_code = ErrorCode.kSuccess, userinfo = found.Info }
				: new GetUserInfoRepl { error_code = ErrorCode.NO_EXIST });
		});
	}
}
