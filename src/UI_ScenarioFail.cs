using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Result screen after failing a scenario dungeon: the play time and the experience gained, with
/// the ways back to the village, to the scenario list for another try, and to the blacksmith to
/// toughen the equipment.
/// </summary>
public class UI_ScenarioFail : BaseUIComponent
{
	public void Init(int p_nPlayTime, int p_nGainExp)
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
		UILabel lbName = transform.Find("UI_Infos/UI_Name/Lb_Value").GetComponent<UILabel>();
		lbName.text = string.Format("[ffb350]Lv {0} [-] [fff7bf] {1} [-]", playerInfo.level, playerInfo.strName);

		// mm:ss, as on the other result screens.
		UILabel lbTime = transform.Find("UI_Infos/UI_Time/Lb_Value").GetComponent<UILabel>();
		lbTime.text = System.TimeSpan.FromSeconds(p_nPlayTime).ToString().Substring(3);

		UILabel lbExp = transform.Find("UI_Infos/UI_Exp/Lb_Value").GetComponent<UILabel>();
		lbExp.text = UI_Menu.NumToUnitStr(p_nGainExp);

		UIButton btGoVillage = transform.Find("UI_Buttons/Bt_GoVillage").GetComponent<UIButton>();
		EventDelegate.Set(btGoVillage.onClick, ClickGoVillage);

		UIButton btRetry = transform.Find("UI_Buttons/Bt_Retry").GetComponent<UIButton>();
		EventDelegate.Set(btRetry.onClick, ClickRetry);

		UIButton btToughen = transform.Find("UI_Buttons/Bt_Toughen").GetComponent<UIButton>();
		EventDelegate.Set(btToughen.onClick, ClickToughen);

		SoundManager.instance.PlayMusic("Result_lose");
	}

	void ClickGoVillage()
	{
		SoundManager.instance.Stop("Result_lose", 0.4f);
		SceneManager.instance.GoDirectToMyLobby();
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}

	/// <summary>
	/// Back to the scenario list, with the lobby behind it, to start the scenario again.
	/// </summary>
	void ClickRetry()
	{
		SoundManager.instance.Stop("Result_lose", 0.4f);
		Stack<SceneManager.eSCENE_STATE> stack = new Stack<SceneManager.eSCENE_STATE>();
		stack.Push(SceneManager.eSCENE_STATE.MyLobby);
		stack.Push(SceneManager.eSCENE_STATE.Scenario);
		SceneManager.instance.ResetSceneStack(stack);
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}

	/// <summary>
	/// The blacksmith opens on its toughen tab.
	/// </summary>
	void ClickToughen()
	{
		SoundManager.instance.Stop("Result_lose", 0.4f);
		Stack<SceneManager.eSCENE_STATE> stack = new Stack<SceneManager.eSCENE_STATE>();
		stack.Push(SceneManager.eSCENE_STATE.MyLobby);
		stack.Push(SceneManager.eSCENE_STATE.BlacksmithShop);
		SceneManager.instance.ResetSceneStack(stack);
		UI_BlacksmithShop.SetStartData(UI_BlacksmithShop.eSTATE.TOUGHEN, null);
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}
}
