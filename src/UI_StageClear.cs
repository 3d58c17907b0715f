/*
 * Drives the stage-clear result panel. Awake prepares the countdown label, hides the next button
 * and warning, and places a reward-chest prefab under Panel/RewardBox. Init then fills in the
 * name, level, experience, time, coin, cash, stars and boss-drop reward, with one coroutine per
 * animated value. When the panel's TweenPosition finishes, the chest is moved into place and pops
 * up; once the chest reports it has opened, FixedUpdate reveals the rewards and the next button.
 * FixedUpdate also runs a countdown that calls ClickGoNext, the one path to the next floor, unless
 * InGameManager's stop flag shows the warning instead.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using LitJson;

public class UI_StageClear : BaseUIComponent 
{
	
	private ItemData m_RewardItem;
	
	/// <summary>
	/// Seconds left on the countdown. Awake sets it to 10.9, and FixedUpdate lowers it only after
	/// the first half second.
	/// </summary>
	private float m_NextTimer;
	/// <summary>
	/// Time collected in FixedUpdate; the countdown starts moving only once this passes 0.5
	/// seconds.
	/// </summary>
	private float m_waitTime=0.0f;
	private UILabel	m_lbTimer;
	

	private GameObject warnObj;
	private GameObject m_RewardObj;
	
	/// <summary>
	/// Holds the chest instance made in Awake, which stays inactive until FinishTweenPosition shows
	/// it.
	/// </summary>
	private GameObject m_RewardBoxObj;
	private Transform uiRewardBox;

	private UIButton m_BtNext;
	private UI_RewardChest m_RewardChest;

	private TweenPosition m_TwPos;

	
	// Use this for initialization
	void Awake () 
	{
		m_NextTimer = 10.9f;
		m_lbTimer = transform.FindChild("Panel/Bt_Next/Lb_counter").GetComponent<UILabel>();
		m_lbTimer.text = m_NextTimer.ToString();
		
		m_BtNext = transform.FindChild("Panel/Bt_Next").GetComponent<UIButton>();
		
		m_BtNext.gameObject.SetActive(false);
		warnObj = transform.FindChild("Panel/UI_Warn").gameObject;
		warnObj.SetActive(false);

		m_TwPos = transform.GetComponent<TweenPosition>();
		if(m_TwPos != null) {
			// Hooking the tween's finish is what starts the chest sequence; with no TweenPosition
			// on this object, FinishTweenPosition is never called and the chest stays inactive.
			EventDelegate.Set(m_TwPos.onFinished, ()=>{
				FinishTweenPosition();
			});		
		}

		m_RewardObj = transform.FindChild("Panel/Rewards").gameObject;

		uiRewardBox = transform.FindChild("Panel/RewardBox");
		// The loaded prefab is only a template: NGUITools.AddChild instantiates it under
		// RewardBox, and the field is overwritten with that instance.
		m_RewardBoxObj=(GameObject)Resources.Load("Reward_Spine/reward_chestPrefab",typeof(GameObject));
		m_RewardBoxObj = NGUITools.AddChild(uiRewardBox.gameObject, m_RewardBoxObj);
		m_RewardBoxObj.transform.localPosition = new Vector3 (0.0f, -210.0f, 0.0f);
		m_RewardBoxObj.transform.localScale = new Vector3 (70.0f, 70.0f, 70.0f);

		// The chest component is added at runtime and SetSpine runs before the object is
		// deactivated, so the chest is set up before FinishTweenPosition plays an animation on it.
		m_RewardChest = m_RewardBoxObj.AddComponent<UI_RewardChest> ();
		if (m_RewardChest != null) {
			m_RewardChest.SetSpine();
		}
		m_RewardBoxObj.SetActive (false);
		m_RewardObj.SetActive (false);
	}
	
	void FixedUpdate () 
	{
		if (InGameManager.instance.m_StopTimer == false) {
			
			if (warnObj.activeSelf)
				warnObj.SetActive (false);
			
			// FixedUpdate runs on the fixed step, so Time.deltaTime here is the fixed time step;
			// for the first 0.5 seconds the label keeps the text Awake gave it.
			m_waitTime+=Time.deltaTime;
			if (m_waitTime>0.5f)
			{
				// The label shows whole seconds, truncated: 10.9 shows 10, 5.9 shows 5.
				if (m_NextTimer > 0)
					UtilManager.instance.DisPlayTimerJustSecond ((int)m_NextTimer, ref m_lbTimer); //문자열 Format
					
				m_NextTimer-=Time.deltaTime;
				
				// Starting from 10.9, the timer reaches 5.5 after about 5.4 seconds of counting,
				// so this check fires before the zero check below can. ClickGoNext sets
				// m_bAutoNextFloor when it goes through, which stops these calls; if it returns
				// early, it is called again on every later fixed step.
				if (m_NextTimer <= 5.5f && InGameManager.instance.m_bAutoNextFloor == false)
					ClickGoNext ();
				
				if (m_NextTimer <= 0f && InGameManager.instance.m_bAutoNextFloor == false)
					ClickGoNext ();
			}
			
		} else {
			
			// While the stop flag is set, the countdown freezes and only the warning shows.
			if (warnObj.activeSelf == false)
				warnObj.SetActive (true);
		}

		// The chest raises this flag when its opening finishes; it is cleared here so the reward
		// panel and the next button are shown only once per opening.
		if (m_RewardChest != null && m_RewardChest.m_bFinishOpenBox) {
			m_RewardObj.SetActive(true);
			m_BtNext.gameObject.SetActive(true);
			m_RewardChest.m_bFinishOpenBox = false;
		}
	}
	
	/// <summary>
	/// Coins and cash share StartGoldAni. The experience coroutine ends by checking the tutorial
	/// step through Tutorialcomplete.
	/// </summary>
	public void Init(int nTime, double nGold, int nCoin, int nCash, int nExp, ItemData rewardItem)
	{
		m_RewardItem = rewardItem;
		
		// 주인공 정보
		PlayerInfo playerInfo = PlayerManager.instance.playerInfoList[0];
		UILabel lbName = transform.Find("Panel/Lb_name").GetComponent<UILabel>();
		lbName.text = string.Format("{0}", playerInfo.strName);
		
		int nMaxNum = (int)CExcelData_RESTRICTION_DATA.instance.RESTRICTION_DATABASE_GetCHAR_MAX_LV(0);
		// The level is capped at the restriction-data maximum before it indexes the level-up
		// table, and the cap is written back into the shared PlayerInfo, not only used for
		// display.
		if(playerInfo.level > nMaxNum) {
			playerInfo.level = nMaxNum;
		}
		
		// The gauge fills to playerInfo.exp over this level's next-level requirement; for example,
		// 300 of 1000 ends at 0.3.
		int nMaxExp = (int)PlayerManager.instance.m_playerLevelupData[(int)playerInfo.level].m_nNextExp;
		UISlider slExp = transform.Find("Panel/Exp/Gauge").GetComponent<UISlider>();
		UILabel lbPoint = transform.Find("Panel/Exp/Lb_point").GetComponent<UILabel>();
		UILabel lbLevel = transform.Find("Panel/Exp/Lb_lv").GetComponent<UILabel>();
		lbLevel.text = string.Format(CDataManager.m_LocalText["level_short"]+" {0}", playerInfo.level);
		GameObject goLevelupText = transform.FindChild("Panel/Exp/levelup_text").gameObject;
		// The level-up text shows only when InGameManager flagged a level-up.
		goLevelupText.SetActive(InGameManager.instance.m_bLevelUp);
		StartCoroutine(StartExpAni(lbPoint, slExp, playerInfo.exp, nMaxExp, nExp));
		

		UILabel lbTime = transform.Find("Panel/Time/Label").GetComponent<UILabel>();
		StartCoroutine(StartTimeAni(lbTime, nTime));
		
		UILabel lbCoin = transform.Find("Panel/Coin/Label").GetComponent<UILabel>();
		StartCoroutine(StartGoldAni(lbCoin, nCoin));

		UILabel lbCash = transform.Find ("Panel/Cash/Label").GetComponent<UILabel> ();
		StartCoroutine (StartGoldAni(lbCash, nCash));
		
		// All three stars start hidden so that StartAni can reveal them left, middle, then right.
		GameObject goStar0 = transform.Find("Panel/Victory/ico_star_left").gameObject;
		goStar0.SetActive(false);
		GameObject goStar1 = transform.Find("Panel/Victory/ico_star").gameObject;
		goStar1.SetActive(false);
		GameObject goStar2 = transform.Find("Panel/Victory/ico_star_right").gameObject;
		goStar2.SetActive(false);
		StartCoroutine(StartAni(goStar0, goStar1, goStar2));

		UISprite spReward = transform.FindChild("Panel/Rewards/UI_Reward/Bt_Reward01/chest_icon").GetComponent<UISprite>();
		UILabel lbRewardName = transform.FindChild("Panel/Rewards/UI_Reward/Lb_Name").GetComponent<UILabel>();
		UILabel lbReward = transform.FindChild("Panel/Rewards/Lb_reward").GetComponent<UILabel>();
		lbReward.text = CDataManager.m_LocalText["reward_booty"];

		SetReward(spReward, lbRewardName);

		// 승리 사운드
		string soundTheme = "Chapter_" + MapManager.instance.LastPlayMapData.ThemeIndex;
		// Fades out the chapter theme, picked by the last map's theme index, before the win music
		// starts.
		SoundManager.instance.Stop (soundTheme, 0.4f);
		SoundManager.instance.PlayMusic ("Result_win");
		
		
		UIButton BtNext = transform.FindChild("Panel/Bt_Next").GetComponent<UIButton>();
		UILabel lbNext = transform.FindChild("Panel/Bt_Next/Lb_next").GetComponent<UILabel>();
		// The button text names the floor after the current one, so current floor 7 shows 8.
		lbNext.text = string.Format (CDataManager.m_LocalText["next_floor"], PlayerManager.instance.m_PlayerInfo[0].m_CurFloor+1);
		EventDelegate.Set(BtNext.onClick, () =>
		                  {
			ClickGoNext();
		});	
	}

	/// <summary>
	/// Picks what the reward area shows from the boss drop type: a random-box item with its stat
	/// gain over the worn piece, a pet, or a cannot-reward text when no item dropped. Other drop
	/// types leave the area as the prefab set it.
	/// </summary>
	void SetReward(UISprite spReward, UILabel lbReward)
	{
		GameObject goReward = transform.FindChild("Panel/Rewards/UI_Reward").gameObject;
		UILabel lbCantReward =  transform.FindChild("Panel/Rewards/Lb_rewardNot").GetComponent<UILabel>();

		UILabel lbDiff = transform.FindChild ("Panel/Rewards/UI_Reward/Lb_Diff").GetComponent<UILabel> ();
		UILabel lbStat = transform.FindChild ("Panel/Rewards/UI_Reward/Lb_DiffStat").GetComponent<UILabel> ();
		UISprite spDiff = transform.FindChild ("Panel/Rewards/UI_Reward/Sp_DiffUp").GetComponent<UISprite> ();

		switch(InGameManager.instance.m_BossDropType)
		{
		case eDROP_TYPE.RANDOMBOX_ALL:
			if (InGameManager.instance.m_BossDropItem == null )
			{
				goReward.SetActive(false);

				lbCantReward.text = CDataManager.m_LocalText["cant_reward"];
				lbCantReward.gameObject.SetActive(true);
			}
			else
			{
				goReward.SetActive(true);
				lbCantReward.gameObject.SetActive(false);

				spReward.atlas = ResourceManager.instance.GetAtlas(InGameManager.instance.m_BossDropItem.AtlasName);
				spReward.spriteName = InGameManager.instance.m_BossDropItem.SpriteName;
				lbReward.text = InGameManager.instance.m_BossDropItem.ItemNameId;

				Color color = ItemManager.instance.GetColorOfGrade(InGameManager.instance.m_BossDropItem.Grade);
				lbReward.color = color;

				// Compares the drop's average stat with the first player's worn item of the same
				// sub-kind, using 0 for an empty slot, so an empty slot shows the drop's full
				// average as gain. Example: drop 120 against worn 100 gives a difference of 20.
				ItemData itemEquiped = GetEquipedItem (InGameManager.instance.m_BossDropItem);
				float lNeed = itemEquiped != null ? InventoryManager.instance.GetItemStatAverageValue (itemEquiped, itemEquiped.m_lLevel) : 0f;
				float lItem = InventoryManager.instance.GetItemStatAverageValue(InGameManager.instance.m_BossDropItem, InGameManager.instance.m_BossDropItem.m_lLevel);
				float lDiff = lItem - lNeed;

				// The gain row appears only for a difference of at least 1; smaller or negative
				// gains hide the label, the stat name and the arrow.
				if (lDiff >= 1) {
					lbDiff.gameObject.SetActive(true);
					lbStat.gameObject.SetActive(true);
					spDiff.gameObject.SetActive(true);

					// Weapons are labelled attack and armour pieces defense; any other sub-kind
					// keeps whatever stat text the label already had.
					switch(InGameManager.instance.m_BossDropItem.ItemSubKind)
					{
					case ItemData.eITEM_SUB_KIND.HAND_RIGHT:
					case ItemData.eITEM_SUB_KIND.HAND_LEFT:
						lbStat.text = CDataManager.m_LocalText["status_attack"];
						break;
						
					case ItemData.eITEM_SUB_KIND.HELMET:
					case ItemData.eITEM_SUB_KIND.CHEST:
					case ItemData.eITEM_SUB_KIND.GLOVES:
					case ItemData.eITEM_SUB_KIND.PANTS:
					case ItemData.eITEM_SUB_KIND.SHOES:
						lbStat.text = CDataManager.m_LocalText["status_defense"];
						break;
					}		

					lbDiff.text = UI_Menu.NumToUnitStr(lDiff);
				}
				else 
				{
					lbDiff.gameObject.SetActive(false);
					lbStat.gameObject.SetActive(false);
					spDiff.gameObject.SetActive(false);
				}
			}
			break;
			
		case eDROP_TYPE.PET:
			goReward.SetActive(true);
			lbCantReward.gameObject.SetActive(false);

			// Pets use a fixed atlas and never show a stat gain.
			spReward.atlas = ResourceManager.instance.GetAtlas("UI_IGSummonIcon_A");
			spReward.spriteName = InGameManager.instance.m_BossDropPet.m_PlayerSummonIconName;
			lbReward.text = InGameManager.instance.m_BossDropPet.m_PlayerSummonName;

			lbDiff.gameObject.SetActive(false);
			lbStat.gameObject.SetActive(false);
			spDiff.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Looks up the first player's worn item in the slot matching the given item's sub-kind, and
	/// returns null when that slot has no entry.
	/// </summary>
	protected ItemData GetEquipedItem(ItemData itemData)
	{
		Dictionary<ItemData.eITEM_SUB_KIND, ItemData> items = PlayerManager.instance.m_PlayerInfo [0].curEquipItems.m_dicItems;
		if (items.ContainsKey (itemData.ItemSubKind))
			return PlayerManager.instance.m_PlayerInfo [0].curEquipItems.m_dicItems [itemData.ItemSubKind];
		else
			return null;
	}
	
	/// <summary>
	/// Shared by the button and the countdown. It does nothing while the stop flag is set, or while
	/// the tutorial sits at the step where the first player is on floor 3 with no rebirths.
	/// Otherwise it marks auto-advance, which ends the countdown's calls, raises the victory end
	/// event and moves to the next floor.
	/// </summary>
	private void ClickGoNext()
	{
		if(InGameManager.instance.m_StopTimer == true)
			return;
		
		if(TutorialManager.instance.m_CompleteTutoria == false && PlayerManager.instance.playerInfoList[0].m_CurFloor == 3
			&& PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0 && TutorialManager.instance.m_FoorStepInStep == 2)
			return;

		InGameManager.instance.m_bAutoNextFloor = true;
		EventTriggerManager.instance.VictorySceneEndEvent();
		InGameManager.instance.SetNextFloor();
	}
	
	private void Tutorialcomplete()
	{
		// Uses the same tutorial condition that blocks ClickGoNext; when it holds, the tutorial is
		// checked for completion against the current floor. Called once, at the end of the
		// experience animation.
		if (TutorialManager.instance.m_CompleteTutoria == false 
		    && PlayerManager.instance.playerInfoList[0].m_CurFloor == 3
		    && PlayerManager.instance.playerInfoList[0].m_MaxRebirthTimes == 0
		    && TutorialManager.instance.m_FoorStepInStep == 2)
			TutorialManager.instance.Check_CompleteTutorial (PlayerManager.instance.playerInfoList [0].m_CurFloor);
	}
	
	
	/// <summary>
	/// Reveals the stars 0.1 seconds apart.
	/// </summary>
	IEnumerator StartAni(GameObject goStar0, GameObject goStar1, GameObject goStar2)
	{
		goStar0.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		goStar1.SetActive(true);
		yield return new WaitForSeconds(0.1f);
		goStar2.SetActive(true);
	}
	
	/// <summary>
	/// Runs 100 steps of about 0.01 seconds each, though a low frame rate can stretch each wait to
	/// a full frame. Each step adds a hundredth of the final ratio (300 of 1000 grows by 0.003 a
	/// step), while the label shows a random number from 0 up to, but not including, the gain.
	/// </summary>
	IEnumerator StartExpAni(UILabel lbExp, UISlider slExp, long nCurrentExp, int nMaxExp, long nGainExp)
	{
		slExp.value = 0;
		
		for (int i=0; i<100; ++i)
		{
			slExp.value += ((float)nCurrentExp/(float)nMaxExp/100);
			lbExp.text = string.Format("+{0}", UnityEngine.Random.Range(0, (int)nGainExp));
			yield return new WaitForSeconds(0.01f);
		}
		
		// Setting the exact ratio and gain at the end means float rounding from the steps does not
		// stay visible.
		slExp.value = (float)nCurrentExp/(float)nMaxExp;
		lbExp.text = string.Format("+{0}", nGainExp.ToString());
		
		Tutorialcomplete();
	}
	
	IEnumerator StartTimeAni(UILabel lbTime, int nTime)
	{
		// Rolls random digits like a clock before the real time is shown.
		for (int i=0; i<100; ++i)
		{
			int n10Minute = UnityEngine.Random.Range(0, 10);
			int n1Minute = UnityEngine.Random.Range(0, 10);
			int n10Second = UnityEngine.Random.Range(0, 10);
			int n1Second = UnityEngine.Random.Range(0, 10);
			lbTime.text = string.Format("{0}{1}:{2}{3}", n10Minute, n1Minute, n10Second, n1Second);		
			yield return new WaitForSeconds(0.01f);
		}
		
		// TimeSpan prints hh:mm:ss and Substring(3) drops the hours, so 125 seconds gives 00:02:05
		// and shows 02:05. Times of an hour or more lose their hours.
		lbTime.text = TimeSpan.FromSeconds((double)nTime).ToString().Substring(3);
	}
	
	IEnumerator StartGoldAni(UILabel lbGold, long nGold)
	{
		for (int i=0; i<100; ++i)
		{
			// The random value has at most as many digits as the final amount: 4530 has 4 digits,
			// so values run from 0 to 9999.
			lbGold.text = UnityEngine.Random.Range(0, (int)System.Math.Pow(10, nGold.ToString().Length)).ToString();
			yield return new WaitForSeconds(0.01f);
		}
		
		lbGold.text = nGold.ToString();
	}		
	

	/// <summary>
	/// Runs when the panel's slide-in finishes. The reward box moves to its final spot, and the
	/// chest is activated and plays its pop-up animation.
	/// </summary>
	private void FinishTweenPosition()
	{
		uiRewardBox.localPosition = new Vector3 (-262.0f, 0.0f, 0.0f);
		
		m_RewardBoxObj.SetActive (true);
		m_RewardChest.SetAnimation ("box_pop_up");
	}
	

}
