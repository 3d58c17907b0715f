/*
 * Character selection scene. It lists the account's characters in a scrolling slot table with one
 * extra slot for creating a character, and shows a 3D model of the selected one. Slots are built
 * on demand by the table through InitContent, and the first character starts out selected.
 * Clicking a slot resets the selection states and rebuilds the model in a coroutine. The start
 * button returns to the previous scene if the selection is the character already playing.
 * Otherwise it switches the current character, sends the select request and marks the lobby for
 * reload. Deleting goes through a warning popup, and from level 10 also a second confirmation
 * popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_ChangeCharacter : BaseScene
{
	public UI_CharacterLobbyContent SelectedContent
	{
		get
		{
			return this.m_selectedContent;
		}
	}

	/// <summary>
	/// Set when a delete request is sent, so code handling the reply can tell which character was
	/// removed.
	/// </summary>
	public CharacterLobbyInfo DeletedCharacter
	{
		get
		{
			return this.m_deletedCharacter;
		}
	}
	
	private List<UI_CharacterLobbyContent> m_contents = new List<UI_CharacterLobbyContent>();
	private CharacterLobbyInfo m_deletedCharacter = null;
	private UI_CharacterLobbyContent m_selectedContent = null;
	/// <summary>
	/// The one model on display. SetCharacter destroys it before creating the next.
	/// </summary>
	private GameObject m_goCharacter = null;

	private void Awake()
	{
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.TopInfo);
        UtilManager.instance.SetTicketPointUI(UtilManager.instance.m_CurTpState);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BackButton);
        

		UIButton btnGameStart = transform.Find("UI_FrontPanel/Bt_GameStart").GetComponent<UIButton>();
        EventDelegate.Set(btnGameStart.onClick, new EventDelegate.Callback(() =>
        {
            this.ClickStartButton();
        }));

		ObteVex.KSTableUtil kstable = transform.Find("UI_Slot").gameObject.AddComponent<ObteVex.KSTableUtil>();
		// Slot table is sized to the current character list and one empty slot that creates a
		// character; slots are filled lazily through InitContent.
		kstable.SetInit(new UIWrapContent.OnInitializeItem(this.InitContent), UserManager.instance.m_CharacterInfos.Count + 1);
		
		UISprite upArrow = transform.Find("UI_FrontPanel/Sp_UpArrow").GetComponent<UISprite>();
		UISprite downArrow = transform.Find("UI_FrontPanel/Sp_DownArrow").GetComponent<UISprite>();
		kstable.SetArrow(upArrow, downArrow);
	}


	
	private void Start()
	{

	}
	
	private void ClickSlot(UI_CharacterLobbyContent content)
	{
		// Only slots holding a character are reset. The create slot has no CharacterInfo and keeps
		// its state.
		for (int i = 0; i < this.m_contents.Count; i++)
		{
			if (null != this.m_contents[i].CharacterInfo)
			{
				this.m_contents[i].SetState(UI_CharacterLobbyContent.eSTATE.NONSELECT);
			}
		}
		
		content.SetState(UI_CharacterLobbyContent.eSTATE.SELECT);
		this.m_selectedContent = content;
		// Each click starts a new coroutine, and each coroutine destroys whatever model exists
		// before creating its own.
		StartCoroutine(this.SetCharacter(content.CharacterInfo));
	}
	
	private void InitContent(GameObject go, int nWrapIndex, int nRealIndex)
	{
		var content = go.AddComponent<UI_CharacterLobbyContent>();
		// Every initialized slot is kept, the create slot included, so ClickSlot can reset the
		// selection.
		this.m_contents.Add(content);
		// Real indices below the character count are characters, and the index equal to the count
		// is the create slot, since the table holds count + 1. With 2 characters, indices 0 and 1
		// are characters and 2 creates one.
		if (nRealIndex < UserManager.instance.m_CharacterInfos.Count)
		{
			var characterLobbyInfo = UserManager.instance.m_CharacterInfos[nRealIndex];
			content.Init(characterLobbyInfo, () => 
			{
				this.ClickSlot(content);
			}, () => 
			{
				this.ShowWarningPopup(characterLobbyInfo);
			}, null);
			// Index 0 is selected by default and its model built, which also sets the inventory
			// cap from that character.
			if (0 == nRealIndex)
			{
				content.SetState(UI_CharacterLobbyContent.eSTATE.SELECT);
				this.m_selectedContent = content;
				StartCoroutine(this.SetCharacter(characterLobbyInfo));
			}
			else
			{
				content.SetState(UI_CharacterLobbyContent.eSTATE.NONSELECT);	
			}
		}
		else
		{
			content.Init(null, null, null, () => { this.CreateCharacter(); });
		}
	}
	
	private void CreateCharacter()
	{
		SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.CreateCharacter);
		// Hides the lobby's main camera while the create-character state is active.
		MyLobbyManager.instance.m_MainCam.SetActive(false);
	}
	
	private void ClickStartButton()
	{
		if (null != this.m_selectedContent)
		{
			// Compared by name. Picking the character already in play just goes back, with no
			// network request.
			if (this.m_selectedContent.CharacterInfo.playerInfo.strName.Equals(UserManager.instance.m_CurPlayingCharInfo.playerInfo.strName))
			{
                SceneManager.instance.GoPrevScene();
			}
			else
			{
				// The channel index is saved before the switch and put back on the new current
				// character, so the channel stays the same.
				var curChannelIdx = UserManager.instance.m_CurPlayingCharInfo.ChannelIDX;

				// The new current index is the selected info's position in m_CharacterInfos.
				UserManager.instance.SetCurrentPlayingCharacterInfo(UserManager.instance.m_CharacterInfos.IndexOf(this.m_selectedContent.CharacterInfo));
				UserManager.instance.m_CurPlayingCharInfo.SetChannelIndex(curChannelIdx);
				// The select reply puts the picked character in the old one's place (its object
				// destroyed), so the reload rebuilds the player from scratch; until then the lobby
				// (top bar, the last fight's D-pad mover) still reads the old player 0.
				NetworkManager.instance.networkSender.SendSelectCharacterReq(UserManager.instance.m_CurPlayingCharInfo.UniqueIndex);

                MyLobbyManager.instance.SetReload(true);
			}
		}
		else
		{
            PopupManager.instance.ShowPopupOneButton("캐릭터를 선택해주세요", CDataManager.m_LocalText["ok"], null, false);
		}
	}
	
	private IEnumerator SetCharacter(CharacterLobbyInfo selecedCharacter)
	{
        // Waits one frame before building. After that, the inventory cap follows the selected
        // character.
        yield return true;
		InventoryManager.instance.nInventoryMaxCount = selecedCharacter.playerInfo.m_nInventoryMaxSlotCount;
		
		if (null != this.m_goCharacter)
		{
			DestroyImmediate(this.m_goCharacter);
		}
		
		// Fills in an empty equipment dictionary when none exists, before CharacterFactory is
		// given this player info.
		if ( null == selecedCharacter.playerInfo.equipedItems)
		{
			selecedCharacter.playerInfo.equipedItems = new Dictionary<ItemData.eITEM_SUB_KIND, GameObject>();
		}

		m_goCharacter = CharacterFactory.CreateCharacter(selecedCharacter.playerInfo, SceneManager.eMAP_CREATE_TYPE.UI);
		Transform trPosition = this.transform.FindChild("UI_FrontPanel/UI_CharacterPosition/Position");

        Vector3 tmpPos = trPosition.localPosition;
        // Sets the anchor's local z to 600 before the model is parented to it.
        tmpPos.z = 600.0f;
        trPosition.localPosition = tmpPos;

		// The model is shown at 0.7 scale, at the anchor's origin, turned 180 degrees about Y.
		this.m_goCharacter.transform.localScale = Vector3.one * 0.7f;
		this.m_goCharacter.transform.parent = trPosition;
		this.m_goCharacter.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		this.m_goCharacter.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
	}
	
	
	private void ClickDelete(CharacterLobbyInfo characterLobbyInfo)
	{
		var level = characterLobbyInfo.playerInfo.level;
		// Level 10 or higher needs an extra confirmation before the request. Level 9 is sent right
		// after the warning, while level 10 opens DeleteCharacterPopup first.
		if (10 <= level)
		{
            var deleteCharacterPopup = (UI_DeleteCharacterPopup)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.DeleteCharacterPopup);
			deleteCharacterPopup.Init(() =>
			                          {
				this.SendDelete(characterLobbyInfo);
			});
		}
		else
		{
			this.SendDelete(characterLobbyInfo);
		}
	}
	
	private void SendDelete(CharacterLobbyInfo characterLobbyInfo)
	{
		this.m_deletedCharacter = characterLobbyInfo;
		NetworkManager.instance.networkSender.SendDeleteCharacter(characterLobbyInfo.UniqueIndex);
	}
	
	private void ShowWarningPopup(CharacterLobbyInfo characterLobbyInfo)
	{
		EventDelegate.Callback callback = () =>
		{
			this.ClickDelete(characterLobbyInfo);
		};
        // As with the other two-button popups here, the callback is passed after a null, beside
        // the "ok" text.
        PopupManager.instance.ShowPopupTwoButton("캐릭터의 모든 정보가 삭제됩니다.\n삭제된 캐릭터는 고객센터에서\n복구 신청이 가능합니다.", CDataManager.m_LocalText["cancel"], CDataManager.m_LocalText["ok"], null, callback, string.Empty);
	}
}
