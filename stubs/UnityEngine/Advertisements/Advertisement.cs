// Stand-in for the engine's Unity Ads module (UnityEngine.Advertisements.Advertisement): the ad network.
// Initialize makes the service ready on the next frame; from then every placement has an ad ready, and
// a shown ad plays over the host's frames for AdSeconds and ends as watched (ShowResult.Finished).
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		/// <summary>How long a shown ad plays, in unscaled seconds of the host's frames.</summary>
		public static float AdSeconds = 0.5f;

		static bool s_initializing;
		static readonly List<(ShowOptions options, float endsAt)> s_showing = new List<(ShowOptions, float)>();

		public static bool isSupported => Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;

		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode)
		{
			if (isInitialized || s_initializing)
				return;
			s_initializing = true;
			Hook();
		}

		/// <summary>A placement has an ad once the service is initialized and no ad is playing.</summary>
		public static bool IsReady(string placementId) => isInitialized && !string.IsNullOrEmpty(placementId) && s_showing.Count == 0;

		public static void Show(string placementId, ShowOptions showOptions)
		{
			if (!IsReady(placementId))
			{
				showOptions?.resultCallback?.Invoke(ShowResult.Failed);
				return;
			}
			s_showing.Add((showOptions, Time.realtimeSinceStartup + AdSeconds));
			Hook();
		}

		/// <summary>An engine restart ends an ad still playing (its clock starts again at 0).</summary>
		internal static void Reset() => s_showing.Clear();

		static void Hook()
		{
			EngineHost.OnFrame -= OnFrame;
			EngineHost.OnFrame += OnFrame;
		}

		static void OnFrame()
		{
			if (s_initializing)
			{
				s_initializing = false;
				isInitialized = true;
			}
			for (int i = 0; i < s_showing.Count; i++)
			{
				if (Time.realtimeSinceStartup < s_showing[i].endsAt)
					continue;
				ShowOptions options = s_showing[i].options;
				s_showing.RemoveAt(i--);
				options?.resultCallback?.Invoke(ShowResult.Finished);
			}
		}
	}
}
