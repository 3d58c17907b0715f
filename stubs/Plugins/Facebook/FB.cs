// Stand-in for the Facebook SDK plug-in (Facebook.Unity.FB, AccessToken, InitDelegate, HideUnityDelegate):
// initialization, the signed-in player and app-event logging. The player signed in is the local player
// whose id the setting GAME_PLAYER_ID gives (an earlier login the SDK restores at Init); without it,
// nobody is signed in. Logged events and purchases have no server to reach here and are dropped.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public class AccessToken
	{
		AccessToken(string userId)
		{
			UserId = userId;
		}

		public static AccessToken CurrentAccessToken { get; private set; }

		public string UserId { get; }

		internal static void Restore()
		{
			string id = Environment.GetEnvironmentVariable("GAME_PLAYER_ID");
			CurrentAccessToken = string.IsNullOrEmpty(id) ? null : new AccessToken(id);
		}
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn => IsInitialized && AccessToken.CurrentAccessToken != null;

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			if (!IsInitialized)
			{
				AccessToken.Restore();
				IsInitialized = true;
			}
			onInitComplete?.Invoke();
		}

		public static void ActivateApp()
		{
		}

		public static void LogAppEvent(string logEvent)
		{
		}

		public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
		{
		}
	}
}
