/*
 * Tests of IAPMgr's purchase flow on the store. Each call is asynchronous: the test starts it with
 * callbacks that store the result in locals, then runs the engine for half a second before reading
 * them. Init must run before any purchase or query, and the static mPurchaseInfo holds the last
 * completed purchase. StoreTestPayments.MarkPaid decides whether a product's purchase succeeds.
 */
using System.Collections.Generic;
using SOLVITIX;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Tests.Services
{
	// SOLVITIX.IAPMgr on the store: nothing is paid here, so a purchase is refused and leaves no receipt;
	// one a test has paid for stays pending until the shop consumes it.
	[Collection("Engine")]
	public class BillingTests
	{
		public BillingTests()
		{
			EngineHost.Reset();
		}

		[Fact]
		public void IAPMgr_UnpaidPurchaseIsRefused()
		{
			const string pid = "dontstoprpg.gem.110";
			// The static last purchase is cleared first, so the null assert below reflects this
			// attempt alone.
			IAPMgr.mPurchaseInfo = null;
			IAPMgr.Instance.Init();
			EngineHost.RunFor(0.5f);

			string bought = null, error = null;
			IAPMgr.Instance.PurchaseProduct(pid, p => bought = p, e => error = e);
			EngineHost.RunFor(0.5f);
			List<IAPMgr.PurchaseInfo> pending = null;
			IAPMgr.Instance.QueryInventory(new[] { pid }, infos => pending = infos, e => { });
			EngineHost.RunFor(0.5f);

			Assert.Null(bought);
			Assert.NotNull(error);
			Assert.Null(IAPMgr.mPurchaseInfo);
			// The query must succeed and return an empty list, not fail.
			Assert.Empty(pending);
		}

		[Fact]
		public void IAPMgr_PaidPurchaseStaysListedUntilConsumed()
		{
			const string pid = "dontstoprpg.pkg.starter";
			IAPMgr.Instance.Init();
			EngineHost.RunFor(0.5f);
			// Marking the product paid before the purchase lets it complete.
			StoreTestPayments.MarkPaid(pid);

			string bought = null;
			IAPMgr.Instance.PurchaseProduct(pid, p => bought = p, e => { });
			EngineHost.RunFor(0.5f);
			List<IAPMgr.PurchaseInfo> before = null, after = null;
			IAPMgr.Instance.QueryInventory(new[] { pid }, infos => before = infos, e => { });
			EngineHost.RunFor(0.5f);
			// The consume is not given its own frames; the following query and RunFor then expect
			// the product to be gone.
			IAPMgr.Instance.ConsumeProduct(pid, null, null);
			IAPMgr.Instance.QueryInventory(new[] { pid }, infos => after = infos, e => { });
			EngineHost.RunFor(0.5f);

			Assert.Equal(pid, bought);
			Assert.False(string.IsNullOrEmpty(IAPMgr.mPurchaseInfo.purchaseToken));
			// The pending entry must carry the same token as the completed purchase.
			Assert.Equal(IAPMgr.mPurchaseInfo.purchaseToken, Assert.Single(before).purchaseToken);
			Assert.Empty(after);
		}
	}
}
