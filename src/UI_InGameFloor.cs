using UnityEngine;

/// <summary>
/// The floor the hero is on, at the top of the battle HUD.
/// </summary>
public class UI_InGameFloor : BaseUIComponent
{
	UILabel	m_lbFloor;
	int		m_nShownFloor = -1;

	void Awake()
	{
		m_lbFloor = transform.FindChild("Lb_Floor").GetComponent<UILabel>();
	}

	void Update()
	{
		if (PlayerManager.instance.playerInfoList.Count == 0)
			return;

		int nFloor = PlayerManager.instance.playerInfoList[0].m_CurFloor;
		if (nFloor == m_nShownFloor)
			return;

		m_nShownFloor = nFloor;
		m_lbFloor.text = nFloor + " " + CDataManager.m_LocalText["floor"];
	}
}
