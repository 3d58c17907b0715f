/*
 * Wraps the Tapjoy SDK on one persistent component: Init connects, TrackEvent and Purchase report
 * analytics, and SetEnablePush toggles push notices. ShowOfferwall, GetCurrency and SpendCurrency
 * each store a callback in a field and start an SDK request. A handler attached in OnEnable later
 * takes that field, clears it and calls it once. With one field per kind, a second call made
 * before the answer replaces the first callback.
 */
using System;
using UnityEngine;
using TapjoyUnity;

namespace SOLVITIX
{
	/// <summary>
	/// Tapjoy: the connection, event and purchase tracking, push notices and the offerwall's free gems.
	/// </summary>
	public class TapjoyMgr : MonoBehaviour
	{
		private static TapjoyMgr	m_inst = null;
		/// <summary>
		/// Uses a TapjoyMgr already in the scene, or else makes one; AddComponent runs Awake, which
		/// stores the same instance.
		/// </summary>
		public static TapjoyMgr	Instance {
			get {
				if( m_inst == null ) {
					m_inst = GameObject.FindObjectOfType( typeof(TapjoyMgr) ) as TapjoyMgr;
					if( m_inst == null ) {
						GameObject obj = new GameObject( "TapjoyMgr" );
						m_inst = obj.AddComponent<TapjoyMgr>();
					}
				}

				return m_inst;
			}
		}

		// Event categories; the names are sent as they are spelt.
		public enum eCATEORY {
			first_time_experience = 0,
			retention,
		}

		// Event names. The shop takes a name by offset from the first of a group (ItemOrder - 1), so each
		// group has its own range of values.
		public enum eACTIVITY {
			newcharater_male = 0,
			newcharater_female,
			characterlevel_,
			stageclear_,
			ad_PP,
			ad_SP,
			ad_Auto,
			ad_CPI,

			magic_ruin_1 = 100,
			magic_wing_1,
			magic_healingpotion_100,
			magic_ruin_2,
			magic_wing_2,
			magic_ruin_3,
			magic_wing_3,
			magic_healingpotion_200,

			powerup_am = 200,

			premium = 300,
			master,
			starter,

			buy_gem1k = 400,

			box_n = 500,
		}

		const string OFFERWALL_PLACEMENT = "Offerwall";
		const string CURRENCY_CODE = "KRW";

		TJPlacement		m_Offerwall = null;
		Action			m_onOfferwallClose = null;
		Action<int, string>	m_onCurrency = null;
		Action<int, string>	m_onSpend = null;
		int				m_nSpendAmount = 0;

		void Awake()
		{
			m_inst = this;
			// Kept across scene loads so that stored callbacks outlive a scene change.
			DontDestroyOnLoad( gameObject );
		}

		void OnEnable()
		{
			// Handlers exist only while the component is enabled; an answer that arrives while it
			// is disabled leaves the stored callback pending.
			Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalance;
			Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceFailure;
			Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrency;
			Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyFailure;
			TJPlacement.OnContentReady += HandleContentReady;
			TJPlacement.OnRequestFailure += HandleRequestFailure;
			TJPlacement.OnContentDismiss += HandleContentDismiss;
		}

		void OnDisable()
		{
			Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalance;
			Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceFailure;
			Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrency;
			Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyFailure;
			TJPlacement.OnContentReady -= HandleContentReady;
			TJPlacement.OnRequestFailure -= HandleRequestFailure;
			TJPlacement.OnContentDismiss -= HandleContentDismiss;
		}

		#region TAPJOY_CALLBACKS
		void HandleGetCurrencyBalance( string _currencyName, int _balance )
		{
			// Copied and cleared before the call, so a callback that calls GetCurrency again keeps
			// its new callback.
			Action<int, string> onCurrency = m_onCurrency;
			m_onCurrency = null;
			if( onCurrency != null ) {
				onCurrency( _balance, string.Empty );
			}
		}

		void HandleGetCurrencyBalanceFailure( string _error )
		{
			Action<int, string> onCurrency = m_onCurrency;
			m_onCurrency = null;
			if( onCurrency != null ) {
				onCurrency( 0, _error );
			}
		}

		// A spend answers with the amount spent; 0 and the error when nothing was spent.
		void HandleSpendCurrency( string _currencyName, int _balance )
		{
			Action<int, string> onSpend = m_onSpend;
			m_onSpend = null;
			if( onSpend != null ) {
				// Reports the amount given to the last SpendCurrency rather than _balance:
				// SpendCurrency(50, cb) ends in cb(50, empty).
				onSpend( m_nSpendAmount, string.Empty );
			}
		}

		void HandleSpendCurrencyFailure( string _error )
		{
			Action<int, string> onSpend = m_onSpend;
			m_onSpend = null;
			if( onSpend != null ) {
				onSpend( 0, _error );
			}
		}

		void HandleContentReady( TJPlacement _placement )
		{
			// These events are static and fire for any placement, so all placements other than the
			// offerwall are ignored.
			if( _placement == m_Offerwall ) {
				_placement.ShowContent();
			}
		}

		void HandleRequestFailure( TJPlacement _placement, string _error )
		{
			if( _placement == m_Offerwall ) {
				// A failed request ends like a dismiss, so the caller's close callback still runs.
				CloseOfferwall();
			}
		}

		void HandleContentDismiss( TJPlacement _placement )
		{
			if( _placement == m_Offerwall ) {
				CloseOfferwall();
			}
		}
		#endregion

		void CloseOfferwall()
		{
			Action onClose = m_onOfferwallClose;
			m_onOfferwallClose = null;
			if( onClose != null ) {
				onClose();
			}
		}

		#region PUBLIC_METHODS
		public void Init()
		{
			Tapjoy.Connect();
		}

		public void SetEnablePush( bool _enable )
		{
			// The SDK takes a disabled flag, so the value is inverted.
			Tapjoy.SetPushNotificationDisabled( _enable == false );
		}

		public void TrackEvent( string _category, string _name )
		{
			// Empty names are skipped, and the value sent is always 0.
			if( string.IsNullOrEmpty( _name ) ) {
				return;
			}
			Tapjoy.TrackEvent( _category, _name, 0 );
		}

		public void Purchase( string _productId, string _name, long _price, string _category )
		{
			// An empty product id skips tracking; the price is reported in CURRENCY_CODE.
			if( string.IsNullOrEmpty( _productId ) ) {
				return;
			}
			Tapjoy.TrackPurchase( _productId, CURRENCY_CODE, _price, null );
		}

		// The callback runs when the offerwall closes, or at once when it cannot open.
		public void ShowOfferwall( Action _onClose )
		{
			// Without a connection, the close callback runs at once and no placement is made.
			if( Tapjoy.IsConnected == false ) {
				if( _onClose != null ) {
					_onClose();
				}
				return;
			}
			m_onOfferwallClose = _onClose;
			// Made once and reused, so the reference checks in the handlers keep matching.
			if( m_Offerwall == null ) {
				m_Offerwall = TJPlacement.CreatePlacement( OFFERWALL_PLACEMENT );
			}
			m_Offerwall.RequestContent();
		}

		// Answers the free gems earned on the offerwall: ( amount, error ).
		public void GetCurrency( Action<int, string> _onResult )
		{
			m_onCurrency = _onResult;
			Tapjoy.GetCurrencyBalance();
		}

		public void SpendCurrency( int _amount, Action<int, string> _onResult )
		{
			m_onSpend = _onResult;
			// Kept for HandleSpendCurrency to report; a second spend before the answer overwrites
			// it.
			m_nSpendAmount = _amount;
			Tapjoy.SpendCurrency( _amount );
		}
		#endregion
	}
}
