/*
 * Shows a floating health slider for the character it is attached to. Awake builds the slider from
 * a UI prefab, colours its foreground and hides it. The first SetHPStateDamage call shows it and
 * sets the DAMAGED state. Later calls only refresh the fill from the character's
 * damageCalculationData. While the UI object is active, Update projects the character's position
 * every frame and moves the slider there.
 */
using UnityEngine;
using ObteVex;

public class HPbar : MonoBehaviour
{
    CharacterBase		    m_character = null;
    Camera				    m_uiCamera = null;
    UISlider			    m_hpBar = null;
    float				    m_fHeight;
    bool				    m_bAddFadeOut = false;
    GameObject			    m_uiHP	= null;
	/// <summary>
	/// Starts at MAX and becomes DAMAGED only in SetHPStateDamage; no code here sets it back, so
	/// hiding the bar leaves it DAMAGED.
	/// </summary>
	eHP_STATE			    m_hpState = eHP_STATE.MAX;

    Transform			    mainCam;
    Transform			    myHPObj;

    private enum eHP_STATE
    {
        NONE,
        MAX,
        DAMAGED,
        EMPTY, 
    };

    void Awake()
    {     
        // The scene needs an object tagged UICamera that has a Camera. The prefab needs an HP
        // child with a UISlider, and that child needs a Foreground child with a UISprite.
        m_uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
        mainCam = Camera.main.transform;
        myHPObj = transform;

        m_character = this.GetComponent<CharacterBase>();
        
        m_uiHP = KSUIManager.CreateUI( "UI/Prefabs/"+"UI_HP" );
        m_hpBar = m_uiHP.transform.FindChild("HP").GetComponent<UISlider>();

        UISprite hpSprite = m_hpBar.transform.Find("Foreground").GetComponent<UISprite>();

        // Characters without NpcAI get a yellow bar and NPCs a red one. The character's own AI is
        // asked (it is set before the bar is added), so asking adds no component to the object.
        if(m_character == null || !(m_character.m_CharAi is NpcAI) ) // NPC가 아닌 경우
        {
            // 노란색으로
            hpSprite.color = new Color( 195f/255f, 185f/255f, 34f/255f );
        }
        else // NPC인 경우 
        {
            // 빨간서으로
            hpSprite.color = new Color( 0.78039217f, 0.16470589f, 0.16470589f );
        }

        m_uiHP.gameObject.SetActive(false);
    }
                                      
    void Start()
    {
        // Added to the character's y position before projection, so the bar sits 0.85 units below
        // the transform origin. It is 0 until Start runs.
        m_fHeight = -0.85f;
    }

    void Update () 
    {   
        if (m_character == null || m_hpBar == null) return;
        
        eHP_STATE hpState = m_hpState;

        switch (hpState)
        {
        case eHP_STATE.DAMAGED:  
            {
                if (IsFrontCamera() == true)
                {
                    SetHPBarPosition();    
                }
                break;
            }
        }

        // Position tracking depends only on the UI object's active flag, so a bar shown through
        // JustActive or SetActiveHP also follows the character.
        if (m_uiHP.gameObject.activeSelf)
        {
            SetHPBarPosition();    
        }
        
    }


    /// <summary>
    /// The bar is shown only on the first call made while it is hidden, but the fill is refreshed
    /// on every call.
    /// </summary>
    public void SetHPStateDamage()
    {
        if (m_uiHP.gameObject.activeSelf == false)
        {
            m_uiHP.gameObject.SetActive(true);
            m_hpState = eHP_STATE.DAMAGED;      
        }
        
        SetHPBarValue();    
    }

    public void TurnOff()
    {
        if(m_uiHP != null)
        {
            m_uiHP.gameObject.SetActive(false);     
        }        
    }


    public void JustActive(bool bActive)
    {
        if( m_uiHP != null )
        {
            m_uiHP.gameObject.SetActive( bActive );
        }
    }

    public void DeleteUIHP()
    {
        DestroyObject(m_uiHP);
    }

    /// <summary>
    /// Toggles only the slider child; SetActiveHP toggles the whole created UI object. Both skip
    /// SetActive when the flag already matches.
    /// </summary>
    public void SetActiveHPBar(bool bActive)
    {
        if (m_hpBar.gameObject.activeSelf != bActive)
            m_hpBar.gameObject.SetActive(bActive);                
    }

    public void SetActiveHP(bool bActive)
    {
        if (m_uiHP.gameObject.activeSelf != bActive)
            m_uiHP.gameObject.SetActive(bActive);
    }

    void SetAlphaMax()
    {
        UISprite[] sprites = m_hpBar.gameObject.GetComponentsInChildren<UISprite>();

        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i].color = new Color(255, 255, 255, 255);    
        }
    }

    bool IsFrontCamera()
    {
        Vector3 toTarget    =  mainCam.position - myHPObj.position;
		Vector3 forward     = -mainCam.forward;		
		float fAngle        = Vector3.Angle (forward, toTarget);  	
		
		if( fAngle > 180f/2f )
			return true;
		
		return true;
    }
                                
    /// <summary>
    /// Adds a new TweenAlpha to each sprite under the slider, fading from 1 to 0 over half a
    /// second, once, with no delay. Each call adds another set of tweens.
    /// </summary>
    void AddFadeOutScript()
    {
        UISprite[] sprites = m_hpBar.gameObject.GetComponentsInChildren<UISprite>();

        for (int i = 0; i < sprites.Length; i++)
        {
            TweenAlpha tween = sprites[i].gameObject.AddComponent<TweenAlpha>();
            tween.from      = 1;
            tween.to        = 0;
            tween.duration  = 0.5f;
            tween.delay     = 0.0f;
            tween.style     = UITweener.Style.Once;
        }
    }

    /// <summary>
    /// Current at or above max gives MAX, so 120 of 100 also counts. Current at or below zero gives
    /// EMPTY, anything in between gives DAMAGED, and missing data gives NONE.
    /// </summary>
    eHP_STATE GetHPState()
    {
        if (m_character.damageCalculationData != null )
        {
			if ( m_character.damageCalculationData.fMAX_HIT_POINT <= m_character.damageCalculationData.fCURRENT_HIT_POINT )
                return eHP_STATE.MAX;

            else if (m_character.damageCalculationData.fCURRENT_HIT_POINT <= 0.0f)
                return eHP_STATE.EMPTY;
            else
                return eHP_STATE.DAMAGED;
        }
        else
            return eHP_STATE.NONE;
    }

    /// <summary>
    /// Multiplies the point as a homogeneous vector with w = 1, then divides x and y by the
    /// resulting w; z is returned as 1/w. Clip (2, 1, 5, 4) gives (0.5, 0.25, 0.25).
    /// </summary>
    Vector3 WorldToScreen(Matrix4x4 camMVP, Vector3 point)
    {
        Vector4 clipPoint = camMVP * new Vector4(point.x, point.y, point.z, 1.0f);
        float clipSpaceW = clipPoint.w;
        point.x = clipPoint.x;
        point.y = clipPoint.y;
        point.z = clipPoint.z;

        clipSpaceW = 1.0f / clipSpaceW;
        point.x *= clipSpaceW;
        point.y *= clipSpaceW;
        point.z = clipSpaceW;

        return point;
    }

    void SetHPBarPosition()
    {
        Vector3 worldPos = m_character.transform.position + new Vector3(0f, m_fHeight, 0f);
        Vector3 v = WorldToScreen(CameraManager.m_WorldToUI, worldPos);
        // X is scaled by the UI camera's aspect, so 0.5 becomes about 0.889 at 16:9. The result is
        // offset from the UI camera, and z is set to 0.
        v.x *= m_uiCamera.aspect;
        Vector3 pos = m_uiCamera.transform.position + v;
        Vector3 pos2 = new Vector3(pos.x, pos.y, 0);
        m_hpBar.transform.position = pos2;
    }

    /// <summary>
    /// UI상의 HP바. 체력 변화시 호출한다. 
    /// 아군용 호출시 CharacterBase.damageCalculationData 값이 변경되어 있어야 한다.
    /// 적군용은 그 호출자가 별도로 변경해준다.
    /// </summary>
    public void SetHPBarValue()
    {
        // Fill is current over maximum hit points, so 30 of 120 gives 0.25.
        m_hpBar.value = (float)m_character.damageCalculationData.fCURRENT_HIT_POINT / (float)m_character.damageCalculationData.fMAX_HIT_POINT;
    }
};
