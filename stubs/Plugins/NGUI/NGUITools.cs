// Stand-in for NGUI's NGUITools: helpers on game objects used by the UI code.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	// A copy of the prefab made a child of parent, at the parent's origin with unit scale, on its layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? Object.Instantiate(prefab) : new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	// The active children of t, in child order.
	internal static List<Transform> ActiveChildren(Transform t)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf) list.Add(child);
		}
		return list;
	}

	// The component of type T that the object already has, or null; never adds one.
	internal static T Find<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		T[] found = go.GetComponents<T>();
		return found.Length > 0 ? found[0] : null;
	}
}
