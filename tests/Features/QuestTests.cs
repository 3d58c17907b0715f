/*
 * Plays the shipped quest from end to end: its opening talk opens it, its stage runs in scenario
 * mode, the stage's completion clears it and its closing talk rewards it. At each step the test
 * waits for the client's ScenarioData state to move, then checks the server hero's matching list.
 * Client and server must therefore agree on every state change.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	[Collection("Engine")]
	public class QuestTests
	{
		[Fact]
		public void TheShippedQuestIsOpenedByItsTalkPlayedInScenarioModeAndRewarded()
		{
			using var game = new FeatureGame();
			ScenarioData quest = QuestManager.instance.CurrentQuest;
			// Forced to NOT_OPEN so the opening talk has something to open, whatever state the
			// start left.
			quest.State = ScenarioData.eSCENARIO_STATE.NOT_OPEN;
			FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Quest");
			Assert.Equal("The goblin raid", GameObject.Find("UIRoot/UI_Scenario/Sp_Right/UI_MissionInfo/Lb_Title").GetComponent<UILabel>().text);
			FeatureGame.Click("UIRoot/UI_Scenario/Sp_Right/Bt_Ok");
			// Skipping the talk ends it; the state then moving to OPEN shows the open reached the
			// server.
			FeatureGame.Click("UIRoot/UI_Talk/Lb_Skip");
			FeatureGame.Until(() => quest.State == ScenarioData.eSCENARIO_STATE.OPEN);
			Assert.Contains(quest.ScenarioIndex, game.Hero.OpenedScenarios);

			// Its stage, from the stage lobby, runs as a scenario dungeon.
			FeatureGame.Click("UIRoot/UI_Scenario/Sp_Right/Bt_Ok");
			FeatureGame.Click("UIRoot/UI_StageNewLobby/UI_Buttons/Bt_Start");
			FeatureGame.Until(() => InGameManager.instance.m_eStatus == InGameManager.eSTATUS.ePLAY, 20);
			Assert.Equal(SceneManager.eGAMEMODE.eMODE_SCENARIO, SceneManager.instance.GetCurGameMode());
			Assert.Equal(1, PlayerManager.instance.m_PlayerInfo[0].m_CurFloor);

			// The stage's last trigger (mission complete) reports the quest.
			typeof(EventTriggerManager).GetMethod("Run_MissionComplete", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(EventTriggerManager.instance, new object[] { null, null, EventTriggerManager.instance.m_cameraManager });
			FeatureGame.Until(() => quest.State == ScenarioData.eSCENARIO_STATE.CLEARED);
			Assert.Contains(quest.ScenarioIndex, game.Hero.CompletedScenarios);
			FeatureGame.Click("UIRoot/UI_ScenarioClear/UI_Buttons/Bt_Scenario");
			FeatureGame.Until(() => GameObject.Find("UIRoot/UI_Scenario/Sp_Right/Bt_Ok") != null, 20);

			// Its reward is taken after its closing talk.
			FeatureGame.Click("UIRoot/UI_Scenario/Sp_Right/Bt_Ok");
			FeatureGame.Click("UIRoot/UI_Talk/Lb_Skip");
			FeatureGame.Until(() => quest.State == ScenarioData.eSCENARIO_STATE.REWARDED);
			Assert.Contains(quest.ScenarioIndex, game.Hero.RewardedScenarios);
			// It comes by mail: its stage's (37001) gold.
			Assert.Contains(game.Hero.Mails, m => m.type == blame_messages.RewardType.Gold && m.value == 100);
		}
	}
}
