using System.Collections.Generic;
using UnityEngine;
using ObteVex;

/// <summary>
/// The talk lines of TALK_EVENT grouped by INDEX_GROUP (in TALK_INDEX order), which the talk
/// window plays, and the village's talk with its characters.
/// </summary>
public class TalkManager : BaseManager
{
	private static TalkManager m_Instance = null;

	public static TalkManager instance
	{
		get
		{
			if (m_Instance == null)
			{
				if (MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(TalkManager).Name).AddComponent<TalkManager>();
				}
				else
				{
					m_Instance = new TalkManager();
				}
				m_Instance.Initialize();
			}
			return m_Instance;
		}
	}

	private Dictionary<uint, List<TalkEventData>> m_dicTalkDatasByGroupIndex = new Dictionary<uint, List<TalkEventData>>();

	/// <summary>
	/// Set when the player goes into a village building from the lobby.
	/// </summary>
	public bool m_TalkOnFlag;

	/// <summary>
	/// The village character last talked to.
	/// </summary>
	public VillageCharacterInfo m_TalkTarget;

	public Dictionary<uint, List<TalkEventData>> DicTalkDatasByGroupIndex
	{
		get { return m_dicTalkDatasByGroupIndex; }
	}

	/// <summary>
	/// CDataManager.Init must have loaded the talk table first.
	/// </summary>
	public override void Initialize()
	{
		m_dicTalkDatasByGroupIndex.Clear();
		List<TalkEventData> talkEventDatas = CDataManager.TalkEventDatas;
		for (int i = 0; i < talkEventDatas.Count; ++i)
		{
			List<TalkEventData> group;
			if (m_dicTalkDatasByGroupIndex.TryGetValue(talkEventDatas[i].IndexGroup, out group) == false)
			{
				group = new List<TalkEventData>();
				m_dicTalkDatasByGroupIndex.Add(talkEventDatas[i].IndexGroup, group);
			}
			group.Add(talkEventDatas[i]);
		}
		foreach (List<TalkEventData> group in m_dicTalkDatasByGroupIndex.Values)
		{
			group.Sort((a, b) => a.Index.CompareTo(b.Index));
		}
	}

	public override void Process()
	{
	}

	public override void Destroy()
	{
		base.Destroy();
	}

	/// <summary>
	/// The village's talk: the quest panel plays the current quest's talk again.
	/// </summary>
	public void Talk()
	{
		UI_Quest uiQuest = SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Quest) as UI_Quest;
		if (uiQuest == null)
		{
			// A new panel plays it from its Awake.
			SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Quest);
			return;
		}
		uiQuest.Reset();
	}

	/// <summary>
	/// Talking to a village character is the village's talk, with that character remembered.
	/// </summary>
	public void TalkTo(VillageCharacterInfo npc)
	{
		m_TalkTarget = npc;
		Talk();
	}
}
