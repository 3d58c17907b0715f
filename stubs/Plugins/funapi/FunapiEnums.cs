// Stand-in for the funapi client plug-in's enums that the game names (Fun.TransportProtocol,
// Fun.FunEncoding, Fun.EncryptionType): only the members the code uses.
namespace Fun
{
	public enum TransportProtocol
	{
		kDefault,
		kTcp
	}

	public enum FunEncoding
	{
		kNone,
		kProtobuf
	}

	// The encryption asked for is kept on the transport; the stand-in's frames are not encrypted.
	public enum EncryptionType
	{
		kEncryptedFakeRsaAes
	}
}
