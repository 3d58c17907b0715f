/*
 * Immutable holder of three byte-sized animation blend values. They are set once in the
 * constructor and exposed through read-only properties, so each value is limited to 0–255.
 */
using UnityEngine;


public sealed class AniBlendInfo
{
	private byte	m_BlendingTime;
	private byte	m_TransitionDuration;
	private byte	m_NormalizedTime;

	public AniBlendInfo(byte blend, byte trans, byte normal)
	{
		m_BlendingTime = blend;
		m_TransitionDuration = trans;
		m_NormalizedTime = normal;
	}

	public byte blendingTime
	{
		get { return m_BlendingTime; }
	}

	public byte transDuration
	{
		get { return m_TransitionDuration; }
	}

	public byte normalizedTime
	{
		get { return m_NormalizedTime; }
	}
}
