/*
 * Patch scene UI: Awake finds the progress bar and label, then starts the asset bundle patch.
 * SetText and SetProgress update them, and GoNextScene sets the scene state to Title.
 */
using UnityEngine;
using System;

// 씬 UI!
public class UI_Patch : BaseScene
{
    UISlider    m_slider            = null;
    UILabel     m_lbText            = null;

    void Awake()
    {
        m_slider = transform.Find("Progress Bar").GetComponent<UISlider>();
        m_lbText = transform.Find("Label").GetComponent<UILabel>();

        // 패치 로직 호출
        AssetBundleManager.instance.StartPatch();
    }

    public void SetText(string strText)
    {
        m_lbText.text = strText;
    }

    public void SetProgress(float fCurValue, float fMaxValue)
    {
        // E.g. 30 of 120 gives a slider value of 0.25.
        m_slider.value = fCurValue / fMaxValue;
    }

    // 씬 이동 시점!!
    public void GoNextScene()
    {
        SceneManager.instance.SetSceneState(SceneManager.eSCENE_STATE.Title);
    }

}
