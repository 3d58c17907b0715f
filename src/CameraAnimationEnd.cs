using UnityEngine;

/// <summary>
/// Sits on the camera's animator: the "CameraAnimationEnd" event at the end of a camera clip tells
/// the CameraManager that the clip is over, so the camera follows the hero again.
/// </summary>
public class CameraAnimationEnd : MonoBehaviour
{
	CameraManager m_CameraManager;

	public CameraManager cameraManager
	{
		get { return m_CameraManager; }
		set { m_CameraManager = value; }
	}

	/// <summary>
	/// The animation event.
	/// </summary>
	public void CameraAnimationEndEvent()
	{
		if (m_CameraManager != null)
		{
			m_CameraManager.CameraAnimationEnd();
		}
	}
}
