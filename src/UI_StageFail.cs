/*
 * Drives the stage-failure result panel. Init removes the in-game controls and HUD, pools the
 * floating damage texts, fills level, name, experience, gold and time with counting coroutines,
 * wires seven buttons and switches to the lose music. Each leave button clears InGameManager's
 * fail flag and stops the lose music before changing scene: either straight to a lobby, or by
 * replacing the scene stack and switching the main flow to contents. The skill button instead
 * opens the skill panel on top.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;

public class UI_StageFail : BaseUIComponent {



	public void Init(int nTime, int nExp, int nGold )
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameButtons);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameCharacterInfo);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.DPad);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.CameraViewChange);		
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGamePause);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.BossHP);	
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Combo);	
		
		DamageUIManager.instance.RemoveDamageGroupPool();	// 피격시 나오는 데미지 및 죽는 몹 텍스트 pool 에 담기
		
		PlayerInfo playerInfo = PlayerManager.instance.playerInfoList[0];
		UILabel lbLV = transform.Find("UI_Infos/UI_Name/Lb_Value").GetComponent<UILabel>();
		lbLV.text = string.Format("{0}", playerInfo.level);
		
		UILabel lbName = transform.Find("UI_Infos/UI_Name/Lb_Name").GetComponent<UILabel>();
		lbName.text = string.Format("{0}", playerInfo.strName);

		UISlider slExp = transform.Find("UI_Infos/UI_Exp/Sl").GetComponent<UISlider>();
		// The gauge ends at current experience over this level's next-level requirement.
		int nMaxExp = (int)PlayerManager.instance.m_playerLevelupData[(int)playerInfo.level].m_nNextExp;
		UILabel lbExp = transform.Find("UI_Infos/UI_Exp/Lb_Value").GetComponent<UILabel>();
		StartCoroutine(StartExpAni(lbExp , slExp, playerInfo.exp, nMaxExp, nExp));
		
		UILabel lbGold = transform.Find("UI_Infos/UI_Gold/Lb_Value").GetComponent<UILabel>();
		StartCoroutine(StartGoldAni(lbGold, nGold));
		
		UILabel lbTime = transform.Find("UI_Infos/UI_Time/Lb_Value").GetComponent<UILabel>();
		StartCoroutine(StartTimeAni(lbTime, nTime));
		
		
		UIButton btGoVillage = transform.Find("UI_Buttons/Bt_GoVillage").GetComponent<UIButton>();
		EventDelegate.Set(btGoVillage.onClick, () =>
		                  {
			ClickGoVillage();
		});		
		
		UIButton btRetry = transform.Find("UI_Buttons/Bt_Retry").GetComponent<UIButton>();
		EventDelegate.Set(btRetry.onClick, () =>
		                  {
			ClickRetry();
		});		
		
		UIButton btChapter = transform.Find("UI_Buttons/Bt_Chapter").GetComponent<UIButton>();
		EventDelegate.Set(btChapter.onClick, () =>
		                  {
			ClickChapter();
		});		
		
		UIButton btPrev = transform.Find("UI_Buttons/Bt_GoPrev").GetComponent<UIButton>();
		EventDelegate.Set(btPrev.onClick, () =>
		                  {
			ClickPrevStage();
		});		
		
		GameObject goBlock = transform.Find("UI_Buttons/Bt_GoPrev/Sp_Block").gameObject;
		
		
		UIButton btBuyEquip = transform.Find("UI_Infos/Bt_BuyEquip").GetComponent<UIButton>();
		EventDelegate.Set(btBuyEquip.onClick, () =>
		                  {
			ClickBuyEquip();
		});

		UIButton btToughen = transform.Find("UI_Infos/Bt_Toughen").GetComponent<UIButton>();
		EventDelegate.Set(btToughen.onClick, () =>
		                  {
			ClickToughen();
		});	
		
		UIButton btSkill = transform.Find("UI_Infos/Bt_Skill").GetComponent<UIButton>();
		EventDelegate.Set(btSkill.onClick, () =>
		                  {
			ClickSkill();
		});	
		
		// 실패 사운드
		string soundTheme = "Chapter_" + MapManager.instance.LastPlayMapData.ThemeIndex;
		SoundManager.instance.Stop (soundTheme, 0.4f);
		SoundManager.instance.PlayMusic ("Result_lose");
	}
	
	/// <summary>
	/// Retry and the previous-stage button take the same path: clear the fail flag, stop the lose
	/// music, jump to the stage lobby and switch the main flow to contents.
	/// </summary>
	private void ClickRetry()
	{
		InGameManager.instance.m_bIngameFail= false;
		SoundManager.instance.Stop("Result_lose", 0.4f);	
		SceneManager.instance.GoDirectToStageLobby();
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}
	
	private void ClickPrevStage()
	{
		InGameManager.instance.m_bIngameFail= false;
		SoundManager.instance.Stop("Result_lose", 0.4f);	
		SceneManager.instance.GoDirectToStageLobby();
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}
	
	private void ClickGoVillage()
	{
		InGameManager.instance.m_bIngameFail= false;
		SoundManager.instance.Stop("Result_lose", 0.4f);	
		// Going home also resets the game mode to none, which the stage routes leave as it is.
		SceneManager.instance.GoDirectToMyLobby();
		SceneManager.instance.SetCurGameMode (SceneManager.eGAMEMODE.eMODE_NONE);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}
	
	private void ClickChapter()
	{
		InGameManager.instance.m_bIngameFail= false;
		SoundManager.instance.Stop("Result_lose", 0.4f);	
		// ResetSceneStack receives MyLobby below StageSelect, since StageSelect is pushed last and
		// sits on top.
		Stack <SceneManager.eSCENE_STATE> sceneStateStack = new Stack<SceneManager.eSCENE_STATE>();
		sceneStateStack.Push(SceneManager.eSCENE_STATE.MyLobby);
		sceneStateStack.Push (SceneManager.eSCENE_STATE.StageSelect); 
		SceneManager.instance.ResetSceneStack(sceneStateStack);	
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}	
	
	private void ClickBuyEquip()
	{
		GotoContentsMenu (SceneManager.eSCENE_STATE.Shop);
	}
	
	private void ClickToughen() //강화소 연결
	{
		GotoContentsMenu (SceneManager.eSCENE_STATE.BlacksmithShop);
	}
	
	private void ClickSkill()
	{
		// Unlike the other buttons, this keeps the fail panel, the fail flag and the music, and
		// only opens the skill component.
		SceneManager.instance.SetUIComponent (SceneManager.eCOMPONENT.Skill);
	}
	
	/// <summary>
	/// Shared by the shop and blacksmith buttons. It does the same cleanup as the other exits, then
	/// builds a scene stack with the requested menu on top of MyLobby.
	/// </summary>
	private void GotoContentsMenu (SceneManager.eSCENE_STATE state)
	{
		SoundManager.instance.Stop("Result_lose", 0.4f);	
		InGameManager.instance.m_bIngameFail= false;
		Stack <SceneManager.eSCENE_STATE> sceneStateStack = new Stack<SceneManager.eSCENE_STATE>();
		sceneStateStack.Push(SceneManager.eSCENE_STATE.MyLobby);
		sceneStateStack.Push (state);
		SceneManager.instance.ResetSceneStack(sceneStateStack);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}
	
	IEnumerator StartExpAni(UILabel lbExp, UISlider slExp, long nCurrentExp, int nMaxExp, int nGainExp)
	{
		slExp.value = 0;
		
		for (int i=0; i<100; ++i)
		{
			slExp.value += ((float)nCurrentExp/(float)nMaxExp/100);
			// The random preview here uses the gain's digit count, so a gain of 250 shows values
			// from 0 to 999.
			lbExp.text = string.Format("+{0}", UnityEngine.Random.Range(0, (int)System.Math.Pow(10, nGainExp.ToString().Length)));
			yield return new WaitForSeconds(0.01f);
		}
		
		slExp.value = (float)nCurrentExp/(float)nMaxExp;
		lbExp.text = string.Format("+{0}", nGainExp.ToString());
	}
	
	IEnumerator StartTimeAni(UILabel lbTime, int nTime)
	{
		for (int i=0; i<100; ++i)
		{
			int n10Minute = UnityEngine.Random.Range(0, 10);
			int n1Minute = UnityEngine.Random.Range(0, 10);
			int n10Second = UnityEngine.Random.Range(0, 10);
			int n1Second = UnityEngine.Random.Range(0, 10);
			lbTime.text = string.Format("{0}{1}:{2}{3}", n10Minute, n1Minute, n10Second, n1Second);		
			yield return new WaitForSeconds(0.01f);
		}
		
		// Drops the hours field of hh:mm:ss to leave mm:ss, so 75 seconds shows 01:15.
		lbTime.text = TimeSpan.FromSeconds((double)nTime).ToString().Substring(3);
	}
	
	IEnumerator StartGoldAni(UILabel lbGold, int nGold)
	{
		for (int i=0; i<100; ++i)
		{
			lbGold.text = UnityEngine.Random.Range(0, (int)System.Math.Pow(10, nGold.ToString().Length)).ToString();
			yield return new WaitForSeconds(0.01f);
		}
		
		lbGold.text = nGold.ToString();
	}	
}
