/*
 * Rewarded-video gate layered over UnityAdsMgr. Show checks that the SDK is ready, that the daily
 * count kept in PlayerPrefs is below the limit and, except for free gifts, that the cooldown has
 * passed; after a short delay it requests the zone for that type. OnViewFinish counts the view,
 * checks the ad missions, returns the result and starts a timer that broadcasts the remaining
 * cooldown.
 */
using UnityEngine;
using System.Collections;

namespace SOLVITIX
{
	public class AdsMgr : MonoBehaviour
	{
		public delegate void UpdateCoolTimeEventDelegate( float _remain, float _cool );
		public static event UpdateCoolTimeEventDelegate OnUpdateCoolTime;

		private static AdsMgr	m_inst = null;
		public static AdsMgr	Instance {
			get {
				if( m_inst == null ) {
					m_inst = GameObject.FindObjectOfType( typeof(AdsMgr) ) as AdsMgr;
					if( m_inst == null ) {
						GameObject obj = new GameObject( "AdsMgr" );
						m_inst = obj.AddComponent<AdsMgr>();
					}
				}

				return m_inst;
			}
		}

		public enum eTYPE : byte {
			POTION_SPEED=0,
			POTION_ATTACK,
			AUTO_SKILL,
			FREE_GIFT,
		}

		public enum ePLATFORM : byte {
			UNITY_ADS=0,
			MAX,
		}

		/// <summary>
		/// With nMaxCnt fixed at 1, at most 28 views are allowed until ResetDaily clears the count.
		/// </summary>
		const int DAILY_VIEW_ADS_MAX = 28;
		public const float COOL_TIME = 300.0f;

		eTYPE		m_eTYPE;

		float		m_fLastViewTime = 0.0f;
		bool		m_isCoolTimeProcess = false;

		System.Action<bool>	m_onFinish = null;

		public int	ViewCount {
			set { PlayerPrefs.SetInt( "DailyAdsViewCount", value ); }
			get { return PlayerPrefs.GetInt( "DailyAdsViewCount", 0 ); }
		}

		public bool	IsEnableViewAds {
			get {
				if( UnityAdsMgr.Instance.IsInitialize == false ) {
					return false;
				}
				int nMaxCnt = 1;
				return ( ViewCount < DAILY_VIEW_ADS_MAX * nMaxCnt );
			}
		}

		/// <summary>
		/// Zero means no view since start or reset. After expiry the value goes negative: last view
		/// at 100 s and now at 450 s gives 300 - 350 = -50, so callers test for a value at or below
		/// zero.
		/// </summary>
		public float	RemainCoolTime {
			get {
				if( m_fLastViewTime <= 0.0f ) {
					return 0.0f;
				}
				return COOL_TIME - ( Time.realtimeSinceStartup - m_fLastViewTime );
			}
		}

		void Awake()
		{
			m_inst = this;

			DontDestroyOnLoad( gameObject );
		}

		/// <summary>
		/// Pausing stops the repeating cooldown update and remembers whether it was running, so
		/// resuming restarts it only in that case.
		/// </summary>
		void OnApplicationPause( bool _pause )
		{
			if( _pause ) {
				m_isCoolTimeProcess = IsInvoking( "UpdateCoolTime" );
				CancelInvoke( "UpdateCoolTime" );
			} else {
				if( m_isCoolTimeProcess ) {
					CancelInvoke( "UpdateCoolTime" );
					InvokeRepeating( "UpdateCoolTime", 0.1f, 0.5f );
				}
			}
		}

		/// <summary>
		/// ZONE_IDS is indexed by the enum value, so its order must follow eTYPE.
		/// </summary>
		string	GetZoneID( ePLATFORM _platform, eTYPE _type )
		{
			int nTypeIdx = (int)_type;
			if( _platform == ePLATFORM.UNITY_ADS ) {
				return UnityAdsMgr.ZONE_IDS[ nTypeIdx ];
			}
			return string.Empty;
		}

		/// <summary>
		/// Runs for both watched and failed ads, so every attempt counts against the daily limit
		/// and restarts the cooldown for non-gift types.
		/// </summary>
		void OnViewFinish( bool _b )
		{
			if( m_eTYPE != eTYPE.FREE_GIFT ) {
				m_fLastViewTime = Time.realtimeSinceStartup;
			}
			MissionManager.instance.CheckMission( eMISSION_KIND.eVIEW_VIDEO_ADS_5 );
			MissionManager.instance.CheckMission( eMISSION_KIND.eVIEW_VIDEO_ADS_10 );
			MissionManager.instance.CheckMission( eMISSION_KIND.eVIEW_VIDEO_ADS_20 );
			MissionManager.instance.CheckMission( eMISSION_KIND.eVIEW_VIDEO_ADS_30 );
			MissionManager.instance.CheckMission( eMISSION_KIND.eVIEW_VIDEO_ADS_40 );

			ViewCount++;
			if( _b ) {
				UI_Menu.RefreshMissionAchievement();
			}
			if( m_onFinish != null ) {
				m_onFinish( _b );
			}

			if( OnUpdateCoolTime != null ) {
				OnUpdateCoolTime( RemainCoolTime, COOL_TIME );
			}
			if( IsInvoking( "UpdateCoolTime" ) == false ) {
				InvokeRepeating( "UpdateCoolTime", 0.01f, 0.5f );
			}

			System.GC.Collect();
			Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// Does nothing outside the play state. The tick that cancels the timer still broadcasts
		/// the non-positive remainder.
		/// </summary>
		void UpdateCoolTime()
		{
			if( InGameManager.instance.m_eStatus != InGameManager.eSTATUS.ePLAY ) {
				return;
			}
			if( RemainCoolTime <= 0.0f ) {
				CancelInvoke( "UpdateCoolTime" );
			}

			if( OnUpdateCoolTime != null ) {
				OnUpdateCoolTime( RemainCoolTime, COOL_TIME );
			}
		}

		IEnumerator WaitForShow()
		{
			yield return new WaitForSeconds( 0.5f );
			// ePLATFORM.MAX is 1, so ViewCount % 1 is always 0 and UNITY_ADS is chosen.
			ePLATFORM eP = (ePLATFORM)( (byte)( ViewCount % (int)ePLATFORM.MAX ) );
			if( IsInitialize( ePLATFORM.UNITY_ADS ) ) {
				Show( eP , m_eTYPE );
			} else {
				CheckInitialize();
			}
			// The cooldown starts when the ad is requested, and OnViewFinish sets it again when
			// the ad ends.
			if( m_eTYPE != eTYPE.FREE_GIFT ) {
				m_fLastViewTime = Time.realtimeSinceStartup;
			}
		}

		bool	IsInitialize( ePLATFORM _platform )
		{
			if( _platform == ePLATFORM.UNITY_ADS && UnityAdsMgr.Instance.IsInitialize ) {
				return true;
			}
			return false;
		}

		void	CheckInitialize()
		{
			if( UnityAdsMgr.Instance.IsInitialize == false ) {
				UnityAdsMgr.Instance.Init();
			}
		}

		void	Show( ePLATFORM _platform, eTYPE _type )
		{
			if( _platform == ePLATFORM.UNITY_ADS ) {
				UnityAdsMgr.Instance.ShowAd( GetZoneID( ePLATFORM.UNITY_ADS, _type ), OnViewFinish );
			}
		}

		#region PUBLIC_METHODS
		public void	Init()
		{
			UnityAdsMgr.Instance.Init();
		}

		public void	Show( eTYPE _type, System.Action<bool> _onFinish )
		{
			if( IsInitialize( ePLATFORM.UNITY_ADS ) == false ) {
				CheckInitialize();
				if( _onFinish != null ) {
					_onFinish.Invoke( false );
				}
				return;
			}

			if( IsEnableViewAds == false 
				|| (_type != eTYPE.FREE_GIFT && RemainCoolTime > 0.0f) ) {
				if( _onFinish != null ) {
					_onFinish.Invoke( false );
				}
				return;
			}

			m_eTYPE = _type;
			m_onFinish = _onFinish;
			// Cancels any earlier pending WaitForShow, so when requests come in quick succession
			// only the last is shown, with the last callback.
			StopAllCoroutines();
			StartCoroutine( WaitForShow() );
		}

		public void	ResetDaily()
		{
			ViewCount = 0;
			m_fLastViewTime = 0;
			UI_Menu.DailyCheckTime = UI_Menu.CurrTime;
			MissionManager.instance.ClearDailyMission();
			if( InGameManager.instance.m_uiMenu != null && InGameManager.instance.m_uiMenu.STATE == UI_Menu.eSTATE.MISSION ) {
				InGameManager.instance.m_uiMenu.m_uiMission.RefreshContents();
			}
		}
		#endregion
	}
}
