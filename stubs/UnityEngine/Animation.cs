// Stand-in for the legacy UnityEngine.Animation (with AnimationState, AnimationClip, WrapMode,
// PlayMode, QueueMode): keeps its clips and which one plays; nothing moves. A clip counts as playing
// until its length has passed (looping clips until stopped).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_States = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool animatePhysics { get; set; }
		public AnimationCullingType cullingType { get; set; }

		public AnimationState this[string name] => m_States.Find(s => s.name == name);
		public IEnumerator GetEnumerator() => new List<AnimationState>(m_States).GetEnumerator();
		public int GetClipCount() => m_States.Count;
		public AnimationClip GetClip(string name) => this[name]?.clip;

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			m_States.Add(new AnimationState(newName, clip));
			if ((object)this.clip == null) this.clip = clip;
		}
		/// <summary>
		/// The frame range is ignored here, whereas Unity cuts the clip to those frames.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) => AddClip(clip, newName);
		public void RemoveClip(string clipName) => m_States.RemoveAll(s => s.name == clipName);
		public void RemoveClip(AnimationClip clip) => m_States.RemoveAll(s => s.clip == clip);

		public bool isPlaying => m_States.Exists(s => s.IsPlaying(wrapMode));
		public bool IsPlaying(string name) => this[name]?.IsPlaying(wrapMode) ?? false;

		public bool Play() => (object)clip != null && Play(this[clip.name] != null ? clip.name : FirstNameOf(clip));
		public bool Play(PlayMode mode) => Play();
		public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
		public bool Play(string animation, PlayMode mode)
		{
			var st = this[animation];
			if (st == null) return false;
			// Every other state stops whatever the PlayMode or layer, whereas Unity's
			// StopSameLayer stops only states on the same layer.
			foreach (var s in m_States) if (s != st) s.m_Playing = false;
			st.Start();
			return true;
		}
		string FirstNameOf(AnimationClip c) => m_States.Find(s => s.clip == c)?.name ?? c.name;
		/// <summary>
		/// The fade length is ignored and the switch is instant, whereas Unity fades over that
		/// time.
		/// </summary>
		public void CrossFade(string animation) => Play(animation);
		public void CrossFade(string animation, float fadeLength) => Play(animation);
		public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation, mode);
		/// <summary>
		/// Plays at once instead of after the current animation, and returns the named state
		/// itself, whereas Unity queues a new copy of the state and returns that.
		/// </summary>
		public AnimationState PlayQueued(string animation) { Play(animation); return this[animation]; }
		public AnimationState PlayQueued(string animation, QueueMode queue) => PlayQueued(animation);
		public AnimationState CrossFadeQueued(string animation) => PlayQueued(animation);
		public AnimationState CrossFadeQueued(string animation, float fadeLength) => PlayQueued(animation);
		/// <summary>
		/// Blend and Sample do nothing here, whereas in Unity they change state weights and pose
		/// the object.
		/// </summary>
		public void Blend(string animation) { }
		public void Blend(string animation, float targetWeight) { }
		public void Blend(string animation, float targetWeight, float fadeLength) { }
		public void Stop() { foreach (var s in m_States) s.m_Playing = false; }
		public void Stop(string name) { var s = this[name]; if (s != null) s.m_Playing = false; }
		public void Rewind() { foreach (var s in m_States) s.Start(); }
		public void Rewind(string name) => this[name]?.Start();
		public void Sample() { }
	}

	public sealed class AnimationState
	{
		internal bool m_Playing;
		float m_StartTime;

		internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }

		public string name { get; set; }
		public AnimationClip clip { get; }
		public bool enabled { get => m_Playing; set => m_Playing = value; }
		public float weight { get; set; } = 1f;
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float length => clip == null ? 0f : clip.length;
		public float time { get => m_Playing ? (Time.time - m_StartTime) * speed : 0f; set => m_StartTime = Time.time - (speed != 0f ? value / speed : 0f); }
		public float normalizedTime { get => length > 0f ? time / length : 1f; set => time = value * length; }

		internal void Start() { m_Playing = true; m_StartTime = Time.time; }
		internal bool IsPlaying(WrapMode owner)
		{
			if (!m_Playing) return false;
			var mode = wrapMode != WrapMode.Default ? wrapMode : clip != null && clip.wrapMode != WrapMode.Default ? clip.wrapMode : owner;
			if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
			return time < length;
		}
	}

	public class AnimationClip : Object
	{
		readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
		public float length { get; set; }
		public float frameRate { get; set; } = 60f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; }
		public bool empty => length <= 0f;
		public Bounds localBounds { get; set; }
		public AnimationEvent[] events { get => m_Events.ToArray(); set { m_Events.Clear(); if (value != null) m_Events.AddRange(value); } }
		public void AddEvent(AnimationEvent evt) => m_Events.Add(evt);
		public void SampleAnimation(GameObject go, float time) { }
		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve) { }
	}

	public sealed class AnimationEvent
	{
		public string functionName { get; set; }
		public float time { get; set; }
		public string stringParameter { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }
	public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }
}
