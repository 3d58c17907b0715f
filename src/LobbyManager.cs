using System.Collections.Generic;
using ObteVex;

/// <summary>
/// Keeps the account's character list in step with the lobby (a deleted character leaves it) and
/// the other players shown in the village.
/// </summary>
public sealed class LobbyManager : BaseManager
{
	/// <summary>
	/// Another player present in the village.
	/// </summary>
	public class VillageUserInfo
	{
		public PlayerInfo m_VpInfo;
	}

	private static LobbyManager m_Instance;

	public List<VillageUserInfo> m_VillageUserInfos = new List<VillageUserInfo>();

	public static LobbyManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(LobbyManager).Name).AddComponent<LobbyManager>();
				}
				else
				{
					m_Instance = new LobbyManager();
				}
			}

			return m_Instance;
		}
	}

	/// <summary>
	/// Takes a character the server deleted out of the account's list.
	/// </summary>
	public void DeleteCharacter(CharacterLobbyInfo deletedCharacter)
	{
		if (UserManager.instance.m_CharacterInfos.Remove(deletedCharacter))
		{
			--UserManager.instance.iUserCount;
		}
	}
}
