using UnityEngine;

/// <summary>
/// Animation component of a character model; DPadMovePlayer looks it up on the character
/// controller's object. It finds the model's clips, and bEventEnd tells that the clip it played
/// last has finished (an NPC leaves its spawn stand-by when its "Spawn" clip ends).
/// </summary>
public class KSAnimation : MonoBehaviour
{
	public bool bEventEnd;

	Animation m_Animation;
	string m_strPlaying;

	Animation ModelAnimation
	{
		get
		{
			if (m_Animation == null)
			{
				m_Animation = GetComponentInChildren<Animation>();
			}
			return m_Animation;
		}
	}

	/// <summary>
	/// The model's clip of that name, or null when the model has none.
	/// </summary>
	public AnimationClip GetAnimationClip(string p_strName)
	{
		Animation animation = ModelAnimation;
		return animation != null ? animation.GetClip(p_strName) : null;
	}

	/// <summary>
	/// Plays a clip of the model; bEventEnd turns true when it has finished.
	/// </summary>
	public bool Play(string p_strName)
	{
		Animation animation = ModelAnimation;
		if (animation == null || animation.GetClip(p_strName) == null)
		{
			return false;
		}
		bEventEnd = false;
		m_strPlaying = p_strName;
		return animation.Play(p_strName);
	}

	void Update()
	{
		if (m_strPlaying == null || bEventEnd)
		{
			return;
		}
		Animation animation = ModelAnimation;
		if (animation == null || animation.IsPlaying(m_strPlaying) == false)
		{
			bEventEnd = true;
		}
	}
}
