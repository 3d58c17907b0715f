using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	[Collection("Engine")]
	public class GoldDungeonTests
	{
		[Fact]
		public void EnteringAndClearingTheGoldDungeonPaysTheRun()
		{
			using var game = new FeatureGame();
			var lobby = (UI_GoldDungeonLobby)SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.GoldDungeonLobby);
			EngineHost.Frame();
			// The start button's handler, as its EventDelegate calls it (the lobby's hero panel needs the
			// hero built in game, so the lobby's Awake stops before it wires the button).
			typeof(UI_GoldDungeonLobby).GetMethod("ClickSinglePlayStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(lobby, null);
			FeatureGame.Until(() => MainManager.instance.currentFlow == eMAIN_FLOW.eINGAME);
			Assert.Equal(SceneManager.eGAMEMODE.eGOLD_DUNGEON, SceneManager.instance.GetCurGameMode());
			Assert.Equal(35001, game.Hero.Dungeon.Id);

			// The stage's last trigger (EventTriggerManager's mission complete) reports the run's gold.
			GoldDungeonManager.instance.m_nTotalGold = 700;
			NetworkManager.instance.networkSender.SendClearGoldDungeon(true, GoldDungeonManager.instance.nKillMonsterCount, GoldDungeonManager.instance.m_nTotalGold);
			FeatureGame.Until(() => PlayerManager.instance.m_PlayerInfo[0].gold == 700);
			Assert.True(SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.GoldDungeonResult).gameObject.activeSelf);
			Assert.Equal(1, MissionManager.instance.GetCurrMissionDataList(eMISSION_TYPE.eDAILY).First(m => m.mission_Index == 115001).currentProgress);
		}
	}
}
