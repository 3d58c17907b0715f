/*
 * Startup gate that always ends by loading the Logo scene. It shows the permission panel first
 * only when no confirmation is stored and the native check reports permissions unconfirmed; once
 * the flag is stored, later launches skip both checks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AppStart : MonoBehaviour
{
	void Awake()
	{
		UI_Permissions	uiPerm = transform.FindChild( "UI_Permissions" ).gameObject.AddComponent<UI_Permissions>();
		uiPerm.gameObject.SetActive( false );

		if( PlayerPrefs.GetInt( "IsConfirmPermission", 0 ) <= 0 ) {
			if( SelreTix.NBGSNativeUtil.Instance.IsConfirmPermission() == false ) {
				uiPerm.Show( () => {
					PlayerPrefs.SetInt( "IsConfirmPermission", 1 );
					UnityEngine.SceneManagement.SceneManager.LoadScene( "Logo" );
				});
			} else {
				PlayerPrefs.SetInt( "IsConfirmPermission", 1 );
				UnityEngine.SceneManagement.SceneManager.LoadScene( "Logo" );
			}
		} else {
			UnityEngine.SceneManagement.SceneManager.LoadScene( "Logo" );
		}
	}	
}
