using UnityEngine;

/// <summary>
/// The "start" banner shown when the opening scene of a stage ends; it grows in and removes
/// itself after a moment.
/// </summary>
public class UI_GameStart : BaseUIComponent
{
	const float SHOW_TIME = 1.5f;

	void Awake()
	{
		TweenScale tweenScale = UI_Menu.GetTweener<TweenScale>(transform.FindChild("Sp_Start"));
		UI_Menu.PlayTweenScale(tweenScale, Vector3.zero, Vector3.one);

		Invoke("Close", SHOW_TIME);
	}

	void Close()
	{
		SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.GameStart);
	}
}
