/*
 * Hides the BattleEnd UI component registered with SceneManager when the Sp_Down alpha tween
 * finishes.
 */
using UnityEngine;

public class UI_BattleEnd : BaseUIComponent
{
	void Awake()
	{
		TweenAlpha tw = transform.Find("Sp_Down").GetComponent<TweenAlpha>();
		EventDelegate.Set(tw.onFinished, SetNextStep);
	}
	
	private void SetNextStep()
	{
		SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.BattleEnd).gameObject.SetActive(false);
	}
}
