using UnityEngine;

using blame_messages;

/// <summary>
/// Opponent screen; start does nothing yet and refresh only shows a message.
/// </summary>
public class UI_PvpVS : BaseScene
{
	// Use this for initialization
	void Awake()
	{
        UIButton btnStart = transform.FindChild( "Btn_Start" ).GetComponent<UIButton>();
        EventDelegate.Set( btnStart.onClick, () => { ClickStart(); } );

        UIButton btnRefresh = transform.FindChild("Btn_Refresh").GetComponent<UIButton>();
        EventDelegate.Set(btnRefresh.onClick, () => { ClickRefresh(); });
	}
	
	
	// Use this for initialization
	void Start()
	{
	}
	
	
	// Update is called once per frame
	void Update()
	{
	}

    void ClickStart()
    {
    }

    void ClickRefresh()
    {
		PopupManager.instance.ShowPopupOneButton( "대전상대 다시찾기는 \n준비중입니다.", CDataManager.m_LocalText[ "ok" ] );
    }
}
