// Stand-in for UnityEngine.AnimationCurve and Keyframe: a curve through keys, evaluated as cubic
// Hermite segments using each key's tangents.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	[Serializable]
	public class AnimationCurve
	{
		List<Keyframe> m_Keys = new List<Keyframe>();

		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get => m_Keys.ToArray();
			set { m_Keys = new List<Keyframe>(value ?? new Keyframe[0]); m_Keys.Sort((a, b) => a.time.CompareTo(b.time)); }
		}
		public int length => m_Keys.Count;
		public Keyframe this[int index] => m_Keys[index];
		public WrapMode preWrapMode { get; set; }
		public WrapMode postWrapMode { get; set; }

		public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
		public int AddKey(Keyframe key)
		{
			// A key at a time already taken goes in after it, whereas Unity refuses it and returns
			// -1.
			int i = m_Keys.FindIndex(k => k.time > key.time);
			if (i < 0) i = m_Keys.Count;
			m_Keys.Insert(i, key);
			return i;
		}
		public void RemoveKey(int index) => m_Keys.RemoveAt(index);
		public int MoveKey(int index, Keyframe key) { m_Keys.RemoveAt(index); return AddKey(key); }

		public float Evaluate(float time)
		{
			if (m_Keys.Count == 0) return 0f;
			// The end values hold past both ends whatever preWrapMode and postWrapMode say,
			// whereas Unity loops or ping-pongs the curve for those modes.
			if (time <= m_Keys[0].time) return m_Keys[0].value;
			var last = m_Keys[m_Keys.Count - 1];
			if (time >= last.time) return last.value;
			int i = 1;
			while (m_Keys[i].time < time) i++;
			var a = m_Keys[i - 1];
			var b = m_Keys[i];
			float dt = b.time - a.time;
			float t = (time - a.time) / dt;
			float t2 = t * t, t3 = t2 * t;
			float h00 = 2f * t3 - 3f * t2 + 1f, h10 = t3 - 2f * t2 + t, h01 = -2f * t3 + 3f * t2, h11 = t3 - t2;
			return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
		}

		// Gives the key one tangent on both sides: the slope between its neighbours.
		public void SmoothTangents(int index, float weight)
		{
			if (index < 0 || index >= m_Keys.Count) return;
			var prev = m_Keys[Math.Max(0, index - 1)];
			var next = m_Keys[Math.Min(m_Keys.Count - 1, index + 1)];
			float dt = next.time - prev.time;
			float slope = dt > 0f ? (next.value - prev.value) / dt : 0f;
			var k = m_Keys[index];
			k.inTangent = k.outTangent = slope;
			m_Keys[index] = k;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
		}
		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
			new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
	}
}
