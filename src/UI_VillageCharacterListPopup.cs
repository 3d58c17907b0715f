/*
 * Builds the village character list: one button per NPC, then one per player, stacked top to
 * bottom. The background is sized to fit, and a close layer removes the popup.
 */
using UnityEngine;
using System.Collections.Generic;
using ObteVex;

public class UI_VillageCharacterListPopup : BaseUIComponent 
{
	int m_nCntTotal;

	public void Init(List<GameObject> goListNPC, List<PlayerInfo> playerInfoListPC)
	{
		// The total has to be set before SetButton, which uses it to place the first row.
		m_nCntTotal = goListNPC.Count + playerInfoListPC.Count;
		SetButton(goListNPC, playerInfoListPC);
		SetPopupSize(m_nCntTotal);

		UIButton	btn = transform.Find("Frame/Bt_Layer").GetComponent<UIButton>();
		EventDelegate.Set(btn.onClick, ClosePopup);
	}

	void SetButton(List<GameObject> goListNPC, List<PlayerInfo> playerInfoListPC)
	{
		GameObject goButton = null;
		// Rows are 100 units apart and centered on 0: with three entries they sit at 100, 0 and
		// -100, with the NPC rows first.
		float	fPosY = (m_nCntTotal - 1) * 50;
		for (int i = 0; i < goListNPC.Count; i++)
		{
			goButton = PrefabUtil.Instantiate("UI/Prefabs/UI_VillageCharacterListButton", gameObject.transform);
			goButton.transform.localPosition = new Vector3(0, fPosY, 0);
			goButton.transform.localScale = Vector3.one;
			UI_VillageCharacterListButton	uiVillageCharacterListButton = goButton.AddComponent<UI_VillageCharacterListButton>();
			uiVillageCharacterListButton.SetNPCButton(goListNPC[i]);
			fPosY -= 100;
		}

		for (int i = 0; i < playerInfoListPC.Count; i++)
		{
			goButton = PrefabUtil.Instantiate("UI/Prefabs/UI_VillageCharacterListButton", gameObject.transform);
			goButton.transform.localPosition = new Vector3(0, fPosY, 0);
			goButton.transform.localScale = Vector3.one;
			UI_VillageCharacterListButton	uiVillageCharacterListButton = goButton.AddComponent<UI_VillageCharacterListButton>();
			uiVillageCharacterListButton.SetPCButton(playerInfoListPC[i]);
			fPosY -= 100;
		}
		
	}

	void SetPopupSize(int nCntTotal)
	{
		UISprite	sprite = transform.Find("Frame/Sp_BackGround").GetComponent<UISprite>();
		// Background height is 100 per row, which matches the row spacing.
		sprite.height = nCntTotal * 100;
	}

	void ClosePopup()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.VillageCharacterListPopup);
	}
}
