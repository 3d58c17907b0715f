using Spine.Unity;
using UnityEngine;
using Xunit;

namespace Tests.Services
{
	// UI_RewardChest on the Spine runtime: the chest pops up, then opens, and says so once it has opened.
	[Collection("Engine")]
	public class RewardChestTests
	{
		public RewardChestTests()
		{
			EngineHost.Reset();
		}

		[Fact]
		public void RewardChest_PopUpChainsToOpenAndReportsOpened()
		{
			GameObject go = new GameObject("reward_chest");
			go.AddComponent<SkeletonAnimation>();
			UI_RewardChest chest = go.AddComponent<UI_RewardChest>();
			chest.SetSpine();

			chest.SetAnimation("box_pop_up");
			EngineHost.RunFor(SkeletonAnimation.UnknownAnimationSeconds * 0.5f);
			Assert.False(chest.m_bFinishOpenBox);
			EngineHost.RunFor(SkeletonAnimation.UnknownAnimationSeconds * 2f);

			Assert.True(chest.m_bFinishOpenBox);
		}
	}
}
