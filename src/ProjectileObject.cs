/*
 * Drives a single projectile or a penetrating one that travels from the caster to a computed end
 * point, with an optional height arc. Init picks the end point in one of three ways: along the
 * caster's facing at the distance to a chased target, toward an idle non-NPC caster's attack
 * target, or along the caster's facing at skill distance. Area shots also snap their end point
 * onto the NavMesh. Each frame Update moves it with GoToTarget and sweeps hostile targets with
 * IsHit. On arrival an area skill is dealt at the centre, and EndAction runs if nothing is hit.
 * Deal applies the skill locally, and for the local player also sends an active-skill request.
 */
using System.Collections.Generic;
using UnityEngine;
using ObteVex;

//------------------------------------------------
public class ProjectileObject : KSMono
{
    SkillDataInfo.SkillInfo m_skillInfo = null;
    GameObject m_goTarget = null;
    CharacterBase m_charObject = null;
    /// <summary>
    /// Index into projectTileInfo and projectile_Speed for this projectile's settings.
    /// </summary>
    int m_iHitIndex = 0;
    /// <summary>
    /// Height of the arc; 0 means the projectile flies flat, and Init sets 0 when the flight is too
    /// short.
    /// </summary>
    float m_fMaxHeight = 0f;

    float m_fTotalPlayTime = 0f;
    float m_fPlayTime = 0f;

    /// <summary>
    /// Slot in pTileObjList and pTileEndObjList for this projectile's pooled effects.
    /// </summary>
    int m_iObjListIdx = 0;

    // 공격 범위
    float m_fRadius = 0.0f;

    bool m_bEndActionStart = false;
    float m_DestroyTime = 0f;

    Vector3 m_targetPosition = Vector3.zero;
    Vector3 m_prePosition = Vector3.zero;
    Vector3 m_CurPosition = Vector3.zero;
    Vector3 m_forward = Vector3.zero;
    /// <summary>
    /// Hits left: 1 for a normal projectile, 9999 for a penetrating one; at 0 or below, movement
    /// stops.
    /// </summary>
    int m_iLife = 1;

    SkillSender m_SkillSender;

    //------------------------------------------------
    public void Init(CharacterBase charObject, SkillDataInfo.SkillInfo skillInfo, int p_iIndex, int p_ObjIdx, GameObject goTarget, float p_fHeight, float p_fRadius)
    {
        m_skillInfo = skillInfo;
        m_goTarget = goTarget;
        m_charObject = charObject;
        m_iHitIndex = p_iIndex;
        m_fRadius = p_fRadius;
        m_iObjListIdx = p_ObjIdx;

        m_bEndActionStart = false;
        m_DestroyTime = m_skillInfo.projectTileInfo[m_iHitIndex].DestroyTime;

        bool bChaseTarget = false;
        // When chasing, only the local goTarget is replaced, and it is used for the distance
        // below; m_goTarget keeps the value that was passed in.
        if (m_skillInfo.target_Chase == 1 && m_charObject != null && m_charObject.attackTarget != null && m_charObject != m_charObject.attackTarget)
        {
            bChaseTarget = true;
            goTarget = m_charObject.attackTarget.gameObject;
        }

        if (!bChaseTarget)
        {
            // Aiming at the attack target only applies when the caster is idle, isn't an NPC and
            // isn't targeting itself.
            if (m_charObject != null && m_charObject.attackTarget != null && m_charObject != m_charObject.attackTarget &&
                m_charObject.m_CharState == CHAR_STATE.IDLE && charObject.m_CharacterType != eCharacter.eNPC)
            {
                // 타겟 위치는 캐릭터가 바라보는 방향 * 스킬 거리로 한다
                Vector3 targetPos = new Vector3(m_charObject.attackTarget.m_MyObj.transform.position.x, m_charObject.attackTarget.m_MyObj.transform.position.y + (transform.position.y - m_charObject.m_MyObj.transform.position.y), m_charObject.attackTarget.m_MyObj.transform.position.z);
                Vector3 dir = (targetPos - transform.position).normalized;
                m_targetPosition = dir * skillInfo.skill_Dist + dir * charObject.GetRadius() + transform.position;
            }
            else
            {
                // 타겟 위치는 나아가는 방향 * 스킬 거리
                m_targetPosition = charObject.m_MyObj.transform.forward * skillInfo.skill_Dist + charObject.m_MyObj.transform.forward * charObject.GetRadius() + transform.position;
            }
        }
        else
        { 
            // The chase case flies along the caster's facing for the horizontal distance to the
            // target, not toward the target itself.
            float dist = Vector2.Distance(new Vector2(goTarget.transform.position.x, goTarget.transform.position.z), new Vector2(transform.position.x, transform.position.z));
            m_targetPosition = charObject.m_MyObj.transform.forward * dist + transform.position;
        }

        // 전체 이펙트 시간 산출
        m_prePosition = new Vector3(charObject.m_MyObj.transform.position.x, transform.position.y, charObject.m_MyObj.transform.position.z);
        m_CurPosition = transform.position;
        // The start point is the caster's XZ position at the projectile's height.
        m_forward = (m_targetPosition - m_prePosition).normalized;

        float fDistance = Vector3.Distance(m_targetPosition, m_CurPosition);
        // The arc needs a distance of at least twice its height; with height 3 and distance 5, 6 >
        // 5, so the projectile flies flat.
        if (p_fHeight * 2f > fDistance)
        {
            m_fMaxHeight = 0f;
        }
        else
        {
            m_fMaxHeight = p_fHeight;
        }
        // The play time is reset because GoToTarget adds to it on every frame to get the arc rate.
        m_fPlayTime = 0f;   
        
        // The total time is distance divided by speed, for example 12 / 6 = 2 seconds.
        m_fTotalPlayTime = fDistance / m_skillInfo.projectile_Speed[m_iHitIndex];
        if (m_fTotalPlayTime < float.Epsilon) m_fTotalPlayTime = 0f;

        if(skillInfo.target_Type == eTargetType.eAREA)
        {
            UnityEngine.NavMeshHit navMeshPos;
            // Area shots snap their landing point onto the NavMesh within 10 units on all areas;
            // with no hit, the computed landing point is kept.
            if (UnityEngine.NavMesh.SamplePosition(m_targetPosition, out navMeshPos, 10f, 255))
                m_targetPosition = navMeshPos.position;
        }

        m_SkillSender = gameObject.GetComponent<SkillSender>();

        // A penetrating projectile gets a life so large that hits almost never use it up, so it
        // normally ends only on arrival.
        if (m_skillInfo.projectTileInfo[m_iHitIndex].eType == ePROJECTILE_TYPE.ePENETRATION)
        {
            m_iLife = 9999;
        }
        else
        {
            m_iLife = 1;
        }

        // The exception list that IsHit adds to is cleared for each new flight.
        m_SkillSender.ClearExceptionTarget();

        Destroy(m_goTarget, m_fTotalPlayTime);
    }

    //------------------------------------------------
    void Update()
    {        
        // The end countdown runs before the life check, so it keeps ticking after EndAction has
        // zeroed m_iLife.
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
            GoToTarget(m_targetPosition);
            // IsReachedTarget also snaps the projectile onto the end point, so the area skill and
            // the end effect use the exact target.
            if (IsReachedTarget())
            {
                if (m_skillInfo.target_Type == eTargetType.eAREA)
                {
                    // 공격대상이 없다면
                    if (m_goTarget == null)
                    {
                        // 자기 자신으로 바꾼다
                        m_goTarget = m_charObject.gameObject;
                    }

                    // 일단 중심 위치에 킨다
                    Deal(m_skillInfo, null);
                }

                // A final sweep on arrival can still hit; EndAction runs here only if nothing was
                // hit, otherwise IsHit ends it when life runs out.
                if (!IsHit())
                {
                    EndAction();
                }                
            }
            else
            {
                IsHit();
            }
            
            // The next frame's sweep and reach test start from this frame's position.
            m_prePosition = m_CurPosition;
        }
    }

    //------------------------------------------------
    void GoToTarget(Vector3 targetPosition)
    {
        float fTime = Time.deltaTime;
        m_forward = (targetPosition - m_CurPosition).normalized;

        m_CurPosition += m_forward * (m_skillInfo.projectile_Speed[m_iHitIndex] * fTime);
        transform.position = m_CurPosition;

        // Play time grows even when the flight is flat, but only the arc reads it.
        m_fPlayTime += fTime;

        if (m_fMaxHeight != 0f)
        {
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
        // product of 0 or less means this step reached or passed it.
        Vector3 A = m_targetPosition - m_prePosition;
        Vector3 B = m_targetPosition - m_CurPosition;

        if( Vector3.Dot(A, B) <= 0f )
        {
            m_CurPosition = transform.position = m_targetPosition;
            return true;
        }

        return false;
    }

    //------------------------------------------------
    bool IsHit()
    {
        if (m_skillInfo.target_Type == eTargetType.eAREA)
        {
            return false;
        }

        // 타겟 리스트를 받는다.
        List<CharacterBase> targetListInfo = m_charObject.m_skSender.GetAllTargets(m_charObject, eTargetState.eHOSTILE);
        List<CharacterBase> hitTargets = new List<CharacterBase>();
        // Targets are swept along this frame's step in the XZ plane from the previous position A.
        Vector2 A = new Vector2(m_prePosition.x, m_prePosition.z);
        Vector2 hitPoint = new Vector2(0f, 0f);

        float fMinDistance = float.MaxValue;
        int hitTargetIndex = -1;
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
                // Projects AC onto the step; n is the side offset, which must be under the
                // projectile radius plus the target radius. Vector3.Dot on the Vector2 step is its
                // squared length.
                Vector2 proj_B_AC = fDotAC_B / Vector3.Dot(B, B) * B;
                Vector2 n = AC - proj_B_AC;

                float fRadius = m_fRadius + targetListInfo[i].GetRadius();
                if (n.sqrMagnitude < (fRadius * fRadius))
                {
                    hitTargets.Add(targetListInfo[i]);
                    
                    // Tracks the hit target nearest to A; its projected point, shifted back by A,
                    // is where the path meets it.
                    if (fMinDistance > distance)
                    {
                        fMinDistance = distance;
                        hitTargetIndex = hitTargets.Count - 1;

                        hitPoint = proj_B_AC + A; // 교점
                    }
                }
            }
        }

        if( hitTargets.Count == 0 )
            return false;

        // A non-penetrating projectile keeps only the nearest target and clears the list, so Deal
        // takes its single-target path against m_goTarget.
        if (m_skillInfo.projectTileInfo[m_iHitIndex].eType != ePROJECTILE_TYPE.ePENETRATION)
        {
            if (hitTargetIndex >= 0)
            {
                m_goTarget = hitTargets[hitTargetIndex].gameObject;
                hitTargets = null;
                // The projectile snaps to the contact point in XZ and keeps its height, so the end
                // effect appears there.
                transform.position = new Vector3(hitPoint.x, transform.position.y, hitPoint.y);
                m_iLife -= 1;
            }
        }
        else
        {
            // A penetrating projectile spends one life per target it hits this frame.
            m_iLife -= hitTargets.Count;
        }

        Deal(m_skillInfo, hitTargets);

        if (m_SkillSender != null)
        {
            List<CharacterBase> Chars = m_SkillSender.GetTargetsInRange();
            // Only the first target that SkillSender reports in range is added to the exception
            // list.
            if (Chars != null && Chars.Count > 0) m_SkillSender.AddExceptionTarget(Chars[0]);
        }

        if (m_iLife <= 0)
        {
            EndAction();
        }

        return true;
    }

    //------------------------------------------------
    void EndAction()
    {
        m_bEndActionStart = true;

        string DeathPrefabName = m_skillInfo.projectTileInfo[m_iHitIndex].endName;

        if (DeathPrefabName.Equals("NONE") == false)
        {
            // Deactivating before reactivating restarts the pooled end effect at the current
            // position; the name "NONE" means there is no end effect.
            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[m_iObjListIdx].m_EffPrefab.SetActive(false);
            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[m_iObjListIdx].m_EffPrefab.transform.position = transform.position;
            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[m_iObjListIdx].m_EffPrefab.SetActive(true);            

            m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[m_iObjListIdx].m_bIsPlaying = true;

            m_charObject.m_EffectSkillManager.m_PlayingEffObjs.Add(m_skillInfo.projectTileInfo[m_iHitIndex].pTileEndObjList[m_iObjListIdx]);
        }

        m_iLife = 0;
    }

    //------------------------------------------------
    private void Deal(SkillDataInfo.SkillInfo p_SkillInfo, List<CharacterBase> p_Targets)
    {
        // A null target list means a single-target call on m_goTarget; otherwise the list is used.
        // Offline, the skill runs locally with the flag false. Online, only a character with
        // charUniqID 0 runs it with the flag true and sends the request.
        if (InGameManager.instance.m_bOffLine)
        {
            if (m_SkillSender != null)
            {
                if (p_Targets == null)
                {
                    m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, 0, false);
                }
                else
                {
                    m_SkillSender.DoSkill(m_charObject, p_Targets, p_SkillInfo, false );
                }
            }
        }
        else if (!InGameManager.instance.m_bOffLine && m_charObject.charUniqID == 0)
        {
            List<CharacterBase> targets = new List<CharacterBase>();
           
            if( p_Targets == null )
            {
                m_SkillSender.DoSkill(m_charObject, m_goTarget, p_SkillInfo, 0, true);
            }
            else
            {                
                m_SkillSender.DoSkill(m_charObject, p_Targets, p_SkillInfo, true);
            }

            List<CharacterBase> l = m_SkillSender.GetTargetsInRange();
            if (l != null) targets.AddRange(l);

            // Sends the in-range targets with the caster's position and facing; the remaining
            // arguments are fixed at zero.
            NetworkManager.instance.networkSender.SendPcActiveSkillReq(m_charObject.m_IngameObjectID,
                                                                       m_charObject.m_UseSkillIndex,
                                                                       false,
                                                                       m_charObject.m_MyObj.transform.position,
                                                                       m_charObject.m_MyObj.transform.forward,
                                                                       Vector3.zero,
                                                                       targets,
                                                                       0, 0, 0, 0f);
        }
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
