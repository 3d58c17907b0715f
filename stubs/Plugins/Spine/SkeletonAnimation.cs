// Stand-in for the Spine runtime's Spine.Unity.SkeletonAnimation: the component that plays a skeleton's
// animations, advancing its AnimationState by the scaled frame time each Update. The skeleton's art and
// data are not shipped, so each animation it is asked for is known by name only: it lasts
// UnknownAnimationSeconds and carries one key event at its end, so the code listening to a track's events
// and to its end hears both.
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		/// <summary>How long an animation of the skeleton lasts, in seconds.</summary>
		public static float UnknownAnimationSeconds = 1f;

		readonly Dictionary<string, Animation> m_animations = new Dictionary<string, Animation>();
		AnimationState m_state;

		public AnimationState state => m_state ?? (m_state = new AnimationState(FindAnimation));

		Animation FindAnimation(string name)
		{
			if (!m_animations.TryGetValue(name, out Animation animation))
			{
				animation = new Animation(name, UnknownAnimationSeconds);
				animation.Events.Add(new Event(UnknownAnimationSeconds, new EventData(name)));
				m_animations.Add(name, animation);
			}
			return animation;
		}

		void Update()
		{
			state.Update(Time.deltaTime);
		}
	}
}
