/*
 * Fills one equipped-item slot of the inventory screen from an ItemData, or shows it empty when
 * the item is null. Init stores the item, toggles the equipped frame, then runs the button, icon,
 * enhancement, jewel and set-highlight steps in turn. Each step finds its own child objects by
 * path under Bt_Item, so the prefab must keep those names. The Item property returns the last item
 * passed to Init.
 */
using UnityEngine;
using blame_messages;

public class UI_Inventory_EquipedSlot : MonoBehaviour
{
	public enum eSET
	{
		NONE = 0,
		SET1,
		SET2,
	};
	ItemData m_item;

	public ItemData Item { get { return m_item; } }

	public UISprite m_MaterialItem;
	UISprite m_spToughen;	 // 강화 등급별 배경 색상

	UISprite m_spSet1bg;
	UISprite m_spSet2bg;

	/// <summary>
	/// Can be called again on the same slot to show a different item, since each step rewrites what
	/// it owns. When item is null, InitButtons deactivates Bt_Item, which also hides every child
	/// that the later steps would otherwise have updated.
	/// </summary>
	public void Init(ItemData item, EventDelegate.Callback callBack, eSET eSet = eSET.NONE)
	{
		m_item = item;

		Transform trSlot = transform.FindChild("Bt_Item/Sp_icon_slot_equipped");
		if(trSlot != null)
		{
			if(item == null)
			{
				trSlot.gameObject.SetActive(false);
			}
			else
			{
				trSlot.gameObject.SetActive(true);
			}
		}

		InitButtons(item, callBack);
		InitIcon(item);
		InitToughen(item);
		InitJewels(item);

		InitSet(eSet);
	}

	private void InitSet(eSET eSet)
	{
		Transform trSetOn1bg = transform.Find("Bt_Item/Sp_Set1");
		Transform trSetOn2bg = transform.Find("Bt_Item/Sp_Set2");

		// Both highlight nodes are needed; if either is missing, the set display is left as it
		// was.
		if(trSetOn1bg != null && trSetOn2bg != null)
		{
			switch(eSet)
			{
				case eSET.NONE:
					{
						trSetOn1bg.gameObject.SetActive(false);
						trSetOn2bg.gameObject.SetActive(false);
					}
					break;

				case eSET.SET1:
					{
						trSetOn1bg.gameObject.SetActive(true);
						trSetOn2bg.gameObject.SetActive(false);

						// Replays the highlight's alpha tween from its start each time the slot is
						// refilled with this set type.
						TweenAlpha tas1bg = trSetOn1bg.transform.Find("Sp").GetComponent<TweenAlpha>();
						tas1bg.ResetToBeginning();
					}
					break;

				case eSET.SET2:
					{
						trSetOn1bg.gameObject.SetActive(false);
						trSetOn2bg.gameObject.SetActive(true);

						TweenAlpha tas2bg = trSetOn2bg.transform.Find("Sp").GetComponent<TweenAlpha>();
						tas2bg.ResetToBeginning();
					}
					break;
			}
		}
	}

	private void InitIcon(ItemData item)
	{
		UISprite spGradeBg = transform.Find("Bt_Item/Sp_Grade").GetComponent<UISprite>();
		Transform trSetOn1bg = transform.Find("Bt_Item/Sp_Set1");
		Transform trSetOn2bg = transform.Find("Bt_Item/Sp_Set2");

		if(trSetOn1bg != null)
		{
			m_spSet1bg = trSetOn1bg.GetComponent<UISprite>();
		}
		if(trSetOn2bg != null)
		{
			m_spSet2bg = trSetOn2bg.GetComponent<UISprite>();
		}

		// An empty slot keeps its previous icon and colours; the inactive button hides them.
		if(item != null)
		{
			m_MaterialItem = transform.Find("Bt_Item/Sp_Item").GetComponent<UISprite>();
			m_MaterialItem.atlas = ResourceManager.instance.GetAtlas(item.AtlasName);
			m_MaterialItem.spriteName = item.SpriteName;
			if(m_spSet1bg != null)
			{
				m_spSet1bg.color = ItemManager.instance.GetGradeColorSprite(item.Grade);
			}
			if(m_spSet2bg != null)
			{
				m_spSet2bg.color = ItemManager.instance.GetGradeColorSprite(item.Grade);
			}

			spGradeBg.atlas = ResourceManager.instance.GetAtlas("UI_IGCOMMON_A");
			// Non-normal grades put the lowercased enum name into item_{0}_gd; NORMAL gets
			// item_normal_gd directly.
			if (item.Grade != ItemData.eGRADE.NORMAL) {
				spGradeBg.spriteName = string.Format ("item_{0}_gd", item.Grade.ToString ().ToLower ());
			} else {
				spGradeBg.spriteName = "item_normal_gd";	
			}
		}
	}

	private void InitToughen(ItemData item)
	{
		UILabel lbToughen = transform.Find("Bt_Item/Sp_Toughen/Lb_Toughen").GetComponent<UILabel>();
		m_spToughen = transform.FindChild("Bt_Item/Sp_Toughen").GetComponent<UISprite>();
		if(item != null)
		{
			m_spToughen.color = ItemManager.instance.GetGradeColorSprite(item.Grade);

			// Level 0 hides the whole enhancement badge through the label's parent; otherwise the
			// badge shows the localized short level prefix followed by the number.
			if(item.m_lLevel == 0)
			{
				lbToughen.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				lbToughen.transform.parent.gameObject.SetActive(true);
				lbToughen.text = CDataManager.m_LocalText["level_short"] + " " + item.m_lLevel.ToString();
			}
		}
		else
		{
			// A null item only clears the text; the badge keeps the visibility set for the
			// previous item.
			lbToughen.text = string.Empty;
		}
	}

	/// <summary>
	/// 아이템 소켓에 저장된 보석 정보를 토대로 슬롯을 세팅한다.
	/// </summary>
	/// <param name="item">해당 위치에 착용중인 아이템 객체. 미착용일 경우엔 null.</param>
	private void InitJewels(ItemData item)
	{
		if (item != null)
		{
			// 아이템이 가진 슬롯수에 맞쳐 세팅해주기 위해서 먼저 전체 슬롯을 off 시킨다.
			for (int i = 0; i < 3; i++)
			{
				transform.Find("Bt_Item/UI_Jewels/" + "UI_Slot" + i).gameObject.SetActive(false);
			}
			
			// 아이템 등급별 사용가능한 소켓수 만큼 활성화 시키고 소켓 개방중 상태로 보여준다.
			for (int i = 0; i < item.SocketCount; i++)
			{
				// Expects SocketCount to be at most 3 and m_jewels to hold at least SocketCount
				// entries; the jewel icon shows only for sockets that hold a jewel.
				GameObject goSlot = transform.Find("Bt_Item/UI_Jewels/" + "UI_Slot" + i).gameObject;
				goSlot.SetActive(true);
				goSlot.transform.Find("Sp_Socket").gameObject.SetActive(true);
				goSlot.transform.Find("Sp_Jewel").gameObject.SetActive(item.m_jewels[i] != null);
			}
		}
	}

	private void InitButtons(ItemData item, EventDelegate.Callback callBack)
	{
		UIButton btItem = transform.Find("Bt_Item").GetComponent<UIButton>();
		if(item != null)
		{ 
			// EventDelegate.Set replaces any earlier handler, so refilling the slot never stacks
			// callbacks.
			EventDelegate.Set(btItem.onClick, callBack);
			btItem.gameObject.SetActive(true);
		}
		else
		{
			btItem.onClick.Clear();
			btItem.gameObject.SetActive(false);
		}
	}
}
