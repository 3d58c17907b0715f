// Stand-in for NGUI's SpringPanel: glides a panel's local position to a target, closing a share of the
// gap each engine frame (the larger strength, the faster), while the clip offset moves the other way so
// the clip window stays in place; stops on the target.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = NGUITools.Find<SpringPanel>(go);
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		float t = 1f - Mathf.Exp(-strength * Time.unscaledDeltaTime);
		Vector3 after = before + (target - before) * t;
		bool arrived = (target - after).sqrMagnitude < 0.0001f;
		if (arrived) after = target;
		transform.localPosition = after;
		UIPanel panel = NGUITools.Find<UIPanel>(gameObject);
		if (panel != null)
		{
			Vector3 moved = after - before;
			panel.clipOffset = new Vector2(panel.clipOffset.x - moved.x, panel.clipOffset.y - moved.y);
		}
		if (arrived) enabled = false;
	}
}
