using UnityEngine;

/// <summary>
/// The title bar of a menu window: the window's name in English above its name in the player's
/// language, with the English line and the bar's decoration shown or hidden.
/// </summary>
public class UI_MenuTitle : MonoBehaviour
{
	UILabel		m_lbEn;
	UILabel		m_lbKr;
	GameObject	m_goDeco;

	void Awake()
	{
		m_lbEn = transform.FindChild("Lb_en").GetComponent<UILabel>();
		m_lbKr = transform.FindChild("Lb_kr").GetComponent<UILabel>();
		m_goDeco = transform.FindChild("Sp_Deco").gameObject;
	}

	public void Set(string p_strEn, string p_strKr, bool p_bShowEn, bool p_bShowDeco)
	{
		m_lbEn.text = p_strEn;
		m_lbKr.text = p_strKr;

		m_lbEn.gameObject.SetActive(p_bShowEn);
		m_goDeco.SetActive(p_bShowDeco);
	}
}
