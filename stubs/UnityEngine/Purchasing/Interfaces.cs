// Stand-in for the engine's Unity IAP module (UnityEngine.Purchasing): the interfaces between the game,
// the purchasing service and a store (IStoreListener, IStoreController, IExtensionProvider, IPurchasingModule).
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	/// <summary>The game's side: told when the service is up and how each purchase ended.</summary>
	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
	}

	/// <summary>The service's side, handed to the game once it is up.</summary>
	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
		void ConfirmPendingPurchase(Product product);
		void FetchAdditionalProducts(HashSet<ProductDefinition> products, Action successCallback, Action<InitializationFailureReason> failCallback);
	}

	/// <summary>Store-specific extensions; the game asks for none.</summary>
	public interface IExtensionProvider
	{
	}

	/// <summary>A store the service talks to.</summary>
	public interface IPurchasingModule
	{
	}
}
