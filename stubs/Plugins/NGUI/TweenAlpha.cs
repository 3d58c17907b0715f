// Stand-in for NGUI's TweenAlpha: fades the alpha of its object's widget (or, without one, its panel)
// from "from" to "to".
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float alpha = Mathf.Lerp(from, to, factor);
		UIWidget widget = NGUITools.Find<UIWidget>(gameObject);
		if (widget != null) { widget.alpha = alpha; return; }
		UIPanel panel = NGUITools.Find<UIPanel>(gameObject);
		if (panel != null) panel.alpha = alpha;
	}
}
