/*
 * Shows the trial dungeon failure screen. Init removes the in-game controls, clears pooled damage
 * numbers, shows the first player's level and name, rolls the elapsed time, and binds five
 * buttons. Every button except the equipment one either rebuilds the scene stack or jumps to the
 * lobby, then switches the main flow to contents.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_TrialDungeonFail : BaseUIComponent
{
	public void Init(int nTime, int nExp)
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameButtons);
		// Unlike the clear screen, this one deletes CameraViewChange and Combo rather than hiding
		// them.
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameCharacterInfo);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.DPad);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.CameraViewChange);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGamePause);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Combo);
		DamageUIManager.instance.RemoveDamageGroupPool();
		
		PlayerInfo PlayerInfo = PlayerManager.instance.playerInfoList[0];
		
		UILabel LbName = transform.Find("UI_Infos/UI_Name/Sp_Background/Lb_Value").GetComponent<UILabel>();
		LbName.text = string.Format("[ffb350]Lv {0} [-] [fff7bf] {1} [-]", PlayerInfo.level, PlayerInfo.strName);
		
		UILabel LbTime = transform.Find("UI_Infos/UI_Time/Lb_Value").GetComponent<UILabel>();
		
		StartCoroutine(StartTimeAni(LbTime, nTime));
		
		UIButton BtGoVillage = transform.Find("UI_Buttons/Bt_GoVillage").GetComponent<UIButton>();
        EventDelegate.Set(BtGoVillage.onClick, () => { ClickGoVillage(); });
		        
		// The Bt_Retry button is bound to ClickGoLobby, which rebuilds the scene stack with
		// TrialTowerLobby on top of MyLobby.
		UIButton BtGoLobby = transform.Find("UI_Buttons/Bt_Retry").GetComponent<UIButton>();
        EventDelegate.Set(BtGoLobby.onClick, () => { ClickGoLobby(); });
		
		UIButton BtBuyEquip = transform.Find("UI_Buttons/Bt_BuyEquip").GetComponent<UIButton>();
        EventDelegate.Set(BtBuyEquip.onClick, () => { ClickBuyEquip(); });
        
        UIButton BtToughen = transform.Find("UI_Buttons/Bt_Toughen").GetComponent<UIButton>();
        EventDelegate.Set(BtToughen.onClick, () => { ClickToughen(); });
         
        UIButton BtSkill = transform.Find("UI_Buttons/Bt_Skill").GetComponent<UIButton>();
        EventDelegate.Set(BtSkill.onClick, () => { ClickSkill(); });
	}

	void ClickGoLobby()
	{
		Stack<SceneManager.eSCENE_STATE> stack = new Stack<SceneManager.eSCENE_STATE>();
		stack.Push(SceneManager.eSCENE_STATE.MyLobby);
		stack.Push(SceneManager.eSCENE_STATE.TrialTowerLobby);
		SceneManager.instance.ResetSceneStack(stack);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}
	
	void ClickGoVillage()
	{
		SceneManager.instance.GoDirectToMyLobby();
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}
	
	void ClickBuyEquip()
	{
		// Shows a one-button notice whose button uses the localized "ok" text, with no callback.
		PopupManager.instance.ShowPopupOneButton("준비중입니다.", CDataManager.m_LocalText["ok"], null, false);
	}
	
	void ClickToughen()
	{
	    // BlacksmithShop sits on top of MyLobby. SetStartData stores the TOUGHEN state before the
	    // main flow switches, so the shop's start data is already set when the flow changes.
	    Stack<SceneManager.eSCENE_STATE> stack = new Stack<SceneManager.eSCENE_STATE>();  
	    stack.Push(SceneManager.eSCENE_STATE.MyLobby);
	    stack.Push(SceneManager.eSCENE_STATE.BlacksmithShop);
	    SceneManager.instance.ResetSceneStack(stack);
	    UI_BlacksmithShop.SetStartData(UI_BlacksmithShop.eSTATE.TOUGHEN, null);
	    LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}
	
	void ClickSkill()
	{
	    // Only MyLobby is pushed, so the rebuilt stack holds that single scene.
	    Stack<SceneManager.eSCENE_STATE> stack = new Stack<SceneManager.eSCENE_STATE>();	
	    stack.Push(SceneManager.eSCENE_STATE.MyLobby);
		SceneManager.instance.ResetSceneStack(stack);
	    LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}
	
	/// <summary>
	/// Same time roll as the clear screen: 100 random mm:ss frames, then nTime seconds as minutes
	/// and seconds, so 75 becomes 01:15.
	/// </summary>
	IEnumerator StartTimeAni(UILabel lbTime, int nTime)
	{	
        for ( int i = 0; i < 100; ++i )
		{
			int n10Minute = (int)Random.Range(0 ,10);
			int n1Minute = (int)Random.Range(0 ,10);
			int n10Second = (int)Random.Range(0 ,10);
			int n1Second = (int)Random.Range(0 ,10);
			lbTime.text = string.Format("{0}{1}:{2}{3}", n10Minute, n1Minute, n10Second, n1Second);
			yield return new WaitForSeconds(0.01f);
		}
		
		lbTime.text = System.TimeSpan.FromSeconds(nTime).ToString().Substring(3);
	}
}
