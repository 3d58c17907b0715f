/*
 * Shows one summon icon in a scroll view: SetInfo stores the sprite name and applies it to the
 * inspector-assigned sprite.
 */
using UnityEngine;

public class UI_SummonSlotScrollView : MonoBehaviour {

	private string m_SummonIconSpriteName;
	private string m_SummonName;

	public UISprite m_SummonSprIcon;

	void Start () {
	
	}
	
	void Update () {
	
	}

	public void SetInfo(string SummonSprName)
	{
		m_SummonIconSpriteName = SummonSprName;
		m_SummonSprIcon.spriteName = m_SummonIconSpriteName;
	}

	void OnClick()
	{
		
	}

}
