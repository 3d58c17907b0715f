using UnityEngine;

/// <summary>
/// Tells when the action of its object (the effect or animation that plays when the object is
/// switched on) has finished: FuncEvent is raised m_fFinishTime seconds after the object is
/// enabled, or at once when the animation's own event calls OnActionFinished.
/// </summary>
public class ActionFinished : MonoBehaviour
{
	public delegate void FuncDelegate();
	public event FuncDelegate FuncEvent;

	// The length of the action in seconds.
	public float m_fFinishTime = 1.0f;

	// In real time: the gacha show plays while the shop's indicator holds the game's time.
	void OnEnable()
	{
		StartCoroutine(FinishAfter());
	}

	System.Collections.IEnumerator FinishAfter()
	{
		yield return new WaitForSecondsRealtime(m_fFinishTime);
		OnActionFinished();
	}

	void OnDisable()
	{
		StopAllCoroutines();
	}

	public void OnActionFinished()
	{
		StopAllCoroutines();

		if (FuncEvent != null)
		{
			FuncEvent();
		}
	}
}
