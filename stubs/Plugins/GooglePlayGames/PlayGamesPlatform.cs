// Stand-in for the Google Play Games plug-in (GooglePlayGames.PlayGamesPlatform): the social platform the
// game activates as Social.Active. Sign-in signs in the local player whose id the setting GAME_PLAYER_ID
// gives; without it, the player stays "not signed in". Achievements and best scores of the signed-in
// player are kept here; there is no store UI to show.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform s_instance;

		readonly PlayGamesLocalUser m_localUser;
		readonly Dictionary<string, double> m_achievements = new Dictionary<string, double>();
		readonly Dictionary<string, long> m_bestScores = new Dictionary<string, long>();

		PlayGamesPlatform(PlayGamesClientConfiguration configuration)
		{
			m_localUser = new PlayGamesLocalUser(this);
		}

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance => s_instance ?? (s_instance = new PlayGamesPlatform(PlayGamesClientConfiguration.DefaultConfiguration));

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			s_instance = new PlayGamesPlatform(configuration);
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser => m_localUser;

		public void Authenticate(ILocalUser user, Action<bool> callback)
		{
			callback?.Invoke(user == m_localUser && m_localUser.SignIn());
		}

		/// <summary>The configuration asks for no email scope, so the email is never handed out.</summary>
		public void GetUserEmail(Action<CommonStatusCodes, string> callback)
		{
			callback?.Invoke(m_localUser.authenticated ? CommonStatusCodes.DeveloperError : CommonStatusCodes.SignInRequired, null);
		}

		public void SignOut()
		{
			m_localUser.SignOut();
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (!m_localUser.authenticated || string.IsNullOrEmpty(achievementID))
			{
				callback?.Invoke(false);
				return;
			}
			m_achievements.TryGetValue(achievementID, out double old);
			m_achievements[achievementID] = Math.Max(old, Math.Min(progress, 100d));
			callback?.Invoke(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!m_localUser.authenticated || string.IsNullOrEmpty(board))
			{
				callback?.Invoke(false);
				return;
			}
			if (!m_bestScores.TryGetValue(board, out long best) || score > best)
				m_bestScores[board] = score;
			callback?.Invoke(true);
		}

		public void ShowAchievementsUI()
		{
		}

		public void ShowLeaderboardUI()
		{
		}
	}

	/// <summary>The local player of the Google Play Games stand-in.</summary>
	public class PlayGamesLocalUser : ILocalUser
	{
		readonly PlayGamesPlatform m_platform;

		internal PlayGamesLocalUser(PlayGamesPlatform platform)
		{
			m_platform = platform;
		}

		public bool authenticated { get; private set; }

		public bool underage => false;

		public string id { get; private set; } = string.Empty;

		public string userName => id;

		public void Authenticate(Action<bool> callback)
		{
			m_platform.Authenticate(this, callback);
		}

		internal bool SignIn()
		{
			string playerId = Environment.GetEnvironmentVariable("GAME_PLAYER_ID");
			authenticated = !string.IsNullOrEmpty(playerId);
			id = authenticated ? playerId : string.Empty;
			return authenticated;
		}

		internal void SignOut()
		{
			authenticated = false;
			id = string.Empty;
		}
	}
}
