using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	[Collection("Engine")]
	public class DayOfTheWeekDungeonTests
	{
		[Fact]
		public void TodaysFreePassEntersAndTheClearIsRewarded()
		{
			using var game = new FeatureGame();
			DayOfTheWeekDungeonManager.instance.LobbyDungeonJoin();
			EngineHost.Frame();
			FeatureGame.Click("UIRoot/UI_DayOfTheWeekDungeon/UI_Right/Bt_Start");
			FeatureGame.Until(() => MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME);
			Assert.Equal(SceneManager.eGAMEMODE.eMODE_DAY_OF_THE_WEEK_DUNGEON, SceneManager.instance.GetCurGameMode());
			Assert.NotNull(game.Hero.Dungeon);

			// The stage's last trigger (EventTriggerManager's mission complete) reports the clear.
			NetworkManager.instance.networkSender.SendClearDayDungeon();
			FeatureGame.Until(() => DayOfTheWeekDungeonManager.instance.bFreePassUse);
			Assert.NotNull(SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.DayOftheWeekClear));
			Assert.Equal(1, MissionManager.instance.GetCurrMissionDataList(eMISSION_TYPE.eDAILY).First(m => m.mission_Index == 114001).currentProgress);
		}
	}
}
