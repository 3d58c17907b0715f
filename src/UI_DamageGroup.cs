using UnityEngine;

/// <summary>
/// A number (damage, heal, dropped gold) or a mark (miss, dodge, resist) that rises over a
/// character and fades out. DamageUIManager pools them: when its time is over it hides itself,
/// which hands it back to the pool.
/// </summary>
public class UI_DamageGroup : MonoBehaviour
{
	const float SHOW_TIME = 1.0f;
	const float RISE_HEIGHT = 1.0f;

	UILabel		m_lbValue;
	UIWidget	m_Widget;

	Camera			m_uiCamera;
	Vector3			m_v3StartPosition;
	float			m_fHeight;
	float			m_fTime;

	void Awake()
	{
		m_lbValue = transform.FindChild("Lb_Value").GetComponent<UILabel>();
		m_Widget = GetComponent<UIWidget>();
	}

	/// <summary>
	/// A critical hit is shown larger.
	/// </summary>
	public void ShowDamage(double p_dbDamage, CharacterBase p_Character, bool p_bCritical, eCharacter p_eCharacterType, Camera p_uiCamera, float p_fHeight)
	{
		m_lbValue.gameObject.SetActive(true);
		m_lbValue.text = UI_Menu.NumToUnitStr(p_dbDamage);
		transform.localScale = p_bCritical ? Vector3.one * 1.5f : Vector3.one;
		Begin(p_Character, p_uiCamera, p_fHeight);
	}

	public void ShowRecovery(double p_dbValue, CharacterBase p_Character, Camera p_uiCamera, float p_fHeight)
	{
		m_lbValue.gameObject.SetActive(true);
		m_lbValue.text = "+" + UI_Menu.NumToUnitStr(p_dbValue);
		transform.localScale = Vector3.one;
		Begin(p_Character, p_uiCamera, p_fHeight);
	}

	/// <summary>
	/// A mark with no number; the caller has set the mark's sprite.
	/// </summary>
	public void ShowEvasion(CharacterBase p_Character, eCharacter p_eCharacterType, Camera p_uiCamera, float p_fHeight)
	{
		m_lbValue.gameObject.SetActive(false);
		transform.localScale = Vector3.one;
		Begin(p_Character, p_uiCamera, p_fHeight);
	}

	void Begin(CharacterBase p_Character, Camera p_uiCamera, float p_fHeight)
	{
		m_uiCamera = p_uiCamera;
		m_fHeight = p_fHeight;
		m_fTime = 0f;
		m_v3StartPosition = p_Character.transform.position;
		m_Widget.alpha = 1f;
		Place(0f);
	}

	void Update()
	{
		m_fTime += Time.deltaTime;
		if (m_fTime >= SHOW_TIME)
		{
			gameObject.SetActive(false);
			return;
		}

		float fRate = m_fTime / SHOW_TIME;
		Place(fRate);
		// Fades over the second half of its time.
		m_Widget.alpha = (fRate < 0.5f) ? 1f : (1f - fRate) * 2f;
	}

	/// <summary>
	/// Over the character on screen, risen by the part of the time gone.
	/// </summary>
	void Place(float p_fRate)
	{
		if (m_uiCamera == null || Camera.main == null)
			return;

		Vector3 v3World = m_v3StartPosition + Vector3.up * (m_fHeight + RISE_HEIGHT * p_fRate);
		Vector3 v3Position = m_uiCamera.ViewportToWorldPoint(Camera.main.WorldToViewportPoint(v3World));
		v3Position.z = 0f;
		transform.position = v3Position;
	}
}
