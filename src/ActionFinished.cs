using System;
using UnityEngine;

/// <summary>
/// Sits on an object that plays a timed action (a gacha anchor's summon effect): each time the object
/// is shown, the action runs for m_fActionTime seconds and then FuncEvent is raised.
/// </summary>
public class ActionFinished : MonoBehaviour
{
	public event Action FuncEvent;

	[SerializeField]
	private float m_fActionTime = 1.0f;

	void OnEnable()
	{
		Invoke("OnActionFinished", m_fActionTime);
	}

	void OnDisable()
	{
		CancelInvoke("OnActionFinished");
	}

	void OnActionFinished()
	{
		if (FuncEvent != null)
		{
			FuncEvent();
		}
	}
}
