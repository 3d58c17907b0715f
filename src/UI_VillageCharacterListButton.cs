/*
 * One row of the village character list popup, set up once as either an NPC entry or a player
 * entry. Each setter swaps the button's normal sprite, turns on the matching child group, fills
 * its labels and replaces the click handler. Both click paths close the list popup, and only the
 * NPC path then starts a talk.
 */
using UnityEngine;

public class UI_VillageCharacterListButton : MonoBehaviour 
{
	UIButton	m_Button;

	void Awake()
	{
		m_Button = transform.Find("Button").GetComponent<UIButton>();
	}

	/// <summary>
	/// Needs the m_Button that Awake cached; AddComponent on an active object runs Awake before the
	/// popup calls this.
	/// </summary>
	public void SetNPCButton(GameObject goNPC)
	{
		m_Button.normalSprite = "btn_guest_close_on";
		GameObject goNPCUI = transform.Find("Button/NPC").gameObject;
		goNPCUI.SetActive(true);
		UILabel	lbName = goNPCUI.transform.Find("Lb_Name").GetComponent<UILabel>();
		lbName.text = goNPC.GetComponent<VillageCharacterInfo>().m_strName;

		EventDelegate.Set(m_Button.onClick, () => { TalkToNPC(goNPC); });
	}

	public void SetPCButton(PlayerInfo playerInfoPC)
	{
		m_Button.normalSprite = "btn_guest_war_on";
		GameObject goPCUI = transform.Find("Button/PC").gameObject;
		goPCUI.SetActive(true);
		UILabel	lbName = goPCUI.transform.Find("Lb_Name").GetComponent<UILabel>();
		lbName.text = playerInfoPC.strName;
		lbName = goPCUI.transform.Find("Lb_Level").GetComponent<UILabel>();
		lbName.text = "Lv. " + playerInfoPC.level.ToString();

		EventDelegate.Set(m_Button.onClick, () => { OpenPCTalkPopup(playerInfoPC); });
	}

	void TalkToNPC(GameObject goNPC)
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.VillageCharacterListPopup);
		TalkManager.instance.TalkTo(goNPC.GetComponent<VillageCharacterInfo>());
	}

	void OpenPCTalkPopup(PlayerInfo playerInfoPC)
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.VillageCharacterListPopup);
	}
}
