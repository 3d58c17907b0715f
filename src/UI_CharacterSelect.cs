using UnityEngine;
using System.Collections.Generic;
using blame_messages;

/// <summary>
/// Character select and creation: the account's characters in slots (picking one shows its model
/// and the start button plays it), and a class choice with a name field that creates a new one.
/// The character creation scene opens it at sign-in; the menu opens it as the character storage,
/// where starting another character changes the played one.
/// </summary>
public class UI_CharacterSelect : BaseUIComponent
{
	/// <summary>
	/// The picked character. The create reply puts the new character here before it sends the
	/// select request through ClickButton_SendSelChar.
	/// </summary>
	public CharacterLobbyInfo m_Select_CharacterInfo;

	System.Action		m_onCallbackClose = null;

	TweenPosition		m_TweenPosition;
	UIGrid				m_gridSlots;
	GameObject			m_goSlotOriginal;
	List<GameObject>	m_goSlots = new List<GameObject>();
	UIButton			m_btClose;
	UIToggle			m_tgWarrior;
	UIToggle			m_tgMagician;
	UIInput				m_inputName;
	Camera				m_camCharacter;
	Transform			m_tfCharacterPosition;
	GameObject			m_goLoadedChar;

	void Awake()
	{
		Transform tfPanel = transform.FindChild("Panel");
		m_TweenPosition = UI_Menu.GetTweener<TweenPosition>(tfPanel);

		tfPanel.FindChild("Title").gameObject.AddComponent<UI_MenuTitle>().Set(
			CDataManager.m_LocalText["char_en"] + " " + CDataManager.m_LocalText["select_en"],
			CDataManager.m_LocalText["char"] + " " + CDataManager.m_LocalText["select"],
			true,
			true);

		m_btClose = tfPanel.FindChild("Bt_Close").GetComponent<UIButton>();
		EventDelegate.Set(m_btClose.onClick, ClickClose);

		m_gridSlots = tfPanel.FindChild("UI_Slots/Grid").GetComponent<UIGrid>();
		// The slot in the prefab is only a pattern: it stays hidden and each character gets a copy.
		m_goSlotOriginal = m_gridSlots.transform.FindChild("Bt_Slot").gameObject;
		m_goSlotOriginal.SetActive(false);

		UIButton btStart = tfPanel.FindChild("Bt_Start").GetComponent<UIButton>();
		EventDelegate.Set(btStart.onClick, ClickButton_SendSelChar);

		Transform tfCreate = tfPanel.FindChild("UI_Create");
		m_tgWarrior = tfCreate.FindChild("Tg_Warrior").GetComponent<UIToggle>();
		m_tgMagician = tfCreate.FindChild("Tg_Magician").GetComponent<UIToggle>();
		m_tgWarrior.value = true;
		m_tgMagician.value = false;
		EventDelegate.Set(m_tgWarrior.onChange, delegate() { m_tgMagician.value = !m_tgWarrior.value; });
		EventDelegate.Set(m_tgMagician.onChange, delegate() { m_tgWarrior.value = !m_tgMagician.value; });

		m_inputName = tfCreate.FindChild("UI_Input").GetComponent<UIInput>();
		EventDelegate.Set(m_inputName.onSubmit, ClickCreate);

		UIButton btCreate = tfCreate.FindChild("Bt_Create").GetComponent<UIButton>();
		EventDelegate.Set(btCreate.onClick, ClickCreate);

		m_camCharacter = transform.FindChild("CharacterCamera").GetComponent<Camera>();
		m_tfCharacterPosition = m_camCharacter.transform.FindChild("Position");

		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		RemoveLoadedCharObj();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && m_onCallbackClose != null)
		{
			ClickClose();
		}
	}

	/// <summary>
	/// p_onClose is the menu's; without it (sign-in) the window can't be closed, only a character
	/// started or created.
	/// </summary>
	public void Show(System.Action p_onClose)
	{
		gameObject.SetActive(true);
		m_onCallbackClose = p_onClose;
		m_btClose.gameObject.SetActive(p_onClose != null);

		m_inputName.value = string.Empty;
		SetSlots();

		// The played character is picked first, else the account's first one.
		CharacterLobbyInfo select = UserManager.instance.m_CurPlayingCharInfo;
		if (select == null && UserManager.instance.m_CharacterInfos.Count > 0)
		{
			select = UserManager.instance.m_CharacterInfos[0];
		}
		SelectCharacter(select);
		SetCameraView(true);

		if (p_onClose != null)
		{
			UI_Menu.PlayTweenPosition(m_TweenPosition);
		}
	}

	/// <summary>
	/// The callback runs after the window is hidden and the model is removed.
	/// </summary>
	public void Hide(bool p_bImmediate = false, System.Action p_onFinish = null)
	{
		if (!gameObject.activeSelf)
			return;

		RemoveLoadedCharObj();
		SetCameraView(false);
		gameObject.SetActive(false);
		m_onCallbackClose = null;

		if (p_onFinish != null) p_onFinish();
	}

	/// <summary>
	/// The model's camera on or off (the menu's panel covers it while open).
	/// </summary>
	public void SetCameraView(bool p_bActive)
	{
		m_camCharacter.gameObject.SetActive(p_bActive);
	}

	public void RemoveLoadedCharObj()
	{
		if (m_goLoadedChar != null)
		{
			Destroy(m_goLoadedChar);
			m_goLoadedChar = null;
		}
	}

	public void ShowErrorPopup()
	{
		PopupManager.instance.ShowPopupOneButton(CDataManager.m_LocalText["wrong_request"], CDataManager.m_LocalText["ok"], null, false);
	}

	public void ShowExistIDPopup()
	{
		PopupManager.instance.ShowPopupOneButton("이미 사용 중인 이름입니다.", CDataManager.m_LocalText["ok"], null, false);
		m_inputName.value = string.Empty;
	}

	/// <summary>
	/// Plays the picked character: the select reply loads it. From the menu, the character already
	/// played just closes the window, and another one is a change of character.
	/// </summary>
	public void ClickButton_SendSelChar()
	{
		if (m_Select_CharacterInfo == null)
		{
			PopupManager.instance.ShowPopupOneButton("캐릭터를 선택해주세요", CDataManager.m_LocalText["ok"], null, false);
			return;
		}

		if (m_onCallbackClose != null)
		{
			if (UserManager.instance.m_CurPlayingCharInfo != null &&
				UserManager.instance.m_CurPlayingCharInfo.UniqueIndex == m_Select_CharacterInfo.UniqueIndex)
			{
				ClickClose();
				return;
			}
			MyLobbyManager.instance.m_bChangeChar = true;
		}

		// The reply stores the character at this index, so it is set before the request.
		UserManager.instance.SetCharacterIndex(m_Select_CharacterInfo.UniqueIndex);
		NetworkManager.instance.networkSender.SendSelectCharacterReq(m_Select_CharacterInfo.UniqueIndex);
	}

	void ClickClose()
	{
		Hide(false, m_onCallbackClose);
	}

	void ClickCreate()
	{
		string strName = m_inputName.value == null ? string.Empty : m_inputName.value.Trim();
		if (strName.Length == 0)
		{
			PopupManager.instance.ShowPopupOneButton("이름을 입력해주세요", CDataManager.m_LocalText["ok"], null, false);
			return;
		}

		// A character made from the menu is a change of character: the account's starting cash
		// is only for its first one.
		if (m_onCallbackClose != null)
		{
			MyLobbyManager.instance.m_bChangeChar = true;
		}

		CharacterClass eClass = m_tgMagician.value ? CharacterClass.CLASS_MAGICIAN : CharacterClass.CLASS_WARRIOR;
		NetworkManager.instance.networkSender.SendCreateCharacter(eClass, strName);
	}

	/// <summary>
	/// One slot a character of the account, in the account's order.
	/// </summary>
	void SetSlots()
	{
		List<CharacterLobbyInfo> characters = UserManager.instance.m_CharacterInfos;

		while (m_goSlots.Count < characters.Count)
		{
			GameObject goSlot = Instantiate(m_goSlotOriginal) as GameObject;
			goSlot.name = "Bt_Slot" + m_goSlots.Count;
			goSlot.transform.parent = m_gridSlots.transform;
			goSlot.transform.localScale = Vector3.one;
			m_goSlots.Add(goSlot);
		}

		for (int i = 0; i < m_goSlots.Count; ++i)
		{
			GameObject goSlot = m_goSlots[i];
			if (i >= characters.Count)
			{
				goSlot.SetActive(false);
				continue;
			}

			CharacterLobbyInfo info = characters[i];
			goSlot.SetActive(true);
			goSlot.transform.FindChild("Lb_Name").GetComponent<UILabel>().text = info.playerInfo.strName;
			goSlot.transform.FindChild("Lb_Level").GetComponent<UILabel>().text = "Lv. " + info.playerInfo.level;
			goSlot.transform.FindChild("Sp_Icon").GetComponent<UISprite>().spriteName =
				(info.playerInfo.jobType == eCharacter.eWizard) ? "ico_magician_L" : "ico_worrior_L";
			EventDelegate.Set(goSlot.GetComponent<UIButton>().onClick, delegate() { SelectCharacter(info); });
		}

		m_gridSlots.Reposition();
	}

	void SelectCharacter(CharacterLobbyInfo p_Info)
	{
		m_Select_CharacterInfo = p_Info;

		List<CharacterLobbyInfo> characters = UserManager.instance.m_CharacterInfos;
		for (int i = 0; i < m_goSlots.Count && i < characters.Count; ++i)
		{
			m_goSlots[i].transform.FindChild("Sp_Select").gameObject.SetActive(characters[i] == p_Info);
		}

		RemoveLoadedCharObj();
		if (p_Info == null)
			return;

		if (p_Info.playerInfo.equipedItems == null)
		{
			p_Info.playerInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();
		}

		m_goLoadedChar = CharacterFactory.CreateCharacter(p_Info.playerInfo, SceneManager.eMAP_CREATE_TYPE.UI);
		if (m_goLoadedChar != null)
		{
			m_goLoadedChar.transform.parent = m_tfCharacterPosition;
			m_goLoadedChar.transform.localPosition = Vector3.zero;
			// Turned to face the camera.
			m_goLoadedChar.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
			m_goLoadedChar.transform.localScale = Vector3.one;
		}
	}
}
