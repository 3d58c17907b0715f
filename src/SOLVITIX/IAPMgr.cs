using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace SOLVITIX
{
	/// <summary>
	/// In-app purchases through the store (Unity IAP). A purchase is kept pending until ConsumeProduct, which
	/// the shop calls once the server has granted it; QueryInventory lists the ones still pending.
	/// </summary>
	public class IAPMgr : MonoBehaviour, IStoreListener
	{
		private static IAPMgr	m_inst = null;
		public static IAPMgr	Instance {
			get {
				if( m_inst == null ) {
					m_inst = GameObject.FindObjectOfType( typeof(IAPMgr) ) as IAPMgr;
					if( m_inst == null ) {
						GameObject obj = new GameObject( "IAPMgr" );
						m_inst = obj.AddComponent<IAPMgr>();
					}
				}

				return m_inst;
			}
		}

		public class PurchaseInfo
		{
			public string	productId;
			public string	purchaseToken;
		}

		// The receipt of the last purchase that went through; the shop sends it to the server.
		public static PurchaseInfo	mPurchaseInfo = null;

		IStoreController	m_Controller = null;
		bool				m_isInitializing = false;

		string				m_PurchasingID = null;
		Action<string>		m_onPurchaseSuccess = null;
		Action<string>		m_onPurchaseFail = null;

		public bool	IsInitialize {
			get { return m_Controller != null; }
		}

		void Awake()
		{
			m_inst = this;
			DontDestroyOnLoad( gameObject );
		}

		#region STORE_LISTENER
		public void OnInitialized( IStoreController _controller, IExtensionProvider _extensions )
		{
			m_isInitializing = false;
			m_Controller = _controller;
		}

		public void OnInitializeFailed( InitializationFailureReason _error )
		{
			m_isInitializing = false;
			Debug.Log( "IAPMgr.OnInitializeFailed : " + _error );
		}

		public PurchaseProcessingResult ProcessPurchase( PurchaseEventArgs _args )
		{
			Product product = _args.purchasedProduct;
			mPurchaseInfo = ToPurchaseInfo( product );

			Action<string> onSuccess = m_onPurchaseSuccess;
			ClearPurchase();
			if( onSuccess != null ) {
				onSuccess( product.definition.id );
			}
			// Granted by the server first: ConsumeProduct confirms it afterwards.
			return PurchaseProcessingResult.Pending;
		}

		public void OnPurchaseFailed( Product _product, PurchaseFailureReason _reason )
		{
			Action<string> onFail = m_onPurchaseFail;
			ClearPurchase();
			if( onFail != null ) {
				onFail( _reason.ToString() );
			}
		}
		#endregion

		void ClearPurchase()
		{
			m_PurchasingID = null;
			m_onPurchaseSuccess = null;
			m_onPurchaseFail = null;
		}

		PurchaseInfo ToPurchaseInfo( Product _product )
		{
			PurchaseInfo info = new PurchaseInfo();
			info.productId = _product.definition.id;
			info.purchaseToken = _product.transactionID;
			return info;
		}

		// Products are registered with the store when first asked about.
		void FetchProducts( string[] _pids, Action _onSuccess, Action<string> _onFail )
		{
			HashSet<ProductDefinition> defs = new HashSet<ProductDefinition>();
			for( int i = 0; i < _pids.Length; ++i ) {
				if( string.IsNullOrEmpty( _pids[i] ) == false && m_Controller.products.WithID( _pids[i] ) == null ) {
					defs.Add( new ProductDefinition( _pids[i], ProductType.Consumable ) );
				}
			}
			if( defs.Count <= 0 ) {
				_onSuccess();
				return;
			}
			m_Controller.FetchAdditionalProducts( defs, _onSuccess, ( InitializationFailureReason _reason ) => {
				_onFail( _reason.ToString() );
			});
		}

		#region PUBLIC_METHODS
		public void Init()
		{
			if( IsInitialize || m_isInitializing ) {
				return;
			}
			m_isInitializing = true;
			ConfigurationBuilder builder = ConfigurationBuilder.Instance( StandardPurchasingModule.Instance() );
			UnityPurchasing.Initialize( this, builder );
		}

		// Answers the purchases of these products that were paid and not consumed yet.
		public void QueryInventory( string[] _pids, Action<List<PurchaseInfo>> _onSuccess, Action<string> _onFail )
		{
			if( IsInitialize == false ) {
				Init();
				if( _onFail != null ) {
					_onFail( "not initialized" );
				}
				return;
			}

			FetchProducts( _pids, () => {
				List<PurchaseInfo> infos = new List<PurchaseInfo>();
				for( int i = 0; i < _pids.Length; ++i ) {
					Product product = m_Controller.products.WithID( _pids[i] );
					if( product != null && product.hasReceipt ) {
						infos.Add( ToPurchaseInfo( product ) );
					}
				}
				if( _onSuccess != null ) {
					_onSuccess( infos );
				}
			}, ( string _error ) => {
				if( _onFail != null ) {
					_onFail( _error );
				}
			});
		}

		// One purchase at a time; on success mPurchaseInfo holds its receipt.
		public void PurchaseProduct( string _pid, Action<string> _onSuccess, Action<string> _onFail )
		{
			if( IsInitialize == false || m_PurchasingID != null ) {
				if( IsInitialize == false ) {
					Init();
				}
				if( _onFail != null ) {
					_onFail( IsInitialize ? "purchase in progress" : "not initialized" );
				}
				return;
			}

			m_PurchasingID = _pid;
			m_onPurchaseSuccess = _onSuccess;
			m_onPurchaseFail = _onFail;
			FetchProducts( new string[] { _pid }, () => {
				m_Controller.InitiatePurchase( _pid );
			}, ( string _error ) => {
				OnPurchaseFailed( null, PurchaseFailureReason.ProductUnavailable );
			});
		}

		// Confirms a granted purchase with the store, so it is no longer listed.
		public void ConsumeProduct( string _pid, Action<string> _onSuccess, Action<string> _onFail )
		{
			Product product = IsInitialize ? m_Controller.products.WithID( _pid ) : null;
			if( product == null || product.hasReceipt == false ) {
				if( _onFail != null ) {
					_onFail( _pid );
				}
				return;
			}
			m_Controller.ConfirmPendingPurchase( product );
			if( _onSuccess != null ) {
				_onSuccess( _pid );
			}
		}
		#endregion
	}
}
