using UnityEngine;

/// <summary>
/// Small popup that shows an explanation while an icon is held down.
/// </summary>
public class UI_TipPopup : MonoBehaviour
{
	private UILabel m_lbText;

	void Awake()
	{
		m_lbText = transform.Find("Lb_Text").GetComponent<UILabel>();
	}

	public void Init(string strText)
	{
		m_lbText.text = strText;
	}
}
