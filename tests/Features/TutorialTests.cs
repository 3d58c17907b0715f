/*
 * Tests that drive the first stage with the tutorial not yet done and check how its steps hold or
 * release the battle. Each test builds a FeatureGame whose hero setup clears TutorialComplete. It
 * then clicks from the lobby's adventure button into the first stage and starts it. Until waits,
 * with a limit of 20, for TutorialManager to report the tutorial started, and the test then reads
 * the shared TutorialManager and InGameManager singletons.
 */
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	[Collection("Engine")]
	public class TutorialTests
	{
		[Fact]
		public void TheFirstFloorsTalkLeadsToItsKillStep()
		{
			using var game = new FeatureGame(hero => hero.TutorialComplete = false);
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage00/Sp_StageOn0");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			FeatureGame.Until(() => TutorialManager.instance.m_TutoriaStart, 20);

			// Step 0: the floor's talk holds the battle.
			Assert.Equal(0, TutorialManager.instance.m_TutoriaStep);
			// The opening talk is expected to pause everything, not just the talk panel.
			Assert.True(InGameManager.instance.m_bPauseAll);
			Assert.Equal("Hero", GameObject.Find("UIRoot/UI_Talk/Lb_Name").GetComponent<UILabel>().text);

			// Skipping the talk is what moves the tutorial on; no frames are run in between, so
			// the step change is expected on the click itself.
			FeatureGame.Click("UIRoot/UI_Talk/Lb_Skip");

			// Step 1: nine goblins to kill, the battle going on.
			Assert.Equal(1, TutorialManager.instance.m_TutoriaStep);
			Assert.Equal(eTUTORIAL_STEP.NPCKILL, TutorialManager.instance.m_TutorialStepType);
			Assert.Equal(9, TutorialManager.instance.m_tutorial_1.m_CompleteFlag_Number);
			Assert.False(InGameManager.instance.m_bPauseAll);
		}

		// The tenth floor's tutorial (the shop's) ends on its last talk, which lets the battle go on.
		[Fact]
		public void TheTenthFloorsLastTalkLetsTheBattleGoOn()
		{
			using var game = new FeatureGame(hero => hero.TutorialComplete = false);
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Advanture");
			FeatureGame.Click("UIRoot/UI_NChapter_1/UI_Stage00/Sp_StageOn0");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			FeatureGame.Until(() => TutorialManager.instance.m_TutoriaStart, 20);
			// The same opening pause as in the first test must hold before the tenth floor's step
			// is forced.
			Assert.True(InGameManager.instance.m_bPauseAll);
			// The in-floor step is set by hand so that the next call starts from that point of the
			// tenth floor's sequence, without playing up to it.
			TutorialManager.instance.m_FoorStepInStep = 5;
			TutorialManager.instance.m_tutorial_1.SetChangeStep_10Floor(0);
			Assert.False(InGameManager.instance.m_bPauseAll);
		}
	}
}
