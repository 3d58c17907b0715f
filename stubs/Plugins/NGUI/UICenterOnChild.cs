// Stand-in for NGUI's UICenterOnChild: on a scroll view's content, springs the enclosing panel so that
// a chosen child comes to the centre of the panel's clip window.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;

	public void CenterOn(Transform target)
	{
		if (target == null) return;
		UIPanel panel = null;
		for (Transform t = transform; t != null && panel == null; t = t.parent)
			panel = NGUITools.Find<UIPanel>(t.gameObject);
		if (panel == null) return;
		Transform pt = panel.transform;
		Vector3 inPanel = pt.InverseTransformPoint(target.position);
		Vector2 centre = new Vector2(panel.baseClipRegion.x + panel.clipOffset.x, panel.baseClipRegion.y + panel.clipOffset.y);
		Vector3 offset = new Vector3(inPanel.x - centre.x, inPanel.y - centre.y, 0f);
		SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength);
	}
}
