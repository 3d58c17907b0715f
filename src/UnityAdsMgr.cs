/*
 * Singleton over the Unity Ads API that shows one zone at a time. ShowAd stores the callback and
 * restarts a coroutine that initializes the SDK if needed, polls every half real-time second until
 * the zone is ready, and then shows it. HandleShowResult or a failed check reports back through
 * SetResult.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAdsMgr : MonoBehaviour 
{
	private static UnityAdsMgr	m_inst = null;
	public static UnityAdsMgr	Instance {
		get {
			if (m_inst == null) {
				m_inst = GameObject.FindObjectOfType( typeof(UnityAdsMgr) ) as UnityAdsMgr;
				if (m_inst == null) {
					GameObject obj = new GameObject( "UnityAdsMgr" );
					m_inst = obj.AddComponent<UnityAdsMgr>();
				}
			}
			
			return m_inst;
		}
	}

	public string GameId = "UNITY_ADS_GAME_ID";
	public bool IsTestMode = false;

	/// <summary>
	/// The order follows AdsMgr.eTYPE, which indexes this array.
	/// </summary>
	public static string[] ZONE_IDS = new string[] { "speedPotion", "powerPotion", "autoSkill", "rewardedVideo" };

	public	bool	IsInitialize { get { return Advertisement.isInitialized; } }

	System.Action<bool>	m_onFinish = null;

	void Awake()
	{
		m_inst = this;
		DontDestroyOnLoad( this.gameObject );
	}

	void	SetResult( bool _b )
	{
		StopAllCoroutines();
		if( m_onFinish != null ) {
			m_onFinish( _b );
		}
	}

	IEnumerator Show( string _zoneID )
	{
		if( Advertisement.isSupported == false ) {
			SetResult( false );
			yield break;
		}

		if( Advertisement.isInitialized == false ) {
			Init();
		}

		// Polling stops with false only when the device is offline; while online, it waits
		// indefinitely.
		while( Advertisement.isInitialized == false || Advertisement.IsReady( _zoneID ) == false ) {
			if( Application.internetReachability == NetworkReachability.NotReachable ) {
				SetResult( false );
				yield break;
			}
			Debug.Log( "Advertisement.isInitialized == " + Advertisement.isInitialized );
			Debug.Log( "Advertisement.IsReady(_zoneID) == " + Advertisement.IsReady( _zoneID ) );
			yield return new WaitForSecondsRealtime( 0.5f );
		}

		ShowOptions options = new ShowOptions { resultCallback = HandleShowResult };
		Advertisement.Show(_zoneID, options );

	}

	void HandleShowResult (ShowResult result)
	{
		switch( result ) {
		// Only a finished view counts as success; skipped and failed both report false.
		case ShowResult.Finished:
			SetResult( true );
			break;
		default:
			SetResult( false );
			break;
		}
	}

	#region PUBLIC_METHODS
	public	void	Init()
	{
		if( Advertisement.isSupported ) {
			if( Advertisement.isInitialized == false ) {
				Advertisement . Initialize( GameId, IsTestMode );
			}
		}
	}

	public void	ShowAd( string _zoneID, System.Action<bool> _onFinish )
	{
		m_onFinish = _onFinish;
		// Stops any pending earlier request without calling its callback, whose reference has just
		// been replaced.
		StopAllCoroutines();
		StartCoroutine( Show( _zoneID ) );
	}
	#endregion
}
