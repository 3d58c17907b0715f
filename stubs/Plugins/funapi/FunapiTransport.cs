// Stand-in for the funapi client plug-in's transport base (Fun.FunapiTransport): the settings and
// callbacks NetworkManager sets on a transport. Callbacks run on the main thread, from the network's
// per-frame update. FunapiTcpTransport is the one kind the game builds.
using System;

namespace Fun
{
	public abstract class FunapiTransport
	{
		public event Action<TransportProtocol> StartedCallback;
		public event Action<TransportProtocol> StoppedCallback;
		public event Action<TransportProtocol> FailureCallback;
		public event Action<TransportProtocol> ConnectTimeoutCallback;

		// Seconds to wait for the connection.
		public float ConnectTimeout = 10f;
		public bool AutoReconnect;

		protected FunapiTransport(TransportProtocol protocol, FunEncoding encoding)
		{
			Protocol = protocol;
			Encoding = encoding;
		}

		public TransportProtocol Protocol { get; }
		public FunEncoding Encoding { get; }
		public EncryptionType Encryption { get; private set; }

		// Kept only: the stand-in's frames are sent in the clear.
		public void SetEncryption(EncryptionType encryption)
		{
			Encryption = encryption;
		}

		public abstract bool Connected { get; }
		internal FunapiNetwork Network { get; set; }

		internal abstract void Start();
		internal abstract void Stop();
		internal abstract bool Send(byte[] frame);

		internal void RaiseStarted() => StartedCallback?.Invoke(Protocol);
		internal void RaiseStopped() => StoppedCallback?.Invoke(Protocol);
		internal void RaiseFailure() => FailureCallback?.Invoke(Protocol);
		internal void RaiseConnectTimeout() => ConnectTimeoutCallback?.Invoke(Protocol);
	}
}
