/*
 * Singleton that shows AppLovin interstitials and persists across scene loads. ShowAd keeps one
 * callback, and onAppLovinEventReceived settles it later: true when the ad is hidden, false when
 * loading fails. In the editor, Init does nothing and ShowAd answers false at once.
 */
using UnityEngine;

public class AppLovinMgr : MonoBehaviour
{
	public bool	IsInitialize { get; private set; }

	private static AppLovinMgr	m_inst = null;
	public static AppLovinMgr	Instance {
		get {
			if( m_inst == null ) {
				m_inst = GameObject.FindObjectOfType( typeof(AppLovinMgr) ) as AppLovinMgr;
				if( m_inst == null ) {
					GameObject obj = new GameObject( "AppLovinMgr" );
					m_inst = obj.AddComponent<AppLovinMgr>();
				}
			}

			return m_inst;
		}
	}

	System.Action<bool>	m_onFinish = null;

	void	Awake()
	{
		IsInitialize = false;
		m_inst = this;

		DontDestroyOnLoad( gameObject );
	}

	public void	Init()
	{
		if( Application.isEditor ) {
			return;
		}
		IsInitialize = true;
		AppLovin.InitializeSdk();
		// This matches the name Instance gives its GameObject, so plugin events sent to that
		// object reach onAppLovinEventReceived.
		AppLovin.SetUnityAdListener( "AppLovinMgr" );
	}
	
	public void	ShowAd( System.Action<bool> _onFinish )
	{
		if( Application.isEditor ) {
			if( _onFinish != null ) {
				_onFinish.Invoke( false );
			}
			return;
		}

		m_onFinish = _onFinish;
		AppLovin.ShowInterstitial();
	}

	public void	onAppLovinEventReceived( string _ev )
	{
		if( _ev.Contains( "DISPLAYEDINTER" ) ) { // 전면 광고를 표시할 때.
		} else if( _ev.Contains( "HIDDENINTER" ) ) { // 전면 광고가 숨겨질 때.
			if( m_onFinish != null ) {
				// The field is cleared before the callback runs, so a repeated hide event cannot
				// run the same callback twice.
				System.Action<bool> onFinish = m_onFinish;
				m_onFinish = null;
				onFinish( true );
			}
		} else if( _ev.Contains( "LOADEDINTER" ) ) { // 전면 광고를 로딩할 수 있을 때.
		} else if( _ev == "LOADINTERFAILED" ) { // 전면 광고 로딩을 할 수 없을 때.
			if( m_onFinish != null ) {
				System.Action<bool> onFinish = m_onFinish;
				m_onFinish = null;
				onFinish( false );
			}
		}
	}
}
