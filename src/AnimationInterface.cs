/*
 * Routes per-character callbacks, several of which take comma-separated parameter strings, to the
 * character's CharacterBase, MyCharacterController and an effect manager. Start caches the first
 * two from the same GameObject, so every callback needs both components to be present there. The
 * effect manager is never looked up here; it must be assigned through effectSkillManager before
 * any FX call. Combo key input is recorded in public fields that other code reads at event time.
 * DestroyAnimInterface drops all cached references.
 */
using UnityEngine;

public class AnimationInterface : MonoBehaviour
{
    Transform m_charObj;
    CharacterBase m_charScr;
    MyCharacterController m_CharCtl;
    EffectSkillManager m_EffectSkillManager;
    
    // 한대칠때마다 기술키를 누르게 기획으로 변경되면서 캐릭터의 State가 달라짐
    //-- 코드에 의해서 State변경으로 Attact2로 연결하려니 작동을 안함, 값저장으로 이벤트시점에 체크로 변경
    public int m_CharacterKey_Combo = 0;
    public bool m_CharacterKey_ComboFlag = false;
    
    
    public void Start()
    {
        m_charObj = transform;
        
        m_charScr = m_charObj.GetComponent<CharacterBase>();
        m_CharCtl = m_charObj.GetComponent<MyCharacterController>();
        
        m_CharacterKey_Combo = 0;
        m_CharacterKey_ComboFlag = false;
    }

    public void DestroyAnimInterface()
    {
        if (m_charObj != null)
        {
            m_charObj = null;
        }

        if (m_charScr != null)
        {
            m_charScr = null;
        }

        if (m_CharCtl != null)
        {
            m_CharCtl = null;
        }

        if (m_EffectSkillManager != null)
        {
            m_EffectSkillManager = null;
        }
    }


    /// <summary>
    /// Only the character with charUniqID 0 is affected. The controller always gets the newest key
    /// time, but m_CharacterKey_Combo keeps its value once m_CharacterKey_ComboFlag is set.
    /// </summary>
    public void KeyCombo_Normal(eAttackCombo_Key Combo_KeyTime)
    {
        if (m_charScr.charUniqID == 0)
        {
            m_CharCtl.m_CurAtkComboState = Combo_KeyTime;

            if (m_CharacterKey_ComboFlag == false)
            {
                m_CharacterKey_Combo = (int)Combo_KeyTime;
            }
        }

    }


    public void MoveForward(string eventParams)
    {
        // Expects at least two comma-separated floats, e.g. "1.5,0.2". Fewer throws
        // IndexOutOfRangeException.
        var parser = eventParams.Split(',');

        // 캐릭터 AttactMove사용모습
        m_charScr.m_AniMove.AttactMoveSet_Distance(m_charObj.gameObject,
						float.Parse(parser[ 0 ], System.Globalization.CultureInfo.InvariantCulture),
						float.Parse(parser[ 1 ], System.Globalization.CultureInfo.InvariantCulture)
						);  
    }

    public void FX()
    {
        effectSkillManager.FX_Play(m_charScr);
    }

    public void FX_SPAWN()
    {
        effectSkillManager.SetEffSPAWN(m_charScr);
    }

	public void FX_PROJECTILE(int p_iHitIndex)
	{
		effectSkillManager.FX_PlayProjectile(m_charScr, p_iHitIndex);
	}

    public void EffectPlay(string prms)
    {
        effectSkillManager.EffectPlayStart(m_charScr, prms );
    }

    public EffectSkillManager effectSkillManager
    {
        set { m_EffectSkillManager = value; }
        get { return m_EffectSkillManager; }
    }

    // 캐릭터 숨기기 보이기
    public void HideSelf(eSTATE_HIDE param)
    {
        m_charScr.SetCharacterHide(param);
    }
    /// <summary>
    /// Only 1 maps to true, and 0 or any other value passes false. The call goes to
    /// CharacterFactory as a whole, not to this character's component.
    /// </summary>
    public void ActiveSelf(int activeIdx)
    {
        bool isActive = false;
        if( activeIdx == 1)
            isActive = true;
        CharacterFactory.SetHideEquipParts(isActive);
    }
    public void GoNextFloor()
    {
    }

    public void RadialBlur_Start(string eventParams)
    {
        // Uses the same format as MoveForward: two invariant-culture floats. So "0.5,1" works on
        // any device locale, while a comma decimal such as "0,5" would split into the wrong
        // pieces.
        var parser = eventParams.Split(',');

        m_charScr.StartRadialBlur(float.Parse(parser[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(parser[1], System.Globalization.CultureInfo.InvariantCulture));
    }

    public void RadialBlur_Stop()
    {
        m_charScr.StopRadialBlur();
    }
}
