/*
 * Drives one projectile of a fan-shaped volley that flies in a straight line from the caster and
 * resolves its hit once. Init builds the flight direction, travel time and spread angle, and the
 * index-0 projectile starts the effects for the other volley slots. Each frame Update moves it
 * with GoToTarget, sweeps the step for hostile targets in IsHit and checks IsReachedTarget. Either
 * a hit or reaching the end calls EndAction, which deals the main skill and any second skill
 * through Deal and starts the end effect. A countdown then switches the flight effect off once
 * m_DestroyTime runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using ObteVex;

//------------------------------------------------
public class ProjectileFreezingBlaze : KSMono
{
    SkillDataInfo.SkillInfo m_skillInfo = null;
    GameObject m_goTarget = null;
    CharacterBase m_charObject = null;
    /// <summary>
    /// Serves both as the index into projectTileInfo and projectile_Speed and as this projectile's
    /// slot in the fan.
    /// </summary>
    int m_iHitIndex = 0;
    float m_fMaxHeight = 0f;

    float m_fTotalPlayTime = 0f;
    float m_fPlayTime = 0f;

    /// <summary>
    /// Slot in pTileObjList holding this projectile's flight effect, which is switched off when the
    /// end countdown expires.
    /// </summary>
    int m_iObjListIdx = 0;

    // 공격 범위
    float m_fRadius = 0.0f;

    /// <summary>
    /// Set by EndAction; while true, Update counts m_DestroyTime down before releasing the flight
    /// effect.
    /// </summary>
    bool m_bEndActionStart = false;
    float m_DestroyTime = 0f;

    Vector3 m_targetPosition = Vector3.zero;
    Vector3 m_prePosition = Vector3.zero;
    Vector3 m_CurPosition = Vector3.zero;
    Vector3 m_forward = Vector3.zero;
    /// <summary>
    /// Number of hits left; once it reaches 0, movement stops but the end countdown still runs.
    /// </summary>
    int m_iLife = 1;
    /// <summary>
    /// Skill dealt by EndAction after the main one; 0 skips it.
    /// </summary>
    int m_SecondSkillIndex = 3357;
    float m_fProjecTileAngle = 20;

    SkillSender m_SkillSender;

    //------------------------------------------------
    public void Init(CharacterBase charObject, SkillDataInfo.SkillInfo skillInfo, int p_iIndex, int p_ObjIdx, float p_fRadius)
    {
        m_skillInfo = skillInfo;
        m_charObject = charObject;
        m_iHitIndex = p_iIndex;
        m_fRadius = p_fRadius;
        // Init expects AdditiveSkill and Options to have at least one entry for this index.
        m_SecondSkillIndex = skillInfo.projectTileInfo[p_iIndex].AdditiveSkill[0];
        m_fProjecTileAngle = skillInfo.projectTileInfo[p_iIndex].Options[0];
        m_iObjListIdx = p_ObjIdx;

        m_bEndActionStart = false;
        m_DestroyTime = m_skillInfo.projectTileInfo[m_iHitIndex].DestroyTime;

        // 타겟 위치는 나아가는 방향 * 스킬 거리
        m_targetPosition = charObject.m_MyObj.transform.forward * skillInfo.skill_Dist + charObject.m_MyObj.transform.forward * charObject.GetRadius() + transform.position;

        // 전체 이펙트 시간 산출
        m_prePosition = new Vector3(charObject.m_MyObj.transform.position.x, transform.position.y, charObject.m_MyObj.transform.position.z);
        m_CurPosition = transform.position;
        // The start point is the caster's XZ position at the projectile's height, so the direction
        // stays horizontal when the projectile spawns above the caster.
        m_forward = (m_targetPosition - m_prePosition).normalized;

        float fDistance = Vector3.Distance(m_targetPosition, m_CurPosition);
        // At speed 6 and distance 12 this gives 2 seconds, the value that GoToTarget's arc rate
        // divides by.
        m_fTotalPlayTime = fDistance / m_skillInfo.projectile_Speed[m_iHitIndex];
        if (m_fTotalPlayTime < float.Epsilon) m_fTotalPlayTime = 0f;

        // Init needs a SkillSender on the same GameObject, because it calls ClearExceptionTarget
        // at its end.
        m_SkillSender = gameObject.GetComponent<SkillSender>();

        // 투사체 개수에 따른 각도 계산
        if (skillInfo.projectile_Effect.Count > 1)
        {
            // With 3 effects and a 20 degree step, fAngle is 40 and then -20, so slots 0, 1 and 2
            // are turned by -20, 0 and +20 degrees.
            float fAngle = (skillInfo.projectile_Effect.Count - 1) * m_fProjecTileAngle;
            fAngle = -fAngle * 0.5f;
            m_forward = Quaternion.Euler(0f, fAngle + p_iIndex * m_fProjecTileAngle, 0) * m_forward;
        }

        // The end point is computed again along the turned direction, so each slot lands on its
        // own ray at skill distance plus caster radius.
        m_targetPosition = m_forward * skillInfo.skill_Dist + m_forward * charObject.GetRadius() + transform.position;

        // Only slot 0 starts the effects for slots 1 and above, so one cast starts the whole
        // volley once.
        if (p_iIndex == 0 && skillInfo.projectile_Effect.Count > 1)
        {
            for (int i = 1; i < skillInfo.projectile_Effect.Count; i++)
            {
                charObject.m_EffectSkillManager.FX_PlayProjectile(charObject, i);
            }
        }

        m_iLife = 1;
        m_SkillSender.ClearExceptionTarget();
    }

    //------------------------------------------------
    void Update()
    {
        // The countdown sits before the life check, so it keeps ticking after EndAction has set
        // m_iLife to 0.
        if (m_bEndActionStart)
        {
            m_DestroyTime -= Time.deltaTime;
            if (m_DestroyTime < 0f)
            {
                m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_EffPrefab.SetActive(false);
                m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_bIsPlaying = false;
                m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_fPlayTime = 0f;

                // The loop runs backwards so that RemoveAt doesn't skip entries; it removes every
                // playing entry whose prefab name matches the flight effect.
                for (int i = m_charObject.m_EffectSkillManager.m_PlayingEffObjs.Count - 1; i >= 0; i--)
                {
                    if (m_charObject.m_EffectSkillManager.m_PlayingEffObjs[i].m_EffPrefab != null && m_charObject.m_EffectSkillManager.m_PlayingEffObjs[i].m_EffPrefab.name.Equals(m_skillInfo.projectTileInfo[m_iHitIndex].pTileObjList[m_iObjListIdx].m_EffPrefab.name))
                    {
                        m_charObject.m_EffectSkillManager.m_PlayingEffObjs.RemoveAt(i);
                    }
                }
                m_bEndActionStart = false;
            }
        }

        if (m_iLife <= 0) return;

        if (m_skillInfo != null && m_charObject != null)
        {
            // Only non-chasing skills move; with any other target_Chase value the projectile stays
            // still.
            if (m_skillInfo.target_Chase == 0)
            {
                GoToTarget(m_targetPosition);
                // The reach check runs only when no hit happened this frame, so the same frame
                // can't call EndAction from both paths.
                if (!IsHit() && IsReachedTarget())
                {
                    EndAction();
                }

                // The next frame's sweep and reach test start from this frame's position.
                m_prePosition = m_CurPosition;                
            }
        }
    }

    //------------------------------------------------
    void GoToTarget(Vector3 targetPosition)
    {
        m_forward = (targetPosition - m_CurPosition).normalized;

        // The step is speed times frame time along the direction to the target, so each frame
        // covers one straight segment.
        m_CurPosition += m_forward * (m_skillInfo.projectile_Speed[m_iHitIndex] * Time.deltaTime);
        transform.position = m_CurPosition;

        if (m_fMaxHeight != 0f)
        {
            m_fPlayTime += Time.deltaTime;

            float fRate = m_fPlayTime / m_fTotalPlayTime;
            if (fRate > 1f) fRate = 1f;

            // fRate from 0 to 1 becomes 0 to 3.14 radians, which gives an index from 0 to about
            // 179 into UtilManager's table; the lifted height is m_fMaxHeight times that entry.
            float ftemp = UtilManager.instance.m_SinTable[(int)(Mathf.Rad2Deg * (fRate * 3.14f))];

            transform.position += Vector3.up * m_fMaxHeight * ftemp;
        }

        transform.LookAt(m_CurPosition + m_forward);
    }

    //------------------------------------------------
    bool IsReachedTarget()
    {
        // Both vectors point at the target, from the previous and the current position; a dot
        // product of 0 or less means the step reached or passed it, for example target x=10,
        // previous x=9, current x=11 gives 1 times -1.
        Vector3 A = m_targetPosition - m_prePosition;
        Vector3 B = m_targetPosition - m_CurPosition;

        if( Vector3.Dot(A, B) <= 0f )
        {
            return true;
        }

        return false;
    }

    //------------------------------------------------
    bool IsHit()
    {
        // Area skills never hit in flight; they resolve only at the end point.
        if (m_skillInfo.target_Type == eTargetType.eAREA)
        {
            return false;
        }

        // 타겟 리스트를 받는다.
        List<CharacterBase> targetListInfo = m_charObject.m_skSender.GetAllTargets(m_charObject, eTargetState.eHOSTILE);
        List<CharacterBase> hitTargets = new List<CharacterBase>();
        // The sweep runs in the XZ plane from the previous position A to the current position, so
        // height is ignored.
        Vector2 A = new Vector2(m_prePosition.x, m_prePosition.z);
        for (int i = 0; i < targetListInfo.Count; i++)
        {
            if (targetListInfo[i].m_CharState == CHAR_STATE.DEATH)
                continue;

            Transform t = targetListInfo[i].transform;
            Vector2 C = new Vector2(t.position.x, t.position.z);
            Vector2 B = new Vector2(m_CurPosition.x, m_CurPosition.z);
            float distance = Vector2.Distance(A, C);

            Vector2 AC = C - A;
            B = B - A;

            float fDestination = B.magnitude;
            float fDotAC_B = Vector2.Dot(AC, B);

            float fEffectRange = m_skillInfo.projectTileInfo[m_iHitIndex].effScale + targetListInfo[i].GetRadius();
            // The target must lie ahead of A, and no farther than the step length plus effect
            // scale plus target radius.
            if (fDotAC_B > 0f && (distance - fEffectRange) < fDestination)
            {
                // Projects AC onto the step, and n is the side offset; for A=(0,0), a step to
                // (2,0) and C=(1,0.5), the projection is (1,0) and n is (0,0.5), so a radius sum
                // above 0.5 hits. Vector3.Dot on the Vector2 step is its squared length.
                Vector2 proj_B_AC = fDotAC_B / Vector3.Dot(B, B) * B;
                Vector2 n = AC - proj_B_AC;

                float fRadius = m_fRadius + targetListInfo[i].GetRadius();
                if (n.sqrMagnitude < (fRadius * fRadius))
                {
                    hitTargets.Add(targetListInfo[i]);
                }
            }
        }

        if( hitTargets.Count == 0 )
            return false;

        // Among the swept targets, the one nearest to the caster, not to the projectile, is
        // chosen.
        float fMinDistance = float.MaxValue; int iHitIdx = -1;
        for (int i = 0; i < hitTargets.Count; i++)
        {
            // 거리 체크
            Vector3 v = hitTargets[i].m_MyObj.transform.position - m_charObject.m_MyObj.transform.position;
            float vRes = v.sqrMagnitude;
            if (vRes < fMinDistance)
            {
                fMinDistance = vRes;
                iHitIdx = i;
            }
        }

        m_iLife--;

        if (m_iLife <= 0)
        {
            // The chosen target becomes m_goTarget before EndAction, so Deal aims the
            // single-target skill at it.
            if (iHitIdx >= 0) m_goTarget = hitTargets[iHitIdx].gameObject;
            EndAction();
        }
        else if (m_SkillSender != null)
        {
            m_SkillSender.DoSkill(m_charObject, m_goTarget, m_skillInfo, 0, false);
        }

        return true;
    }

    //------------------------------------------------
    void EndAction()
    {
        // The main skill and the second skill are both dealt at the projectile's current position
        // and target.
        Deal(m_skillInfo, m_iHitIndex);

        if (m_SecondSkillIndex != 0)
        {
            Deal(m_charObject.GetAttackInfo(m_SecondSkillIndex).skillinfo, 0);
        }

        m_bEndActionStart = true;

        string DeathPrefabName = m_skillInfo.projectTileInfo[m_iHitIndex].endName;

        // The end name "NONE" means this projectile has no end effect.
        if (DeathPrefabName.Equals("NONE") == false)
        {
            // Deactivating before reactivating restarts the pooled end effect at the new position,
            // facing the flight direction.
            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[0].m_EffPrefab.SetActive(false);
            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[0].m_EffPrefab.transform.position = transform.position;
            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[0].m_EffPrefab.transform.rotation = Quaternion.LookRotation(m_forward);
            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[0].m_EffPrefab.SetActive(true);

            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[0].m_bIsPlaying = true;

            m_charObject.m_EffectSkillManager.m_PlayingEffObjs.Add(m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[0]);
        }

        // Zeroing life stops further movement and sweeps; only the end countdown keeps running.
        m_iLife = 0;
    }

    //------------------------------------------------
    private void Deal(SkillDataInfo.SkillInfo p_SkillInfo, int p_iHitIndex)
    {
        // Offline, the skill runs only locally with its last flag false. Online, only a character
        // with charUniqID 0 runs it with the flag true and sends the request; other characters do
        // nothing here.
        if (InGameManager.instance.m_bOffLine)
        {
            if (m_SkillSender != null)
            {
                if( p_SkillInfo.target_Type != eTargetType.eAREA )
                {
                    m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, p_iHitIndex, false);
                }
                else
                {
                    // Area skills are centred on the projectile's position through the caster's
                    // attackPosition.
                    m_charObject.attackPosition = transform.position;
                    m_SkillSender.DoSkill(m_charObject, m_charObject.attackPosition, p_SkillInfo, p_iHitIndex, false);
                }
            }
        }
        else if (!InGameManager.instance.m_bOffLine && m_charObject.charUniqID == 0)
        {
            List<CharacterBase> targets = new List<CharacterBase>();
            if (p_SkillInfo.target_Type != eTargetType.eAREA)
            {
                m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, p_iHitIndex, true);
            }
            else
            {
                m_charObject.attackPosition = transform.position;
                m_SkillSender.DoSkill(m_charObject, m_charObject.attackPosition, p_SkillInfo, p_iHitIndex, true);
            }

            // The targets that DoSkill found in range go into the attack request sent to the
            // server.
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
        // Returns a new array with a copy of every AdditiveSkill ID, so changes to the result
        // don't touch the skill data; an empty source gives an empty array.
        int[] list = new int[p_ProjectTileInfo.AdditiveSkill.Length];
        for (int i = 0; i < p_ProjectTileInfo.AdditiveSkill.Length; i++)
        {
            list[i] = p_ProjectTileInfo.AdditiveSkill[i];
        }
        return list;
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
