/*
 * Mirrors a character's buff and debuff lists into rows of slot icons. Init binds the character
 * and, only for a non-NPC whose unique ID is 0, adds a UI_BuffContent to each numbered slot and
 * caches the direction icon and its tweens. For any other character the slot lists stay empty, and
 * Update changes nothing. Each frame, slot i shows entry i of the buff data. A buff flagged as
 * newly added first flies the direction icon to its slot, and BuffDirection_ProcEnd clears the
 * flag when that animation ends.
 */
using UnityEngine;
using System.Collections.Generic;


public class UI_Buff : MonoBehaviour 
{
    private CharacterBase m_characterBase = null;
    private List<UI_BuffContent> m_buffContents = new List<UI_BuffContent>();
    private List<UI_BuffContent> m_deBuffContents = new List<UI_BuffContent>();

    //버프 생성시 방향 UI.
    private UI_BuffContent m_buffContent_Direct = new UI_BuffContent();


    private TweenPosition m_buffDirection_TweenPos = null;
    private TweenScale m_buffDirection_TweenScl = null;
    private TweenAlpha m_buffDirection_TweenAlp = null;
    /// <summary>
    /// Start position and scale of the direction icon, taken in Init and restored after each
    /// flight.
    /// </summary>
    private Vector3 m_TweenPos;
    private Vector3 m_TweenScl;
    private float m_TweenAlp;



    private UISprite m_buffIco_Direction = null;

    private int m_buffSlotIndex;

    void Update()
    {
        if (m_characterBase != null)
        {
            if (m_characterBase.m_BuffController != null && m_characterBase.m_BuffController.GetUIBuffData() != null)
            {
                for (int i = 0; i < m_buffContents.Count; i++)
                {
                    if (i < m_characterBase.m_BuffController.GetUIBuffData().Count)
                    {
                        // A newly added buff is not drawn in its slot yet; its slot stays as it
                        // was while the direction icon animates toward it.
                        if(m_characterBase.m_BuffController.GetUIBuffData()[i].m_AddBuffFlag == true)
                        {
                            Set_BuffDirection(i);
                        }
                        else if (m_characterBase.m_BuffController.GetUIBuffData()[i].m_AddBuffFlag == false && i < m_characterBase.m_BuffController.GetUIBuffData().Count)
                        {
                            m_buffContents[i].SetData(m_characterBase.m_BuffController.GetUIBuffData()[i]);
                            BuffCollTime_Proc(m_buffContents[i], m_characterBase.m_BuffController.GetUIBuffData()[i]);
                          
                        }

                    }
                    else
                    {
                        // Slots past the end of the data are cleared and hide themselves.
                        m_buffContents[i].SetData(null);
                    }
                }

                // Debuffs use the same index mapping but have no direction animation.
                for (int i = 0; i < m_deBuffContents.Count; i++)
                {
                    if (i < m_characterBase.m_BuffController.GetUIDeBuffData().Count)
                    {
                        m_deBuffContents[i].SetData(m_characterBase.m_BuffController.GetUIDeBuffData()[i]);

                        BuffCollTime_Proc(m_deBuffContents[i], m_characterBase.m_BuffController.GetUIDeBuffData()[i]);
                    }
                    else
                    {
                        m_deBuffContents[i].SetData(null);
                    }
                }
            }
        }
    }



    /// <summary>
    /// Puts the icon back at its recorded start position and scale with full alpha, so the next
    /// flight starts from the same place.
    /// </summary>
    public void BuffDirectionTweenerInit()
    {
        m_buffDirection_TweenPos.gameObject.transform.localPosition = m_TweenPos;
        m_buffDirection_TweenScl.gameObject.transform.localScale = m_TweenScl;
        m_buffIco_Direction.alpha= 1.0f;
        m_TweenAlp = 1.0f;
    }

    public void BuffDirection_ProcEnd(int slot)
    {
        m_buffDirection_TweenPos.gameObject.SetActive(false);
        BuffDirectionTweenerInit();

        // If the list shrank so that the slot index equals the count, the last entry's flag is
        // cleared instead: slot 3 with 3 entries clears index 2.
        if (m_characterBase.m_BuffController.GetUIBuffData().Count == slot)
        {
            m_characterBase.m_BuffController.GetUIBuffData()[slot - 1].m_AddBuffFlag = false;
        }
        else
        {
            m_characterBase.m_BuffController.GetUIBuffData()[slot].m_AddBuffFlag = false;
        }
    }

    public void BuffCollTime_Proc(UI_BuffContent buffContents, BuffData buffData)
    {
        // Fill is remaining time over total time, so 3 of 10 gives 0.3; hidden slots are skipped.
        if (buffContents.gameObject.activeSelf == true)
        {
            buffContents.m_CoolTimeSprite.fillAmount = buffData.m_fLifeTime / buffData.m_fBuffTime;
        }
    }

    public void Set_BuffDirection(int Slot)
    {
        // Only one flight runs at a time: while the icon is active, other flagged buffs wait for
        // later frames.
        if (m_buffDirection_TweenPos.gameObject.activeSelf == false)
        {
            m_buffDirection_TweenPos.gameObject.SetActive(true);

            m_buffDirection_TweenPos.ResetToBeginning();
            m_buffDirection_TweenPos.PlayForward();

            m_buffDirection_TweenScl.ResetToBeginning();
            m_buffDirection_TweenScl.PlayForward();

            m_buffDirection_TweenAlp.ResetToBeginning();
            m_buffDirection_TweenAlp.PlayForward();

            m_buffDirection_TweenPos.to = m_buffContents[Slot].gameObject.transform.localPosition;
            m_buffIco_Direction.spriteName = m_characterBase.m_BuffController.GetUIBuffData()[Slot].m_strSprite;

            m_buffSlotIndex = Slot;

            // The lambda captures this call's slot, so the finish handler clears the flag of the
            // buff that started the flight.
            m_buffDirection_TweenPos.SetOnFinished(delegate { BuffDirection_ProcEnd(Slot); });
        }
    }


  

    



    public void Init(CharacterBase characterBase, int nContentsMaxNumber)
    {
        m_characterBase = characterBase;
        int nMaxBuffContentNum = nContentsMaxNumber;

        if (characterBase.m_CharUniqID == 0 && characterBase.m_CharacterType != eCharacter.eNPC)
        {
            // Slot objects are found by name, Sp_Slot0 up to nContentsMaxNumber - 1, under both
            // the buff and the debuff anchors.
            for (var i = 0; i < nMaxBuffContentNum; i++)
            {
                var uiContents = transform.Find("Sp_Anchor/Sp_Slot" + i).gameObject.AddComponent<UI_BuffContent>();
                m_buffContents.Add(uiContents);

                var uiContents1 = transform.Find("Sp_Debuff/Sp_Slot" + i).gameObject.AddComponent<UI_BuffContent>();
                m_deBuffContents.Add(uiContents1);
            }

            m_buffDirection_TweenPos = transform.Find("Sp_Anchor/Sp_BuffDirection").gameObject.GetComponent<TweenPosition>();
            m_buffDirection_TweenScl = transform.Find("Sp_Anchor/Sp_BuffDirection").gameObject.GetComponent<TweenScale>();
            m_buffDirection_TweenAlp = transform.Find("Sp_Anchor/Sp_BuffDirection").gameObject.GetComponent<TweenAlpha>();

            m_buffIco_Direction = transform.Find("Sp_Anchor/Sp_BuffDirection/Sp_BuffBG/Sp_BuffIco").gameObject.GetComponent<UISprite>();

            m_TweenPos = new Vector3(m_buffDirection_TweenPos.gameObject.transform.localPosition.x, m_buffDirection_TweenPos.gameObject.transform.localPosition.y, m_buffDirection_TweenPos.gameObject.transform.localPosition.z);
            // Scale is read from the position tween's object, which is the same Sp_BuffDirection
            // object the scale tween sits on.
            m_TweenScl = new Vector3(m_buffDirection_TweenPos.gameObject.transform.localScale.x, m_buffDirection_TweenPos.gameObject.transform.localScale.y, m_buffDirection_TweenPos.gameObject.transform.localScale.z);
            m_TweenAlp = 1.0f;

            // Hidden until a new buff starts a flight.
            m_buffDirection_TweenPos.gameObject.SetActive(false);
        }
    }
}
