using SOLVITIX;
using TapjoyUnity;
using UnityEngine;
using Xunit;

namespace Tests.Services
{
	// SOLVITIX.TapjoyMgr on Tapjoy: an offer done on the offerwall shows up as free gems, and spending them
	// empties the balance.
	[Collection("Engine")]
	public class TapjoyTests
	{
		public TapjoyTests()
		{
			EngineHost.Reset();
		}

		[Fact]
		public void TapjoyMgr_OfferwallEarnsGemsThatCanBeSpent()
		{
			TapjoyMgr.Instance.Init();
			EngineHost.RunFor(0.2f);
			bool closed = false;
			TapjoyMgr.Instance.ShowOfferwall(() => closed = true);
			EngineHost.RunFor(TJPlacement.ContentSeconds + 1f);
			Assert.True(closed);

			int earned = -1, spent = -1, left = -1;
			TapjoyMgr.Instance.GetCurrency((amount, error) => earned = amount);
			EngineHost.RunFor(0.2f);
			TapjoyMgr.Instance.SpendCurrency(earned, (amount, error) => spent = amount);
			EngineHost.RunFor(0.2f);
			TapjoyMgr.Instance.GetCurrency((amount, error) => left = amount);
			EngineHost.RunFor(0.2f);

			Assert.Equal(TJPlacement.OfferReward, earned);
			Assert.Equal(earned, spent);
			Assert.Equal(0, left);
		}
	}
}
