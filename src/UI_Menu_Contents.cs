using UnityEngine;

/// <summary>
/// One row of the side menu: the entry's name in English and in the player's language on a
/// background of the given colour, a selection frame and a "new" mark.
/// </summary>
public class UI_Menu_Contents : MonoBehaviour
{
	UIButton	m_btRow;
	UISprite	m_spBackground;
	UILabel		m_lbEn;
	UILabel		m_lbKr;
	GameObject	m_goSelect;
	GameObject	m_goNew;

	void Awake()
	{
		m_btRow = GetComponent<UIButton>();
		m_spBackground = transform.FindChild("Sp_Background").GetComponent<UISprite>();
		m_lbEn = transform.FindChild("Lb_en").GetComponent<UILabel>();
		m_lbKr = transform.FindChild("Lb_kr").GetComponent<UILabel>();
		m_goSelect = transform.FindChild("Sp_Select").gameObject;
		m_goNew = transform.FindChild("Sp_New").gameObject;

		m_goSelect.SetActive(false);
		m_goNew.SetActive(false);
	}

	public bool IsSelect
	{
		get { return m_goSelect.activeSelf; }
		set { m_goSelect.SetActive(value); }
	}

	public bool IsNew
	{
		get { return m_goNew.activeSelf; }
		set { m_goNew.SetActive(value); }
	}

	/// <summary>
	/// A row bound again (the table reuses rows) replaces its click with the new one.
	/// </summary>
	public void Set(bool p_bSelect, Color p_Color, string p_strEn, string p_strKr, EventDelegate.Callback p_onClick)
	{
		IsSelect = p_bSelect;
		m_spBackground.color = p_Color;
		m_lbEn.text = p_strEn;
		m_lbKr.text = p_strKr;

		EventDelegate.Set(m_btRow.onClick, p_onClick);
	}
}
