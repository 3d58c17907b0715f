/*
 * Reward popup with a title, a confirm button and a fixed set of reward rows. Awake attaches a
 * UI_PvpRewardItem to each of the eleven children named UI_PvpRewardItem0 through
 * UI_PvpRewardItem10 and keeps them in a list. TitleShow sets the title text, and confirming
 * deactivates the popup's object.
 */
using System.Collections.Generic;

using UnityEngine;

public class UI_PvpRewardPopup : MonoBehaviour 
{
	private UIButton m_btConfirmation;
	private List<UI_PvpRewardItem> m_PvpRewardItemList;
	private int m_nRewardItemCount = 11;

	private UILabel m_lbTitle;

	void Awake()
	{
		m_PvpRewardItemList = new List<UI_PvpRewardItem> ();
		// PVP 확인 버튼
		m_btConfirmation = transform.FindChild ("Bt_Confirmation").GetComponent<UIButton> ();
		EventDelegate.Set (m_btConfirmation.onClick, delegate() {
			ConfirmationClick();});
		for (int i = 0; i < m_nRewardItemCount; i++) 
		{
			// The child name is built from the index, e.g. i = 3 finds "UI_PvpRewardItem3". A
			// missing child makes FindChild return null, and this line throws.
			m_PvpRewardItemList.Add(transform.FindChild("UI_PvpRewardItem" + i).gameObject.AddComponent<UI_PvpRewardItem>());
		}

		m_lbTitle = transform.FindChild ("Lb_RewardTitle").GetComponent<UILabel>();
	}

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void TitleShow(string p_strTitle)
	{
		m_lbTitle.text = p_strTitle;
	}

	void ConfirmationClick()
	{
		Debug.Log ("ConfirmationClick");
		gameObject.SetActive (false);
	}
}
