/*
 * A button that cycles the main camera's view mode and labels itself with the current mode, read
 * back from PlayerPrefs. Raid games use the raid view cycle and the RaidCameraViewMode key. All
 * other modes use the normal cycle and the QuarterViewCameraModeEnumValue key.
 */
using UnityEngine;

public class UI_CameraViewChange : BaseUIComponent
{
    void Start()
    {
        UIButton btn = this.transform.Find("Bt_ViewChange").GetComponent<UIButton>();

        CameraManager cameraManager = Camera.main.GetComponent<CameraManager>();
        var lbValue = this.transform.Find("Bt_ViewChange/Lb").GetComponent<UILabel>();
        lbValue.text = this.GetModeName();

        EventDelegate.Set(btn.onClick, 
            delegate()
            {
                this.Click(lbValue, cameraManager);
            });




    }
	
	void Click(UILabel lb, CameraManager cameraManager)
	{
		// Clicks are ignored while the in-game manager denies state access, and the label stays as
		// it is.
		if (!InGameManager.instance.CanAccessState())
			return;

		if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
		{
			cameraManager.ChangeRaidCameraView();
		}
		else
		{
			cameraManager.ChangeCameraView();
		}
		// The label is rebuilt from PlayerPrefs after the change, so it only shows the new mode if
		// the camera call stored it there.
		lb.text = this.GetModeName();
	}
    

    string GetModeName()
    {
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
        {
            var eRaidCameraViewMode = (CameraManager.CAME_DIST_MODE)PlayerPrefs.GetInt("RaidCameraViewMode");

            if (eRaidCameraViewMode == CameraManager.CAME_DIST_MODE.eRAID_NEAR)
            {
				return "주시";
            }
            else if (eRaidCameraViewMode == CameraManager.CAME_DIST_MODE.eRAID_MID)
            {
                return "X 3";
            }
            else if (eRaidCameraViewMode == CameraManager.CAME_DIST_MODE.eRAID_FAR)
            {
                return "X 2";
            }
            else
                return string.Empty;
        }
        else
        {
            var cameraViewMode = (CameraManager.CAME_DIST_MODE)PlayerPrefs.GetInt("QuarterViewCameraModeEnumValue");
			// A stored 0 maps to "X 3"; GetInt also returns 0 when the key is missing. Values
			// outside the three known cases give an empty label.
			if ((int)cameraViewMode == 0)
				return "X 3";
			else if (cameraViewMode == CameraManager.CAME_DIST_MODE.eMIDDLE)
				return "X 2";
            else if (cameraViewMode == CameraManager.CAME_DIST_MODE.eFAR)
                return "X 1";
            else
                return string.Empty;
        }
    }
}
