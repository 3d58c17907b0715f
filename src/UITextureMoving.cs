using UnityEngine;

/// <summary>
/// Scrolls a texture widget up or down without end (the trial tower lobby's chains): it moves by
/// its own height and starts over. dir 0 moves it down, 1 up; it moves while bStart is set.
/// </summary>
public class UITextureMoving : MonoBehaviour
{
	public int		dir = 0;
	public bool		bStart = false;
	public float	speed = 40f;

	UIWidget		m_Widget;
	Vector3			m_v3Origin;
	float			m_fOffset;

	void Awake()
	{
		m_Widget = GetComponent<UIWidget>();
		m_v3Origin = transform.localPosition;
	}

	void Update()
	{
		if (bStart == false || m_Widget.height <= 0)
			return;

		m_fOffset = Mathf.Repeat(m_fOffset + speed * Time.deltaTime, m_Widget.height);
		float fY = (dir == 1) ? m_fOffset : -m_fOffset;
		transform.localPosition = m_v3Origin + new Vector3(0f, fY, 0f);
	}
}
