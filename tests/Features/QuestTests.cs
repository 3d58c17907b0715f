using UnityEngine;
using Xunit;

namespace Tests.Features
{
	[Collection("Engine")]
	public class QuestTests
	{
		[Fact]
		public void AQuestIsOpenedByItsTalkClearedWithItsStageAndThenRewarded()
		{
			// The game ships no scenario table (CDataManager.LoadScenarioData loads none): the quest is given here.
			var quest = new ScenarioData { ScenarioIndex = 1, ScenarioName = "The goblin raid", ScenarioStage = 10001, StartTalkEvent = 901, EndTalkEvent = 902 };
			CDataManager.ScenarioDatas.Add(quest);
			try
			{
				using var game = new FeatureGame();
				FeatureGame.Click("UIRoot/UI_MyLobby/UI_Buttons/UI_Right/Bt_Quest");
				FeatureGame.Click("UIRoot/UI_Scenario/Sp_Right/Bt_Ok");
				FeatureGame.Click("UIRoot/UI_Talk/Lb_Skip");
				FeatureGame.Until(() => quest.State == ScenarioData.eSCENARIO_STATE.OPEN);
				Assert.Equal("시작", GameObject.Find("UIRoot/UI_Scenario/Sp_Right/Bt_Ok/Label").GetComponent<UILabel>().text);

				// The scenario stage's clear (EventTriggerManager's mission complete) reports the current quest.
				NetworkManager.instance.networkSender.SendCompleteScenarioReq(QuestManager.instance.CurrentQuest.ScenarioIndex);
				FeatureGame.Until(() => quest.State == ScenarioData.eSCENARIO_STATE.CLEARED);

				// Its reward is taken after its closing talk.
				FeatureGame.Click("UIRoot/UI_Scenario/Sp_Right/Bt_Ok");
				FeatureGame.Click("UIRoot/UI_Talk/Lb_Skip");
				FeatureGame.Until(() => quest.State == ScenarioData.eSCENARIO_STATE.REWARDED);
				Assert.Null(QuestManager.instance.CurrentQuest);
			}
			finally
			{
				CDataManager.ScenarioDatas.Remove(quest);
			}
		}
	}
}
