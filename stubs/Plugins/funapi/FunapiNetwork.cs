// Stand-in for the funapi client plug-in's network object (Fun.FunapiNetwork): holds the transports,
// the session and the message handlers. Messages are sent as FunapiFrame frames; what the transports
// receive is queued by their threads and handled on the main thread, once a frame of the engine
// (EngineHost.OnFrame), where the handler registered under the message's type text runs.
// With session reliability, messages sent while no transport is connected wait for the connection,
// and the session (its id) outlives a lost connection until the server closes it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using funapi.network.fun_message;
using UnityEngine;

namespace Fun
{
	public class FunapiNetwork
	{
		public delegate void MessageEventHandler(string msg_type, object body);

		public event Action<string> OnSessionInitiated;
		public event Action OnSessionClosed;
		public event MessageEventHandler MaintenanceCallback;
		public event Action StoppedAllTransportCallback;
		public event Action<TransportProtocol> TransportConnectFailedCallback;
		public event Action<TransportProtocol> TransportDisconnectedCallback;

		// The type text of the funapi maintenance notice; it goes to MaintenanceCallback.
		public const string MaintenanceType = "_maintenance";

		readonly Dictionary<string, MessageEventHandler> m_handlers = new Dictionary<string, MessageEventHandler>();
		readonly Dictionary<TransportProtocol, FunapiTransport> m_transports = new Dictionary<TransportProtocol, FunapiTransport>();
		readonly ConcurrentQueue<Action> m_received = new ConcurrentQueue<Action>();
		readonly List<byte[]> m_unsent = new List<byte[]>();
		TransportProtocol m_defaultProtocol = TransportProtocol.kDefault;
		string m_sessionId = "";
		bool m_started;

		public FunapiNetwork(bool session_reliability)
		{
			SessionReliability = session_reliability;
		}

		public bool SessionReliability { get; }

		// Kept only: the stand-in's frames carry no sequence numbers.
		public bool SequenceNumberValidation { get; set; }

		public bool Connected => m_transports.Values.Any(t => t.Connected);
		public bool Started => m_started && Connected;

		public void AttachTransport(FunapiTransport transport)
		{
			transport.Network = this;
			m_transports[transport.Protocol] = transport;
			if (m_defaultProtocol == TransportProtocol.kDefault)
				m_defaultProtocol = transport.Protocol;
		}

		public bool HasTransport(TransportProtocol protocol) => m_transports.ContainsKey(protocol);
		public void SetDefaultProtocol(TransportProtocol protocol) => m_defaultProtocol = protocol;
		public TransportProtocol GetDefaultProtocol() => m_defaultProtocol;

		public FunEncoding GetEncoding(TransportProtocol protocol)
		{
			return m_transports.TryGetValue(protocol, out FunapiTransport t) ? t.Encoding : FunEncoding.kNone;
		}

		public void RegisterHandler(string type, MessageEventHandler handler)
		{
			m_handlers[type] = handler;
		}

		public void Start()
		{
			Run();
			foreach (FunapiTransport transport in m_transports.Values)
				transport.Start();
		}

		// From now on the network handles what its transports see, once a frame.
		void Run()
		{
			if (m_started)
				return;
			m_started = true;
			EngineHost.OnFrame += Update;
		}

		// Stops every transport; clear_all also drops them, and the session unless keep_session.
		public void Stop(bool clear_all, bool keep_session)
		{
			foreach (FunapiTransport transport in m_transports.Values)
				transport.Stop();
			m_received.Clear();
			m_started = false;
			EngineHost.OnFrame -= Update;
			StoppedAllTransportCallback?.Invoke();
			if (clear_all)
			{
				m_transports.Clear();
				m_unsent.Clear();
				if (!keep_session)
					m_sessionId = "";
			}
		}

		public void Reconnect(TransportProtocol protocol)
		{
			if (!m_transports.TryGetValue(protocol, out FunapiTransport transport))
				return;
			transport.Stop();
			Run();
			transport.Start();
		}

		// expected_reply_type / expected_reply_time / onReplyMissed: the code asks for no reply watch.
		public void SendMessage(Enum msg_type, FunMessage message, EncryptionType encryption, TransportProtocol protocol,
			string expected_reply_type, float expected_reply_time, Action<string> onReplyMissed)
		{
			if (protocol == TransportProtocol.kDefault)
				protocol = m_defaultProtocol;
			if (!m_transports.TryGetValue(protocol, out FunapiTransport transport))
				return;
			byte[] frame = FunapiFrame.Encode(msg_type.ToString(), m_sessionId, message);
			if (!transport.Send(frame) && SessionReliability)
				m_unsent.Add(frame);
		}

		// Runs on the main thread once a frame: what the transports saw, in order.
		void Update()
		{
			while (m_received.TryDequeue(out Action action))
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		internal void Post(Action action) => m_received.Enqueue(action);

		internal void RaiseConnectFailed(TransportProtocol protocol) => TransportConnectFailedCallback?.Invoke(protocol);
		internal void RaiseDisconnected(TransportProtocol protocol) => TransportDisconnectedCallback?.Invoke(protocol);

		internal void OnTransportStarted(FunapiTransport transport)
		{
			List<byte[]> unsent = new List<byte[]>(m_unsent);
			m_unsent.Clear();
			foreach (byte[] frame in unsent)
				transport.Send(frame);
		}

		internal void OnSessionClosedByServer()
		{
			m_sessionId = "";
			OnSessionClosed?.Invoke();
		}

		internal void OnReceived(string type, string sid, FunMessage message)
		{
			if (sid.Length > 0 && sid != m_sessionId)
			{
				m_sessionId = sid;
				OnSessionInitiated?.Invoke(sid);
			}
			if (type == MaintenanceType)
				MaintenanceCallback?.Invoke(type, message);
			else if (m_handlers.TryGetValue(type, out MessageEventHandler handler))
				handler(type, message);
			else
				Debug.Log("funapi: no handler for message type " + type);
		}
	}
}
