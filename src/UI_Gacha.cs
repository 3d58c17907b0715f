using UnityEngine;
using System.Collections.Generic;
using blame_messages;
using ObteVex;

/// <summary>
/// The shop's summon (gacha) tab: its random boxes in rows like the other tabs, and the result
/// screen of a purchase, where GachaSystem turns over a card for each pet the box gave. The pet
/// random box reply drives it: PurchaseInitialize, PurchaseSummon for each pet, PurchaseComplete.
/// </summary>
public class UI_Gacha
{
	UI_Shop.eSTATE	m_eState;
	Transform		m_tfShop;
	Transform		m_tfPopup;
	GachaSystem		m_kGachaSystem;

	/// <summary>
	/// The random box bought; set before the request is sent.
	/// </summary>
	public ShopData GachaPurchaseData { get; set; }

	public UI_Gacha(UI_Shop.eSTATE p_eState, Transform p_tfShop)
	{
		m_eState = p_eState;
		m_tfShop = p_tfShop;
	}

	/// <summary>
	/// One row a random box, copied from the shop's content row as the other tabs' rows are, and
	/// listed in the shop's contents of this tab.
	/// </summary>
	public void Init(Transform p_tfTable, int p_nCount, Dictionary<UI_Shop.eSTATE, List<UI_ShopContent>> p_dicContents)
	{
		UIScrollView uiScrollView = p_tfTable.FindChild("ScrollView").GetComponent<UIScrollView>();
		Transform tfGridRoot = p_tfTable.FindChild("ScrollView/UIGrid");
		GameObject goShopContent = m_tfShop.FindChild("Panel/ShopContents").gameObject;

		for (int i = 0; i < p_nCount; ++i)
		{
			Transform tfContent = Object.Instantiate(goShopContent).transform;
			tfContent.name = "GachaContents" + i;
			tfContent.SetParent(tfGridRoot);
			tfContent.localScale = Vector3.one;
			tfContent.localPosition = Vector3.zero;

			UI_ShopContent uiShopContent = tfContent.GetComponent<UI_ShopContent>();
			uiShopContent.SetScrollView(uiScrollView);
			p_dicContents[m_eState].Add(uiShopContent);
		}
	}

	/// <summary>
	/// The result screen lies in the tab's table, hidden until a purchase.
	/// </summary>
	public void SetPopup(Transform p_tfTable)
	{
		m_tfPopup = p_tfTable.FindChild("UI_GACHA");
		m_tfPopup.gameObject.SetActive(false);
	}

	/// <summary>
	/// A purchase gave p_nCount pets: a new card show is made, which PurchaseSummon fills.
	/// </summary>
	public void PurchaseInitialize(int p_nCount)
	{
		if (m_kGachaSystem != null)
		{
			m_kGachaSystem.ShutDown();
		}

		m_kGachaSystem = KSResource.AssetBundleInstantiate<GameObject>(GachaPrefabs.GACHA_SYSTEM, false).GetComponent<GachaSystem>();
		m_kGachaSystem.PurchaseData = GachaPurchaseData;
	}

	public void PurchaseSummon(SummonData p_kSummonData, PetInfo p_kPetInfo)
	{
		m_kGachaSystem.AddSummonData(p_kSummonData, p_kPetInfo);
	}

	/// <summary>
	/// Every pet is in: the result screen opens and the cards turn. Closing it returns to the shop;
	/// its summon button closes the shop and opens the summon menu (in a fight; the lobby has none).
	/// </summary>
	public void PurchaseComplete()
	{
		m_tfPopup.gameObject.SetActive(true);

		m_kGachaSystem.OnFinished += ClosePopup;
		m_kGachaSystem.OnSummonMenu += delegate()
		{
			ClosePopup();
			// The lobby has no summon menu (it is the fight's): the button only closes the result.
			if (InGameManager.instance.m_uiIngameMenu == null)
				return;
			InGameManager.instance.m_uiShop.gameObject.SetActive(false);
			InGameManager.instance.m_uiIngameMenu.ClickPet();
		};
		m_kGachaSystem.ON(m_tfPopup, GachaPurchaseData);
	}

	void ClosePopup()
	{
		m_kGachaSystem = null;
		m_tfPopup.gameObject.SetActive(false);
	}
}
