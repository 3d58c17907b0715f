// Stand-in for the Spine runtime's Spine.AnimationState and Spine.TrackEntry: the animations playing on a
// skeleton's tracks. Update advances every track by the given time, raises Event for each key event the
// time passes and Complete each time a track reaches its animation's end (every loop for a looping one;
// a track that does not loop then holds its last frame).
using System;
using System.Collections.Generic;

namespace Spine
{
	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

		public event TrackEntryDelegate Complete;
		public event TrackEntryEventDelegate Event;

		readonly Func<string, Animation> m_findAnimation;
		readonly List<TrackEntry> m_tracks = new List<TrackEntry>();

		internal AnimationState(Func<string, Animation> findAnimation)
		{
			m_findAnimation = findAnimation;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var entry = new TrackEntry(m_findAnimation(animationName), loop);
			while (m_tracks.Count <= trackIndex)
				m_tracks.Add(null);
			m_tracks[trackIndex] = entry;
			return entry;
		}

		public void Update(float delta)
		{
			for (int i = 0; i < m_tracks.Count; i++)
			{
				TrackEntry entry = m_tracks[i];
				if (entry == null)
					continue;
				float from = entry.TrackTime, to = from + delta, duration = entry.Animation.Duration;
				entry.TrackTime = to;
				bool loop = entry.Loop && duration > 0f;
				// Each pass over the animation (k-th loop) raises the events the window covers, then
				// Complete if the window reaches the pass's end; a handler that replaces the track stops it.
				int last = loop ? (int)Math.Floor(to / duration) : 0;
				for (int k = loop ? (int)Math.Floor(from / duration) : 0; k <= last && m_tracks[i] == entry; k++)
				{
					float start = from - k * duration, end = to - k * duration;
					if (!loop && start >= duration)
						break;
					foreach (Event e in entry.Animation.Events)
					{
						if (e.Time > start && e.Time <= end && m_tracks[i] == entry)
							Event?.Invoke(entry, e);
					}
					if (end >= duration && m_tracks[i] == entry)
						Complete?.Invoke(entry);
				}
			}
		}
	}

	public class TrackEntry
	{
		internal TrackEntry(Animation animation, bool loop)
		{
			Animation = animation;
			Loop = loop;
		}

		public Animation Animation { get; }

		internal bool Loop { get; }

		/// <summary>Seconds since the track started this animation.</summary>
		internal float TrackTime { get; set; }
	}
}
