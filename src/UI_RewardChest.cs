/*
 * Wraps a Spine skeleton on the reward chest. box_pop_up plays once, its completion starts
 * box_opne, and any event fired during box_opne sets m_bFinishOpenBox for the owning popup to poll
 * and clear.
 */
using System;
using UnityEngine;
using Spine;

public class UI_RewardChest : MonoBehaviour
{
    private Spine.Unity.SkeletonAnimation m_kSkeleotonAnimation;

	private Spine.AnimationState m_kAnimationState;

	private string m_CurStateName;

	public bool m_bFinishOpenBox;

	public void SetSpine()
	{
		this.m_bFinishOpenBox = false;
		this.m_kSkeleotonAnimation = base.GetComponent<Spine.Unity.SkeletonAnimation>();
		this.m_kAnimationState = this.m_kSkeleotonAnimation.state;
		// SetSpine must be called before SetAnimation, which uses the cached state.
		this.m_kAnimationState.Complete += new Spine.AnimationState.TrackEntryDelegate(this.OnComplete);
		this.m_kAnimationState.Event += new Spine.AnimationState.TrackEntryEventDelegate(this.OnEvent);
	}

	public void SetAnimation(string stateName)
	{
		this.m_CurStateName = stateName;
		this.m_kAnimationState.SetAnimation(0, stateName, false);
	}

	private void OnEvent(TrackEntry trackEntry, Spine.Event e)
	{
		if (trackEntry.Animation.Name.Equals("box_opne"))
		{
			this.m_bFinishOpenBox = true;
		}
	}

	private void OnComplete(TrackEntry trackEntry)
	{
		if (trackEntry.Animation.Name.Equals("box_pop_up"))
		{
			this.SetAnimation("box_opne");
		}
	}
}
