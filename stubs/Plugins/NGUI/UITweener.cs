// Stand-in for NGUI's UITweener: the base of the tweens. While enabled it moves a factor from 0 to 1
// (or back) over duration seconds after delay, one step per engine frame (real time when
// ignoreTimeScale, else scaled time), hands the factor (shaped by animationCurve when set) to the
// tween, and when a one-way run ends it stops and runs onFinished. Loop starts over; PingPong turns back.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float m_factor;
	float m_direction = 1f;
	float m_delayLeft;
	bool m_started;

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!m_started)
		{
			m_started = true;
			m_delayLeft = delay;
		}
		if (m_delayLeft > 0f)
		{
			m_delayLeft -= delta;
			if (m_delayLeft > 0f) return;
			delta = -m_delayLeft;
		}

		m_factor += (duration > 0f ? delta / duration : 1f) * m_direction;

		if (style == Style.Loop)
		{
			if (m_factor > 1f) m_factor -= Mathf.Floor(m_factor);
			else if (m_factor < 0f) m_factor += Mathf.Ceil(-m_factor);
		}
		else if (style == Style.PingPong)
		{
			if (m_factor > 1f)
			{
				m_factor = 1f - (m_factor - Mathf.Floor(m_factor));
				m_direction = -m_direction;
			}
			else if (m_factor < 0f)
			{
				m_factor = -m_factor - Mathf.Floor(-m_factor);
				m_direction = -m_direction;
			}
		}

		bool atEnd = m_direction > 0f ? m_factor >= 1f : m_factor <= 0f;
		if (style == Style.Once && (duration <= 0f || atEnd))
		{
			m_factor = Mathf.Clamp01(m_factor);
			Sample(m_factor, true);
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
		else
		{
			Sample(m_factor, false);
		}
	}

	public void SetOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Set(onFinished, del);
	}

	public void Sample(float factor, bool isFinished)
	{
		float value = Mathf.Clamp01(factor);
		if (animationCurve != null) value = animationCurve.Evaluate(value);
		OnUpdate(value, isFinished);
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		m_direction = forward ? 1f : -1f;
		enabled = true;
	}

	// Back to where the current direction starts, shown at once; the delay counts again.
	public void ResetToBeginning()
	{
		m_started = false;
		m_factor = m_direction < 0f ? 1f : 0f;
		Sample(m_factor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
