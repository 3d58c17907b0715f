/*
 * Battle result panel whose touch area is hidden in Awake and turned on one second after the panel
 * is enabled, so taps are not taken right away.
 */
using UnityEngine;
using System.Collections;

public class UI_BattleResult : BaseUIComponent
{
    private UIButton m_touchArea;

    void Awake()
    {
        m_touchArea = transform.FindChild("TouchArea").GetComponent<UIButton>();
        EventDelegate.Set(m_touchArea.onClick, () => { Click(); });
        m_touchArea.gameObject.SetActive(false);
    }

    void OnEnable()
    {
        // The touch area comes on after 1.0 s and the sound coroutine waits 1.4 s; both are
        // started from OnEnable, so the object is already active for StartCoroutine.
        StartCoroutine(SetActiveTouchArea(1.0f));
        StartCoroutine(PlaySound(1.4f));
    }

    void Click()
    {

    }

    void GoToMainLobby()
    {
        // Clears the event triggers and the cached effect resources before the main flow switches
        // back to contents.
        EventTriggerManager.instance.Destroy();
        EffectResourcesManager.instance.m_EffectResObj.Clear();
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    void GoToNextStage()
    {

    }

    System.Collections.IEnumerator SetActiveTouchArea(float fTime)
    {
        yield return new WaitForSeconds(fTime);
        m_touchArea.gameObject.SetActive(true);
    }

    System.Collections.IEnumerator PlaySound(float fTime)
    {
        yield return new WaitForSeconds(fTime);
    }
}
