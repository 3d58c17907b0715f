/*
 * Drives the loading screen. The screen detaches itself from its parent, picks a tip and a
 * background each time it is enabled, and plays full-screen fade tweens on request. Awake caches
 * every child widget and hides both fade sprites, so OnEnable and SetFade rely on Awake having run
 * first. SetFade shows one fade sprite, tweens its alpha over m_fDuration, and can attach a
 * callback for when the tween finishes. DestroyLoadingUI removes the whole object, optionally
 * after a delay.
 */
using UnityEngine;

public class UI_Loading : BaseUIComponent
{		
	#region variables
	private GameObject m_goBackground;
    private GameObject m_goBackground_w;
    private GameObject m_goBackground_m;
    
    private UILabel	m_lbText;
    private UILabel m_lbSaveText;

    private UISprite m_spFadeOut;
    private TweenAlpha m_twAlphaOut;

    private UISprite m_spFadeIn;
    private TweenAlpha m_twAlphaIn;
	#endregion

	#region enum    
    public enum eSTATE { IN = 0, OUT, DARK };
	#endregion

	#region fields
    /// <summary>
    /// The last state passed to SetFade. DARK is recorded but changes no sprite or tween.
    /// </summary>
    public eSTATE m_FadeState;

    private readonly float m_fDelay = 0.2f;
    private readonly float m_fDuration = 1.0f;
	#endregion

	#region Init
	void Awake()
	{    
		Transform thisTransform		= base.transform;        
        // Making the object a root means destroying its former parent no longer destroys the
        // loading screen with it.
        thisTransform.parent = null;
        
        // image
        m_goBackground			= thisTransform.Find("background").gameObject;
        m_goBackground_m        = thisTransform.Find("background_M").gameObject;
        m_goBackground_w        = thisTransform.Find("background_W").gameObject;

		m_lbText				= thisTransform.Find("Label").GetComponent<UILabel>();
        m_lbText.text = string.Empty;

        m_lbSaveText            = thisTransform.Find("SaveLabel").GetComponent<UILabel>();
        m_lbSaveText.text = string.Empty;

        m_spFadeOut				= thisTransform.Find("UI_Fades/Sp_FadeOut").GetComponent<UISprite>();
		m_twAlphaOut            = m_spFadeOut.GetComponent<TweenAlpha>();           
        m_spFadeOut.gameObject.SetActive(false);

        m_spFadeIn				= thisTransform.Find("UI_Fades/Sp_FadeIn").GetComponent<UISprite>();
        m_twAlphaIn             = m_spFadeIn.GetComponent<TweenAlpha>();                      
        m_spFadeIn.gameObject.SetActive(false);
	}

    void OnEnable()
    {
        // All text and background choices are skipped while the tips list is null; the labels then
        // keep their last text and the backgrounds stay as they were.
        if (CDataManager.m_TextLoadingTips != null)
        {
            m_lbText.text = CDataManager.m_TextLoadingTips[UnityEngine.Random.Range(0, CDataManager.m_TextLoadingTips.Count - 1)];

            // The localized "loading_save" notice shows only when the load did not start from the
            // title screen.
            if (TitleManager.instance.m_bFromTitle == false)
            {
                m_lbSaveText.text = CDataManager.m_LocalText["loading_save"];
            }
            else
            {
                m_lbSaveText.text = string.Empty;
            }
            
            // Normal loads use the generic background. On rebirth, the first player's job picks
            // the warrior or wizard art, and any other job falls back to the generic one.
            if (InGameManager.instance.m_bRebirthStart == false)
            {
                m_goBackground.SetActive(true);
                m_goBackground_m.SetActive(false);
                m_goBackground_w.SetActive(false);
            }
            else
            {
                if (PlayerManager.instance.playerInfoList[0].jobType == eCharacter.eWarrior)
                {
                    m_goBackground.SetActive(false);

                    m_goBackground_m.SetActive(false);
                    m_goBackground_w.SetActive(true);
                }
                else if (PlayerManager.instance.playerInfoList[0].jobType == eCharacter.eWizard)
                {
                    m_goBackground.SetActive(false);

                    m_goBackground_m.SetActive(true);
                    m_goBackground_w.SetActive(false);
                }
                else
                {
                    m_goBackground.SetActive(true);

                    m_goBackground_m.SetActive(false);
                    m_goBackground_w.SetActive(false);
                }
            }
        }
    }
    #endregion
	
	#region public methods
	public void SetValue(float fCurrentValue, float fMaxValue)
	{
	}
	
	public void DestroyLoadingUI(float fTime = 0)
	{
		GameObject.Destroy (gameObject, fTime);
	}
	
	public void SetText(string strText)
	{
	}
	
	/// <summary>
	/// This and the two methods below leave at most one fade sprite visible at a time.
	/// </summary>
	public void SetActiveFadeOut()
	{
		m_spFadeOut.gameObject.SetActive(true);
		m_spFadeIn.gameObject.SetActive(false);
	}
	
	public void SetActiveFadeIn()
	{
		m_spFadeOut.gameObject.SetActive(false);
		m_spFadeIn.gameObject.SetActive(true);
	}
    
    public void SetHideFade()
    {
        m_spFadeOut.gameObject.SetActive(false);
        m_spFadeIn.gameObject.SetActive(false);
    }

	public void SetActiveTween()
	{
	}

	public void SetActiveLoading(bool bActive)
	{
	}

    /// <summary>
    /// IN tweens the fade-in sprite's alpha from 1 to 0, and OUT tweens the fade-out sprite's alpha
    /// from 0 to 1. Both run for m_fDuration (1 second) with no delay.
    /// </summary>
    public void SetFade(eSTATE eState, EventDelegate.Callback callback = null)
	{
        m_FadeState = eState;

		switch(eState)
		{
			case eSTATE.IN:
				SetActiveFadeIn();
				m_twAlphaIn.from = 1f;
				m_twAlphaIn.to = 0f;
				m_twAlphaIn.duration = m_fDuration;
				m_twAlphaIn.delay = 0f;
				m_twAlphaIn.PlayForward();
				
				if (callback != null)
				{
                    // EventDelegate.Set replaces callbacks added earlier, so onFinished on this
                    // tween holds only the latest callback.
                    EventDelegate.Set(m_twAlphaIn.onFinished, callback);
				}

				break;
				
			case eSTATE.OUT:
				SetActiveFadeOut();
				m_twAlphaOut.from = 0f;
				m_twAlphaOut.to = 1f;
				m_twAlphaOut.duration = m_fDuration;
				m_twAlphaOut.delay = 0f;
				m_twAlphaOut.PlayForward();
				
				if (callback != null)
				{
                    EventDelegate.Set(m_twAlphaOut.onFinished, callback);
				}

                break;

            // DARK only updates m_FadeState; the fade sprites keep their current visibility.
            case eSTATE.DARK:
                break;
		}
	}
	#endregion
}
