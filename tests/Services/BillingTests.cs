using System.Collections.Generic;
using SOLVITIX;
using UnityEngine;
using Xunit;

namespace Tests.Services
{
	// SOLVITIX.IAPMgr on the store: nothing is paid here, so a purchase is refused and leaves no receipt.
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
			Assert.Empty(pending);
		}
	}
}
