/*
 * Plays a timed reward sequence that then leaves the screen. Start launches four coroutines with
 * delays of 0, 1.0, 1.2 and 2.0 seconds of scaled time. Each step hides all three sprites and
 * shows its own: the first sprite, then the second, then the second and third together. At 2.0
 * seconds the main flow switches to eCONTENTS.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UI_ShowReward : MonoBehaviour
{
    UISprite m_sp1;
    UISprite m_sp2;
    UISprite m_sp3;
    void Awake()
    {
        m_sp1 = transform.FindChild("Sp_1").GetComponent<UISprite>();
        m_sp2 = transform.FindChild("Sp_2").GetComponent<UISprite>();
        m_sp3 = transform.FindChild("Sp_3").GetComponent<UISprite>();
    }

    void Start()
    {
        StartCoroutine(DoAni1(0.0f));
        StartCoroutine(DoAni2(1.0f));
        StartCoroutine(DoAni3(1.2f));
        StartCoroutine(DoAni4(2.0f));
    }

    IEnumerator DoAni1(float fStartTime)
    {
        // Hides everything at once, before the first wait, so no sprite shows until its step runs.
        SetActiveOffAll();
        yield return new WaitForSeconds(fStartTime);
        m_sp1.gameObject.SetActive(true);
    }

    IEnumerator DoAni2(float fStartTime)
    {
        yield return new WaitForSeconds(fStartTime);
        SetActiveOffAll();
        m_sp2.gameObject.SetActive(true);
        // After a 0.2 second pause, the second sprite's TweenScale plays in reverse.
        yield return new WaitForSeconds(0.2f);
        TweenScale  ts      = m_sp2.GetComponent<TweenScale>();
        ts.PlayReverse();
    }

    IEnumerator DoAni3(float fStartTime)
    {
        yield return new WaitForSeconds(fStartTime);
        SetActiveOffAll();
        m_sp2.gameObject.SetActive(true);
        m_sp3.gameObject.SetActive(true);
    }

    IEnumerator DoAni4(float fStartTime)
    {
        yield return new WaitForSeconds(fStartTime);
        LoadingManager.instance.ChanageMainFlow(eMAIN_FLOW.eCONTENTS);
    }

    void SetActiveOffAll()
    {
        m_sp1.gameObject.SetActive(false);
        m_sp2.gameObject.SetActive(false);
        m_sp3.gameObject.SetActive(false);
    }
}
