// The funapi stand-in's wire format (no vendor counterpart: the client stand-in and the game server
// stand-in in stubs/GameServer both use it). One frame a message, both ways:
//
//   int32  length of the rest of the frame (big-endian)
//   string message type text, e.g. "LoginReq" / "Login"
//   string session id ("" until the server has given one)
//   string CLR full name of the payload's type, e.g. "blame_messages.LoginRepl" ("" for none)
//   bytes  the FunMessage in protobuf (the rest of the frame)
//
// Each string is an unsigned 16-bit big-endian byte count followed by that many UTF-8 bytes. The server
// gives the session id in its first reply and closes a session with a frame of type SessionClosed.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using System.Text;
using funapi.network.fun_message;
using ProtoBuf;

namespace Fun
{
	public static class FunapiFrame
	{
		public const string SessionClosed = "_session_closed";

		public static byte[] Encode(string type, string sid, FunMessage message)
		{
			MemoryStream body = new MemoryStream();
			WriteString(body, type);
			WriteString(body, sid ?? "");
			WriteString(body, message?.PayloadType?.FullName ?? "");
			if (message != null)
				Serializer.Serialize(body, message);
			byte[] frame = new byte[4 + body.Length];
			BinaryPrimitives.WriteInt32BigEndian(frame, (int)body.Length);
			body.ToArray().CopyTo(frame, 4);
			return frame;
		}

		// Reads one frame; false at the end of the stream.
		public static bool TryRead(Stream stream, out string type, out string sid, out FunMessage message)
		{
			type = sid = null;
			message = null;
			byte[] head = new byte[4];
			if (!Fill(stream, head))
				return false;
			byte[] body = new byte[BinaryPrimitives.ReadInt32BigEndian(head)];
			if (!Fill(stream, body))
				return false;
			MemoryStream ms = new MemoryStream(body);
			type = ReadString(ms);
			sid = ReadString(ms);
			string payloadType = ReadString(ms);
			message = Serializer.Deserialize<FunMessage>(ms);
			message.PayloadType = payloadType.Length == 0 ? null : FindType(payloadType);
			message.msgtype = type;
			return true;
		}

		static Type FindType(string fullName)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
		}

		static void WriteString(Stream s, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			s.WriteByte((byte)(bytes.Length >> 8));
			s.WriteByte((byte)bytes.Length);
			s.Write(bytes, 0, bytes.Length);
		}

		static string ReadString(Stream s)
		{
			int length = (s.ReadByte() << 8) | s.ReadByte();
			byte[] bytes = new byte[length];
			s.ReadExactly(bytes);
			return Encoding.UTF8.GetString(bytes);
		}

		static bool Fill(Stream stream, byte[] buffer)
		{
			try
			{
				stream.ReadExactly(buffer);
				return true;
			}
			catch (Exception e) when (e is EndOfStreamException || e is IOException || e is ObjectDisposedException)
			{
				return false;
			}
		}
	}
}
