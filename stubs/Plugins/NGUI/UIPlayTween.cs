// Stand-in for NGUI's UIPlayTween: plays every tween on its target object (this object unless set),
// and on the target's children when includeChildren, from the start of the chosen direction.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	GameObject m_tweenTarget;

	public bool includeChildren;

	public GameObject tweenTarget
	{
		get { return m_tweenTarget != null ? m_tweenTarget : gameObject; }
		set { m_tweenTarget = value; }
	}

	public void Play(bool forward)
	{
		GameObject target = tweenTarget;
		UITweener[] tweens = includeChildren ? target.GetComponentsInChildren<UITweener>(true) : target.GetComponents<UITweener>();
		foreach (UITweener tween in tweens)
		{
			tween.Play(forward);
			tween.ResetToBeginning();
		}
	}
}
