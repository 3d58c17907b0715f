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

	void OnEnable()
	{
		Invoke("OnActionFinished", m_fFinishTime);
	}

	void OnDisable()
	{
		CancelInvoke("OnActionFinished");
	}

	public void OnActionFinished()
	{
		CancelInvoke("OnActionFinished");

		if (FuncEvent != null)
		{
			FuncEvent();
		}
	}
}
