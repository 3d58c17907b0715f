// Stand-in for UnityEngine.Animator (with RuntimeAnimatorController, AnimatorStateInfo,
// AnimatorCullingMode, AnimatorUpdateMode): keeps its parameters and the state last played per layer;
// nothing moves. A state counts one second long, so normalizedTime passes 1 a second after it starts.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
		readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
		readonly HashSet<int> m_Triggers = new HashSet<int>();
		readonly Dictionary<int, (int hash, float start)> m_States = new Dictionary<int, (int, float)>();

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public Avatar avatar { get; set; }
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		public bool isInitialized => runtimeAnimatorController != null;
		public int layerCount => 1;
		public bool hasBoundPlayables => false;

		public static int StringToHash(string name)
		{
			unchecked
			{
				int h = (int)2166136261;
				foreach (char c in name ?? "") h = (h ^ c) * 16777619;
				return h;
			}
		}

		public void SetFloat(string name, float value) => m_Floats[StringToHash(name)] = value;
		public void SetFloat(int id, float value) => m_Floats[id] = value;
		/// <summary>
		/// dampTime and deltaTime are ignored and the value is set at once, whereas Unity eases
		/// toward it over dampTime.
		/// </summary>
		public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(name, value);
		public float GetFloat(string name) => GetFloat(StringToHash(name));
		public float GetFloat(int id) => m_Floats.TryGetValue(id, out var v) ? v : 0f;
		public void SetInteger(string name, int value) => m_Ints[StringToHash(name)] = value;
		public void SetInteger(int id, int value) => m_Ints[id] = value;
		public int GetInteger(string name) => GetInteger(StringToHash(name));
		public int GetInteger(int id) => m_Ints.TryGetValue(id, out var v) ? v : 0;
		public void SetBool(string name, bool value) => m_Bools[StringToHash(name)] = value;
		public void SetBool(int id, bool value) => m_Bools[id] = value;
		public bool GetBool(string name) => GetBool(StringToHash(name));
		public bool GetBool(int id) => m_Bools.TryGetValue(id, out var v) && v;
		/// <summary>
		/// Triggers stay set until ResetTrigger because nothing here consumes them, whereas in
		/// Unity a transition that uses a trigger resets it.
		/// </summary>
		public void SetTrigger(string name) => m_Triggers.Add(StringToHash(name));
		public void SetTrigger(int id) => m_Triggers.Add(id);
		public void ResetTrigger(string name) => m_Triggers.Remove(StringToHash(name));
		public void ResetTrigger(int id) => m_Triggers.Remove(id);

		public void Play(string stateName) => Play(StringToHash(stateName), -1, 0f);
		public void Play(string stateName, int layer) => Play(StringToHash(stateName), layer, 0f);
		public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			// An infinite normalizedTime, and the 0 that the string overloads pass, restart the
			// state from zero, whereas Unity's default of negative infinity leaves an already
			// playing state's time alone.
			m_States[layer < 0 ? 0 : layer] = (stateNameHash, Time.time - (float.IsInfinity(normalizedTime) ? 0f : normalizedTime));
		}
		public void CrossFade(string stateName, float transitionDuration) => Play(stateName);
		public void CrossFade(string stateName, float transitionDuration, int layer) => Play(stateName, layer);
		public void CrossFade(string stateName, float transitionDuration, int layer, float normalizedTime) => Play(stateName, layer, normalizedTime);
		public void CrossFade(int stateNameHash, float transitionDuration, int layer, float normalizedTime) => Play(stateNameHash, layer, normalizedTime);
		public void CrossFadeInFixedTime(string stateName, float transitionDuration) => Play(stateName);

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (!m_States.TryGetValue(layerIndex, out var s)) return new AnimatorStateInfo(0, 1f);
			return new AnimatorStateInfo(s.hash, (Time.time - s.start) * speed);
		}
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
		/// <summary>
		/// CrossFade switches at once, so no transition ever shows here, whereas Unity reports true
		/// while a cross-fade runs.
		/// </summary>
		public bool IsInTransition(int layerIndex) => false;
		public int GetLayerIndex(string layerName) => layerName == "Base Layer" ? 0 : -1;
		public string GetLayerName(int layerIndex) => "Base Layer";
		public float GetLayerWeight(int layerIndex) => 1f;
		public void SetLayerWeight(int layerIndex, float weight) { }
		public void Rebind() { m_States.Clear(); }
		public void Update(float deltaTime) { }
		public void StopPlayback() { }
		public void StartPlayback() { }
	}

	public struct AnimatorStateInfo
	{
		readonly int m_Hash;
		readonly float m_Time;

		internal AnimatorStateInfo(int hash, float normalizedTime) { m_Hash = hash; m_Time = normalizedTime; }

		public int fullPathHash => m_Hash;
		public int shortNameHash => m_Hash;
		public int nameHash => m_Hash;
		public float normalizedTime => m_Time;
		public float length => 1f;
		public float speed => 1f;
		public bool loop => false;
		public int tagHash => 0;
		public bool IsName(string name) => Animator.StringToHash(name) == m_Hash;
		public bool IsTag(string tag) => false;
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips => new AnimationClip[0];
	}

	public class Avatar : Object
	{
		public bool isValid => true;
		public bool isHuman => false;
	}

	public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
	public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
}
