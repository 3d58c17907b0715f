// Stand-in for the funapi client plug-in's protobuf envelope (funapi.network.fun_message.FunMessage).
// A game message rides in it as a protobuf extension: the payload sits in the field whose number is
// the message type's number (Fun.MessageType's value). PayloadType is the payload's CLR type; it is not
// part of the protobuf bytes: the frame carries its name (see FunapiFrame). msgtype is the message type
// text that the received frame carried (e.g. "UpgradeItem"); it is not part of the protobuf bytes either.
using System;
using ProtoBuf;

namespace funapi.network.fun_message
{
	[ProtoContract]
	public class FunMessage : Extensible
	{
		[ProtoIgnore]
		public Type PayloadType;

		[ProtoIgnore]
		public string msgtype;
	}
}
