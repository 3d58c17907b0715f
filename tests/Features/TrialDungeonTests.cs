using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	[Collection("Engine")]
	public class TrialDungeonTests
	{
		[Fact]
		public void EnteringAndClearingTheFirstFloor()
		{
			using var game = new FeatureGame();
			SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.TrialTowerLobby);
			EngineHost.Frame();
			FeatureGame.Click("UIRoot/UI_TrialTowerLobby/UI_Right/UI_Buttons/Bt_Enter");
			FeatureGame.Until(() => MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME);
			Assert.Equal(SceneManager.eGAMEMODE.eMODE_TRIAL_DUNGEON, SceneManager.instance.GetCurGameMode());
			Assert.Equal(36001, game.Hero.Dungeon.Id);

			// The floor's last trigger (EventTriggerManager's mission complete) reports the clear.
			NetworkManager.instance.networkSender.SendClearTrialDungeonReq(true);
			FeatureGame.Until(() => TrialDungeonManager.instance.m_LastFloor == 1);
			Assert.NotNull(SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.TrialDungeonClear));
			Assert.Equal(1, MissionManager.instance.GetCurrMissionDataList(eMISSION_TYPE.eDAILY).First(m => m.mission_Index == 116001).currentProgress);
		}
	}
}
