/*
 * Drives the boss name display. The four-argument Init hides the name label and three decorations,
 * waits fDelayTime, shows them and sets Time.timeScale to 0. When the label's alpha tween
 * finishes, Restart sets the time scale back to 1, restores the in-game UI and camera, and hides
 * this object. The one-argument Init only fills a different name label and shows the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_Boss : BaseUIComponent
{
    public void Init(CameraManager cameraManager, string strBossName, float fDelayTime,GameObject goAni)
    {
        UILabel lb = transform.Find("Lb_Name").GetComponent<UILabel>();
        lb.text = strBossName;
        lb.gameObject.SetActive(false);
        gameObject.SetActive(true);

        TweenAlpha ta = lb.GetComponent<TweenAlpha>();
        // Set replaces earlier finish handlers, so calling Init again leaves a single Restart.
        EventDelegate.Set(ta.onFinished, delegate
        {
            Restart(cameraManager,goAni);
        });

        var goDeco0 = transform.Find("UI_Deco0").gameObject;
        var goDeco1 = transform.Find("UI_Deco1").gameObject;
        var goDeco2 = transform.Find("UI_Deco2").gameObject;
        goDeco0.SetActive(false);
        goDeco1.SetActive(false);
        goDeco2.SetActive(false);
        StartCoroutine(ShowName(fDelayTime, lb, goDeco0, goDeco1, goDeco2,cameraManager,goAni));
    }

    public void Init(string strBossName)
    {
        UILabel lb = transform.Find("UI_Bossname/Lb_Name").GetComponent<UILabel>();
        lb.text = strBossName;

        gameObject.SetActive(true);
    }

    private IEnumerator ShowName(float fDelayTime, UILabel lb, GameObject goDeco0, GameObject goDeco1, GameObject goDeco2, CameraManager cameraManager,GameObject goAni)
    {
        yield return new WaitForSeconds(fDelayTime);
        
        lb.gameObject.SetActive(true);
        goDeco0.SetActive(true);
        goDeco1.SetActive(true);
        goDeco2.SetActive(true);


        // Freezes the game while the name is up; Restart is the only place here that sets the
        // scale back.
        Time.timeScale = 0.0f;
    }

    private void Restart(CameraManager cameraManager,GameObject goAni)
    {
        Time.timeScale = 1.0f;
        goAni.SetActive(false);

        // Resets the main camera's local offset before re-enabling the input and HUD components.
        Camera.main.transform.localPosition = Vector3.zero;

        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameButtons).gameObject.SetActive(true);
        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameMenu).gameObject.SetActive(true);
        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGamePause).gameObject.SetActive(true);
        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.InGameCharacterInfo).gameObject.SetActive(true);

        InGameManager.instance.UiIngameSummonSetActive(true);
        SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.BossHP);
        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.DPad).gameObject.SetActive(true);
        SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.CameraViewChange).gameObject.SetActive(true);
        
        cameraManager.RollBackCameraMode();
        // Points the camera at the first player's character once its previous camera mode is
        // restored.
        cameraManager.transform.LookAt(PlayerManager.instance.m_PlayerInfo[0].playerCharBase.transform.position);

        gameObject.SetActive(false);
    }
}
