/*
 * Runs a channelled field that applies its skill to the caster's own object at a fixed interval
 * until the caster's channelling state is cancelled. Init reads the tick interval from
 * buff_Time[1] and resets the caster's shared channelling state. Update fires Deal whenever the
 * tick timer drops below zero and watches the cancel flag, which calls EndAction to start the end
 * countdown. When m_DestroyTime runs out, the pooled effect is switched off and removed from the
 * caster's playing list.
 */
using System.Collections.Generic;
using UnityEngine;
using ObteVex;

//------------------------------------------------
public class ProjectileSacrificeField : KSMono
{
    SkillDataInfo.SkillInfo m_skillInfo = null;
    GameObject m_goTarget = null;
    CharacterBase m_charObject = null;

    float m_fTotalPlayTime = 0f;
    /// <summary>
    /// Time between ticks, taken from buff_Time[1].
    /// </summary>
    float m_fIntervalTimeTime = 0f;

    /// <summary>
    /// Tick timer; it starts at 0, so the first Update goes negative and deals at once.
    /// </summary>
    float m_fPlayTime = 0f;
    int m_iHitIndex = 0;
    int m_iObjListIdx = 0;    

    bool m_bEndActionStart = false;
    float m_DestroyTime = 0f;

    SkillSender m_SkillSender;

    //------------------------------------------------
    public void Init(CharacterBase charObject, SkillDataInfo.SkillInfo skillInfo, int p_iIndex, int p_ObjIdx)
    {
        m_skillInfo = skillInfo;
        m_charObject = charObject;
        // The field's target is always the caster's own object.
        m_goTarget = m_charObject.m_MyObj.gameObject;
        m_iHitIndex = p_iIndex;
        m_iObjListIdx = p_ObjIdx;

        m_bEndActionStart = false;
        m_DestroyTime = m_skillInfo.projectTileInfo[m_iHitIndex].DestroyTime;

        m_fTotalPlayTime = skillInfo.buff_Time[0];
        m_fIntervalTimeTime = skillInfo.buff_Time[1];

        m_SkillSender = gameObject.GetComponent<SkillSender>();

        // The caster's channelling state is shared, so resetting it here clears any earlier cancel
        // before the field starts.
        charObject.m_ChannelingState.m_bCancel = false;
        charObject.m_ChannelingState.m_fChannelingInterValTime = skillInfo.buff_Time[1];
        charObject.m_ChannelingState.m_fChannelingTime = 0f;

        m_SkillSender.ClearExceptionTarget();
    }

    //------------------------------------------------
    void Update()
    {
        if (m_skillInfo != null && m_charObject != null)
        {
            m_fPlayTime -= Time.deltaTime;
            if (m_fPlayTime < 0f)
            {
                // Reloading the full interval after each tick gives, for example, with an interval
                // of 0.5, ticks at the first frame and then about every 0.5 seconds.
                m_fPlayTime = m_fIntervalTimeTime;
                Deal(m_skillInfo);
            }

            // The caster's channelling state, set elsewhere, decides when the field ends.
            if (m_charObject.m_ChannelingState.m_bCancel)
            {
                EndAction();
            }

            if (m_bEndActionStart)
            {
                m_DestroyTime -= Time.deltaTime;
                if (m_DestroyTime < 0f)
                {
                    m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_EffPrefab.SetActive(false);
                    m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_bIsPlaying = false;
                    m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_fPlayTime = 0f;

                    // The loop runs backwards so that RemoveAt doesn't skip entries; it removes
                    // every playing entry whose prefab name matches this effect.
                    for (int i = m_charObject.m_EffectSkillManager.m_PlayingEffObjs.Count - 1; i >= 0; i--)
                    {
                        if (m_charObject.m_EffectSkillManager.m_PlayingEffObjs[i].m_EffPrefab != null && m_charObject.m_EffectSkillManager.m_PlayingEffObjs[i].m_EffPrefab.name.Equals(m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_EffPrefab.name))
                        {
                            m_charObject.m_EffectSkillManager.m_PlayingEffObjs.RemoveAt(i);
                        }
                    }
                }
                m_bEndActionStart = false;
            }
        }
    }

    //------------------------------------------------
    void EndAction()
    {
        // Only starts the end countdown; it doesn't deal or show an end effect.
        m_bEndActionStart = true;
    }

    //------------------------------------------------
    private void Deal(SkillDataInfo.SkillInfo p_SkillInfo)
    {
        // Offline, the skill runs locally on the caster. Online, only a character with charUniqID
        // 0 runs it and sends an attack request with the in-range targets and the attack combo
        // tree value.
        if (InGameManager.instance.m_bOffLine)
        {
            if (m_SkillSender != null)
            {
                m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, 0, false);
            }
        }
        else if (!InGameManager.instance.m_bOffLine && m_charObject.charUniqID == 0)
        {
            List<CharacterBase> targets = new List<CharacterBase>();

            m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, 0, true);

            List<CharacterBase> l = m_SkillSender.GetTargetsInRange();
            if (l != null) targets.AddRange(l);

            NetworkManager.instance.networkSender.SendPcAttackReq(m_charObject.m_IngameObjectID,
                                                                  m_charObject.m_UseSkillIndex,
                                                                  false,
                                                                  m_charObject.m_MyObj.transform.position,
                                                                  m_charObject.m_MyObj.transform.forward,
                                                                  targets,
                                                                  0,
                                                                  (byte)m_charObject.m_charController.m_AtkComboTree);
        }
    }

    //------------------------------------------------
    public static int[] GetAttackInfoID(SkillDataInfo.ProjectTileInfo p_ProjectTileInfo)
    {
        // Returns null, so callers get no additive skill IDs from this type.
        return null;
    }

    //------------------------------------------------
    protected override void Destroy()
    {
        // Releases the references held for the skill, target, caster and sender.
        SafeRelease(m_skillInfo);
        SafeRelease(m_goTarget);
        SafeRelease(m_charObject);
        SafeRelease(m_SkillSender);
    }
}
