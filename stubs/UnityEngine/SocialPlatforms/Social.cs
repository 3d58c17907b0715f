// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms (ISocialPlatform, ILocalUser,
// IUserProfile): the default platform signs in the local player whose id the setting GAME_PLAYER_ID
// gives, and answers "not signed in" without it. A sign-in plug-in may install its own platform in
// Social.Active. Achievements and scores are accepted only from a signed-in player.
using System;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }
		bool underage { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void Authenticate(ILocalUser user, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public sealed class LocalUser : ILocalUser
	{
		string m_Id = "";
		public bool authenticated { get; private set; }
		public bool underage => false;
		public string id => m_Id;
		public string userName => m_Id;

		public void Authenticate(Action<bool> callback) => Social.Active.Authenticate(this, callback);

		internal bool SignIn()
		{
			var playerId = Environment.GetEnvironmentVariable("GAME_PLAYER_ID");
			authenticated = !string.IsNullOrEmpty(playerId);
			m_Id = authenticated ? playerId : "";
			return authenticated;
		}
	}

	public sealed class Local : ISocialPlatform
	{
		readonly LocalUser m_User = new LocalUser();

		public ILocalUser localUser => m_User;

		public void Authenticate(ILocalUser user, Action<bool> callback)
		{
			bool ok = user is LocalUser lu && lu.SignIn();
			callback?.Invoke(ok);
		}

		/// <summary>
		/// The reported values are ignored and only the sign-in state reaches the callback. Unity's
		/// local platform keeps reported achievements and scores in memory.
		/// </summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback?.Invoke(m_User.authenticated);
		public void ReportScore(long score, string board, Action<bool> callback) => callback?.Invoke(m_User.authenticated);
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		static ISocialPlatform s_Active;

		public static ISocialPlatform Active
		{
			get => s_Active ??= new Local();
			set => s_Active = value;
		}
		public static ILocalUser localUser => Active.localUser;
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}
