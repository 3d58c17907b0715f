/*
 * Runs two timed HUD notices, one for a fallen summon and one for a newly acquired skill. Showing
 * a notice plays an entry tween, and the tween's finish callback starts a 3-second hold timer.
 * Update counts that timer down only while the notice object is active. When the timer runs out it
 * plays an exit tween, whose callback hides the notice again. The text setters only fill in
 * labels, so callers set the text first and then call the matching SetActive method.
 */
using System.Text;
using UnityEngine;

public class UI_Notice : BaseUIComponent
{
    public GameObject m_SummonDie;
    UILabel m_LbSummonDie;
    /// <summary>
    /// Element 0 is used as the entry tween and element 1 as the exit tween, so the summon notice
    /// needs at least two TweenScale components.
    /// </summary>
    TweenScale[] m_tweenStartScale;
    TweenScale m_tweenEndScale;
    float m_SummonNotice_Time;
    /// <summary>
    /// True while no hold countdown should run: from Awake until the entry tween finishes, and
    /// again once the exit tween has started, which stops Update from starting the exit twice.
    /// </summary>
    bool m_TweenScaleEndFlag;
    /// <summary>
    /// The skill notice slides horizontally from START_POS to END_POS, while the summon notice
    /// grows from START_SCALE to END_SCALE.
    /// </summary>
    readonly Vector3 START_POS = new Vector3(-980f, -191f, 0);
    readonly Vector3 END_POS = new Vector3(-425f, -191f, 0);
    readonly Vector3 START_SCALE = new Vector3(0f, 0f, 1f);
    readonly Vector3 END_SCALE = new Vector3(1f, 1f, 1f);

    public GameObject m_SkillAcquire;
    UISprite m_SpSkillicon;
    UILabel m_Lb_SkillName;
    UILabel m_Lb_SkillNotice;
    float m_SkillNotice_Time;
    TweenPosition[] m_tweenStartPosition;
    /// <summary>
    /// Plays the same role for the skill notice as m_TweenScaleEndFlag does for the summon notice,
    /// guarding its countdown and exit tween.
    /// </summary>
    bool m_TweenPositionEndFlag;

    public string[] name = new string[100];

    void Awake()
    {
        m_SummonDie = transform.FindChild("UI_SummonDie").gameObject;
        m_LbSummonDie = transform.FindChild("UI_SummonDie/Lb_SummonDie").GetComponent<UILabel>();
        m_tweenStartScale = UI_Menu.GetTweeners<TweenScale>(m_SummonDie.transform);
        m_TweenScaleEndFlag = true;

        m_SkillAcquire = transform.FindChild("UI_SkillAcquire").gameObject;
        m_SpSkillicon = transform.FindChild("UI_SkillAcquire/Sp_IconBack/Sp_Icon").GetComponent<UISprite>();
        m_Lb_SkillName = transform.FindChild("UI_SkillAcquire/Lb_SkillName").GetComponent<UILabel>();
        m_Lb_SkillNotice = transform.FindChild("UI_SkillAcquire/Lb_SkillNotice").GetComponent<UILabel>();
        m_Lb_SkillNotice.text = CDataManager.m_LocalText["new_skill"];
        m_tweenStartPosition = UI_Menu.GetTweeners<TweenPosition>(m_SkillAcquire.transform);
        m_TweenPositionEndFlag = true;
    }

    void Start()
    {

    }

    void Update()
    {
        Update_PetDieNotic();
        Update_SkillAcquireNotic();
    }

    public void SetActive_SummonDie(bool bActive)
    {
        m_SummonDie.SetActive(bActive);
        // The hold timer starts only in the completion callback, so the 3 seconds are counted once
        // the notice is fully scaled in.
        UI_Menu.PlayTweenScale(m_tweenStartScale[0], START_SCALE, END_SCALE, delegate()
            {
                m_SummonNotice_Time = 3f;
                m_TweenScaleEndFlag = false;
            }, m_tweenStartScale[0].duration);
    }

    public void Set_SummonDieNotic(string name)
    {
        StringBuilder stb = new StringBuilder();
        // Wraps the name in NGUI color markup, where "[-]" closes the color so the localized text
        // after it keeps the label's default color.
        stb.AppendFormat("{0} {1} {2} {3}", "[1AEEE2FF]", name, "[-]", CDataManager.m_LocalText["summon_die"]);
        m_LbSummonDie.text = stb.ToString();
    }

    void Set_SummonDieEndTween()
    {
        UI_Menu.PlayTweenScale(m_tweenStartScale[1], m_tweenStartScale[1].from, m_tweenStartScale[1].to, delegate()
            {
                m_TweenScaleEndFlag = false;
                SetActive_SummonDie(false);
            }, m_tweenStartScale[1].duration);
    }

    public void Update_PetDieNotic()
    {
        if (!m_TweenScaleEndFlag)
        {
            if (m_SummonDie.activeSelf)
            {
                if (m_SummonNotice_Time > 0)
                {
                    // Example: at 60 fps deltaTime is about 0.0167, so a 3-second hold runs out
                    // after roughly 180 frames.
                    m_SummonNotice_Time -= Time.deltaTime;

                    if (m_SummonNotice_Time <= 0)
                    {
                        m_TweenScaleEndFlag = true;
                        Set_SummonDieEndTween();
                    }
                }
            }
        }
    }

    public void SetActive_SkillAcquire(bool bActive)
    {
        // The slide-in replays only when visibility actually changes; a call with true while the
        // notice is already visible just restarts the 3-second hold, extending the display for
        // another skill.
        if (m_SkillAcquire.activeSelf != bActive)
        {

            m_SkillAcquire.SetActive(bActive);
            UI_Menu.PlayTweenPosition(m_tweenStartPosition[0], START_POS, END_POS, delegate()
                {
                    // Snaps to END_POS so the notice rests exactly at its target even if the tween
                    // stops short.
                    m_tweenStartPosition[0].transform.localPosition = END_POS;
                    m_SkillNotice_Time = 3f;
                    m_TweenPositionEndFlag = false;
                }, m_tweenStartPosition[0].duration);
        }
        else
        {
            if(bActive)
            {
                m_TweenPositionEndFlag = false;
                m_SkillNotice_Time = 3f;
            }
        }

    }

    void Set_SkillAcquirEndTween()
    {
        UI_Menu.PlayTweenPosition(m_tweenStartPosition[1], m_tweenStartPosition[1].from, m_tweenStartPosition[1].to, delegate()
            {
                // Snaps to the exit tween's end position before the notice is hidden.
                m_tweenStartPosition[1].transform.localPosition = m_tweenStartPosition[1].to;
                m_TweenPositionEndFlag = false;
                SetActive_SkillAcquire(false);
            }, m_tweenStartPosition[1].duration);
    }

    void Update_SkillAcquireNotic()
    {
        if (!m_TweenPositionEndFlag)
        {
            if (m_SkillAcquire.activeSelf)
            {
                if (m_SkillNotice_Time > 0)
                {
                    m_SkillNotice_Time -= Time.deltaTime;

                    if (m_SkillNotice_Time <= 0)
                    {
                        m_TweenPositionEndFlag = true;
                        Set_SkillAcquirEndTween();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only updates the icon sprite and name label; the notice is shown separately through
    /// SetActive_SkillAcquire.
    /// </summary>
    public void Set_SkillAcquireNotic(string SkillName, string SkillIconName)
    {
        m_SpSkillicon.spriteName = SkillIconName;
        m_Lb_SkillName.text = SkillName;
    }
}
