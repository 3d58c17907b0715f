/*
 * When this scene wakes, it opens the character select component and shows it with null.
 */
using UnityEngine;

public class UI_CreateCharacter : BaseScene
{
	void Awake()
	{
		UI_CharacterSelect uiCreateCharacter = (UI_CharacterSelect) SceneManager.instance.SetUIComponent( SceneManager.eCOMPONENT.CharacterSelect );
        uiCreateCharacter.Show(null);
	}
}
