// Stand-in for the funapi client plug-in's message helper (Fun.FunapiMessage): puts a game message
// into a FunMessage and takes it out again, by message type. Plugins.dll cannot see the game's enum,
// so the type is a System.Enum: its number is the FunMessage field that carries the payload.
using System;
using funapi.network.fun_message;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Fun
{
	public static class FunapiMessage
	{
		public static FunMessage CreateFunMessage(object msg, Enum msg_type)
		{
			FunMessage message = new FunMessage { PayloadType = msg.GetType() };
			Extensible.AppendValue(RuntimeTypeModel.Default, message, Convert.ToInt32(msg_type), DataFormat.Default, msg);
			return message;
		}

		// The payload, or null when the message carries none in that type's field.
		public static object GetMessage(FunMessage msg, Enum msg_type)
		{
			if (msg == null || msg.PayloadType == null)
				return null;
			return Extensible.TryGetValue(RuntimeTypeModel.Default, msg.PayloadType, msg, Convert.ToInt32(msg_type),
				DataFormat.Default, true, out object value) ? value : null;
		}
	}
}
