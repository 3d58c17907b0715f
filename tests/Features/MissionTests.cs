using System.Linq;
using blame_messages;
using UnityEngine;
using Xunit;

namespace Tests.Features
{
	[Collection("Engine")]
	public class MissionTests
	{
		[Fact]
		public void ClaimingACompletedMissionTakesItsReward()
		{
			using var game = new FeatureGame(hero => hero.Missions.Add(new MissionInfo { index = 115001, count = 1 }));
			FeatureGame.Click("UIRoot/UI_MyLobby/Tg_SideButtons/UI_Left/UI_Buttons/Bt_Achievement");
			MissionData mission = MissionManager.instance.GetCurrMissionDataList(eMISSION_TYPE.eDAILY).First(m => m.mission_Index == 115001);
			Assert.Equal(eMISSION_CLEAR_STATE.eCLEAR, mission.missionState);

			Transform row = FeatureGame.Row("UIRoot/UI_Mission/Panel/UI_ScrollView/Grid", "Lb_MissionName", "Gold Digger");
			FeatureGame.Click(row.Find("Bt_ButtonCommon").gameObject);
			FeatureGame.Until(() => mission.missionState == eMISSION_CLEAR_STATE.eHAVE_CLEARED);

			Assert.True(game.Hero.Missions[0].is_reward);
			Assert.Equal(500, PlayerManager.instance.m_PlayerInfo[0].gold);
			Assert.True(row.Find("Bt_ButtonCommon/Sp_img_complete").gameObject.activeSelf);
		}
	}
}
