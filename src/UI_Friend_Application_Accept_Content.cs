/*
 * One incoming-request row: Init fills in the name, time since the mail date, class icon and
 * level, and wires the accept, reject and detail buttons to server requests. FriendMail keeps the
 * mail so the list can match a result's index to this row.
 */
using UnityEngine;
using blame_messages;

public class UI_Friend_Application_Accept_Content : UI_FriendContentBase
{
	public FriendMailInfo FriendMail { get; private set; }

	public void Init(FriendMailInfo friendMailInfo)
	{
		FriendMail = friendMailInfo;

		UILabel lbName = transform.Find("Lb_Name").GetComponent<UILabel>();
		lbName.text = friendMailInfo.cname;

		UILabel lbLastEnter = transform.Find("Lb_LastEnter").GetComponent<UILabel>();
		lbLastEnter.text = string.Format("최종 접속 시간 : {0} 전", GetDateFromNow(friendMailInfo.date));

		UISprite spIcon = transform.Find("Sp_Icon").GetComponent<UISprite>();
		spIcon.spriteName = GetIconName(friendMailInfo.attrclass);

		UILabel lbLevel = transform.Find("Sp_Icon/Lb_Level").GetComponent<UILabel>();
		lbLevel.text = string.Format("LV {0}", friendMailInfo.level);

		UIButton btOk = transform.Find("Bt_Ok").GetComponent<UIButton>();
		// Accept and reject send the same mail index with true or false; the detail button looks
		// the player up by name instead.
		EventDelegate.Set(btOk.onClick, delegate() { SendAccept(friendMailInfo.index, true); });

		UIButton btCancel = transform.Find("Bt_Cancel").GetComponent<UIButton>();
		EventDelegate.Set(btCancel.onClick, delegate() { SendAccept(friendMailInfo.index, false); });

		UIButton btDetail = transform.Find("Bt_Detail").GetComponent<UIButton>();
		EventDelegate.Set(btDetail.onClick, delegate() { SendFriendInfo(friendMailInfo.cname); });

		Vector3 pos = transform.localPosition;
		// Resets local z to 0 after the row is placed in the table.
		pos.z = 0;
		transform.localPosition = pos;
	}

	private void SendFriendInfo(string strName)
	{
		NetworkManager.instance.networkSender.SendShowFriendInfoReq(strName);
	}

	private void SendAccept(long lId, bool bAccept)
	{
		NetworkManager.instance.networkSender.SendAcceptFriendMailReq(lId, bAccept);
	}
}
