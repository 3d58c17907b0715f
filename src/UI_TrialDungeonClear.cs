/*
 * Builds the result screen after a trial dungeon clear from the server reply. It removes the
 * in-game controls, turns the reply's items and material into ItemData, and fills labels for the
 * player name, item, floor bonus, gold or cash, and clear time. Coroutines started at the end of
 * Init reveal the number labels and the header images, so the screen keeps animating after Init
 * returns. One button goes straight to the lobby; the other rebuilds the scene stack with the
 * trial tower lobby on top.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_TrialDungeonClear : BaseUIComponent
{
	private List<ItemData> m_getItems;
	private ItemData m_GetItem;
	private blame_messages.RewardType m_Type;
	private long m_Value;

	public void Init(blame_messages.ClearTrialDungeonRepl msg)
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameButtons);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.DPad);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGamePause);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.InGameCharacterInfo);
		// CameraViewChange is only hidden, not deleted, and only when it exists.
		if(SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CameraViewChange)!=null)
		{	
			SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CameraViewChange).gameObject.SetActive(false);
		}
		m_getItems = new List<ItemData>();
        if(msg.getitems != null)
        {
        	for(int i = 0; i < msg.getitems.Count; i++)
            	m_getItems.Add(ItemManager.instance.GenerateItem((uint)msg.getitems[i].id));
		}

		// The material reward, when present, is appended after the regular items in the same list.
		if(msg.getmaterial != null)
		{
			m_getItems.Add(ItemManager.instance.GenerateItem((uint)msg.getmaterial.material_index));
        }

		// If the reply has no wallet, m_Type and m_Value keep their earlier values, and the gold
		// and cash checks below use those.
		if(msg.wallet != null)
		{
			m_Type = msg.wallet.type;
			m_Value = msg.wallet.value;
		}
	
		PlayerInfo _PlayerInfo = PlayerManager.instance.playerInfoList[0];
		
		UILabel LbName = transform.Find("UI_Info/UI_Name/Lb_Value").GetComponent<UILabel>();
		LbName.text = string.Format("[ffb350]Lv {0} [-] [fff7bf] {1} [-]", _PlayerInfo.level, _PlayerInfo.strName);
		
		Transform getItems = transform.FindChild("UI_Info/UI_Items");
		UISprite ItemIcon = getItems.FindChild("Sp_Icon").GetComponent<UISprite>();
		UILabel ItemValue = getItems.FindChild("Lb_Value").GetComponent<UILabel>();
		getItems.gameObject.SetActive(false);
		
		if(m_getItems != null)
		{
			if(m_getItems.Count > 0)
			{
				getItems.gameObject.SetActive(true);
			}
			// Every item writes to the same icon and label, so after the loop they show the last
			// item in the list.
			for(int i = 0; i < m_getItems.Count; i++)
			{
				ItemIcon.atlas = ResourceManager.instance.GetAtlas(m_getItems[i].AtlasName);
				ItemIcon.spriteName = m_getItems[i].SpriteName;
				ItemValue.text = m_getItems[i].ItemNameId;
			}
		}
		
		Transform ExpObj = transform.Find("UI_Info/UI_TrialValue");
        UILabel LbExp = ExpObj.Find("Lb_Value").GetComponent<UILabel>();
        ExpObj.gameObject.SetActive(false);
		// A bonus is shown only when the current index is below FLOOR_STAGE_BASE plus m_LastFloor,
		// so nMinusFloor is at least 1. A gap of 1 gives 3, a gap of 2 gives 2, and any larger gap
		// gives 1.
		if(TrialDungeonManager.instance.curTrialDungeonIdx < TrialDungeonManager.FLOOR_STAGE_BASE + TrialDungeonManager.instance.m_LastFloor)
		{       	        	
			int nMinusFloor = TrialDungeonManager.FLOOR_STAGE_BASE + TrialDungeonManager.instance.m_LastFloor - TrialDungeonManager.instance.curTrialDungeonIdx;
        	int nBonus = 0;
        	
        	switch(nMinusFloor)
        	{
        		case 1:
        			nBonus = 3;
        			break;
        		case 2:
        			nBonus = 2;
        			break;
        		default:
        			nBonus = 1;
        			break;
        	}
        	
        	LbExp.text = nBonus.ToString();
        	ExpObj.gameObject.SetActive(true);
		}
			 
		Transform GoldObj = transform.Find("UI_Info/UI_Gold");
        UILabel LbGold = transform.Find("UI_Info/UI_Gold/Lb_Value").GetComponent<UILabel>();
        GoldObj.gameObject.SetActive(false);
		// The gold and cash panels are both hidden first, and at most one is shown, matching
		// m_Type.
		if(m_Type == blame_messages.RewardType.GOLD)
		{
			GoldObj.gameObject.SetActive(true);
			StartCoroutine(StartGoodsAni(LbGold, m_Value));
		}
		
		Transform CashObj = transform.Find("UI_Info/UI_Cash");
        UILabel LbCash = transform.Find("UI_Info/UI_Cash/Lb_Value").GetComponent<UILabel>();
        CashObj.gameObject.SetActive(false);
		if(m_Type == blame_messages.RewardType.CASH)
		{
			CashObj.gameObject.SetActive(true);
			StartCoroutine(StartGoodsAni(LbCash, m_Value));
		}
		
		UILabel LbTime = transform.Find("UI_Info/UI_Time/Lb_Value").GetComponent<UILabel>();
		// The play time is cut to whole int seconds before formatting.
		StartCoroutine(StartTimeAni(LbTime, (int)InGameManager.instance.m_TrialDungeonPTime));
		
		UIButton BtGoVillage = transform.Find("UI_Buttons/Bt_GoVillage").GetComponent<UIButton>();
        EventDelegate.Set(BtGoVillage.onClick, () => { ClickGoVillage(); });
		        
		UIButton BtGoLobby = transform.Find("UI_Buttons/Bt_GoLobby").GetComponent<UIButton>();
        EventDelegate.Set(BtGoLobby.onClick, () => { ClickGoLobby(); });
		
		
		GameObject Sp_Deco0 = transform.Find("UI_Top/UI_Image/Sp_Deco0").gameObject;
		Sp_Deco0.SetActive(false);
		
		GameObject Sp_Deco1 = transform.Find("UI_Top/UI_Image/Sp_Deco1").gameObject;
		Sp_Deco1.SetActive(false);
		
		GameObject Sp_StageClear = transform.Find("UI_Top/UI_Image/Sp_StageClear").gameObject;
		Sp_StageClear.SetActive(false);
		
		 StartCoroutine(StartAni(Sp_Deco0, Sp_Deco1, Sp_StageClear));
	}
	
	void InitContents(GameObject go, int nWrapIndex, int count)
    {   
        UI_StageClearContent stageClearContent = go.AddComponent<UI_StageClearContent>();
        stageClearContent.Init(m_getItems[count]);
    }
	
	void ClickGoVillage()
	{
		SceneManager.instance.GoDirectToMyLobby();
		SceneManager.instance.SetCurGameMode(SceneManager.eGAMEMODE.eMODE_NONE);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}

	void ClickGoLobby()
	{
		// MyLobby is pushed first and TrialTowerLobby last, so TrialTowerLobby is on top of the
		// stack passed to ResetSceneStack.
		Stack<SceneManager.eSCENE_STATE> stack = new Stack<SceneManager.eSCENE_STATE>();	
		stack.Push(SceneManager.eSCENE_STATE.MyLobby);
		stack.Push(SceneManager.eSCENE_STATE.TrialTowerLobby);
		SceneManager.instance.ResetSceneStack(stack);
		LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
	}
	
	/// <summary>
	/// Shows both decorations at once, then the stage-clear image 0.2 seconds later.
	/// </summary>
	IEnumerator StartAni(GameObject go0, GameObject go1, GameObject go2)
	{	
		go0.SetActive(true);
		go1.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		go2.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		
	}
	
	/// <summary>
	/// Shows random digits in mm:ss form 100 times, each after a 0.01 second wait, then shows the
	/// real time. For 125 seconds the TimeSpan text is 00:02:05, and Substring(3) cuts the first
	/// three characters to give 02:05, so only minutes and seconds remain.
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

	/// <summary>
	/// Waits through 100 steps of 0.01 seconds, the same as the time roll, and only then writes the
	/// amount to the label.
	/// </summary>
	IEnumerator StartGoodsAni(UILabel lbGoods, long nCount)
	{	
		for ( int i = 0; i < 100; ++i )
		{
			yield return new WaitForSeconds(0.01f);
		}

		lbGoods.text = nCount.ToString();
	}
}
