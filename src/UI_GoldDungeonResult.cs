using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Result screen of the gold dungeon: the time played, the gold from the monsters, the gold for
/// clearing it and their sum, with the ways back to the village or to the gold dungeon's lobby.
/// GoldDungeonManager makes, fills and shows it at the end.
/// </summary>
public class UI_GoldDungeonResult : BaseUIComponent
{
	UILabel	m_lbTime;
	UILabel	m_lbKillGold;
	UILabel	m_lbClearGold;
	UILabel	m_lbTotalGold;

	void Awake()
	{
		m_lbTime = transform.Find("Sp_Info/Sp_Time/Lb_Value").GetComponent<UILabel>();
		m_lbKillGold = transform.Find("Sp_Info/Sp_KillGold/Lb_Value").GetComponent<UILabel>();
		m_lbClearGold = transform.Find("Sp_Info/Sp_ClearGold/Lb_Value").GetComponent<UILabel>();
		m_lbTotalGold = transform.Find("Sp_Info/Sp_TotalGold/Lb_Value").GetComponent<UILabel>();

		UIButton btLobby = transform.Find("Bt_GoLobby").GetComponent<UIButton>();
		EventDelegate.Set(btLobby.onClick, ClickGoVillage);

		UIButton btRetry = transform.Find("Bt_Retry").GetComponent<UIButton>();
		EventDelegate.Set(btRetry.onClick, ClickRetry);

		gameObject.SetActive(false);
	}

	public void SetData(int p_nTime, uint p_nKillGold, int p_nClearGold)
	{
		PlayerInfo playerInfo = PlayerManager.instance.playerInfoList[0];
		UILabel lbName = transform.Find("Sp_Info/Sp_Name/Lb_Value").GetComponent<UILabel>();
		lbName.text = string.Format("[FFB350]Lv {0}[-]  {1}", playerInfo.level, playerInfo.strName);

		// mm:ss, as on the other result screens.
		m_lbTime.text = System.TimeSpan.FromSeconds(p_nTime).ToString().Substring(3);
		m_lbKillGold.text = UI_Menu.NumToUnitStr((double)p_nKillGold);
		m_lbClearGold.text = UI_Menu.NumToUnitStr(p_nClearGold);
		m_lbTotalGold.text = UI_Menu.NumToUnitStr((double)p_nKillGold + p_nClearGold);

		SoundManager.instance.Stop("Chapter_1", 0.4f);
		SoundManager.instance.PlayMusic("Result_win");
	}

	/// <summary>
	/// Retry rebuilds lobby, world map and the gold dungeon's lobby, which opens on top.
	/// </summary>
	void ClickRetry()
	{
		SoundManager.instance.Stop("Result_win", 0.4f);
		Stack<SceneManager.eSCENE_STATE> stack = new Stack<SceneManager.eSCENE_STATE>();
		stack.Push(SceneManager.eSCENE_STATE.MyLobby);
		stack.Push(SceneManager.eSCENE_STATE.WorldMap);
		stack.Push(SceneManager.eSCENE_STATE.GoldDungeonLobby);
		SceneManager.instance.ResetSceneStack(stack);
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}

	void ClickGoVillage()
	{
		SoundManager.instance.Stop("Result_win", 0.4f);
		SceneManager.instance.GoDirectToMyLobby();
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}
}
