using System.Collections.Generic;
using UnityEngine;
using blame_messages;
using ObteVex;

/// <summary>
/// The signed-in account: its characters, the one being played, the account's cash and the
/// state the server sends about the account (attendance, chapter counts, mail). Gold and the
/// other goods of the played character are kept on its PlayerInfo in PlayerManager.
/// </summary>
public sealed class UserManager : BaseManager
{
	private static UserManager m_Instance;

	public List<CharacterLobbyInfo> m_CharacterInfos = new List<CharacterLobbyInfo>();
	public CharacterLobbyInfo m_CurPlayingCharInfo;
	public int m_CurPlayingCharIdx;

	// Unique index of the character picked last time, -1 when there is none.
	public long m_last_select_character = -1;
	public int iUserCount;

	public long cash;
	public long PurchaseSkillPoint;
	public ShopData m_PaiedShopData;

	public eATTEND_STATE m_attendState;
	public UI_AttendNew.eUSER_TYPE userType;
	public bool newInfo;
	public List<ChapterCount> ChapterCounts = new List<ChapterCount>();
	public List<MailInfo> Mails = new List<MailInfo>();

	// Heartbeat: a request is out (bSendLivePkt) since time_SendLivePkt; the last reply came at
	// time_RecvLivePkt.
	public bool bSendLivePkt;
	public float time_SendLivePkt;
	public float time_RecvLivePkt;

	public static UserManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(UserManager).Name).AddComponent<UserManager>();
				}
				else
				{
					m_Instance = new UserManager();
				}
			}

			return m_Instance;
		}
	}

	public override void Initialize()
	{
		m_CharacterInfos.Clear();
		m_CurPlayingCharInfo = null;
		m_CurPlayingCharIdx = 0;
		m_last_select_character = -1;
		iUserCount = 0;
		cash = 0;
		PurchaseSkillPoint = 0;
		ChapterCounts.Clear();
		Mails.Clear();
		bSendLivePkt = false;
	}

	public override void Destroy()
	{
		CancelInvoke("SendHeartBeat");
		base.Destroy();
	}

	#region Characters
	/// <summary>
	/// Adds a character of the account; a character already in the list (same unique index) is
	/// replaced, so signing in again does not list it twice.
	/// </summary>
	public void AddCharacterLobbyInfo(CharacterLobbyInfo info)
	{
		for (int i = 0; i < m_CharacterInfos.Count; i++)
		{
			if (m_CharacterInfos[i].UniqueIndex == info.UniqueIndex)
			{
				m_CharacterInfos[i] = info;
				return;
			}
		}

		m_CharacterInfos.Add(info);
	}

	/// <summary>
	/// Puts the server's fuller information of a character in place of the entry at nIndex.
	/// </summary>
	public void InsertCharacterLobbyInfo(int nIndex, CharacterLobbyInfo info)
	{
		m_CharacterInfos[nIndex] = info;
	}

	/// <summary>
	/// Points m_CurPlayingCharIdx at the character with that unique index; unknown indexes change
	/// nothing.
	/// </summary>
	public void SetCharacterIndex(long lUniqueIndex)
	{
		for (int i = 0; i < m_CharacterInfos.Count; i++)
		{
			if (m_CharacterInfos[i].UniqueIndex == lUniqueIndex)
			{
				m_CurPlayingCharIdx = i;
				return;
			}
		}
	}

	public void SetCurrentPlayingCharacterInfo(int nIndex)
	{
		m_CurPlayingCharIdx = nIndex;
		m_CurPlayingCharInfo = m_CharacterInfos[nIndex];
		// The played character's items and materials are the inventory.
		InventoryManager.instance.inventoryItems = m_CurPlayingCharInfo.InventoryItems;
		MapManager.instance.SetMapInfosFromServer(m_CurPlayingCharInfo.MapInfos);
	}
	#endregion

	#region Goods
	/// <summary>
	/// Adds value to a balance (a negative value spends). Cash is the account's; the other goods
	/// go to the played character.
	/// </summary>
	public void SetGoods(RewardType rType, double value)
	{
		if (rType == RewardType.CASH)
		{
			cash += (long)value;
		}
		else if (PlayerManager.instance.m_PlayerInfo.Count > 0)
		{
			PlayerManager.instance.m_PlayerInfo[0].SetGoods(rType, value);
		}
		RefreshTopInfo();
	}

	/// <summary>
	/// A wallet of a reply holds the new total of its goods.
	/// </summary>
	public void SetGoods(WalletInfo wallet)
	{
		InsertGoods(wallet.type, wallet.value);
	}

	/// <summary>
	/// Sets a balance to the total the server sent.
	/// </summary>
	public void InsertGoods(RewardType rType, double totalValue)
	{
		if (rType == RewardType.CASH)
		{
			cash = (long)totalValue;
		}
		else if (PlayerManager.instance.m_PlayerInfo.Count > 0)
		{
			PlayerManager.instance.m_PlayerInfo[0].InsertGoods(rType, totalValue);
		}
		RefreshTopInfo();
	}

	// The battle's top bar shows the balances.
	void RefreshTopInfo()
	{
		if (InGameManager.instance.m_uiInGameTopInfo != null)
			InGameManager.instance.m_uiInGameTopInfo.RefleshAll();
	}

	public string GetGoodsName(RewardType rType)
	{
		if (rType == RewardType.CASH)
		{
			return "루비";
		}
		if (rType == RewardType.GOLD)
		{
			return "골드";
		}

		return rType.ToString();
	}
	#endregion

	/// <summary>
	/// Sends a heartbeat every NetworkManager.HEART_BIT_DELAY seconds from now on, so the server
	/// keeps the session.
	/// </summary>
	public void BeginSendingHeartBeat()
	{
		CancelInvoke("SendHeartBeat");
		InvokeRepeating("SendHeartBeat", NetworkManager.HEART_BIT_DELAY, NetworkManager.HEART_BIT_DELAY);
	}

	private void SendHeartBeat()
	{
		NetworkManager.instance.networkSender.SendHeartBeatReq();
	}

	/// <summary>
	/// Answer of the "ask the front desk" popups: opens the game's store page, where the player
	/// reaches the makers.
	/// </summary>
	public void ClickFeedback()
	{
		Application.OpenURL("market://details?id=com.example.app");
	}
}
