using UnityEngine;

/// <summary>
/// The on-screen stick that moves the hero. A touch on the pad sets its centre where the finger
/// went down; dragging away gives the direction, full at the pad's radius. The arrow keys (and
/// W, A, S, D) push the stick as well. DPadMovePlayer reads GetDirection every frame and turns
/// it by the camera; CameraManager follows the hero faster while the pad is pressed.
/// </summary>
public class UI_DPad : BaseUIComponent
{
	const float PAD_RADIUS = 80f;

	/// <summary>
	/// Whether the stick is held (by a touch or a key).
	/// </summary>
	public bool bPressed { get; private set; }

	Transform	m_tfThumb;
	Vector3		m_v3ThumbOrigin;
	Vector3		m_v3PressPosition;
	bool		m_bTouch;
	Vector2		m_v2Direction;
	GameObject	m_goHero;

	void Awake()
	{
		GameObject goPad = transform.FindChild("Sp_Pad").gameObject;
		m_tfThumb = goPad.transform.FindChild("Sp_Thumb");
		m_v3ThumbOrigin = m_tfThumb.localPosition;

		UIEventListener.Get(goPad).onPress += OnPressPad;
	}

	void OnDisable()
	{
		DoRelease();
	}

	void Update()
	{
		Vector2 v2Direction = Vector2.zero;

		if (m_bTouch)
		{
			Vector3 v3Drag = Input.mousePosition - m_v3PressPosition;
			v2Direction = new Vector2(v3Drag.x, v3Drag.y) / PAD_RADIUS;
		}

		if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))		v2Direction.y += 1f;
		if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))		v2Direction.y -= 1f;
		if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))	v2Direction.x += 1f;
		if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))		v2Direction.x -= 1f;

		// Without a hero there is nothing to move.
		if (m_goHero == null)
		{
			v2Direction = Vector2.zero;
		}

		if (v2Direction.sqrMagnitude > 1f)
		{
			v2Direction.Normalize();
		}

		m_v2Direction = v2Direction;
		bPressed = m_bTouch || v2Direction != Vector2.zero;
		m_tfThumb.localPosition = m_v3ThumbOrigin + new Vector3(v2Direction.x, v2Direction.y, 0f) * PAD_RADIUS;
	}

	void OnPressPad(GameObject p_go, bool p_bPressed)
	{
		m_bTouch = p_bPressed;
		m_v3PressPosition = Input.mousePosition;
		if (p_bPressed == false)
		{
			DoRelease();
		}
	}

	/// <summary>
	/// The stick's direction: x to the right, y up, its length up to 1.
	/// </summary>
	public Vector2 GetDirection()
	{
		return m_v2Direction;
	}

	/// <summary>
	/// The hero the stick moves.
	/// </summary>
	public void SetHero(GameObject p_goHero)
	{
		m_goHero = p_goHero;
	}

	/// <summary>
	/// Lets go of the stick: no direction is held over (the pad hidden, a match starting).
	/// </summary>
	public void DoRelease()
	{
		m_bTouch = false;
		bPressed = false;
		m_v2Direction = Vector2.zero;
		if (m_tfThumb != null)
		{
			m_tfThumb.localPosition = m_v3ThumbOrigin;
		}
	}
}
