// Stand-in for the engine's Unity IAP module (UnityEngine.Purchasing): its enums (ProductType,
// PurchaseProcessingResult, InitializationFailureReason, PurchaseFailureReason).
namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription,
	}

	/// <summary>Complete: the game has granted the purchase; Pending: it confirms later (ConfirmPendingPurchase).</summary>
	public enum PurchaseProcessingResult
	{
		Complete,
		Pending,
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown,
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown,
	}
}
