/*
 * Shows another player's character sheet: a 3D model, name and level, summary and detailed combat
 * stats, and nine equipped-item slots. Awake caches the labels and slot components, and fills name
 * and level from MyLobbyManager.instance.m_FriendInfo, which must already be set. Init then builds
 * the model and its CharacterBase, runs the damage calculation, writes the stats, and binds each
 * slot to its item, its click callback and a set marker. GetSetIndexs and IsSet together decide
 * whether each slot gets the first-set marker, the second-set marker or none.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_FriendCharacterInfo : BaseUIComponent
{
	/// <summary>
	/// Callback handed to Init; a slot click passes the item bound to that slot.
	/// </summary>
	public delegate void ClickFriendsEquipedItem(ItemData itemData);

	/// <summary>
	/// Summary labels under the UI_Off stat box; the detailed value labels below sit under UI_On.
	/// </summary>
	private UILabel					m_lbAttack;
	private UILabel					m_lbDefence;
	private UILabel					m_lbHp;

	private UILabel					m_lbAtkValue;
	private UILabel					m_lbCriOccValue;
	private UILabel					m_lbCriValue;
	private UILabel					m_lbAtkSpeed;
	private UILabel					m_lbAccValue;
	private UILabel					m_lbDefValue;
	private UILabel					m_lbStrValue;
	private UILabel					m_lbDamageValue;
	private UILabel					m_lbAvoValue;
	private UILabel					m_lbPvpAtkValue;
	private UILabel					m_lbPvpDefValue;
	private UILabel					m_lbRegValue;
	private UILabel					m_lbMoveSpeed;

	/// <summary>
	/// Friend's PlayerInfo, taken from the lobby manager in Init; InitCharacter stores the new
	/// CharacterBase on it.
	/// </summary>
	private PlayerInfo				m_FriendInfo;
	private GameObject				m_goCharacter;

	public CharacterBase			m_FriendCBase;
	private Transform				m_trCharacterPosition;
	private ClickFriendsEquipedItem m_clickEquipedItem;
	/// <summary>
	/// Nine slots, indexed 0..8 in the order of Sp_Slot0..Sp_Slot8 and of the item kinds bound in
	/// InitSlot.
	/// </summary>
	private List<UI_Inventory_EquipedSlot> m_slots = new List<UI_Inventory_EquipedSlot>();

	private void Awake()
	{
		m_lbAttack				= transform.Find("Bt_Stat/UI_Off/UI_StatBox/Lb_Attack").GetComponent<UILabel>();
		m_lbDefence				= transform.Find("Bt_Stat/UI_Off/UI_StatBox/Lb_Defence").GetComponent<UILabel>();
		m_lbHp					= transform.Find("Bt_Stat/UI_Off/UI_StatBox/Lb_Hp").GetComponent<UILabel>();

		// Adds the slot component at runtime to each of Sp_Slot0..Sp_Slot8; InitSlot indexes this
		// list directly, so all nine must exist.
		for (int i = 0; i < 9; ++i)
		{
			UI_Inventory_EquipedSlot slot = transform.Find("UI_Slot/Sp_Slot" + i).gameObject.AddComponent<UI_Inventory_EquipedSlot>();
			m_slots.Add(slot);
		}

		m_lbAtkValue			= transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_Atk/Lb_Value").GetComponent<UILabel>();
		m_lbCriOccValue			= transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_CriOccur/Lb_Value").GetComponent<UILabel>();
		m_lbCriValue			= transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_CriValue/Lb_Value").GetComponent<UILabel>();
		m_lbAtkSpeed			= transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_AtkSpeed/Lb_Value").GetComponent<UILabel>();
		m_lbAccValue			= transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_Acc/Lb_Value").GetComponent<UILabel>();
		m_lbDefValue			= transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_Defense/Lb_Value").GetComponent<UILabel>();
		m_lbStrValue			= transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_Strength/Lb_Value").GetComponent<UILabel>();
		m_lbDamageValue			= transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_Damage/Lb_Value").GetComponent<UILabel>();
		m_lbAvoValue			= transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_Avoid/Lb_Value").GetComponent<UILabel>();
		m_lbPvpAtkValue			= transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_PvpAtk/Lb_Value").GetComponent<UILabel>();
		m_lbPvpDefValue			= transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_PvpDefense/Lb_Value").GetComponent<UILabel>();
		m_lbRegValue			= transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_Regist/Lb_Value").GetComponent<UILabel>();
		m_lbMoveSpeed			= transform.Find("Bt_Stat/UI_On/UI_StatBox/UI_StatInfo/Lb_MoveSpeed/Lb_Value").GetComponent<UILabel>();

		m_trCharacterPosition	= transform.Find("UI_Position");

		// Requires MyLobbyManager.instance.m_FriendInfo to be set before this component wakes;
		// only name and level are read here, and the stats wait for Init.
		PlayerInfo Player		= MyLobbyManager.instance.m_FriendInfo.playerInfo;

		UILabel lbName			= transform.Find("UI_Name/Lb_Name").GetComponent<UILabel>();
		UILabel lbLv			= transform.Find("UI_Name/Lb_Name/Lb_Lv").GetComponent<UILabel>();
		string name				= Player.strName;
		long level				= Player.level;

		lbName.text				= string.Format("{0}", name);
		lbLv.text				= string.Format("{0}", level);
	}

	private void ClickBtnChangingCharacter()
	{
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.ChangeCharacter);
	}
	

	/// <summary>
	/// Order matters: InitCharacter creates the CharacterBase, DamageCalculationData and
	/// BuffController that InitInfo reads, and InitSlot gets the same callback stored first.
	/// </summary>
	public void Init(ClickFriendsEquipedItem clickEquipedItem)
	{
		m_clickEquipedItem		= clickEquipedItem;
		m_FriendInfo			= MyLobbyManager.instance.m_FriendInfo.playerInfo;

		if (m_goCharacter == null)
			InitCharacter(m_goCharacter);

		InitInfo(m_FriendInfo);
		InitSlot(clickEquipedItem, m_FriendInfo);
	}


	private void InitInfo(PlayerInfo playerInfo)
	{
		// DataSetting fills the calculation data from the player info and buffs; every read below
		// and in SetDetailCharacterInfo depends on it running first.
		playerInfo.playerCharBase.damageCalculationData.DataSetting(playerInfo, playerInfo.playerCharBase.m_BuffController);

		// 공격력
		float fTempAtk 	= playerInfo.playerCharBase.damageCalculationData.nLV_ATTACK + playerInfo.playerCharBase.damageCalculationData.fITEM_ATTACK;
		// Level attack plus item attack, truncated by the int cast: 120 + 35.7 = 155.7 shows
		// "155".
		m_lbAttack.text = ((int)fTempAtk).ToString();

		// 방어력
		float fTempDef 	= playerInfo.playerCharBase.damageCalculationData.fTOTAL_DEFENSE;
		m_lbDefence.text= ((int)fTempDef).ToString();

		// 생명력
		float fTempHp 	= (float)playerInfo.playerCharBase.damageCalculationData.fMAX_HIT_POINT;
		m_lbHp.text 	= ((int)fTempHp).ToString();

		// 상세 스탯
		SetDetailCharacterInfo(playerInfo);
	}


	private void InitSlot(ClickFriendsEquipedItem clickEquipedItem, PlayerInfo pInfo)
	{
		ItemData helmet 	= pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HELMET];
		ItemData chest 		= pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.CHEST];
		ItemData gloves 	= pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.GLOVES];
		ItemData pants 		= pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.PANTS];
		ItemData shoes 		= pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.SHOES];
		ItemData handRight	= pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_RIGHT];
		ItemData handLeft 	= pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.HAND_LEFT];
		ItemData necklace 	= pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.NECKLACE];
		ItemData ring 		= pInfo.curEquipItems.m_dicItems[ItemData.eITEM_SUB_KIND.RING];

		// Computed once and shared by all nine IsSet calls.
		List<int> cntSets 	= GetSetIndexs();

		// Each anonymous delegate captures its own local, so a click reports the item of that
		// slot; a null item still gets a delegate, and IsSet gives it NONE.
		m_slots[0].Init(helmet, delegate() { clickEquipedItem(helmet); }, 
			(IsSet(cntSets, helmet)));

		m_slots[1].Init(chest, delegate() { clickEquipedItem(chest); },
			(IsSet(cntSets, chest)));

		m_slots[2].Init(gloves, delegate() { clickEquipedItem(gloves); },
			(IsSet(cntSets, gloves)));

		m_slots[3].Init(pants, delegate() { clickEquipedItem(pants); },
			(IsSet(cntSets, pants)));

		m_slots[4].Init(shoes, delegate() { clickEquipedItem(shoes); },
			(IsSet(cntSets, shoes)));

		m_slots[5].Init(handRight, delegate() { clickEquipedItem(handRight); },
			(IsSet(cntSets, handRight)));

		m_slots[6].Init(handLeft, delegate() { clickEquipedItem(handLeft); },
			(IsSet(cntSets, handLeft)));

		m_slots[7].Init(necklace, delegate() { clickEquipedItem(necklace); },
			(IsSet(cntSets, necklace)));

		m_slots[8].Init(ring, delegate() { clickEquipedItem(ring); },
			(IsSet(cntSets, ring)));
	}


	private void InitCharacter(GameObject goCharacter)
	{
		// A model from an earlier open is named jobType + "_InvevChar" under UI_Position; removing
		// it keeps a single model in the preview.
		Transform existedChar = transform.FindChild("UI_Position/" + m_FriendInfo.jobType + "_InvevChar");
		if (existedChar != null)
		{
			DestroyObject(existedChar.gameObject);
		}

		goCharacter		= CharacterFactory.CreateCharacter(m_FriendInfo, SceneManager.eMAP_CREATE_TYPE.UI);
		// This is the name the lookup above searches for on the next call.
		goCharacter.name = m_FriendInfo.jobType + "_InvevChar";
		// Gives the PlayerInfo a CharacterBase with fresh calculation data and a buff controller,
		// which InitInfo needs.
		m_FriendInfo.playerCharBase = goCharacter.GetComponent<CharacterBase>();
		m_FriendInfo.playerCharBase.damageCalculationData = new DamageCalculationData();
		m_FriendInfo.playerCharBase.m_BuffController = new BuffController(m_FriendInfo.playerCharBase);
		m_FriendInfo.playerCharBase.SetCharEffectBone(goCharacter.transform);

		// Placed under UI_Position at its origin with unit scale, turned 180 degrees about the
		// vertical axis.
		goCharacter.transform.parent 		= m_trCharacterPosition;
		goCharacter.transform.localPosition = Vector3.zero;
		goCharacter.transform.localRotation = Quaternion.Euler(new Vector3(0, 180f, 0));
		goCharacter.transform.localScale 	= Vector3.one;
	}


	private List<int>	 GetSetIndexs()
	{
		// Groups equipped items by setGroupId; SortedDictionary keeps the ids ascending, which
		// fixes the order of the returned list.
		SortedDictionary<int, List<ItemData>> setCounts = new SortedDictionary<int, List<ItemData>>();
		
		foreach (KeyValuePair<ItemData.eITEM_SUB_KIND, ItemData> node in m_FriendInfo.curEquipItems.m_dicItems)
		{
			// Empty slots are skipped, so they count toward no set.
			if (node.Value != null)
			{
				if (!setCounts.ContainsKey(node.Value.setGroupId))
				{
					setCounts.Add(node.Value.setGroupId, new List<ItemData>());
				}
		
				setCounts[node.Value.setGroupId].Add(node.Value);
			}
		}
		
		List<int> setIndexs = new List<int>();
		foreach (KeyValuePair<int, List<ItemData>> node in setCounts)
		{
			// Equals node.Key, since each list holds only items of that group; id 0 is left out,
			// so group-0 items never form a set.
			int key = node.Value[0].setGroupId;
			if (key != 0)
			{
				// The first table row for the group supplies the needed piece count, and the group
				// qualifies when at least that many pieces are worn: group 7 with setCount 2 and
				// three pieces qualifies; group 12 with setCount 4 and two pieces does not.
				SetItemData setTableData = CDataManager.setItemDatas[key][0];
				if (setTableData.setCount <= node.Value.Count)
				{
					setIndexs.Add(node.Key);
				}
			}
		}
		
		return setIndexs;
	}


	/// <summary>
	/// The lowest qualifying group id gets SET1 and any other qualifying group gets SET2; null
	/// items and items outside a qualifying group get NONE. With [7, 12], a group-7 item is SET1, a
	/// group-12 item is SET2, and a group-5 item is NONE.
	/// </summary>
	private UI_Inventory_EquipedSlot.eSET IsSet(List<int> nSetIndexs, ItemData item)
	{
		if (item != null && nSetIndexs.Contains(item.setGroupId))
		{
			if (nSetIndexs.IndexOf(item.setGroupId) == 0)
				return UI_Inventory_EquipedSlot.eSET.SET1;
			else
				return UI_Inventory_EquipedSlot.eSET.SET2;
		}

		return UI_Inventory_EquipedSlot.eSET.NONE;
	}


	/// <summary>
	/// Count-like stats are truncated with an int cast; rates use "f2", which rounds to two
	/// decimals and adds a percent sign, so 12.345 shows "12.35%".
	/// </summary>
	private void SetDetailCharacterInfo(PlayerInfo pInfo)
	{
		float fStat;
		
		// 공격력
		float fAtkValue 	= pInfo.playerCharBase.damageCalculationData.nLV_ATTACK +
							pInfo.playerCharBase.damageCalculationData.fITEM_ATTACK;
		m_lbAtkValue.text	= ((int)fAtkValue).ToString();
		
		// 치명타 확률
		fStat				= pInfo.playerCharBase.damageCalculationData.fTOTAL_CRITICAL_RATE;
		m_lbCriOccValue.text= fStat.ToString("f2") + "%";
		
		// 치명타 수치
		fStat 				= pInfo.playerCharBase.damageCalculationData.fTOTAL_CRITICAL_POWER;
		m_lbCriValue.text	= ((int)fStat).ToString();
		
		// 공격속도
		fStat 				= pInfo.playerCharBase.damageCalculationData.fATTACK_SPEED_UP_RATIO;
		m_lbAtkSpeed.text 	= fStat.ToString("f2") + "%";
		
		// 적중수치
		fStat 				= pInfo.playerCharBase.damageCalculationData.fTOTAL_ACCURACY;
		m_lbAccValue.text 	= fStat.ToString("f2") + "%";
		
		// 방어력 수치
		fStat 				= pInfo.playerCharBase.damageCalculationData.fTOTAL_DEFENSE;
		m_lbDefValue.text	= ((int)fStat).ToString();
		
		// 생명력 수치
		fStat 				= (float)pInfo.playerCharBase.damageCalculationData.fMAX_HIT_POINT;
		// This label receives fMAX_HIT_POINT, the same value as the summary HP label.
		m_lbStrValue.text 	= ((int)fStat).ToString();
		
		// 물리 피해
		fStat 				= pInfo.playerCharBase.damageCalculationData.fTOTAL_PHYSICAL_DAMAGE_RATIO;
		m_lbDamageValue.text= fStat.ToString("f2") + "%";
		
		// 회피 수치
		fStat 				= pInfo.playerCharBase.damageCalculationData.fTOTAL_DODGE;
		m_lbAvoValue.text 	= fStat.ToString("f2") + "%";

		// Pvp피해
		fStat				=pInfo.playerCharBase.damageCalculationData.fPVP_ATTACK_VALUE;
		m_lbPvpAtkValue.text = fStat.ToString("f2")+"%";
		
		// Pvp방어
		fStat				= 
			pInfo.playerCharBase.damageCalculationData.fPVP_DEFENSE_VALUE;
		m_lbPvpDefValue.text = fStat.ToString("f2")+"%";
		
		// 이동 속도
		fStat 				= pInfo.playerCharBase.damageCalculationData.fMOVE_SPEED_UP_RATIO;
		m_lbMoveSpeed.text 	= fStat.ToString("f2") + "%";

		// 디버프 저항
		fStat 				= pInfo.playerCharBase.damageCalculationData.fTOTAL_DEBUFF_RESIST;
		m_lbRegValue.text 	= fStat.ToString("f2") + "%";
	}
}
