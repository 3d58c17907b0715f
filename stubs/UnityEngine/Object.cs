// Stand-in for UnityEngine.Object: the base of every engine object. A destroyed object compares equal
// to null (overloaded ==/!= and the implicit bool), as the scripts rely on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		int m_InstanceId = ++s_NextId;
		string m_Name;
		internal bool m_Destroyed;

		public string name
		{
			get => GetName();
			set => SetName(value);
		}

		internal virtual string GetName() => m_Name ?? "";
		internal virtual void SetName(string value) { m_Name = value; }

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() => m_InstanceId;

		internal static bool IsAlive(Object o) => (object)o != null && !o.m_Destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aliveA = IsAlive(a), aliveB = IsAlive(b);
			// Once either side is destroyed, this stub checks only whether the objects are alive,
			// so two different destroyed objects compare equal. Unity compares two non-null
			// references by instance id, so those two would stay unequal.
			if (!aliveA || !aliveB) return !aliveA && !aliveB;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => IsAlive(o);

		public override bool Equals(object other) => other is Object o ? this == o : (other == null && !IsAlive(this));
		public override int GetHashCode() => m_InstanceId;
		public override string ToString() => $"{name} ({GetType().FullName})";

		// Destroying
		public static void Destroy(Object obj) => Runtime.Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) => Runtime.Destroy(obj, t);
		public static void DestroyObject(Object obj) => Runtime.Destroy(obj, 0f);
		public static void DestroyObject(Object obj, float t) => Runtime.Destroy(obj, t);
		public static void DestroyImmediate(Object obj) => Runtime.DestroyNow(obj);
		/// <summary>
		/// allowDestroyingAssets is ignored here, so an asset is destroyed either way. Unity
		/// refuses to destroy an asset unless this argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Runtime.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target) => Runtime.KeepOnLoad(target);

		// Cloning
		public static Object Instantiate(Object original) => Runtime.Instantiate(original, null, false, null, null);
		public static Object Instantiate(Object original, Transform parent) => Runtime.Instantiate(original, parent, false, null, null);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Runtime.Instantiate(original, parent, instantiateInWorldSpace, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Runtime.Instantiate(original, null, true, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Runtime.Instantiate(original, parent, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Runtime.Instantiate(original, null, false, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Runtime.Instantiate(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Runtime.Instantiate(original, parent, worldPositionStays, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Runtime.Instantiate(original, null, true, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Runtime.Instantiate(original, parent, true, position, rotation);

		// Finding
		public static Object FindObjectOfType(Type type)
		{
			foreach (var o in Runtime.FindObjects(type, false)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type) => Runtime.FindObjects(type, false).ToArray();
		public static T[] FindObjectsOfType<T>() where T : Object => Runtime.FindObjects(typeof(T), false).ConvertAll(o => (T)o).ToArray();
		public static Object[] FindObjectsOfTypeAll(Type type) => Runtime.FindObjects(type, true).ToArray();

		internal virtual Object CloneAsset()
		{
			var copy = (Object)MemberwiseClone();
			copy.m_InstanceId = ++s_NextId;
			return copy;
		}
	}

	public enum HideFlags
	{
		None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
		DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
	}
}
