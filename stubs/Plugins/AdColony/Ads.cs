// Stand-in for the AdColony plug-in (AdColony.Ads): the ad network. Configure reports its zones on the
// next frame; a requested interstitial is always filled; a shown ad opens, plays over the host's frames
// for AdSeconds, grants its zone's reward and closes as watched.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdColony
{
	public static class Ads
	{
		/// <summary>How long a shown ad plays, in unscaled seconds of the host's frames.</summary>
		public static float AdSeconds = 0.5f;

		public static event Action<List<Zone>> OnConfigurationCompleted;
		public static event Action<InterstitialAd> OnRequestInterstitial;
		public static event Action OnRequestInterstitialFailed;
		public static event Action<InterstitialAd> OnOpened;
		public static event Action<InterstitialAd> OnClosed;
		public static event Action<InterstitialAd> OnExpiring;
		public static event Action<InterstitialAd, string, AdsIAPEngagementType> OnIAPOpportunity;
		public static event Action<string, bool, string, int> OnRewardGranted;
		public static event Action<string, string> OnCustomMessageReceived;

		static readonly List<Zone> s_zones = new List<Zone>();
		static readonly List<(float at, Action action)> s_later = new List<(float, Action)>();

		public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
		{
			s_zones.Clear();
			if (!string.IsNullOrEmpty(appId) && zoneIds != null)
			{
				foreach (string id in zoneIds)
					s_zones.Add(new Zone(id));
			}
			var zones = new List<Zone>(s_zones);
			Later(0f, () => OnConfigurationCompleted?.Invoke(zones));
		}

		public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
		{
			if (s_zones.Exists(z => z.Identifier == zoneId))
			{
				var ad = new InterstitialAd(zoneId);
				Later(0f, () => OnRequestInterstitial?.Invoke(ad));
			}
			else
			{
				Later(0f, () => OnRequestInterstitialFailed?.Invoke());
			}
		}

		public static void ShowAd(InterstitialAd ad)
		{
			if (ad == null || ad.Shown)
				return;
			ad.Shown = true;
			Later(0f, () => OnOpened?.Invoke(ad));
			Later(AdSeconds, () =>
			{
				OnRewardGranted?.Invoke(ad.ZoneId, true, "", 0);
				OnClosed?.Invoke(ad);
			});
		}

		static void Later(float seconds, Action action)
		{
			s_later.Add((Time.realtimeSinceStartup + seconds, action));
			EngineHost.OnFrame -= Tick;
			EngineHost.OnFrame += Tick;
		}

		static void Tick()
		{
			var due = s_later.FindAll(l => l.at <= Time.realtimeSinceStartup);
			s_later.RemoveAll(l => l.at <= Time.realtimeSinceStartup);
			foreach (var l in due)
				l.action();
		}
	}
}
