/*
 * Popup for putting a jewel into one socket of an item. Init keeps only the inventory jewels whose
 * sub-kind matches the socket's grade. It then either fills a table with two jewels per row, or
 * shows the empty message and locks the OK button. Clicking a jewel moves the single check mark by
 * content index. OK stores the chosen jewel and slot in public members and sends the equip
 * request, and cancel closes the popup with a sound.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 보석 장착하기 팝업창 
/// </summary>
public class UI_EquipJewelPopup : BaseUIComponent
{
	List<ItemData> m_jewelInInventory = null;
	/// <summary>
	/// Starts at 0, so the first jewel is checked and is the one OK equips if no jewel is clicked.
	/// </summary>
	int m_nSelectedIndex = 0;
	ItemData m_selecetedJewel = null;
	public ItemData SelectedJewel
	{
		get
		{
			return m_selecetedJewel;
		}
	}
	/// <summary>
	/// 보석 장찰하고자 하는 슬롯 인덱스
	/// </summary>
	public int m_EquipSlot = 0;
	/// <summary>
	/// Every content component created so far; ClickJewel walks this list to clear and set the
	/// check marks across all rows.
	/// </summary>
	List<UI_EquipJewelPopup_Content> m_contents = new List<UI_EquipJewelPopup_Content>();

	/// <summary>
	/// 보석을 장착할 아이템과 소켓 슬롯으로 초기화.
	/// </summary>
	/// <param name="itemData">보석을 장착할 아이템.</param>
	/// <param name="nSlot">소켓 슬롯 인덱스.</param>
	public void Init(ItemData itemData, int nSlot)
	{
        // 테이블 갯수 초기화.
		GameObject goTable = transform.Find ("UI_Table").gameObject;
		ObteVex.KSTableUtil tableUtil = goTable.AddComponent<ObteVex.KSTableUtil> ();
		GameObject goNone = transform.FindChild ("Lb_None").gameObject;

		m_jewelInInventory = new List<ItemData> ();

        // 슬롯의 등급과 같은 등급의 보석만 가방에서 골라낸다.
		int nJewelGrade = 0;
		for (int i = 0; i < InventoryManager.instance.Jewels.Count; ++i) 
		{
			nJewelGrade = (int)InventoryManager.instance.Jewels [i].ItemSubKind;
			// Compares the jewel's sub-kind number with the socket grade number, so both enums
			// must use the same numbering.
			if (nJewelGrade == (int)itemData.SocketProp [nSlot].grade) 
			{
				m_jewelInInventory.Add (InventoryManager.instance.Jewels [i]);
			}
		}

		// 취소 버튼 .
		UIButton btCancel = transform.Find ("UI_Button/Bt_Cancel").GetComponent<UIButton> ();
		EventDelegate.Set (btCancel.onClick, delegate() { 
			ClickCancel(); 
		});

        // 장착 버튼.
		UIButton btOk = transform.Find ("UI_Button/Bt_Ok").GetComponent<UIButton> ();
		EventDelegate.Set (btOk.onClick, delegate() {
			// The delegate keeps itemData and nSlot, so OK equips into the socket the popup was
			// opened for.
			ClickEquip (itemData, nSlot); 
		});

		GameObject goOkLock = transform.Find ("UI_Button/Sp_OkLock").gameObject; 

		if (m_jewelInInventory.Count > 0) 
		{
			goTable.gameObject.SetActive (true);
			goNone.SetActive (false);
			goOkLock.SetActive (false);
			btOk.gameObject.SetActive (true);

			// Passes the jewel count, and the table calls InitContent back for each row with its
			// real index.
			tableUtil.SetInit (InitContent, m_jewelInInventory.Count);
		}
		else 
		{
			goTable.gameObject.SetActive (false);
			goNone.SetActive (true);
			goOkLock.SetActive (true);
			btOk.gameObject.SetActive (false);
		}
	}

    /// <summary>
    /// 가방에 있는 보석의 content에 데이터를 세팅시킨다.
    /// </summary>
	private void InitContent(GameObject go, int nWrapIndex, int nRealIndex)
	{
        //UI_Content0, UI_Content1
		for (int i = 0; i < 2; i++)
		{
            Transform tf = go.transform.Find ("UI_Content" + i); 
			UI_EquipJewelPopup_Content content = tf.GetComponent<UI_EquipJewelPopup_Content>();
			// A content is added to m_contents only when its object first gets the component, so
			// rows that are filled again add no duplicate entries.
			if( content == null )
			{
                content = tf.gameObject.AddComponent<UI_EquipJewelPopup_Content>();
				m_contents.Add(content);
			}

			int nCurrentIndex = nRealIndex * 2 + i;
			if (nCurrentIndex < m_jewelInInventory.Count) 
			{
                ItemData jewel = m_jewelInInventory[nCurrentIndex];
				content.Init (jewel, nCurrentIndex, delegate()
                {
					ClickJewel( jewel, content);
				});
				content.gameObject.SetActive (true);
				content.SetCheck (nCurrentIndex == m_nSelectedIndex);
			}
			else
			{
				content.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// 선택한 보석 
	/// </summary>
	/// <param name="jewel">Jewel.</param>
	/// <param name="content">Content.</param>
	void ClickJewel (ItemData jewel, UI_EquipJewelPopup_Content content) 
	{
		// The selection is kept as an index into m_jewelInInventory, not as the jewel object.
		m_nSelectedIndex = content.Index;

		for (int i = 0; i < m_contents.Count; ++i) 
		{
			m_contents[i].SetCheck( m_contents[i].Index == m_nSelectedIndex);
		}
	}

	void ClickCancel()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.EquipJewelPopup);
		SoundManager.instance.PlayFx("Button_Menu_Close", Vector3.zero);
	}

	void ClickEquip(ItemData itemData, int nSlot)
	{
		// Reads the jewel at the current index; the list holds at least one entry here because OK
		// is hidden when it is empty.
		m_selecetedJewel = m_jewelInInventory[m_nSelectedIndex];
		m_EquipSlot = nSlot;
		NetworkManager.instance.networkSender.SendEquipJewel(itemData.m_lServerUniqueId, m_selecetedJewel.m_lServerUniqueId, nSlot);
	}
}
