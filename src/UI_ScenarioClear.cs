using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Result screen after clearing a scenario dungeon: the player, the scenario cleared and the
/// clear time, with the ways back to the village or to the scenario list (where the cleared
/// scenario's reward is taken).
/// </summary>
public class UI_ScenarioClear : BaseUIComponent
{
	public void Init(int p_nTime)
	{
		// The in-game controls go first, so they can't be used behind the result.
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameButtons);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameCharacterInfo);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.DPad);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.CameraViewChange);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGamePause);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Combo);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameScenario);
		DamageUIManager.instance.RemoveDamageGroupPool();

		PlayerInfo playerInfo = PlayerManager.instance.playerInfoList[0];
		UILabel lbName = transform.Find("UI_Info/UI_Name/Lb_Value").GetComponent<UILabel>();
		lbName.text = string.Format("[ffb350]Lv {0} [-] [fff7bf] {1} [-]", playerInfo.level, playerInfo.strName);

		ScenarioData scenario = QuestManager.instance.CurrentQuest;
		UILabel lbScenario = transform.Find("UI_Info/UI_Scenario/Lb_Value").GetComponent<UILabel>();
		lbScenario.text = (scenario != null) ? scenario.ScenarioName : string.Empty;

		// mm:ss, as on the other result screens.
		UILabel lbTime = transform.Find("UI_Info/UI_Time/Lb_Value").GetComponent<UILabel>();
		lbTime.text = System.TimeSpan.FromSeconds(p_nTime).ToString().Substring(3);

		UIButton btGoVillage = transform.Find("UI_Buttons/Bt_GoVillage").GetComponent<UIButton>();
		EventDelegate.Set(btGoVillage.onClick, ClickGoVillage);

		UIButton btScenario = transform.Find("UI_Buttons/Bt_Scenario").GetComponent<UIButton>();
		EventDelegate.Set(btScenario.onClick, ClickScenario);

		SoundManager.instance.PlayMusic("Result_win");
	}

	void ClickGoVillage()
	{
		SoundManager.instance.Stop("Result_win", 0.4f);
		SceneManager.instance.GoDirectToMyLobby();
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}

	/// <summary>
	/// Back to the scenario list, with the lobby behind it.
	/// </summary>
	void ClickScenario()
	{
		SoundManager.instance.Stop("Result_win", 0.4f);
		Stack<SceneManager.eSCENE_STATE> stack = new Stack<SceneManager.eSCENE_STATE>();
		stack.Push(SceneManager.eSCENE_STATE.MyLobby);
		stack.Push(SceneManager.eSCENE_STATE.Scenario);
		SceneManager.instance.ResetSceneStack(stack);
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}
}
