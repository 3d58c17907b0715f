// Stand-in for the Spine runtime's Spine.Animation, Spine.Event and Spine.EventData: an animation's name,
// length and the key events on its timeline.
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		public Animation(string name, float duration)
		{
			Name = name;
			Duration = duration;
		}

		public string Name { get; }

		public float Duration { get; }

		/// <summary>The key events on the timeline, by time.</summary>
		internal List<Event> Events { get; } = new List<Event>();
	}

	public class EventData
	{
		public EventData(string name)
		{
			Name = name;
		}

		public string Name { get; }
	}

	public class Event
	{
		public Event(float time, EventData data)
		{
			Time = time;
			Data = data;
		}

		public float Time { get; }

		public EventData Data { get; }
	}
}
