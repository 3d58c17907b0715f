using UnityEngine;

/// <summary>
/// The name of another player shown over the character's head (PvP, raid). The label lives under
/// the UI root and follows the character every frame; disabling this component hides it.
/// </summary>
public class UI_PlayerName : MonoBehaviour
{
	const float HEAD_HEIGHT = 2.5f;

	GameObject	m_goName;
	Camera		m_uiCamera;

	/// <summary>
	/// Shows the name of the player at p_nPlayerIdx of PlayerManager's list, the local player's in
	/// green.
	/// </summary>
	public void Init(int p_nPlayerIdx)
	{
		PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[p_nPlayerIdx];

		m_goName = ObteVex.KSUIManager.CreateUI("UI/Prefabs/UI_PlayerName");
		UILabel lbName = m_goName.transform.FindChild("Lb_Name").GetComponent<UILabel>();
		lbName.text = playerInfo.strName;
		lbName.color = (p_nPlayerIdx == PlayerManager.MYPLAYER_INDEX) ? Color.green : Color.white;

		GameObject goUICamera = GameObject.FindGameObjectWithTag("UICamera");
		m_uiCamera = (goUICamera != null) ? goUICamera.GetComponent<Camera>() : null;
	}

	void OnEnable()
	{
		if (m_goName != null)
			m_goName.SetActive(true);
	}

	void OnDisable()
	{
		if (m_goName != null)
			m_goName.SetActive(false);
	}

	void OnDestroy()
	{
		if (m_goName != null)
			Destroy(m_goName);
	}

	void LateUpdate()
	{
		if (m_goName == null || m_uiCamera == null || Camera.main == null)
			return;

		// Over the head on screen, then into the UI camera's space.
		Vector3 v3Viewport = Camera.main.WorldToViewportPoint(transform.position + Vector3.up * HEAD_HEIGHT);
		Vector3 v3Position = m_uiCamera.ViewportToWorldPoint(v3Viewport);
		v3Position.z = 0f;
		m_goName.transform.position = v3Position;
	}
}
