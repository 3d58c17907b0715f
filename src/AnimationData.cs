using UnityEngine;

/// <summary>
/// Serializable, so the fields that are not hidden can be edited in the Unity Inspector.
/// </summary>
[System.Serializable]
public class AnimationData
{
    public AnimationData () {}
    
	public string clipName;
	public AnimationClip clip;
	public float speed = 1.0f;
	public WrapMode wrapMode;
	
	// Transition duration is used when the animation is called through CrossFade,
	// usually the default of 0.3 is used but some animations should be blended slower (e.g. running).
	// If transitionDuration is set to a negative number the transitionTime is taken from AnimationControllerParameters.
	public float transitionDuration = -1.0f;
	
	
	/// <summary>
	/// Hidden from the Inspector, but it is still serialized because the field is public.
	/// </summary>
	[HideInInspector]
	public int timesPlayed = 0;
	
	// Animation hash value that is used to feed the AnimationController's state machine.
	[HideInInspector]
	public int stateHash = 0;	
}
