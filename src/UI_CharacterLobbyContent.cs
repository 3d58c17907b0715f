using UnityEngine;

/// <summary>
/// One slot of the character lobby: a character's class, name and level with its select frame,
/// and buttons to delete it; a slot without a character offers to create one.
/// </summary>
public class UI_CharacterLobbyContent : MonoBehaviour
{
	public enum eSTATE
	{
		SELECT,
		NONSELECT,
	}

	public CharacterLobbyInfo CharacterInfo { get; private set; }

	GameObject	m_goCharacter;
	GameObject	m_goEmpty;
	GameObject	m_goSelect;

	void Awake()
	{
		m_goCharacter = transform.Find("UI_Character").gameObject;
		m_goEmpty = transform.Find("UI_Empty").gameObject;
		m_goSelect = transform.Find("Sp_Select").gameObject;

		m_goCharacter.SetActive(false);
		m_goEmpty.SetActive(true);
		m_goSelect.SetActive(false);
	}

	/// <summary>
	/// A null character leaves the slot empty, with p_onCreate on its create button.
	/// </summary>
	public void Init(CharacterLobbyInfo p_Info, EventDelegate.Callback p_onClick, EventDelegate.Callback p_onDelete, EventDelegate.Callback p_onCreate)
	{
		CharacterInfo = p_Info;

		m_goCharacter.SetActive(p_Info != null);
		m_goEmpty.SetActive(p_Info == null);

		if (p_Info == null)
		{
			EventDelegate.Set(m_goEmpty.transform.Find("Bt_Create").GetComponent<UIButton>().onClick, p_onCreate);
			return;
		}

		Transform tfCharacter = m_goCharacter.transform;
		tfCharacter.Find("Lb_Name").GetComponent<UILabel>().text = p_Info.playerInfo.strName;
		tfCharacter.Find("Lb_Level").GetComponent<UILabel>().text = "Lv. " + p_Info.playerInfo.level;
		tfCharacter.Find("Sp_Icon").GetComponent<UISprite>().spriteName =
			(p_Info.playerInfo.jobType == eCharacter.eWizard) ? "ico_magician_L" : "ico_worrior_L";

		EventDelegate.Set(GetComponent<UIButton>().onClick, p_onClick);
		EventDelegate.Set(tfCharacter.Find("Bt_Delete").GetComponent<UIButton>().onClick, p_onDelete);
	}

	public void SetState(eSTATE p_eState)
	{
		m_goSelect.SetActive(p_eState == eSTATE.SELECT);
	}
}
