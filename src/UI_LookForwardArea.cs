/*
 * Turns a double-click on the "Area" child into a call to SetLookForward on the main camera's
 * CameraManager. Awake adds the UIButtonMessage that sends "DoDoubleClick" to this object, and
 * Start fetches the camera manager it calls.
 */
using UnityEngine;

public class UI_LookForwardArea : BaseUIComponent
{
	#region Init
	void Awake()
	{
		// prefab 정보
		UIButtonMessage btm 	= base.transform.FindChild ("Area").gameObject.AddComponent<UIButtonMessage>();
		btm.target 				= base.gameObject;
		btm.functionName 		= "DoDoubleClick";
        btm.trigger             = UIButtonMessage.Trigger.OnDoubleClick;
	}

    CameraManager m_cameraManager = null;
    void Start()
    {
        m_cameraManager = Camera.main.GetComponent<CameraManager>();
    }

    void DoDoubleClick()
    {
        m_cameraManager.SetLookForward();
    }
	#endregion
}
