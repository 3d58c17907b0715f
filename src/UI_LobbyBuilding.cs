/*
 * Wraps one lobby building button. Init caches the button, its TweenScale, and the outline sprite
 * with its TweenAlpha, then binds the click callback. SetState acts only on a new state: pressed
 * stops the owning scene's coroutines and shows the outline opaque, unpressed hides it, and none
 * hands the outline back to its alpha tween. The properties expose the cached parts to UI_Lobby.
 */
using UnityEngine;

public class UI_LobbyBuilding : MonoBehaviour
{
    public enum eSTATE
    {   
        PRESSED,
        UNPRESSED,
        NONE
    }

    private eSTATE m_state = eSTATE.NONE;

    /////////////////
    //member variable
    UIButton m_button = null;
    TweenScale m_tweenScale = null;
    UISprite m_sprite = null;
    TweenAlpha m_tweenAlpha = null;

    /////////////////
    //함수

    public void Init(EventDelegate.Callback callBack)
    {
        m_button = transform.GetComponent<UIButton>();
        m_tweenScale = transform.GetComponent<TweenScale>();
        m_sprite = transform.Find("Sp_BuildingOutline").GetComponent<UISprite>();
        // The outline must be a child named Sp_BuildingOutline carrying both UISprite and
        // TweenAlpha.
        m_tweenAlpha = transform.Find("Sp_BuildingOutline").GetComponent<TweenAlpha>();

        EventDelegate.Set(m_button.onClick, callBack);
    }

    public void SetState(UI_Lobby scene, eSTATE eState)
    {
        // The early return keeps per-frame calls from UI_Lobby from repeating the coroutine stop
        // and color writes.
        if (m_state == eState)
        {
            return;
        }

        m_state = eState;

        switch (eState)
        {
            case eSTATE.PRESSED:
                scene.StopAllCoroutines();
                m_tweenAlpha.enabled = false;
                m_sprite.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                break;

            case eSTATE.UNPRESSED:
                m_tweenAlpha.enabled = false;
                m_sprite.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                break;

            case eSTATE.NONE:
                // The sprite color is left as it was; the re-enabled tween drives it from here.
                m_tweenAlpha.enabled = true;
                break;
        }
    }
    public UIButton BUTTON
    {
        get { return m_button; }
    }
    public TweenScale TWEENSCALE
    {
        get { return m_tweenScale; }
    }
    public UISprite SPRITE
    {
        get { return m_sprite; }
    }
    public TweenAlpha TWEENALPHA
    {
        get { return m_tweenAlpha; }
    }
}
