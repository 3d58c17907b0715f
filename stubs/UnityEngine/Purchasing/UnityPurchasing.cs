// Stand-in for the engine's Unity IAP module (UnityEngine.Purchasing): UnityPurchasing, ConfigurationBuilder,
// StandardPurchasingModule and the store behind them. No money moves here: every purchase is refused as
// unpaid (PurchaseFailureReason.PaymentDeclined) unless a test has called StoreTestPayments.MarkPaid for
// that product. Answers come on the host's next frame, as the store's would.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule s_instance = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance() => s_instance;
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> m_products = new List<ProductDefinition>();

		ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			m_products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var controller = new StandInStoreController(listener);
			foreach (ProductDefinition definition in builder.m_products)
				controller.products.Add(definition);
			StandInStoreController.Later(() => listener.OnInitialized(controller, controller));
		}
	}

	/// <summary>
	/// The only way a purchase gets paid here: a test's own call. Nothing in the game or its settings
	/// calls it.
	/// </summary>
	public static class StoreTestPayments
	{
		internal static readonly HashSet<string> s_paid = new HashSet<string>();

		/// <summary>The next purchase of this product goes through as paid.</summary>
		public static void MarkPaid(string productId) => s_paid.Add(productId);
	}

	class StandInStoreController : IStoreController, IExtensionProvider
	{
		static readonly Queue<Action> s_later = new Queue<Action>();
		static int s_transactions;

		readonly IStoreListener m_listener;
		Product m_purchasing;

		public StandInStoreController(IStoreListener listener)
		{
			m_listener = listener;
		}

		public ProductCollection products { get; } = new ProductCollection();

		public void InitiatePurchase(string productId)
		{
			Product product = products.WithID(productId);
			if (product == null)
			{
				Later(() => m_listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable));
				return;
			}
			if (m_purchasing != null || product.hasReceipt)
			{
				Later(() => m_listener.OnPurchaseFailed(product, PurchaseFailureReason.ExistingPurchasePending));
				return;
			}
			m_purchasing = product;
			Later(() =>
			{
				m_purchasing = null;
				if (!StoreTestPayments.s_paid.Remove(productId))
				{
					m_listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				product.transactionID = "transaction." + (++s_transactions);
				product.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"" + product.transactionID + "\",\"ProductId\":\"" + productId + "\"}";
				if (m_listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete)
					ConfirmPendingPurchase(product);
			});
		}

		public void ConfirmPendingPurchase(Product product)
		{
			if (product == null)
				return;
			product.receipt = null;
			product.transactionID = null;
		}

		public void FetchAdditionalProducts(HashSet<ProductDefinition> additional, Action successCallback, Action<InitializationFailureReason> failCallback)
		{
			foreach (ProductDefinition definition in additional)
				products.Add(definition);
			Later(() =>
			{
				if (products.all.Length == 0)
					failCallback?.Invoke(InitializationFailureReason.NoProductsAvailable);
				else
					successCallback?.Invoke();
			});
		}

		internal static void Later(Action action)
		{
			s_later.Enqueue(action);
			EngineHost.OnFrame -= Tick;
			EngineHost.OnFrame += Tick;
		}

		static void Tick()
		{
			for (int n = s_later.Count; n > 0; n--)
				s_later.Dequeue()();
		}
	}
}
