using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The missions window of the menu: a tab for the daily missions and one for the others, each a
/// list of UI_Mission_Contents rows whose button takes a cleared mission's reward. It starts
/// hidden; Show opens it and Hide closes it, calling the close callback.
/// The lobby's achievement button opens the same window as a scene of its own
/// (eSCENE_STATE.Mission): it is shown at once and closing it goes back to the previous scene.
/// </summary>
public class UI_Mission : BaseUIComponent
{
	System.Action		m_onCallbackClose = null;

	TweenScale			m_TweenScale;
	UIGrid				m_Grid;
	GameObject			m_goContentOriginal;
	GameObject			m_goEmpty;
	List<UIButton>		m_btTabs = new List<UIButton>();
	List<GameObject>	m_goActiveTabs = new List<GameObject>();

	List<UI_Mission_Contents> m_Contents = new List<UI_Mission_Contents>();
	int					m_nTab = 0;

	// Whether this window was loaded as the lobby's Mission scene (the menu made later doesn't change it).
	bool				m_bLoadedAsScene = false;

	/// <summary>
	/// The mission lists shown, one a tab, in tab order; the lobby's window (the Mission scene, which its
	/// achievement button opens) lists the achievements too.
	/// </summary>
	protected virtual eMISSION_TYPE[] MissionTypes
	{
		get
		{
			return m_bLoadedAsScene ? new eMISSION_TYPE[] { eMISSION_TYPE.eDAILY, eMISSION_TYPE.eNORMAL, eMISSION_TYPE.eACHIEVEMENT }
				: new eMISSION_TYPE[] { eMISSION_TYPE.eDAILY, eMISSION_TYPE.eNORMAL };
		}
	}

	protected virtual void SetTitle(UI_MenuTitle p_Title)
	{
		p_Title.Set(CDataManager.m_LocalText["mission_en"], CDataManager.m_LocalText["mission"], true, true);
	}

	/// <summary>
	/// True when SceneManager loads this window as the Mission scene: that scene state is set and no
	/// menu holds the window (a scene change drops every panel, the menu too).
	/// </summary>
	protected virtual bool IsLoadedAsScene()
	{
		return SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.Mission
			&& SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.Menu) == null;
	}

	void Awake()
	{
		m_bLoadedAsScene = IsLoadedAsScene();
		Transform tfPanel = transform.FindChild("Panel");
		m_TweenScale = UI_Menu.GetTweener<TweenScale>(tfPanel);

		SetTitle(tfPanel.FindChild("Title").gameObject.AddComponent<UI_MenuTitle>());

		UIButton btClose = tfPanel.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(btClose.onClick, ClickClose);

		eMISSION_TYPE[] eTypes = MissionTypes;
		for (int i = 0; i < eTypes.Length; ++i)
		{
			int nTab = i;
			Transform tfTab = tfPanel.FindChild("UI_Tab/Tg_" + i);
			UIButton btTab = tfTab.GetComponent<UIButton>();
			EventDelegate.Set(btTab.onClick, delegate() { SetTab(nTab); });
			m_btTabs.Add(btTab);
			m_goActiveTabs.Add(tfTab.FindChild("On").gameObject);
		}

		m_Grid = tfPanel.FindChild("UI_ScrollView/Grid").GetComponent<UIGrid>();
		// The row in the prefab is only a pattern: it stays hidden and each mission gets a copy.
		m_goContentOriginal = m_Grid.transform.FindChild("UI_Mission_Contents").gameObject;
		m_goContentOriginal.SetActive(false);

		m_goEmpty = tfPanel.FindChild("Lb_Empty").gameObject;

		if (m_bLoadedAsScene)
		{
			// SceneManager keeps the scene's BaseScene as the current scene and destroys it on
			// the next scene change.
			gameObject.AddComponent<BaseScene>();
			Show(delegate() { SceneManager.instance.GoPrevScene(); });
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			ClickClose();
		}
	}

	void ClickClose()
	{
		Hide(m_onCallbackClose);
	}

	/// <summary>
	/// Ignored while already open. It opens on MissionManager's tab when this window lists that
	/// tab, else on the first, and scales up from zero.
	/// </summary>
	public void Show(System.Action p_onClose)
	{
		if (gameObject.activeSelf && m_onCallbackClose != null)
			return;

		gameObject.SetActive(true);
		m_onCallbackClose = p_onClose;

		int nTab = System.Array.IndexOf(MissionTypes, MissionManager.instance.m_eMissionUITab);
		SetTab(nTab < 0 ? 0 : nTab);

		m_TweenScale.transform.localScale = Vector3.zero;
		UI_Menu.PlayTweenScale(m_TweenScale, delegate()
		{
			m_TweenScale.transform.localScale = Vector3.one;
		});
	}

	/// <summary>
	/// The callback runs after the window is hidden.
	/// </summary>
	public void Hide(System.Action p_onFinish = null)
	{
		if (!gameObject.activeSelf)
			return;

		gameObject.SetActive(false);
		m_onCallbackClose = null;

		if (p_onFinish != null) p_onFinish();
	}

	void SetTab(int p_nTab)
	{
		m_nTab = p_nTab;
		MissionManager.instance.m_eMissionUITab = MissionTypes[p_nTab];
		for (int i = 0; i < m_goActiveTabs.Count; ++i)
		{
			m_goActiveTabs[i].SetActive(i == p_nTab);
		}
		RefreshContents();
	}

	/// <summary>
	/// Fills the rows again from MissionManager's list for the open tab: one row a mission, the
	/// rows left over hidden.
	/// </summary>
	public void RefreshContents()
	{
		List<MissionData> missions = MissionManager.instance.GetCurrMissionDataList(MissionTypes[m_nTab]);
		int nCount = (missions != null) ? missions.Count : 0;

		while (m_Contents.Count < nCount)
		{
			GameObject goContent = Instantiate(m_goContentOriginal) as GameObject;
			goContent.name = "UI_Mission_Contents" + m_Contents.Count;
			goContent.transform.parent = m_Grid.transform;
			goContent.transform.localScale = Vector3.one;
			// Active before the row's Awake, which finds its widgets.
			goContent.SetActive(true);
			m_Contents.Add(goContent.AddComponent<UI_Mission_Contents>());
		}

		for (int i = 0; i < m_Contents.Count; ++i)
		{
			m_Contents[i].Init(i < nCount ? missions[i] : null, i);
		}

		m_goEmpty.SetActive(nCount == 0);
		m_Grid.Reposition();
	}
}
