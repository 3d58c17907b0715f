/*
 * One search-result row: Init fills in the name, elapsed time, class icon and level, and wires a
 * friend request and a detail lookup, both by character name. The block sprite on the request
 * button starts hidden, and SetBlock shows or hides it.
 */
using UnityEngine;
using blame_messages;

public class UI_Friend_Application_Search_Content : UI_FriendContentBase
{
	private UISprite m_spBlock;

	public void Init(FriendMailInfo friendMailInfo)
	{
		UILabel lbName = transform.Find("Lb_Name").GetComponent<UILabel>();
		lbName.text = friendMailInfo.cname;

		UILabel lbLastEnter = transform.Find("Lb_LastEnter").GetComponent<UILabel>();
		lbLastEnter.text = string.Format("최종 접속 시간 : {0} 전", GetDateFromNow(friendMailInfo.date));

		UISprite spIcon = transform.Find("Sp_Icon").GetComponent<UISprite>();
		spIcon.spriteName = GetIconName(friendMailInfo.attrclass);

		UILabel lbLevel = transform.Find("Sp_Icon/Lb_Level").GetComponent<UILabel>();
		lbLevel.text = string.Format("LV {0}", friendMailInfo.level);

		UIButton btApplication = transform.Find("Bt_Application").GetComponent<UIButton>();
		EventDelegate.Set(btApplication.onClick, delegate() { SendApplication(friendMailInfo.cname); });

		// Cached so that SetBlock can toggle the sprite later.
		m_spBlock = transform.Find("Bt_Application/Sp_Block").GetComponent<UISprite>();
		m_spBlock.gameObject.SetActive(false);

		UIButton btDetail = transform.Find("Bt_Detail").GetComponent<UIButton>();
		EventDelegate.Set(btDetail.onClick, delegate() { SendFriendInfo(friendMailInfo.cname); });

		Vector3 pos = transform.localPosition;
		pos.z = 0;
		transform.localPosition = pos;
	}

	/// <summary>
	/// m_spBlock is assigned in Init, so Init must run first.
	/// </summary>
	public void SetBlock(bool bActive)
	{
		m_spBlock.gameObject.SetActive(bActive);
	}

	private void SendFriendInfo(string strName)
	{
		NetworkManager.instance.networkSender.SendShowFriendInfoReq(strName);
	}

	private void SendApplication(string strName)
	{
		NetworkManager.instance.networkSender.SendSendFriendMailReq(strName);
	}
}
