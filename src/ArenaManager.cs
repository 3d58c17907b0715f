/*
 * Keeps arena and free-fight state in one lazily created manager. The first read of instance
 * builds it, as a component on a manager object when MainManager exists and directly otherwise,
 * and then calls Initialize once to set RemainTime. The free-fight screen counts down to
 * RemainTime and writes FreeFightAccumulateScore from each info reply.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ObteVex;

public class ArenaManager : BaseManager
{
	private static ArenaManager m_Instance = null;
	public static ArenaManager instance
	{
		get
		{
			if(m_Instance == null)
			{
				if(MainManager.instance != null)
				{
					m_Instance = CreateManager(typeof(ArenaManager).Name).AddComponent<ArenaManager>();
				}
				else m_Instance = new ArenaManager();

				// Runs only when the instance is first built, so RemainTime is set once and is not
				// recomputed on later reads.
				m_Instance.Initialize();
			}
			return m_Instance;
		}
	}

	public DateTime RemainTime { get; private set; }
	public long AccumulateScore { get; private set; }
	public long WinningStreak { get; private set; }
	public long FreeFightAccumulateScore { get; set; }

	public class PvpDataInfo
	{
		public int pvpCode;
		public int streakPoint;
		public List<ePVP_REWARD_TYPE> rewardType = new List<ePVP_REWARD_TYPE>();
		public List<int> rewardAmount = new List<int>();
		public List<string> rewardAtlas = new List<string>();
		public List<string> rewardSprite = new List<string>();
	}

	public class PvPWeeklyRewardInfo
	{
		public int Code;
		public int RewardRank_Min;
		public int RewardRank_Max;
		public int RankType;
		public List<ePVP_REWARD_TYPE> RewardType = new List<ePVP_REWARD_TYPE>();
		public List<int> RewardAmount= new List<int>();
		public List<string> RewardAtlas= new List<string>();
		public List<string> RewardSprite= new List<string>();
	}

	public override void Initialize()
	{
		// The result of GetNextDate, from a fixed base with a step of 7, is the moment that
		// UI_FreeFightManagement subtracts the current time from.
		RemainTime = UtilManager.instance.GetNextDate(new DateTime(2015, 8, 31), 7);
	}
}
