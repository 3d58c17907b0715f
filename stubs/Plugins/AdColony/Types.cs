// Stand-in for the AdColony plug-in: the values handed to and from AdColony.Ads (Zone, InterstitialAd,
// AppOptions, AdOptions, AdOrientationType, AdsIAPEngagementType).
namespace AdColony
{
	public class Zone
	{
		public Zone(string identifier)
		{
			Identifier = identifier;
		}

		public string Identifier { get; }
	}

	public class InterstitialAd
	{
		internal InterstitialAd(string zoneId)
		{
			ZoneId = zoneId;
		}

		public string ZoneId { get; }

		/// <summary>An interstitial plays once.</summary>
		internal bool Shown { get; set; }
	}

	public enum AdOrientationType
	{
		AdColonyOrientationPortrait,
		AdColonyOrientationLandscape,
		AdColonyOrientationAll,
	}

	public enum AdsIAPEngagementType
	{
		AdColonyIapEngagementEndCard,
		AdColonyIapEngagementAutomatic,
	}

	public class AppOptions
	{
		public AdOrientationType AdOrientation { get; set; }
	}

	public class AdOptions
	{
		public bool ShowPrePopup { get; set; }
		public bool ShowPostPopup { get; set; }
	}
}
