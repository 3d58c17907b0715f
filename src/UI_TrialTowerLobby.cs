/*
 * Builds the trial tower lobby. Awake fills the floor title, creates one row per trial-tower map,
 * shows the reward for the next floor (clamped to the list), restores the four mini-shop buff
 * toggles and caches the decorative circles and chains. Selecting a row through ClickContent
 * updates the shared TrialDungeonManager state (curTrialDungeonIdx and m_SelFloor), refreshes the
 * reward and starts a one-second spin that Update drives and then stops. ClickStart saves the buff
 * choices and sends the enter request with whatever curTrialDungeonIdx holds, which is the value
 * Awake set or the one the last unlocked ClickContent wrote.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using ObteVex;
using TNetSdk;
using TNetSdkTypes;

public class UI_TrialTowerLobby : BaseScene 
{
	/// <summary>
	/// Length in seconds of the decoration spin that ClickContent starts; Update counts it down by
	/// frame time.
	/// </summary>
	const int		OBJECT_MOVING_TIME = 1;
	/// <summary>
	/// Largest reward icon height in pixels; SetReward shrinks taller icons down to it.
	/// </summary>
	const float		OPTION_ICON_SIZE = 65f;
	
	UIButton		btStart;
	UILabel			lbItemInfo;

	Transform[]		m_CircleTF;
	UITexture[]		m_ChainTF;

	UITextureMoving[] m_ChainMoving;

	/// <summary>
	/// Set by ClickContent and cleared by Update once movingTime reaches zero; the circles only
	/// rotate while it is set.
	/// </summary>
	bool			bMoveStart = false;
	float			movingTime;
	/// <summary>
	/// Rotation in degrees shared by all eight circles; it is never reset, so each spin carries on
	/// from where the last one stopped.
	/// </summary>
	float 			m_TROutLTAngle = 0;
	float 			m_ChainMove = 0;

	StringBuilder	sb = new StringBuilder();

	void Awake() 
	{
        // 상단UI 세팅
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
		UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_GP);
		// 시작버튼
		btStart = transform.Find("UI_Right/UI_Buttons/Bt_Enter").GetComponent<UIButton>();
		EventDelegate.Set(btStart.onClick, () => { ClickStart(); } );
		// 컨텐츠 목록
        GameObject goOriginalContent = transform.Find("UI_Left/UI_OriginalContent").gameObject;
        goOriginalContent.SetActive(false);
        int nDungeonFloorCnt;
        // The next floor to enter is one past the last cleared floor, so with m_LastFloor 4 the
        // title reads floor 5.
        nDungeonFloorCnt = TrialDungeonManager.instance.m_LastFloor + 1;

        #region 시련의 탑 입장정보
        // 층수정보
        UILabel lbFloor = transform.Find("UI_Right/UI_Floor/Label").GetComponent<UILabel>();
        lbFloor.text = String.Format("시련의 탑 {0}층", nDungeonFloorCnt);

        // 경험치
        UISlider sliderExp = transform.Find("UI_Right/UI_Exp/Sl_Exp").GetComponent<UISlider>();
        UILabel lbExp = transform.Find("UI_Right/UI_Exp/Lb_Value").GetComponent<UILabel>();
        // 버프
        lbItemInfo = transform.Find("UI_Right/UI_Buff/Lb_ItemInfo").GetComponent<UILabel>();

		var playerInfo = UserManager.instance.m_CurPlayingCharInfo;
		string gmode = playerInfo.gModeName[(int)CommonValue.eSHOPINFOMODE.TRIAL_DUNGEON];
		// Loads the saved buff purchase flags for the trial mode; the toggle loop below reads them
		// back from mShopInfos[gmode].
		playerInfo.LoadMiniShopBoughtData(gmode);
        #endregion 시련의 탑 입장정보

        // 스크롤뷰 목록생성
        List<GameObject> contentObjects = new List<GameObject>();
        List<MapData> mapDatas = TrialDungeonManager.instance.GetTrialTowerMapdatas(CDataManager.MapDatas);
        UITable tbContents = transform.Find("UI_Left/UI_Table/ScrollView/Table").GetComponent<UITable>();
		

        for (int i = 0; i < mapDatas.Count; i++)
        {
            GameObject	goContent = GameObject.Instantiate(goOriginalContent) as GameObject;
            UI_TrialTowerContent	uiContent = goContent.AddComponent<UI_TrialTowerContent>();
            uiContent.transform.parent = tbContents.transform;
            uiContent.transform.localScale = Vector3.one;
            // Rows are numbered from 1, and Init is told whether the row equals the next floor and
            // whether it lies below it. With next floor 5, rows 1 to 4 pass true for the second
            // test and row 5 for the first.
            int nFloor = i + 1;
            // Copies the loop index so each click lambda keeps its own row; the lambdas only run
            // later, after the loop has finished with i.
            int nContentIndex = i;
            uiContent.Init(nFloor, nFloor == nDungeonFloorCnt, nFloor < nDungeonFloorCnt
							, () => { ClickContent(mapDatas[nContentIndex]); } );
            uiContent.gameObject.SetActive(true);
            contentObjects.Add(uiContent.gameObject);
        }
		
		// Guards the reward lookup against a negative index and against an index past the last
		// floor.
		int tempIndex = nDungeonFloorCnt - 1;
		if(nDungeonFloorCnt <= 0)
			tempIndex = 0;
		// With five maps and m_LastFloor 7, the next floor is 8, and index 7 is cut to 4, so the
		// last row's reward is shown and that row is centered.
		if(tempIndex >= mapDatas.Count)
			tempIndex = mapDatas.Count - 1;

		SetReward(mapDatas[tempIndex].StageIndex);
		// 시련의탑에 입장하게될 층수로 세팅
		TrialDungeonManager.instance.curTrialDungeonIdx = TrialDungeonManager.FLOOR_STAGE_BASE + TrialDungeonManager.instance.m_LastFloor+1;
		TrialDungeonManager.instance.m_SelFloor = TrialDungeonManager.instance.m_PlayableFloor;

		// 미니상점
		SetMiniShopBuff(mapDatas[0]);
		
		
		// 버프아이템 세팅
		for (int i = 0; i < 4; i++)
		{
			var tgBuffItem = transform.Find("UI_Right/UI_Buff/Slot" + i +"/Tg_Slot").GetComponent<UIToggle>();
			int nIndex = i;
			// Restores each of the four toggles from the saved flags; slot 3 is the auto-skill
			// slot that ChangeBuffItemInfo treats separately.
			tgBuffItem.value = playerInfo.mShopInfos[gmode].bMiniShopBuy[i];
            EventDelegate.Add(tgBuffItem.onChange, () => { ChangeBuffItemInfo(mapDatas[0], nIndex, lbItemInfo, tgBuffItem, tgBuffItem.value); } );
		}
		
		
		// Update turns entries 0, 3, 4 and 7 by the positive angle and entries 1, 2, 5 and 6 by
		// its negative, so the two groups rotate in opposite directions.
		m_CircleTF = new Transform[8];
		m_CircleTF[0] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoCircle0");
		m_CircleTF[1] = transform.FindChild("UI_Left/UI_BackGround/Sp_DC0");
		m_CircleTF[2] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoCircle1");
		m_CircleTF[3] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoCircle2");
		m_CircleTF[4] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoCircle3");
		m_CircleTF[5] = transform.FindChild("UI_Left/UI_BackGround/Sp_DC3");
		m_CircleTF[6] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoCircle4");
		m_CircleTF[7] = transform.FindChild("UI_Left/UI_BackGround/Sp_DC4");
	
		m_ChainTF = new UITexture[4];
		m_ChainMoving = new UITextureMoving[4];
		m_ChainTF[0] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoChain0").GetComponent<UITexture>();
		m_ChainTF[1] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoChain1").GetComponent<UITexture>();
		m_ChainTF[2] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoChain2").GetComponent<UITexture>();
		m_ChainTF[3] = transform.FindChild("UI_Left/UI_BackGround/Sp_DecoChain3").GetComponent<UITexture>();
		
		m_ChainMoving[0] = m_ChainTF[0].GetComponent<UITextureMoving>();
		m_ChainMoving[1] = m_ChainTF[1].GetComponent<UITextureMoving>();
		// Only chains 1 and 3 get dir set to 1 here; chains 0 and 2 keep whatever dir their
		// component already has.
		m_ChainMoving[1].dir = 1;
		m_ChainMoving[2] = m_ChainTF[2].GetComponent<UITextureMoving>();
		m_ChainMoving[3] = m_ChainTF[3].GetComponent<UITextureMoving>();
		m_ChainMoving[3].dir = 1;
		
		eGAMEMODE 	mode = eGAMEMODE.eTRIALDUNGEON;
		// Entering the lobby clears the trial mode's new mark on the current character.
		if (UserManager.instance.m_CurPlayingCharInfo.GetModeNewMark(mode) == true) 
		{
			UserManager.instance.m_CurPlayingCharInfo.SetModeNewMark(mode, false);
		}

        // Centers on the next floor, or on the last floor when every floor is cleared.
        StartCoroutine(SetCenter(tbContents.GetComponent<UICenterOnChild>(), contentObjects[tempIndex].transform));
	}

	void Start()
	{
		// Start runs after every Awake, so the label begins with the selection prompt whatever
		// Awake left in it.
		lbItemInfo.text = "버프아이템을 선택해 주세요.";
	}

    IEnumerator SetCenter(UICenterOnChild centerOnChild, Transform trTarget)
    {
        // Waits into a later frame so that CenterOn runs after Awake has finished creating and
        // parenting the rows.
        yield return new WaitForSeconds(0f);

        centerOnChild.CenterOn(trTarget);
    }
	
	void ClickContent(MapData mapData) {
		// Rows beyond the next floor are locked: the start button is disabled and
		// curTrialDungeonIdx keeps its previous value. With m_LastFloor 4 the limit is the base
		// plus 5, so the base plus 6 is locked.
		if (mapData.StageIndex > TrialDungeonManager.FLOOR_STAGE_BASE + TrialDungeonManager.instance.m_LastFloor + 1)
		{
			btStart.GetComponent<BoxCollider>().enabled = false;
			btStart.state = UIButtonColor.State.Disabled;
		}
		else
		{
			TrialDungeonManager.instance.curTrialDungeonIdx = mapData.StageIndex;
			btStart.GetComponent<BoxCollider>().enabled = true;
			btStart.state = UIButtonColor.State.Normal;
		}
		// The selected floor is the stage index minus FLOOR_STAGE_BASE, raised to at least 1; it
		// is written for locked rows as well.
		TrialDungeonManager.instance.m_SelFloor = mapData.StageIndex-TrialDungeonManager.FLOOR_STAGE_BASE;
		if(TrialDungeonManager.instance.m_SelFloor < 1)
			TrialDungeonManager.instance.m_SelFloor = 1;
		
		SetReward(mapData.StageIndex);
		// Restarts the spin; a click during a running spin puts movingTime back to a full second.
		bMoveStart = true;
		SetUITextureMove(true);
		movingTime = OBJECT_MOVING_TIME;
	}
	
	void ClickStart()
	{
		Debug.Log("ClickTouchArea");

		var playerInfo = UserManager.instance.m_CurPlayingCharInfo;
		string strCurrentMode = playerInfo.gModeName[(int)CommonValue.eSHOPINFOMODE.TRIAL_DUNGEON];
		// Saves the toggle states before the request is sent, so the chosen buffs are stored for
		// the trial mode.
		playerInfo.SaveMiniShopBoughtData(strCurrentMode);
		
        NetworkManager.instance.networkSender.SendEnterTrialDungeonReq(TrialDungeonManager.instance.curTrialDungeonIdx);
	}
    
	void ClickInventory()
	{
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Inventory);
	}

    void ClickSkill()
    {
    }

	/// <summary>
	/// Runs on a buff toggle's onChange. It stores the new flag for slot nIndex, then picks the
	/// info text: a checked slot shows its own text, while an unchecked slot falls back to the
	/// first slot still checked. When no slot is left on, the selection prompt comes back.
	/// </summary>
	void ChangeBuffItemInfo(MapData mData, int nIndex, UILabel lbItemInfo, UIToggle toggle, bool bCheck)
	{
		
		
        bool    bShow = bCheck;
        // The label is only ever switched on here, never hidden.
        if (bShow)
        {
            lbItemInfo.gameObject.SetActive(bShow);
        }
		
		var playerInfo = UserManager.instance.m_CurPlayingCharInfo;
		string strCurrentMode = playerInfo.gModeName[(int)CommonValue.eSHOPINFOMODE.TRIAL_DUNGEON];

		// 토글의 변경상태 현재모드에 설정
		playerInfo.mShopInfos[strCurrentMode].bMiniShopBuy[nIndex] = bCheck;
		
		if(bCheck)
		{
			switch (nIndex)
			{
				case 0:
				case 1:
				case 2:
					lbItemInfo.text = mData.GetMiniShopDescription(mData, nIndex);
					break;
				
				case 3:
					lbItemInfo.text = "자동으로 스킬을 사용합니다.";
					// Slot 3 also drives PlayerManager's auto-skill flag, which is set on check
					// and cleared on uncheck.
					PlayerManager.instance.m_bAutoPlay_SKill = bCheck;
					break;
			}
		}
		else
		{
			if (nIndex == 3)
				PlayerManager.instance.m_bAutoPlay_SKill = false;
			// Scans from slot 0 and returns at the first slot still on, so unchecking slot 1 while
			// 0 and 2 are on shows slot 0's text. Descriptions in this scan come from MapManager's
			// LastPlayMapData, not from mData.
			for(int i = 0 ; i < (int)eMINISHOP_BUFFITEM_TYPE.eMAX ; i++)
			{
				var playerInfo1 = UserManager.instance.m_CurPlayingCharInfo;
				if(UserManager.instance.m_CurPlayingCharInfo.mShopInfos[playerInfo1.gModeName[(int)CommonValue.eSHOPINFOMODE.TRIAL_DUNGEON]].bMiniShopBuy[i] == true)
				{
					if(i < 3)
					{
						lbItemInfo.text = MapManager.instance.LastPlayMapData.GetMiniShopDescription(MapManager.instance.LastPlayMapData, i);
						return;
					}
					else
					{
						lbItemInfo.text = "자동으로 스킬을 사용합니다.";
						return;
					}
				}       
			}
		}

        // Reached after a check, or after an uncheck when the scan above found no slot still on.
        if (mData.IsAllBuffItemOff(strCurrentMode))
        {
            lbItemInfo.text = "버프아이템을 선택해 주세요.";
        }
	}

	void SetMiniShopBuff(MapData mData)
	{
		UISprite sprite = null;
		UILabel lb_Value;
		// Fills the icon and price for every slot below eMAX-1. Slot 3 below gets only its price
		// label, and the sprite left over from the last loop pass is passed by ref.
		for (int i = 0; i < (int)eMINISHOP_BUFFITEM_TYPE.eMAX-1; i++)
		{
			sprite = transform.Find("UI_Right/UI_Buff/Slot" + i + "/Sp_SkillIcon").GetComponent<UISprite>();
			lb_Value = transform.Find("UI_Right/UI_Buff/Slot" + i + "/Lb_GoldValue").GetComponent<UILabel>();
			mData.SetMiniShopBuff(mData, ref sprite , ref lb_Value, i);
		}
		
		lb_Value = transform.Find("UI_Right/UI_Buff/Slot3/Lb_GoldValue").GetComponent<UILabel>();
		mData.SetMiniShopBuff(mData, ref sprite , ref lb_Value, 3);
	}
	
	void SetReward(int stageIdx) {
		UISprite spriteReward;
		UILabel lb_Value;
		// Only the first atlas, sprite and description in the stage's reward entry are shown.
		MapRewardInfoData	rewardInfo = CDataManager.dyStageIndexMapRewardInfoData[stageIdx];
		if (rewardInfo != null) {
			spriteReward = transform.Find("UI_Right/UI_Reward/Sp_Icon").GetComponent<UISprite>();
			lb_Value = transform.Find("UI_Right/UI_Reward/Lb_Value").GetComponent<UILabel>();
			
			spriteReward.atlas = ResourceManager.instance.GetAtlas(rewardInfo.strAtlasName[0]);
			spriteReward.spriteName = rewardInfo.strSpriteName[0];
			lb_Value.text = rewardInfo.strDescription[0];

			// Sizes the icon to its sprite, then scales taller icons down to OPTION_ICON_SIZE and
			// keeps the aspect ratio: 130 by 100 gives a ratio of 0.65, which makes it 84 by 65.
			spriteReward.MakePixelPerfect();
			if (OPTION_ICON_SIZE < spriteReward.height) {
				float ratio = OPTION_ICON_SIZE / spriteReward.height;
				spriteReward.width = (int)(spriteReward.width * ratio);
				spriteReward.height = (int)(spriteReward.height * ratio);
			}
		}
	}
	
	void ClickGoShop()
	{
		// Opens the shop on its stat-item page only when it is not already showing.
		if (InGameManager.instance.m_uiShop.gameObject.activeSelf == false)
		{
			InGameManager.instance.m_uiShop.Show(UI_Shop.eSTATE.STAT_ITEM);
		}
	}
	
	void Update()
	{
		if (bMoveStart)
		{
			if (movingTime > 0)
			{
				// The timer counts down in seconds, but the angle grows by 2 degrees per frame, so
				// the turn over one second depends on frame rate: about 120 degrees at 60 frames
				// per second.
				movingTime -= Time.deltaTime;
				m_TROutLTAngle += 2.0f;
				m_ChainMove += 1.0f;
				
				Vector3 TempVec = new Vector3(0, 0, m_TROutLTAngle);
				Vector3 TempVec2 = new Vector3(0, 0, -(m_TROutLTAngle));
				m_CircleTF[0].eulerAngles = TempVec;
				m_CircleTF[3].eulerAngles = TempVec;
				m_CircleTF[4].eulerAngles = TempVec;
				m_CircleTF[7].eulerAngles = TempVec;
				
				m_CircleTF[1].eulerAngles = TempVec2;
				m_CircleTF[2].eulerAngles = TempVec2;
				m_CircleTF[5].eulerAngles = TempVec2;
				m_CircleTF[6].eulerAngles = TempVec2;
			}
			else
			{
				// Once the second has elapsed, resets the timer and stops the chain textures from
				// scrolling.
				movingTime = OBJECT_MOVING_TIME;
				bMoveStart = false;
				SetUITextureMove(false);
			}
		}
	}

	/// <summary>
	/// Starts or stops scrolling on all four chain textures together.
	/// </summary>
	void SetUITextureMove(bool bActive)
	{
		for(int i = 0 ; i < m_ChainMoving.Length ; i++)
			m_ChainMoving[i].bStart = bActive;
	}
}
