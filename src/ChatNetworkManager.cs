using System.Collections.Generic;
using ObteVex;

/// <summary>
/// Keeps the chat channel joined for each kind of chat; joining a channel of a kind leaves the
/// one joined before.
/// </summary>
public sealed class ChatNetworkManager : BaseManager
{
	public enum eCHANNEL
	{
		PARTY,		// the party of a raid the player was invited to
	}

	private static ChatNetworkManager m_Instance;

	private Dictionary<eCHANNEL, string> m_dicChannel = new Dictionary<eCHANNEL, string>();

	public static ChatNetworkManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(ChatNetworkManager).Name).AddComponent<ChatNetworkManager>();
				}
				else
				{
					m_Instance = new ChatNetworkManager();
				}
			}

			return m_Instance;
		}
	}

	public void JoinChannel(string strChannel, eCHANNEL eChannel)
	{
		m_dicChannel[eChannel] = strChannel;
	}
}
