/*
 * Keeps the boss HP bar and raid state display in step with the boss every frame. Awake takes the
 * boss from NpcManager at that moment and reads its name from its AI properties, so a boss must
 * exist before this component wakes. Update then polls HP, the super armor flag and the raid fury
 * gauge. SetBossHP shows the raid state group only in raid mode.
 */
using UnityEngine;

public class UI_BossHP : BaseUIComponent
{
    private CharacterBase m_cbBossCharacter = null;

    /// <summary>
    /// Starts at -1 so the first Update always writes the bar, since current HP is compared against
    /// it.
    /// </summary>
    float m_fCurHP = -1;
    UISlider m_hpBar = null;
    UILabel m_lbBossName = null;
    UISlider m_stateBar = null;
    UISprite m_spBroken = null;
    UISprite m_spFury = null;

    GameObject m_uiSuperArmor = null;




    Transform m_RaidState = null;



    Transform m_BossHpObj = null;


    bool m_SuperArmorEff_Flag = false;
    /// <summary>
    /// Counts the frames during which the super armor UI is visible.
    /// </summary>
    int m_SuperArmorCount = 0;



    private TweenPosition m_SuperArmor_TweenPos = null;
    private TweenAlpha m_SuperArmor_TweenAlpha = null;

    void Awake()
    {
        m_BossHpObj = base.transform;
        m_cbBossCharacter = NpcManager.instance.NpcBoss;//tgetBoss mode 혹은 move to npcAI class of boss. but.. other case is felt discomfort..

        m_hpBar = transform.Find("Slider").GetComponent<UISlider>();
        m_lbBossName = transform.Find("Slider/Lb_BossNameFrame/Lb_BossName").GetComponent<UILabel>();

        m_lbBossName.text = m_cbBossCharacter.m_CharAi.GetNpcProp().Npc_NameID;

        m_RaidState = transform.Find("State_Raid");
        m_spBroken = transform.Find("State_Raid/BrokenState").GetComponent<UISprite>();
        m_spBroken.gameObject.SetActive(false);

        m_spFury = transform.Find("State_Raid/FuryState").GetComponent<UISprite>();
        m_spFury.gameObject.SetActive(false);
        m_stateBar = transform.Find("State_Raid/SliderState").GetComponent<UISlider>();

        m_uiSuperArmor = transform.Find("UI_SuperArmor").gameObject;
        m_uiSuperArmor.gameObject.SetActive(false);
    }
    void OnDisable()
    {
    }
    void Update()
    {
        if (m_cbBossCharacter == null)
        {
            return;
        }

        SetBossHPbarValue();

    

        // The super armor UI is shown here when the boss flag is set; nothing in this class hides
        // it again.
        if (m_cbBossCharacter.m_bBossSuperArmor == true && m_uiSuperArmor.gameObject.activeSelf == false)
        {
            m_uiSuperArmor.gameObject.SetActive(true);
        }

        if( m_uiSuperArmor.gameObject.activeSelf == true )
        {
            m_SuperArmorCount++;

        }

    }

    public void SetBossHP(SceneManager.eGAMEMODE mode)
    {
        // Only raid mode shows the state group; every other mode hides it.
        switch( mode )
        {
            case SceneManager.eGAMEMODE.eMODE_RAID:
                {
                    m_RaidState.gameObject.SetActive(true);
                }
                break;
            default:
                {
                    m_RaidState.gameObject.SetActive(false);
                }
                break;
        }
    }

    private void SetBossHPbarValue()
    {
        float fMAX_HIT_POINT = (float)m_cbBossCharacter.damageCalculationData.fMAX_HIT_POINT;
        float fCURRENT_HIT_POINT = (float)m_cbBossCharacter.damageCalculationData.fCURRENT_HIT_POINT;

        // Skips the bar write when HP is unchanged; for example, max 1000 and current 250 give a
        // value of 0.25.
        if (m_fCurHP != fCURRENT_HIT_POINT)
        {
            m_fCurHP = fCURRENT_HIT_POINT;
            m_hpBar.value = m_fCurHP / fMAX_HIT_POINT;

            if (m_uiSuperArmor.gameObject.activeSelf == true)
            {
                m_uiSuperArmor.gameObject.SetActive(true);
            }
        }

        if (m_stateBar != null)
        {
            // Fraction of the fury gauge left: a gauge of 30 against a condition max of 100 gives
            // 0.7.
            m_stateBar.value = 1 - RaidManager.instance.m_fRaidBossFuryGage / RaidManager.instance.m_CurRaidStateData.m_iConditionMax ;

            // A full bar (gauge 0) shows the fury sprite, and an empty bar (gauge at max) shows
            // the broken sprite; in between, both are hidden.
            if (m_stateBar.value == 1)
            {
                if (m_spFury.gameObject.activeSelf == false)
                    m_spFury.gameObject.SetActive(true);
            }
            else if (m_stateBar.value != 1 && m_spFury.gameObject.activeSelf == true)
            {
                m_spFury.gameObject.SetActive(false);
            }

            if (m_stateBar.value == 0)
            {
                if (m_spBroken.gameObject.activeSelf == false)
                    m_spBroken.gameObject.SetActive(true);
            }
            else if (m_stateBar.value != 0 && m_spBroken.gameObject.activeSelf == true)
            {
                m_spBroken.gameObject.SetActive(false);

            }



        }



    }
}
