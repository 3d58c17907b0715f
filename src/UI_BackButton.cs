/*
 * Back button whose default click returns to the previous scene through SceneManager; callers can
 * add a handler or replace them all.
 */
using UnityEngine;

public class UI_BackButton : BaseUIComponent
{
    // 뒤로 가기 버튼 핸들러
    private UIButton m_btBack;
	
	void Awake()
    {
		m_btBack = transform.Find("Bt_Back").GetComponent<UIButton>();
        EventDelegate.Set(m_btBack.onClick, () => { ClickBack(); });
	}

	public void AddCallback(EventDelegate.Callback callback)
	{
		EventDelegate.Add(m_btBack.onClick, callback);
		// Reversing the whole list puts the newest callback first, but with two or more earlier
		// callbacks their own order also flips.
		m_btBack.onClick.Reverse();
	}
	
	public void ResetCallback(EventDelegate.Callback callback)
	{
		EventDelegate.Set(m_btBack.onClick, callback);
	}

	private void ClickBack()
	{
		SceneManager.instance.GoPrevScene();
	}
}
