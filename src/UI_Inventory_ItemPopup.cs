/*
 * Base class for item detail popups, made of protected helpers that fill NGUI labels and sprites
 * from an ItemData and turn button clicks into scene changes, popup openings or server requests.
 * The display helpers take the widgets to fill as arguments, so each derived popup supplies its
 * own layout. InitDiff_Stat reads the first player's equipped items by sub-kind. Both diff helpers
 * format a signed difference through SetDiff, which picks the arrow sprite, the colours and the
 * number of decimals. Selling goes through InventoryManager.m_selectedItems: ClickSell adds to it
 * and sends it, and ClickSellYes removes those items from the inventory and credits the given
 * total as gold.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using blame_messages;

public class UI_Inventory_ItemPopup : BaseUIComponent
{
	public enum eBUTTON
	{
		EQUIP,
		UNEQUIP,
		UNEQUIP_BLOCK,
		SELL,
		SELL_BLOCK,
		UPGRADE,
		TOUGHEN,
		DECOMPOSITION,
		DECOMPOSITION_BLOCK,
		COMPOSITION,
		CHANGE_RANDOM_OPTION,
		REGIST_TOUGHEN,
		REGIST_DECOMPOSITION,
        REGIST_COMPOSITION,
	}
	public enum eCOMPARE
	{
		ON,
		OFF,
	}
	/// <summary>
	/// Position text is "inventory" only for Normal; every other state shows as
	/// "equipped".
	/// </summary>
	protected void InitItemIcon(UISprite spItemIcon, UISprite spGrade, UILabel lbGrade, UILabel lbToughen, UILabel lbPosition, ItemData itemData, UILabel lbSub)
	{
		spItemIcon.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
		spItemIcon.spriteName = itemData.SpriteName;
		spGrade.spriteName = "bg_item_info_" + itemData.Grade.ToString().ToLower();

		Color gradeColor = ItemManager.instance.GetColorOfGrade(itemData.Grade);
		lbGrade.text = ItemManager.instance.GetGradeText(itemData.Grade);
		lbGrade.color = gradeColor;
		// Sub-kinds without an entry in the name table get an empty sub label rather than an
		// error.
		if(CDataManager.m_SubItemNameDic.ContainsKey(itemData.ItemSubKind))
		{
			lbSub.text = CDataManager.m_SubItemNameDic[itemData.ItemSubKind];
		}
		else
		{
			lbSub.text = string.Empty;
		}

		if (itemData.m_eState == blame_messages.ItemStatus.Normal)
		{
			lbPosition.text = "인벤토리";
		}
		else
		{
			lbPosition.text = "장착중";		
		}

		lbToughen.text = itemData.m_lLevel.ToString();
	}

	protected void InitItemIcon(UISprite spItemIcon, UISprite spGrade, UILabel lbToughen, ItemData itemData)
	{
		spItemIcon.atlas = ResourceManager.instance.GetAtlas(itemData.AtlasName);
		spItemIcon.spriteName = itemData.SpriteName;
		spGrade.spriteName = "ico_big_grade_normal";
		// Level 0 hides the whole enhancement badge through the label's parent; otherwise only the
		// number is written.
		if(itemData.m_lLevel == 0)
		{
			lbToughen.transform.parent.gameObject.SetActive(false);
		}
		else
		{
			lbToughen.text = itemData.m_lLevel.ToString();
		}
	}
	protected void InitGrade(UISprite spGrade, UISprite spGradeEffect, ItemData itemData)
	{
		// Grade enum names are uppercased into sprite names, so NORMAL gives info_big_rank_NORMAL.
		// MakePixelPerfect resizes each sprite to its atlas size after the name changes.
		spGrade.spriteName = "info_big_rank_" + itemData.Grade.ToString().ToUpper();
		spGrade.MakePixelPerfect();
		// Right-hand items use the variant with a trailing 1, such as item_grade_eff_NORMAL1;
		// every other sub-kind uses the plain name, such as item_grade_eff_NORMAL.
		if(itemData.ItemSubKind == ItemData.eITEM_SUB_KIND.HAND_RIGHT)
		{
			// 한손장비는 양손일경우 전용으로 그레이드 이펙트를 따로 만들어줌.
			spGradeEffect.spriteName = string.Format("item_grade_eff_{0}1", itemData.Grade.ToString().ToUpper());
			spGradeEffect.MakePixelPerfect();
		}
		else
		{
			spGradeEffect.spriteName = string.Format("item_grade_eff_{0}", itemData.Grade.ToString().ToUpper());
			spGradeEffect.MakePixelPerfect();
		}
	}
	protected void InitPrice(UILabel lbPrice, ItemData itemData)
	{
		// The n0 format groups thousands and shows no decimals, so 12345 shows as 12,345 under an
		// English culture.
		lbPrice.text = string.Format("판매가 :  {0}", itemData.PriceSell.ToString("n0"));
	}
	protected void InitToughen(UILabel lbExp, UISlider slExp, ItemData itemData)
	{
		uint unMaxExp = ItemManager.instance.GetExp(itemData);

		// A required experience of 0 is shown as a full bar at 100 percent, which also keeps the
		// division below from dividing by zero.
		if (unMaxExp == 0)
		{
			slExp.value = 1f;
			lbExp.text = "강화 +100%";
		}
		else
		{
			slExp.value = (itemData.m_fExp / unMaxExp);
			// The percent is truncated, not rounded: a ratio of 0.256 shows 25.
			lbExp.text = string.Format("강화 +{0}%", (int)((itemData.m_fExp / unMaxExp) * 100));
		}
	}

	protected void ClickToughen_Item(ItemData itemData)
	{
		// Stores the item and the TOUGHEN state as the blacksmith shop's start data, then switches
		// scene; ClickToughen_Jewel does the same.
		UI_BlacksmithShop.SetStartData(UI_BlacksmithShop.eSTATE.TOUGHEN, itemData);
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.BlacksmithShop);
	}
	protected void ClickToughen_Jewel(ItemData itemData)
	{
		UI_BlacksmithShop.SetStartData(UI_BlacksmithShop.eSTATE.TOUGHEN, itemData);
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.BlacksmithShop);
	}
	protected void ClickSell(ItemData itemData)
	{
		// Appends to the shared selection list and sends the whole list, so any items already
		// selected are sold in the same request.
		InventoryManager.instance.m_selectedItems.Add(itemData);
		NetworkManager.instance.networkSender.SendSellItemReq(InventoryManager.instance.m_selectedItems);
	}

	protected void ClickComposition_Jewel(ItemData itemData)
	{
		// Same pattern as the toughen clicks, but with the COMPOSITION state.
		UI_BlacksmithShop.SetStartData(UI_BlacksmithShop.eSTATE.COMPOSITION, itemData);
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.BlacksmithShop);
	}

	/// <summary>
	/// 아이템 정보 중 장비 스탯 정보를 초기화
	/// </summary>
	/// <param name="itemData">아이템 정보</param>
	/// <param name="lbStat"> 해당 라벨에 출력 </param>
	/// <param name="lbStatValue">해당 라벨에 출력</param>
	protected void InitStat(ItemData itemData, UILabel lbStat, UILabel lbStatValue)
	{		
		lbStat.text = InventoryManager.instance.GetItemStatName(itemData);
		// The stat value is computed at the item's own enhancement level.
		lbStatValue.text = InventoryManager.instance.GetItemStatValue(itemData, itemData.m_lLevel);
	}

	/// <summary>
	/// 아이템 정보 중 장비 스탯 정보 초기화
	/// </summary>
	/// <param name="itemdata">아이템 정보</param>
	/// <param name="eCompare">장착중 아이템 + ON, 아이템 인벤토리안에서 + or - OFF</param>
	/// <param name="lbDiff">비교된 추가 수치 / esCompare.ON: 장착중인 아이템 대비 스탯, esCompare.OFF: 해당 아이템만 스탯</param>
	/// <param name="spDiff">비교 상승 하강 표시해주는 이미지</param>
	protected void InitDiff_Stat(ItemData itemdata, eCOMPARE eCompare, UILabel lbDiff, UISprite spDiff)
	{
		switch(eCompare)
		{
		case eCOMPARE.ON:
			// ON compares against whatever is equipped in the same sub-kind; if nothing is, the
			// candidate's whole average counts as the gain. For example, an equipped average of 40
			// and a candidate average of 55 give a diff of 15 and an up arrow.
			ItemData equipedItem = GetEquipedItem(itemdata);
			float diff = 0;
			if(equipedItem == null)					
			{
				diff = InventoryManager.instance.GetItemStatAverageValue(itemdata, itemdata.m_lLevel);
			}
			else
			{
				float fOn = InventoryManager.instance.GetItemStatAverageValue(equipedItem, equipedItem.m_lLevel);
				float fOff = InventoryManager.instance.GetItemStatAverageValue(itemdata, itemdata.m_lLevel);
				diff = fOff - fOn;
			}			

			SetDiff(diff, "{0}", lbDiff, spDiff);
			break;

		case eCOMPARE.OFF:
			lbDiff.text = string.Empty;
			spDiff.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// 알파성 수치 계산
	/// </summary>
	/// <param name="options">비교할 기준 정보</param>
	/// <param name="nIndex">비교할 인덱스</param>
	/// <param name="targetOptions">비교될 정보</param>
	/// <param name="lbDiff">비교된 추가 수치 / esCompare.ON: 장착중인 아이템 대비 스탯, esCompare.OFF: 해당 아이템만 스탯</param>
	/// <param name="spDiff">비교 상승 하강 표시해주는 이미지</param>
	protected void InitDiff_Option(List<AffectData> options, int nIndex, eCOMPARE eCompare, List<AffectData> targetOptions, UILabel lbDiff, UISprite spDiff)
	{
		// Only an existing option index under ON is compared; otherwise the label is cleared and
		// the arrow hidden.
		if(nIndex < options.Count && eCompare == eCOMPARE.ON)
		{
			// Starts as the option's full value, which is kept when no target option shares its
			// affectCode. The first matching code replaces it with the difference, so 12 against 8
			// gives 4.
			float diff = options[nIndex].value;
			if(targetOptions != null)
			{
				for(int i = 0; i < targetOptions.Count; i ++)
				{
					if(options[nIndex].affectCode == targetOptions[i].affectCode)
					{
						diff = options[nIndex].value - targetOptions[i].value;
						break;
					}
				}
			}
			// valueFormat is the composite format passed on to SetDiff, which inserts the absolute
			// difference into it.
			string strFormat = string.Format("{0}", options[nIndex].valueFormat);
			SetDiff(diff, strFormat, lbDiff, spDiff);
		}
		else
		{
			lbDiff.text = string.Empty;
			spDiff.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 수치 비교할떄 사용
	/// </summary>
	/// <param name="dDiff">비교될 수치</param>
	/// <param name="strFormat">문자열 포맷</param>
	/// <param name="lbDiff">설정될 라벨</param>
	/// <param name="spDiff">설정될 스프라이트</param>
	private void SetDiff(float dDiff, string strFormat, UILabel lbDiff, UISprite spDiff)
	{
		// Decimals are counted from the text of the absolute value: for 2.5 the point is at index
		// 1 and one digit follows it, and for 0.125 three digits follow.
		float fDiff = Math.Abs(dDiff);
		int nAfterPoint = 0;
		int nPointIndex = Math.Abs(fDiff).ToString().IndexOf('.');
		string sAfterPoint = fDiff.ToString().Substring(nPointIndex + 1, fDiff.ToString().Length - 1 - nPointIndex);
		nAfterPoint = sAfterPoint.Length;

		int nBeforePoint = 0;
		if(nPointIndex != -1)
		{
			nBeforePoint = dDiff.ToString().Substring(nPointIndex, dDiff.ToString().Length - 1 - nPointIndex).Length;
		}
		
		spDiff.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
		// Positive values get the up icon in green; the label shows only the magnitude, because
		// the arrow carries the sign.
		if(0 < dDiff)
		{
			spDiff.spriteName = "icon_up";
			spDiff.transform.localScale = Vector3.one;
			spDiff.color = new Color(155.0f / 255, 242.0f / 255, 46.0f / 255);
			lbDiff.text = string.Format(strFormat, Math.Abs(dDiff).ToString("n0" + nBeforePoint));
			// Precision shrinks as the magnitude grows: below 10 at most three decimals (0.125
			// stays 0.125 and 2.5 stays 2.5), below 100 at most two, and from 100 up one decimal
			// or none.
			if(fDiff < 10)
			{
				if(nAfterPoint >= 3)
				{
					lbDiff.text = string.Format(strFormat, Math.Abs(dDiff).ToString("f3"));
				}
				else
				{
					lbDiff.text = string.Format(strFormat, Math.Abs(dDiff).ToString("f0" + nAfterPoint));
				}
			}
			else if(fDiff < 100)
			{
				if(nAfterPoint >= 2)
				{
					lbDiff.text = string.Format(strFormat, Math.Abs(dDiff).ToString("f2"));
				}
				else
				{
					lbDiff.text = string.Format(strFormat, Math.Abs(dDiff).ToString("f0" + nAfterPoint));
				}
				
			}
			else if(1 <= nAfterPoint)
			{
				lbDiff.text = string.Format(strFormat, Math.Abs(dDiff).ToString("f1"));
			}
			else
			{
				lbDiff.text = string.Format(strFormat, Math.Abs(dDiff).ToString("n0"));
			}
			lbDiff.gradientTop = new Color(80.0f / 255, 195.0f / 255, 110.0f / 255);
			lbDiff.gradientBottom = new Color(55.0f / 255, 135.0f / 255, 75.0f / 255);
		}
		else if(dDiff < 0)
		{
			// Negative values reuse the up icon, flipped vertically by a y scale of -1, with the
			// same precision rules and red gradients.
			spDiff.spriteName = "icon_up";
			spDiff.transform.localScale = new Vector3(1, -1, 1);					
			spDiff.color = new Color(255.0f, 0.0f, 0.0f);
			lbDiff.text = string.Format(strFormat, Math.Abs(dDiff).ToString("n0" + nBeforePoint));
			if(fDiff < 10)
			{
				if(nAfterPoint >= 3)
				{
					lbDiff.text = string.Format(strFormat, Math.Abs(dDiff).ToString("f3"));
				}
				else
				{
					lbDiff.text = string.Format(strFormat, Math.Abs(dDiff).ToString("f0" + nAfterPoint));
				}
			}
			else if(fDiff < 100)
			{
				if(nAfterPoint >= 2)
				{
					lbDiff.text = string.Format(strFormat, Math.Abs(dDiff).ToString("f2"));
				}
				else
				{
					lbDiff.text = string.Format(strFormat, Math.Abs(dDiff).ToString("f0" + nAfterPoint));
				}
			}
			else if(1 <= nAfterPoint)
			{
				lbDiff.text = string.Format(strFormat, Math.Abs(dDiff).ToString("f1"));
			}
			else
			{
				lbDiff.text = string.Format(strFormat, Math.Abs(dDiff).ToString("n0"));
			}
			lbDiff.gradientTop = new Color(1.0f, 55.0f / 255, 10.0f / 255);
			lbDiff.gradientBottom = new Color(170.0f / 255, 35.0f / 255, 5.0f / 255);
		}
		else
		{
			// Zero shows the neutral icon with an empty label and grey gradients.
			spDiff.spriteName = "icon_same";
			spDiff.color = new Color(255.0f, 255.0f, 255.0f);
			lbDiff.text = string.Empty;
			lbDiff.gradientTop = new Color(140.0f / 255, 140.0f / 255, 140.0f / 255);
			lbDiff.gradientBottom = new Color(92.0f / 255, 92.0f / 255, 92.0f / 255);
		}
	}

	/// <summary>
	/// 아이템 정보 중 장비의 추가 옵션 정보를 초기화
	/// </summary>
	/// <param name="lbInfos">아이템의 추가 옵션 중, 해당 라벨에 출력</param>
	/// <param name="itemData">아이템 정보</param>
	protected void InitInfo(List<UILabel> lbInfos, ItemData itemData)
	{
		// Every info row is hidden first, then one row is shown per random option, so rows left
		// over from a previous item disappear. lbInfos must have at least as many labels as the
		// item has random options.
		for(int i = 0; i < lbInfos.Count; i ++)
		{
			lbInfos[i].transform.parent.gameObject.SetActive(false);
		}
		for(int i = 0; i < itemData.m_randomOptions.Count; i ++)
		{
			lbInfos[i].transform.parent.gameObject.SetActive(true);

			// The bracketed hex codes are NGUI colour tags, so the name and the value render in
			// two different colours within one label.
			string strName = "[6482DC]" + itemData.m_randomOptions[i].text;
			string strValue = "[FF9B28]" + string.Format(itemData.m_randomOptions[i].valueFormat, itemData.m_randomOptions[i].value.ToString());
			lbInfos[i].text = string.Format("{0} {1}", strName, strValue);
		}
	}

	/// <summary>
	/// 아이템의 옵션(랜덤유니크, 옵션) 출력. 세트 아이템쪽에서 선언할 경우 출력 X
	/// </summary>
	/// <param name="lbName">옵션명이 표시될 라벨</param>
	/// <param name="lbValue">옵션 수치표현될 라벨</param>
	protected void InitOption(List<AffectData> options, int nOptionIndex, UILabel lbName, UILabel lbValue)
	{
		if (nOptionIndex < options.Count)
		{
			// The name and the value format come from CDataManager tables keyed by affectCode, and
			// a code missing from either table throws KeyNotFoundException. Indexes past the end
			// of the list hide both labels.
			lbName.text = CDataManager.m_affectCodeNameDic[options[nOptionIndex].affectCode];
			lbValue.text = string.Format(CDataManager.m_affectCodeValFormatDic[options[nOptionIndex].affectCode], options[nOptionIndex].value);			
		}
		else
		{
			lbName.gameObject.SetActive(false);
			lbValue.gameObject.SetActive(false);
		}
	}

	protected ItemData GetEquipedItem(ItemData itemData)
	{
		// Reads the first entry of m_PlayerInfo as the player's current equipment; returns null
		// when that sub-kind has no entry.
		Dictionary<ItemData.eITEM_SUB_KIND, ItemData> temp = PlayerManager.instance.m_PlayerInfo[0].curEquipItems.m_dicItems;
		if(temp.ContainsKey(itemData.ItemSubKind))
		{						
			return PlayerManager.instance.m_PlayerInfo[0].curEquipItems.m_dicItems[itemData.ItemSubKind];
		}

		return null;
	}

	/// <summary>
	/// 이미지에 따른 능력치 수준 표현
	/// </summary>
	/// <param name="lbName">이름 표시 라벨명</param>
	/// <param name="spTitle">수준 표시 이미지명</param>
	/// <param name="itemdata">아이템 정보</param>
	protected void InitName(UILabel lbName, UISprite spTitle, ItemData itemdata)
	{
		// For NORMAL both branches give the same name, title_grade_normal, because lowercasing the
		// enum name yields the same text.
		if(itemdata.Grade == ItemData.eGRADE.NORMAL)
		{
			spTitle.spriteName = "title_grade_normal";
		}
		else
		{
			spTitle.spriteName = "title_grade_" + itemdata.Grade.ToString().ToLower();
		}
	}

	/// <summary>
	/// 아이템의 세트 아이템에 관련된 옵션명, 수치값 출력
	/// </summary>
	/// <param name="data">세트아이템 정보</param>
	/// <param name="lbOption">옵션이 표시될 이름 라벨명</param>
	/// <param name="lbValue">옵션이 표시될 수치 라벨명</param>
	/// <param name="eItemStatus">해당 장비의 착용여부</param>
	protected void InitSet(SetItemData data, UILabel lbOption, UILabel lbValue, blame_messages.ItemStatus eItemStatus)
	{
		Color topColor = new Color(140.0f / 255, 140.0f / 255, 140.0f / 255);
		Color bottomColor = new Color(92.0f / 255, 92.0f / 255, 92.0f / 255);

		// Only a worn item can light up its set bonus; any other status keeps it grey.
		if(eItemStatus == blame_messages.ItemStatus.Worn)
		{
			Dictionary<ItemData.eITEM_SUB_KIND, ItemData> dicEquiptItem = PlayerManager.instance.m_PlayerInfo[0].curEquipItems.m_dicItems;
			int nNum = 0;
			// Counts the equipped, non-null items whose setGroupId matches the set's index, and
			// reaching setCount switches to the active colours. For example, a 3-piece bonus with
			// 2 pieces worn stays grey, and with 3 worn it lights up.
			foreach(var item in dicEquiptItem)
			{
				if(item.Value != null)
				{
					if(item.Value.setGroupId == data.setIndex)
					{
						nNum ++;
					}
				}
			}
			if(data.setCount <= nNum)
			{
				topColor = new Color(80.0f / 255, 225 / 255.0f, 1);
				bottomColor = new Color(55 / 255.0f, 160 / 255.0f, 180.0f / 255);
			}
		}
		
		lbOption.text = string.Format("{0}세트 : {1}", data.setCount, data.affect.text);
		lbOption.gradientTop = topColor;
		lbOption.gradientBottom = bottomColor;

		lbValue.text = string.Format(data.affect.valueFormat, data.affect.value);
		lbValue.gradientTop = topColor;
		lbValue.gradientBottom = bottomColor;
	}

	private bool CheckSetItemSame(SetItemData data)
	{
		// Matches on setCount alone: returns true when any entry in InventoryManager.setItems
		// needs the same number of pieces as data.
		for(int i = 0; i < InventoryManager.instance.setItems.Count; i ++)
		{
			if(InventoryManager.instance.setItems[i].setCount == data.setCount)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 세트 아이템에 관련된 옵션, 수치값 출력 : 아이템의 세트 요소에서만 선언해서 사용됨(InitSet()함수와 일치)
	/// </summary>
	/// <param name="setType">옵션과 수치가 표시될 영역</param>
	/// <param name="data">세트아이템 정보</param>
	/// <param name="lbOption">옵션이 표시될 이름 라벨명</param>
	/// <param name="lbValue">옵션이 표시될 수치 라벨명</param>
	protected void SetItemInfo(ItemData itemData, UI_Inventory_EquipedSlot.eSET setType, SetItemData data, UILabel lbOption, UILabel lbValue)
	{
		Color temp;
		if(CheckSetItemSame(data))
		{
			temp = new Color(19.0f / 255, 255 / 255.0f, 30.0f / 255);
		}
		else
		{
			temp = new Color(133.0f / 255, 133 / 255.0f, 133.0f / 255);
		}
		// A slot with no set type always shows grey, overriding the match above.
		if(setType == UI_Inventory_EquipedSlot.eSET.NONE)
		{
			temp = new Color(133.0f / 255, 133 / 255.0f, 133.0f / 255);
		}
		lbOption.text = string.Format("{0}세트 : {1}", data.setCount, data.affect.text);
		lbOption.color = temp;

		lbValue.text = string.Format(data.affect.valueFormat, data.affect.value);
		lbValue.color = temp;
	}

	protected void ClickEquipItem(ItemData itemdata)
	{
		// Equipping and unequipping send the same request with a different target status: Worn
		// here, Normal in ClickUnequipItem.
		NetworkManager.instance.networkSender.SendEquipItem(itemdata.m_lServerUniqueId, blame_messages.ItemStatus.Worn);
	}

	protected void ClickUpgradeItem(ItemData itemdata)
	{
		// After the local upgrade, an open item popup refreshes its upgrade button. It is then
		// moved to the Popup layer while the in-game menu is active, and to Default otherwise.
		InventoryManager.instance.UpgradeInvenItem(itemdata);
		UI_ItemPopup itemPopUp = (UI_ItemPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
		if (itemPopUp != null)
		{
			itemPopUp.SetUpgradeButtonActive(itemdata);
			if (InGameManager.instance.m_uiMenu != null && InGameManager.instance.m_uiMenu.gameObject.activeSelf)
			{
				UI_Menu.ChangeLayersRecursively(itemPopUp.transform, LayerMask.NameToLayer("Popup"));
			}
			else
			{
				UI_Menu.ChangeLayersRecursively(itemPopUp.transform, LayerMask.NameToLayer("Default"));
			}
		}
	}

	protected void ClickUnequipJewel(ItemData itemData, int nSlot)
	{
		// Nothing is sent from this method; SendUnEquipJewel runs only from the delegate given
		// beside the localized ok label, which captures itemData and nSlot.
		PopupManager.instance.ShowPopupTwoButton(CDataManager.m_LocalText["jewel_delete"], CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"], null, delegate()
		{
			SendUnEquipJewel(itemData, nSlot);
		});
	}

	protected void ClickEquipJewel(ItemData itemData, int nSlot)
	{
		// Obtains the jewel popup, initialises it with the target item and socket, and places it
		// by the same layer rule as the item popup.
		UI_EquipJewelPopup equipJewelPopup = (UI_EquipJewelPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.EquipJewelPopup);
		equipJewelPopup.Init(itemData, nSlot);
		if (InGameManager.instance.m_uiMenu != null && InGameManager.instance.m_uiMenu.gameObject.activeSelf)
		{
			UI_Menu.ChangeLayersRecursively(equipJewelPopup.transform, LayerMask.NameToLayer("Popup"));
		}
		else
		{
			UI_Menu.ChangeLayersRecursively(equipJewelPopup.transform, LayerMask.NameToLayer("Default"));
		}
	}
	/// <summary>
	/// 분해버튼 액션
	/// </summary>
	/// <param name="itemData">대상이 되는 아이템 정보</param>
	protected void ClickDecomposition(ItemData itemData)
	{
		UI_BlacksmithShop.SetStartData(UI_BlacksmithShop.eSTATE.DECOMPOSITION, itemData);
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.BlacksmithShop);
	}

	/// <summary>
	/// 장착해제 버튼 액션
	/// </summary>
	/// <param name="itemdata">대상이 되는 아이템 정보</param>
	protected void ClickUnequipItem(ItemData itemdata)
	{
		NetworkManager.instance.networkSender.SendEquipItem(itemdata.m_lServerUniqueId, blame_messages.ItemStatus.Normal);
	}

	/// <summary>
	/// 강화 버튼 액션
	/// </summary>
	/// <param name="itemdata">대상이 되는 아이템 정보</param>
	protected void ClickRegist_Toughen(ItemData itemdata)
	{
		// Fills the toughen window first and then closes the item and jewel popups; this expects
		// GetUIComponent to return an open Toughen window.
		UI_Toughen uiToughen = (UI_Toughen)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Toughen);
		uiToughen.Init(itemdata);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.JewelPopup);
	}

	/// <summary>
	/// 합성 버튼 액션
	/// </summary>
	/// <param name="itemdata">대상이 되는 아이템 정보</param>
	protected void ClickRegist_Composition(ItemData itemdata)
	{
		RegistComposition(itemdata);
	}

	/// <summary>
	/// 분해 버튼 액션
	/// </summary>
	/// <param name="itemdata">대상이 되는 아이템 정보</param>
	protected void ClickRegist_Decomposition(ItemData itemdata)
	{
		// Same pattern for the decomposition window, but only the item popup is closed.
		UI_Decomposition uiDecomposition = (UI_Decomposition)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Decomposition);
		uiDecomposition.Init(itemdata);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup);
	}

	/// <summary>
	/// 등록된 아이템을 합성창에 등록.
	/// </summary>
	/// <param name="itemdata">대상이 되는 아이템 정보</param>
	protected void ClickComposition(ItemData itemdata)
	{
		// The check is by sub-kind, so any item equipped in the same slot triggers the prompt;
		// confirming unequips the chosen item before registering it.
		ItemData data = GetEquipedItem(itemdata);
		if(data != null)
		{
			string msg = "합성을 진행하기 위해서는 장착을 해제해야 합니다. \n해제하고 진행 하시겠습니까 ? ";
			PopupManager.instance.ShowPopupTwoButton(msg, "아니오", "예", null,
				delegate()
				{
					UnEquipItemThenRegComp(itemdata);
				});

			// Returns at once; registration continues only from the confirm delegate.
			return;
		}

		RegistCompositionFromInven(itemdata);
	}

	public void ClickSellYes(double total)
	{
		// Credits the given total as gold, then removes each selected item from the inventory
		// list.
		UserManager.instance.InsertGoods(RewardType.GOLD, total);

		for(int i = 0; i < InventoryManager.instance.m_selectedItems.Count; i ++)
		{
			InventoryManager.instance.inventoryItems.Remove(InventoryManager.instance.m_selectedItems[i]);
		}
		
		UI_Inventory uiInventory = (UI_Inventory)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Inventory);
		UI_ItemPopup uiPopup = (UI_ItemPopup)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.ItemPopup);
		
		// Closing the inventory popup, removing the popups and refreshing happen only while an
		// item popup is open, and assume that the inventory window exists at that point.
		if(uiPopup != null)
		{
			uiInventory.ClickPopupClose();
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup);
			SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.Inventory_Compare);
			uiInventory.Refresh();
		}
	}

	/// <summary>
	/// 착용중인 무기에 보석 해제
	/// </summary>
	/// <param name="itemData">보석 해제 버튼을 누르고 있는 착용중인 무기 정보</param>
	/// <param name="nSlot">선택된 보석 번호</param>
	private void SendUnEquipJewel(ItemData itemData, int nSlot)
	{
		NetworkManager.instance.networkSender.SendUnEquipJewel(itemData.m_lServerUniqueId, nSlot);
	}

	/// <summary>
	/// 합성창에 등록할 아이템 정보 저장
	/// </summary>
	/// <param name="itemdata"></param>
	public void RegistComposition(ItemData itemdata)
	{
		UI_Composition uiComposition = (UI_Composition)SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Composition);
		if(uiComposition == null)
		{
			// Creates the composition window when none is open, so the insert works from any
			// screen, and then closes the jewel and item popups.
			uiComposition = (UI_Composition)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.Composition);
		}
		uiComposition.Insert(itemdata);
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.JewelPopup);
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.ItemPopup);
	}

	/// <summary>
	/// 합성창에 등록할 아이템 정보 저장
	/// </summary>
	/// <param name="itemdata"></param>
	public void RegistCompositionFromInven(ItemData itemdata)
	{
		// Resets the inventory tab selection to DEFENCE before the blacksmith shop opens in the
		// COMPOSITION state.
		InventoryManager.instance.m_SelTabOption = UI_InventoryItems.eOPTION.DEFENCE;

		UI_BlacksmithShop.SetStartData(UI_BlacksmithShop.eSTATE.COMPOSITION, itemdata);
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.BlacksmithShop);
	}

	/// <summary>
	/// 해당 아이템 착용 해제후 합성창에 아이템 정보 저장
	/// </summary>
	/// <param name="itemdata"></param>
	private void UnEquipItemThenRegComp(ItemData itemdata)
	{
		// Unequip is applied locally and an unequip request is sent to the server.
		PlayerManager.instance.m_PlayerInfo[0].curEquipItems.SetUnEquip(itemdata);
		NetworkManager.instance.networkSender.SendEquipItem(itemdata.m_lServerUniqueId, blame_messages.ItemStatus.Normal);
		// Registration follows straight after the request is sent.
		RegistCompositionFromInven(itemdata);
	}
}
