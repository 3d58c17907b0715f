using UnityEngine;
using Xunit;

namespace Tests.Services
{
	// The project's ad managers: a shown ad is watched to its end and the caller is told to give the reward.
	[Collection("Engine")]
	public class AdsTests
	{
		public AdsTests()
		{
			EngineHost.Reset();
		}

		[Fact]
		public void UnityAdsMgr_WatchedAdGivesReward()
		{
			bool? rewarded = null;
			UnityAdsMgr.Instance.Init();
			UnityAdsMgr.Instance.ShowAd(UnityAdsMgr.ZONE_IDS[3], b => rewarded = b);

			EngineHost.RunFor(3f);

			Assert.True(rewarded);
		}

		[Fact]
		public void AdColonyMgr_WatchedAdGivesReward()
		{
			bool? rewarded = null;
			AdColonyMgr.Instance.Init();
			EngineHost.RunFor(0.5f);
			AdColonyMgr.Instance.ShowAd(AdColonyMgr.ZONE_IDS[0], b => rewarded = b);

			EngineHost.RunFor(3f);

			Assert.True(rewarded);
		}

		[Fact]
		public void AppLovinMgr_WatchedAdGivesReward()
		{
			bool? rewarded = null;
			AppLovinMgr.Instance.Init();
			EngineHost.RunFor(0.5f);
			AppLovinMgr.Instance.ShowAd(b => rewarded = b);

			EngineHost.RunFor(3f);

			Assert.True(rewarded);
		}
	}
}
