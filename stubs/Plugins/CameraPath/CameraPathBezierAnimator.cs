// Stand-in for the Camera Path plug-in's CameraPathBezierAnimator: moves along a path over the host's
// frames. Playing, its position on the path (0 at the start, 1 at the end) advances by the scaled frame
// time over pathTime seconds, then it stops at the end. The path's art is not shipped, so only the
// position along it is kept.
using UnityEngine;

public class CameraPathBezierAnimator : MonoBehaviour
{
	/// <summary>Seconds from the start of the path to its end.</summary>
	public float pathTime = 10f;

	public bool isPlaying { get; private set; }

	/// <summary>Where on the path the animator is, 0 to 1.</summary>
	public float percentage { get; private set; }

	public void Play()
	{
		isPlaying = true;
	}

	public void Pause()
	{
		isPlaying = false;
	}

	public void Seek(float value)
	{
		percentage = Mathf.Clamp01(value);
	}

	void Update()
	{
		if (!isPlaying)
			return;
		percentage = pathTime > 0f ? Mathf.Clamp01(percentage + Time.deltaTime / pathTime) : 1f;
		if (percentage >= 1f)
			isPlaying = false;
	}
}
