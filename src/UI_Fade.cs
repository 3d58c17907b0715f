/*
 * Full-screen fade driven by a TweenAlpha on the Sp_Layer child. Init picks the direction: IN
 * fades the layer from opaque to clear after a 0.2 second delay, OUT fades it to opaque with no
 * delay, and DARK holds it opaque. The optional callback is added to the tween's finish event for
 * IN and OUT only.
 */
using UnityEngine;

public class UI_Fade : BaseUIComponent
{
	public enum eSTATE
	{
		IN,
		OUT,
		DARK,
	}

	eSTATE m_State;
	readonly float m_fDelay = 0.2f;
	readonly float m_fDuration = 0.3f;

	public void Init(eSTATE eState, EventDelegate.Callback callback = null)
	{
		TweenAlpha tweenAlpha = transform.Find("Sp_Layer").GetComponent<TweenAlpha>();
		m_State = eState;

		switch (eState)
		{
		case eSTATE.IN:
			tweenAlpha.from = 1f;
			tweenAlpha.to = 0f;
			tweenAlpha.duration = m_fDuration;
			tweenAlpha.delay = m_fDelay;
			tweenAlpha.PlayForward();
			if (callback != null)
			{
				// Uses Add rather than Set, so callbacks from earlier Init calls on the same tween
				// stay attached.
				EventDelegate.Add(tweenAlpha.onFinished, callback);
			}
			break;
		case eSTATE.OUT:
			tweenAlpha.from = 0f;
			tweenAlpha.to = 1f;
			tweenAlpha.duration = m_fDuration;
			tweenAlpha.delay = 0f;
			tweenAlpha.PlayForward();
			if (callback != null)
			{
				EventDelegate.Add(tweenAlpha.onFinished, callback);
			}
			break;
		case eSTATE.DARK:
			tweenAlpha.from = 1f;
			tweenAlpha.to = 1f;
			tweenAlpha.duration = m_fDuration;
			tweenAlpha.delay = 0f;
			tweenAlpha.PlayForward();
			break;
		}
	}

	void SetEnd()
	{
	}
}
