using UnityEngine;

/// <summary>
/// The soul stone screen (the old lobby's quest building): one row a skill slot of the played
/// character with the number of soul stones set in it, and a button that takes them out of the
/// slot. The client keeps only the stones of the page in use, so the screen works on that page.
/// </summary>
public class UI_SoulStoneManagement : BaseScene
{
	const int CURRENT_PAGE = 0;

	void Awake()
	{
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
		UtilManager.instance.SetTicketPointUI(eTICKETPOINT_STATE.eVIEW_AP);

		SetSlots();
	}

	void SetSlots()
	{
		PlayerInfo playerInfo = UserManager.instance.m_CurPlayingCharInfo.playerInfo;

		for (int i = 0; i < playerInfo.m_nCurSkillCount; ++i)
		{
			int nSlot = i;
			Transform tfSlot = transform.Find("UI_Slots/UI_Slot" + i);

			int nCount = 0;
			if (playerInfo.currentSkillSlotSoulStoneInfo != null && playerInfo.currentSkillSlotSoulStoneInfo[i] != null)
			{
				nCount = playerInfo.currentSkillSlotSoulStoneInfo[i].nSoulStoneAbilityLinkIDList.Count;
			}
			tfSlot.Find("Lb_Count").GetComponent<UILabel>().text = nCount.ToString();

			UIButton btRemove = tfSlot.Find("Bt_Remove").GetComponent<UIButton>();
			btRemove.isEnabled = nCount > 0;
			EventDelegate.Set(btRemove.onClick, delegate()
			{
				NetworkManager.instance.networkSender.SendRemoveSoulStone(CURRENT_PAGE, nSlot);
			});
		}
	}
}
