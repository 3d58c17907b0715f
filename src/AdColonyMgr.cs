/*
 * Wraps the AdColony SDK as a scene-persistent singleton that shows interstitial ads and reports
 * each outcome to one caller callback. Init configures the SDK, and the configuration handler sets
 * IsInitialize only when at least one zone comes back. ShowAd stores the callback, then shows a
 * loaded ad or requests one, and a successful request is shown at once. The SDK event handlers
 * share the IsRequest and IsAvailable flags, which block a second request while one is pending or
 * an ad is loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdColonyMgr : MonoBehaviour
{
    private static AdColonyMgr      m_inst      = null;

    private AdColony.InterstitialAd ADS         = null;

	private string					AppID = "YOUR_ADCOLONY_APP_ID";
	public static string[]			ZONE_IDS = { "YOUR_ADCOLONY_ZONE_ID_1", "YOUR_ADCOLONY_ZONE_ID_2", "YOUR_ADCOLONY_ZONE_ID_3", "YOUR_ADCOLONY_ZONE_ID_4" };

	/// <summary>
	/// Looks for an existing component in the scene first, and otherwise creates a GameObject
	/// carrying one.
	/// </summary>
	public static AdColonyMgr		Instance
	{
		get
		{
			if(m_inst == null)
			{
				m_inst = GameObject.FindObjectOfType<AdColonyMgr>();
				if(m_inst == null)
				{
					GameObject Clone	= new GameObject("AdColonyMgr");
					m_inst				= Clone.AddComponent<AdColonyMgr>();
				}
			}
			return m_inst;
		}
	}
    public  bool                    IsInitialize { get; private set; }
    private bool                    IsRequest = false;
    private bool                    IsAvailable = false;
    /// <summary>
    /// Holds only the latest ShowAd caller, so a second ShowAd made before the first finishes
    /// replaces the earlier callback.
    /// </summary>
    private System.Action<bool>     m_onFinish = null;

    private void Awake()
	{
        m_inst = this;
        DontDestroyOnLoad(gameObject);
        ADS = null;
        IsInitialize = false;
        IsRequest = false;
        IsAvailable = false;
    }

    private void Start()
	{
        AdColony.Ads.OnConfigurationCompleted += (List<AdColony.Zone> zones_) =>
        {
            // A null or empty zone list leaves IsInitialize false, so RequestAd ignores calls
            // until a later configuration reports zones.
            if (zones_ == null || zones_.Count <= 0)
            {
                return;
            }
            IsInitialize = true;
        };

        AdColony.Ads.OnRequestInterstitial += (AdColony.InterstitialAd ad_) =>
        {
            ADS = ad_;
            IsAvailable = true;
            IsRequest = false;
            // Showing here means a ShowAd that had to request still ends in display without a
            // second call.
            AdColony.Ads.ShowAd(ADS);
        };

        AdColony.Ads.OnRequestInterstitialFailed += () =>
        {
            IsAvailable = false;
            IsRequest = false;
            if(m_onFinish != null)
            {
                m_onFinish(false);
            }
        };

        AdColony.Ads.OnOpened += (AdColony.InterstitialAd ad_) =>
        {
            // Opening consumes the loaded ad, so the next ShowAd requests a fresh one.
            IsAvailable = false;
        };

        AdColony.Ads.OnClosed += (AdColony.InterstitialAd ad_) =>
        {
            IsAvailable = false;
            if(m_onFinish != null)
            {
                m_onFinish(true);
            }
        };

        AdColony.Ads.OnExpiring += (AdColony.InterstitialAd ad_) =>
        {
            ADS = null;
            IsAvailable = false;
        };

        AdColony.Ads.OnIAPOpportunity += (AdColony.InterstitialAd ad_, string iapProductId_,
            AdColony.AdsIAPEngagementType engagement_) =>
        {
            
        };

        AdColony.Ads.OnRewardGranted += (string zoneId, bool success, string name, int amount) =>
        {
            
        };

        AdColony.Ads.OnCustomMessageReceived += (string type, string message) =>
        {
            
        };
    }

	public void Init () 
	{
		// Until a configuration reports zones, each call configures the SDK again.
		if(IsInitialize == true)
			return;
        
        AdColony.AppOptions options = new AdColony.AppOptions();
        options.AdOrientation = AdColony.AdOrientationType.AdColonyOrientationAll;

        AdColony.Ads.Configure(AppID, options, ZONE_IDS);
	}

    void RequestAd(string _zoneID)
    {
        if (IsInitialize == false)
            return;

        // For example, if ShowAd is called twice quickly, the second call returns here, but its
        // callback has already replaced the first.
        if (IsRequest == true || IsAvailable == true)
            return;

        IsRequest = true;

        AdColony.AdOptions Info = new AdColony.AdOptions();
        Info.ShowPrePopup = true;
        Info.ShowPostPopup = true;

        AdColony.Ads.RequestInterstitialAd(_zoneID, Info);
    }

    public void ShowAd(string _zoneID, System.Action<bool> _onFinish)
    {
        m_onFinish = _onFinish;

        if(IsAvailable == false)
        {
            RequestAd(_zoneID);
        }
        else
        {
            AdColony.Ads.ShowAd(ADS);
        }
    }
}
