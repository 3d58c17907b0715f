/*
 * Applies server combat messages to the running scene. Each Receive method unwraps a FunMessage
 * body with FunapiMessage.GetMessage into a typed reply and returns if that is null, then writes
 * into the shared singletons InGameManager, PlayerManager, RaidManager and SceneManager. The NPC
 * control reply sets InGameManager.m_bHostPlay, which the move, attack and skill broadcasts read
 * to skip server updates for NPCs when this client drives them. Move broadcasts set a correction
 * speed and a move state on remote characters. Attack and skill broadcasts sync hit points and
 * positions, start attack or skill states, and run each hit target through LinkSkillProcess and
 * ChainSkillProcess before applying the hit; raid-end and PvP-result messages force deaths by
 * setting hit points to -1 and calling CheckDie.
 */
using UnityEngine;
using System.Collections.Generic;
using Fun;
using blame_messages;

public partial class NetworkReceiver
{
    public void ReceiveNpcControllerRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage funMessage = body as funapi.network.fun_message.FunMessage;
        object message = FunapiMessage.GetMessage(funMessage, MessageType.Blame_NpcControllerRepl);
        // A null result from GetMessage ends the handler before any state is touched; every
        // handler in this class opens with this same guard.
        if (null == message)
            return;

        NpcControllerRepl netMsg = message as NpcControllerRepl;

        // Any error code other than Success shows a one-button popup and stops, so m_bHostPlay
        // keeps whatever value it had before.
        if (netMsg.error_code != ErrorCode.Success)
        {
            PopupManager.instance.ShowPopupOneButton("레이드 실행이 올바르지 않습니다", CDataManager.m_LocalText["ok"], null, false);
            return;
        }

        // Outside raid mode a successful reply is accepted but changes nothing.
        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
        {
            //로컬 플레이어네임으로 초기화된 사용자의 Npc 조종권을 갖는다.
            if (netMsg.order_name.Equals(PlayerManager.instance.playerInfoList[0].strName))
            {
                // m_bHostPlay is the switch the broadcast handlers below read: while it is true
                // they ignore server moves and attack starts for NPCs, because this client is
                // driving them.
                InGameManager.instance.m_bHostPlay = true;

                for (int ipattern = 0; ipattern < netMsg.patterns.Count; ++ipattern)
                {
                    // Patterns with no object id, or with an id that FindCharacterBase cannot
                    // resolve, are skipped without stopping the loop.
                    if (netMsg.patterns[ipattern].obj_idSpecified == false)
                        continue;

                    CharacterBase npcChar = InGameManager.instance.FindCharacterBase(netMsg.patterns[ipattern].obj_id);
                    if (null == npcChar)
                        continue;

                    NpcAI npcAi = (npcChar.m_CharAi) as NpcAI;
                    // The pattern position is restored only for a page index above zero: first the
                    // page, then the action nodes inside it, and only then is the NPC flagged as
                    // network controlled. Page 0 leaves the pattern where it already is.
                    if (npcAi.m_NpcAI_Pattern != null && netMsg.patterns[ipattern].page_index > 0)
                    {
                        npcAi.m_NpcAI_Pattern.JumpToPage(netMsg.patterns[ipattern].page_index);
                        npcAi.m_NpcAI_Pattern.JumptoAction(netMsg.patterns[ipattern].nodes);
                        npcAi.m_bNpcNetworkController = true;
                    }

                    // The battle start is checked on its own, so a pattern with page 0 and
                    // battle_status 1 still begins battle.
                    if (netMsg.patterns[ipattern].battle_status > 0)
                        npcAi.BattleBegin();
                }
            }
            else
            {
                //false 면 다른유저가 몹을 컨트롤 하므로 근처에서기다림
                InGameManager.instance.m_bHostPlay = false;
            }
        }
    }

    public void ReceiveBroadcastNpcFury(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage funMessage = body as funapi.network.fun_message.FunMessage;
        object message = FunapiMessage.GetMessage(funMessage, MessageType.Blame_BroadCastNpcFuryRepl);
        if (null == message)
            return;

        BroadCastNpcFuryRepl netMsg = message as BroadCastNpcFuryRepl;

        // Fury start and fury ready both call FuryBossFury, broken calls BrokenBossFury, and any
        // other boss status is ignored.
        switch (netMsg.boss_status)
        {
            case RaidBossStatus.eFURY_START:
            case RaidBossStatus.eFURY_READY:
                RaidManager.instance.FuryBossFury();
                break;
            case RaidBossStatus.eBROKEN:
                RaidManager.instance.BrokenBossFury();
                break;
        }
    }

    //그룹방에 있는 object 들의 이동 정보
    public void ReceiveBroadcastMoveRepl(string strMessageType, object body)
    {
        // Move broadcasts are dropped unless the game is in the play state.
        if (InGameManager.instance.m_eStatus != InGameManager.eSTATUS.ePLAY)        
            return;
        
        funapi.network.fun_message.FunMessage funMessage = body as funapi.network.fun_message.FunMessage;
        object message = FunapiMessage.GetMessage(funMessage, MessageType.Blame_BroadcastMoveRepl);
        if (null == message)
            return;

        BroadcastMoveRepl netMsg = message as BroadcastMoveRepl;

        // Moves for other objects are applied unless they are buff moves. An echo of the local
        // player's own object only measures ping (see below). A buff move for another object
        // matches neither branch and does nothing.
        if (PlayerManager.instance.m_PlayerInfo[0].playerCharBase.m_IngameObjectID != netMsg.object_id && netMsg.type != (long)eMoveType.eBUFF_MOVE)
        {
            CharacterBase targetChar = InGameManager.instance.FindCharacterBase(netMsg.object_id);
            if (null != targetChar)
            {
                // The host client ignores server moves for NPCs, since it moves them itself, and
                // PCs that are not online users are ignored as well.
                if (targetChar.m_CharacterType == eCharacter.eNPC && InGameManager.instance.m_bHostPlay)
                    return;
                if (targetChar.m_CharAi.m_eType == eAIType.ePC && targetChar.m_CharAi.m_OnlineUser == false)
                    return;

                // A zero-speed move is dropped for NPC, hero NPC and PC AI types. Other AI types
                // go on with speed 0.
                if (netMsg.speed == 0)
                {
                    switch (targetChar.m_CharAi.m_eType)
                    {
                        case eAIType.eNPC:
                        case eAIType.eHERONPC:
                            return;
                        case eAIType.ePC:
                            return;
                    }
                }



                Vector3 end_pos = new Vector3(netMsg.end_pos.x, netMsg.end_pos.y, netMsg.end_pos.z);
                Vector3 current_pos = new Vector3(netMsg.current_pos.x, netMsg.current_pos.y, netMsg.current_pos.z);
                Vector3 direction = new Vector3(netMsg.direction.x, netMsg.direction.y, netMsg.direction.z);

                // Squared distances are compared with 50 * 0.04 = 2, about 1.41 units. Example: a
                // character 3 units from end_pos gives 9 > 2, so the follow is handled as a
                // MOVEPOS move. Within 1.41 units the packet is dropped.
                if (netMsg.type == (long)eMoveType.eFOLLOW)
                {
                    float fDis = (targetChar.m_MyObj.transform.position - end_pos).sqrMagnitude;
                    if (fDis > 50 * 0.04f)
                    {
                        netMsg.type = (long)eMoveType.eMOVEPOS;
                    }
                    else
                    {
                        return;//follow 중에 캐릭터가 타겟에 가까이 있으면 위치 패킷 씹어버림.
                    }
                }

                // A warp teleports straight to end_pos and returns before m_eMoveType and the move
                // state are set.
                if (netMsg.type == (long)eMoveType.eWARP)
                {
                    targetChar.m_MyObj.transform.position = end_pos;
                    return;
                }
                else if (netMsg.type != (long)eMoveType.eMOVEPOS)
                {
                    // curDiff is how far this client's copy is from the target, and servDiff is
                    // how far the server's copy is. Both are squared distances.
                    float curDiff = (targetChar.m_MyObj.transform.position - end_pos).sqrMagnitude;
                    float servDiff = (current_pos - end_pos).sqrMagnitude;

                    // Within about 1.41 units of the target no correction speed is used.
                    if (curDiff <= 50 * 0.04f)
                        targetChar.m_CharAi.m_fCorrectionSpeed = 0f;
                    //서버가 가르키는 곳으로 캐릭터가 다가가고 있는 상황이면,
                    else if (curDiff > servDiff)
                    {
                        // Beyond 900 * 0.04 = 36 squared, that is more than 6 units from the
                        // server's current position, the character is snapped to current_pos
                        // instead of catching up.
                        float charDiff = (targetChar.m_MyObj.transform.position - current_pos).sqrMagnitude;
                        if (charDiff > 900 * 0.04f)
                        {
                            targetChar.m_CharAi.transform.position = current_pos;
                            targetChar.m_CharAi.m_fCorrectionSpeed = 0f;
                        }
                        else
                        {
                            // When the server copy has already reached the target, half of the
                            // move speed is used as correction.
                            if (servDiff < 0.001f)
                                targetChar.m_CharAi.m_fCorrectionSpeed = netMsg.speed * 0.5f;
                            else
                            {
                                // GetSqrt takes ints, so the squared distances are truncated
                                // first. Example: curDiff 25 and servDiff 9 give 5 and 3. The gap
                                // of 2 is over 1, so with speed 4 the correction is ((5/4) -
                                // (3/4)) * 4 = 2. A gap of 1 or less uses 5% of the speed.
                                float curSqrt = UtilManager.instance.GetSqrt((int)curDiff);
                                float servSqrt = UtilManager.instance.GetSqrt((int)servDiff);

                                if (curSqrt - servSqrt > 1.0f)
                                    targetChar.m_CharAi.m_fCorrectionSpeed = (((curSqrt / netMsg.speed) - (servSqrt / netMsg.speed)) * netMsg.speed);
                                else
                                    targetChar.m_CharAi.m_fCorrectionSpeed = netMsg.speed * 0.05f;
                            }

                            //너무 멀어졌을 때 터틀스탭 1번 정도의 거리까지는 오차 수용
                            if (targetChar.m_CharAi.m_fCorrectionSpeed > netMsg.speed)
                                targetChar.m_CharAi.m_fCorrectionSpeed = netMsg.speed;
                        }
                    }

                    // This cap also covers the case where curDiff is not above servDiff. There the
                    // correction speed keeps its earlier value, which is limited here to the new
                    // speed.
                    if (targetChar.m_CharAi.m_fCorrectionSpeed > netMsg.speed)
                        targetChar.m_CharAi.m_fCorrectionSpeed = netMsg.speed;

                    // On these move types an incoming move interrupts an attack-type reaction at
                    // the front of the buff list. It ends that buff and breaks the current NPC
                    // action as being attacked.
                    BuffData_ReAction reActionBuff = targetChar.m_BuffController.FindFrontReActionBuff();
                    if (reActionBuff != null && reActionBuff.m_iReActionType == BuffData_ReAction.eReActionType.REACTION_ATTACK)
                    {
                        targetChar.m_BuffController.BuffEnd(reActionBuff);
                        NpcActionController pActionContrler = targetChar.m_CharAi.GetAIController();
                        if (pActionContrler != null)
                            pActionContrler.BreakCurAction(NpcAction.eNPpcActionType.eBEATTACKTED);
                    }
                }
                else
                {
                    // MOVEPOS moves, including follows turned into MOVEPOS above, are dropped
                    // completely while an attack-type reaction buff is at the front.
                    BuffData_ReAction reActionBuff = targetChar.m_BuffController.FindFrontReActionBuff();
                    if (reActionBuff != null && reActionBuff.m_iReActionType == BuffData_ReAction.eReActionType.REACTION_ATTACK)
                    {
                        return;
                    }

                    float fDis = (targetChar.m_MyObj.transform.position - end_pos).sqrMagnitude;
                    // 625 * 0.04 = 25 squared, so more than 5 units from the target moves at full
                    // speed. Closer than that, the correction speed is 0 and the character only
                    // turns to face along direction.
                    if (fDis > 625 * 0.04f)
                    {
                        targetChar.m_CharAi.m_fCorrectionSpeed = netMsg.speed;
                    }
                    else
                    {
                        targetChar.m_CharAi.m_fCorrectionSpeed = 0f;
                    }
                    targetChar.LookAtY(targetChar.m_MyObj.transform.position + direction);
                }
                // For a follow converted above, this stores MOVEPOS rather than FOLLOW.
                targetChar.m_CharAi.m_eMoveType = (eMoveType)netMsg.type;

                // Only hero NPC, NPC and PC AI types get a move state. Other types keep only the
                // new move type and correction speed.
                switch (targetChar.m_CharAi.m_eType)
                {
                    case eAIType.eHERONPC:
                        ((targetChar.m_CharAi) as HeroNpcAI).SetMoveState(end_pos);
                        break;
                    case eAIType.eNPC:
                        ((targetChar.m_CharAi) as NpcAI).SetMoveState(end_pos, null);
                        break;
                    case eAIType.ePC:
                        ((targetChar.m_CharAi) as AutoAI).SetMoveState(end_pos);
                        break;
                }
            }
        }
        else if (PlayerManager.instance.m_PlayerInfo[0].playerCharBase.m_IngameObjectID == netMsg.object_id)
        {
            // The server echo of the local player's own move sets the ping as the current time
            // minus m_fPingTime.
            NetworkManager.instance.m_fPing = Time.time - NetworkManager.instance.m_fPingTime;
        }
    }

    /// <summary>
    /// Applies the affects of the skill linked at hit index p_iHit to one target. It eats
    /// p_ApplyBuffList from the front, one entry per affect code, so the caller's list is changed.
    /// When affect codes run out and entries are left, it recurses with the linked skill's info and
    /// the same hit index. This follows a chain of links until the list empties, the index is out
    /// of range, or GetAttackInfo returns null. Example: entries [apply, resist, apply] and a
    /// linked skill with two affect codes. The first affect is applied, the second resisted, and
    /// the third entry goes to the next linked skill.
    /// </summary>
    void LinkSkillProcess(List<long> p_ApplyBuffList, CharacterBase p_Srcchar, CharacterBase p_Destchar, SkillDataInfo.SkillInfo p_SkillInfo, long p_iHit, Vector3 p_TargetPos, Vector3 p_ServerPos)
    {
        if (p_SkillInfo.link_Skill_Code.Count <= p_iHit || p_ApplyBuffList.Count == 0)
            return;

        CAttackInfo AttackInfo = p_Srcchar.GetAttackInfo(p_SkillInfo.link_Skill_Code[(int)p_iHit]);
        if (null == AttackInfo)
            return;
        
        bool isenemy = CharacterBase.IsEnemy(p_Srcchar, p_Destchar);

        for (int iaffectcount = 0; iaffectcount < AttackInfo.skillinfo.system_Affect_Code.Count; ++iaffectcount)
        {
            // The front entry of the list decides the outcome for the current affect code.
            if( p_ApplyBuffList[0] == (long)blame_messages.AffectType.eAPPLY)
            {          
                // && binds tighter than ||, so this reads: a friendly skill on a non-enemy, a
                // hostile skill on an enemy, or an eANY skill on anyone.
                if (isenemy == false && (AttackInfo.skillinfo.target_State == eTargetState.eFRIENDLY)
                    || (isenemy == true && AttackInfo.skillinfo.target_State == eTargetState.eHOSTILE)
                    || AttackInfo.skillinfo.target_State == eTargetState.eANY)
                {
                    // Self-target skills apply only when source and target are the same character.
                    if (AttackInfo.skillinfo.target_Type != eTargetType.eSELF || p_Srcchar == p_Destchar)
                    {
                        p_Srcchar.m_SkillNetReturnData.m_Target = p_Destchar;

                        // The new buff is appended to the target's hit data, and the last element,
                        // the one just added, is flagged m_bDontprevent.
                        p_Destchar.m_HitSkillNetData.m_NetBuffData.Add(BuffController.CreateBuffFactory(p_Srcchar, p_Destchar.m_BuffController, AttackInfo.skillinfo, iaffectcount));
                        p_Destchar.m_HitSkillNetData.m_NetBuffData[p_Destchar.m_HitSkillNetData.m_NetBuffData.Count - 1].m_bDontprevent = true;

                        // A reaction-style buff turns the target toward p_ServerPos. Every applied
                        // buff then moves the target to its server position p_TargetPos.
                        if (p_Destchar.m_HitSkillNetData.m_NetBuffData[p_Destchar.m_HitSkillNetData.m_NetBuffData.Count - 1].m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_REACTION)
                            p_Destchar.LookAtY(p_ServerPos);

                        p_Destchar.m_MyObj.transform.position = p_TargetPos;
                    }
                }
            }
            else if (p_ApplyBuffList[0] == (long)blame_messages.AffectType.eRESIST)
            {
                // A resist only shows feedback when one side has charUniqID 0. The buff is built
                // just to check its style and is not added. The UI shows only for a reaction-style
                // buff when the target has no reaction buff at the front: eResistMe if the target
                // is the 0 id, otherwise eResistOther.
                if (p_Srcchar.charUniqID == 0 || p_Destchar.charUniqID == 0)
                {                
                    BuffData pBuff = BuffController.CreateBuffFactory(p_Srcchar, p_Destchar.m_BuffController, AttackInfo.skillinfo, iaffectcount);
                    if (pBuff != null && pBuff.m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_REACTION && p_Destchar.m_BuffController.FindFrontReActionBuff() == null)
                    {
                        if (p_Destchar.charUniqID == 0)
                            p_Destchar.m_damageUI.ShowStateUi(DamageUI.eDamage_UI_State.eResistMe);
                        else
                            p_Destchar.m_damageUI.ShowStateUi(DamageUI.eDamage_UI_State.eResistOther);
                    }
                }
            }

            //recursive 제어
            p_ApplyBuffList.RemoveAt(0);
            if (p_ApplyBuffList.Count == 0)
                return;
        }

        LinkSkillProcess(p_ApplyBuffList, p_Srcchar, p_Destchar, AttackInfo.skillinfo, p_iHit, p_TargetPos, p_ServerPos);
    }

    /// <summary>
    /// Works like LinkSkillProcess on the chain affect at index p_iHit. An entry of 1 applies the
    /// affect with no friend-or-foe or self check, and every applied buff turns the target to
    /// p_ServerPos and places it at p_TargetPos. The entries still left after the chain skill's
    /// affect codes go to LinkSkillProcess with the chain skill's info.
    /// </summary>
    void ChainSkillProcess(List<long> p_ApplyBuffList, CharacterBase p_Srcchar, CharacterBase p_Destchar, SkillDataInfo.SkillInfo p_SkillInfo, long p_iHit, Vector3 p_TargetPos, Vector3 p_ServerPos)
    {
        if (p_SkillInfo.chain_Affect_Code.Count <= p_iHit || p_ApplyBuffList.Count == 0)
            return;

        CAttackInfo AttackInfo = p_Srcchar.GetAttackInfo(p_SkillInfo.chain_Affect_Code[(int)p_iHit]);
        if (null == AttackInfo)
            return;

        for (int iaffectcount = 0; iaffectcount < AttackInfo.skillinfo.system_Affect_Code.Count; ++iaffectcount)
        {
            if (p_ApplyBuffList[0] == 1)
            {
                p_Srcchar.m_SkillNetReturnData.m_Target = p_Destchar;
                p_Destchar.m_HitSkillNetData.m_NetBuffData.Add(BuffController.CreateBuffFactory(p_Srcchar, p_Destchar.m_BuffController, AttackInfo.skillinfo, iaffectcount));
                p_Destchar.m_HitSkillNetData.m_NetBuffData[p_Destchar.m_HitSkillNetData.m_NetBuffData.Count - 1].m_bDontprevent = true;

                Vector3 Backup = p_TargetPos;

                p_Destchar.LookAtY(p_ServerPos);
                p_Destchar.m_MyObj.transform.position = Backup;
            }

            //recursive 제어
            p_ApplyBuffList.RemoveAt(0);
            if (p_ApplyBuffList.Count == 0)
                return;
        }

        LinkSkillProcess(p_ApplyBuffList, p_Srcchar, p_Destchar, AttackInfo.skillinfo, p_iHit, p_TargetPos, p_ServerPos);
    }

    public void ReceiveBroadcastAttackRepl(string strMessageType, object body)
    {
        // Attack broadcasts are handled only in the play state.
        if (InGameManager.instance.m_eStatus != InGameManager.eSTATUS.ePLAY)
            return;

        if (InGameManager.instance.m_eStatus == InGameManager.eSTATUS.eEND)
            return;        

        funapi.network.fun_message.FunMessage funMessage = body as funapi.network.fun_message.FunMessage;
        object message = FunapiMessage.GetMessage(funMessage, MessageType.Blame_BroadcastAttackRepl);
        if (null == message)
            return;

        BroadcastAttackRepl netMsg = message as BroadcastAttackRepl;

        // The raid boss fury gauge is updated only when the field is present and not -1.
        if (netMsg.remain_fury_gauge != -1 && netMsg.remain_fury_gaugeSpecified == true)
            RaidManager.instance.m_fRaidBossFuryGage = netMsg.remain_fury_gauge;
        
        //ObjectId로 캐릭터베이스 찾기
        CharacterBase srcBase = InGameManager.instance.FindCharacterBase(netMsg.object_id);
        if (null == srcBase)
            return;

        // The attacker's hit points are overwritten with the server value before anything else is
        // applied.
        srcBase.damageCalculationData.fCURRENT_HIT_POINT = netMsg.remain_hp;

        if(netMsg.targets.Count > 0)
        {
            // The first listed target becomes the attack target. A missing target list, or no
            // target being set, leaves the attacker targeting itself so that attackTarget is never
            // null.
            CharacterBase targetBase = InGameManager.instance.FindCharacterBase(netMsg.targets[0].object_id);
            srcBase.SetAttackTarget(targetBase, false);
        }

        if (null == srcBase.attackTarget)
            srcBase.attackTarget = srcBase;
        // Characters with charUniqID 0 keep their own facing and position. Others turn toward
        // new_pos added to their position as a direction offset.
        if(srcBase.charUniqID != 0)
            srcBase.LookAtY(srcBase.transform.position + new Vector3(netMsg.new_pos.x, netMsg.new_pos.y, netMsg.new_pos.z));

        Vector3 ServMyPos = new Vector3(netMsg.pos.x, netMsg.pos.y, netMsg.pos.z);
        Vector3 CurMyPos = srcBase.m_MyObj.transform.position;
        // Above 4 squared, more than 2 units from the server position, a character other than id 0
        // is snapped to it.
        float fDis = (ServMyPos - CurMyPos).sqrMagnitude;
        if(fDis < 0)
            fDis *= -1;
        //정정
        if (srcBase.charUniqID != 0 && fDis > 4f)
            srcBase.m_MyObj.transform.position = ServMyPos;

        //Client 측에서 이동스킬을 쓰면, 이펙트 나온 뒤 실제 공격시점에 공격 패킷
        if ((netMsg.special_attack_type & 0x01) == 0)
        {
            if (srcBase.charUniqID != 0)
            {
                if ((srcBase.m_CharAi.m_eType == eAIType.eNPC || srcBase.m_CharAi.m_eType == eAIType.eHERONPC))
                {
                    // On the host client NPC attacks are not started from the server, since the
                    // host runs them itself.
                    if (InGameManager.instance.m_bHostPlay == false)
                        ((srcBase.m_CharAi) as NpcAI).SetAttackReadyCompleteState(netMsg.skill_code);
                }
                else if (srcBase.m_CharAi.m_eType == eAIType.ePC && srcBase.m_CharAi.m_OnlineUser)
                {
                    ((srcBase.m_CharAi) as AutoAI).m_AtkComboTree = (eATTACKCOMBO_TREE)(byte)(netMsg.special_attack_type >> 1);
                    ((srcBase.m_CharAi) as AutoAI).SetAttackReadyCompleteState(netMsg.skill_code);
                }
            }
        }
        else//Server 측에서 이동스킬을 쓰면, 공격 패킷 올 때 목표 좌표로 이동
        {
            // When bit 0 is set, every target found gets its damage and status, its link and chain
            // affects, its server hit points and the hit itself.
            for (int ibridge = 0; ibridge < netMsg.targets.Count; ++ibridge)
            {
                CharacterBase destBase = InGameManager.instance.FindCharacterBase(netMsg.targets[ibridge].object_id);
                if (null != destBase)
                {
                    destBase.m_HitSkillNetData.m_iDamage = netMsg.targets[ibridge].damage;
                    destBase.m_HitSkillNetData.m_statusEffect = netMsg.targets[ibridge].status_effect;

                    CAttackInfo Info = srcBase.GetAttackInfo((int)netMsg.skill_code);

                    // Link runs before chain, and both read the same buff_list. Link uses up
                    // entries from the front, so chain only sees what is left.
                    if (netMsg.normal_attack_type < Info.skillinfo.link_Skill_Code.Count)
                    {
                        if (Info.skillinfo.link_Skill_Code[(int)netMsg.normal_attack_type] > 0)
                            LinkSkillProcess(netMsg.targets[ibridge].buff_list, srcBase, destBase, Info.skillinfo, netMsg.normal_attack_type,
                                new Vector3(netMsg.targets[ibridge].current_pos.x, netMsg.targets[ibridge].current_pos.y, netMsg.targets[ibridge].current_pos.z), ServMyPos);
                    }

                    if (netMsg.normal_attack_type < Info.skillinfo.chain_Affect_Code.Count)
                    {
                        if (Info.skillinfo.chain_Affect_Code[(int)netMsg.normal_attack_type] > 0)
                            ChainSkillProcess(netMsg.targets[ibridge].buff_list, srcBase, destBase, Info.skillinfo, netMsg.normal_attack_type,
                                new Vector3(netMsg.targets[ibridge].current_pos.x, netMsg.targets[ibridge].current_pos.y, netMsg.targets[ibridge].current_pos.z), ServMyPos);
                    }

                    destBase.damageCalculationData.fCURRENT_HIT_POINT = netMsg.targets[ibridge].remain_hp;
                    // The hit reaction reads m_AttackInfos directly by skill code, after the
                    // target's hit points were set from the server.
                    destBase.GetHitSkill(srcBase, srcBase.m_AttackInfos[(int)netMsg.skill_code].skillinfo, (int)netMsg.normal_attack_type);
                    // A perfect dodge builds a guard-break reaction from the attacker on the
                    // target. An active attack reaction is ended and the NPC action broken first,
                    // and then the buff is added as an extra buff for this skill.
                    if (netMsg.targets[ibridge].status_effect == StatusEffect.ePERFECTDODGE)
                    {
                        BuffData pBuff = null;
                        pBuff = BuffController.CreateAttackReActionFactory(srcBase, destBase.m_BuffController, eAffectCode.eGUARDBREAK, 0);
                        if (pBuff != null)
                        {
                            BuffData_ReAction reActionBuff = destBase.m_BuffController.FindFrontReActionBuff();
                            if(reActionBuff != null && reActionBuff.m_iReActionType == BuffData_ReAction.eReActionType.REACTION_ATTACK)
                            {
                                destBase.m_BuffController.BuffEnd(reActionBuff);
                                NpcActionController pActionContrler = destBase.m_CharAi.GetAIController();
                                if (pActionContrler != null)
                                    pActionContrler.BreakCurAction(NpcAction.eNPpcActionType.eBEATTACKTED);
                            }
                            pBuff.m_bDontprevent = true;
                            destBase.AddExtraBuff((int)netMsg.skill_code, pBuff);
                        }
                    }
                }
            }
        }
    }

    public void ReceivePcMoveRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage funMessage = body as funapi.network.fun_message.FunMessage;
        object message = FunapiMessage.GetMessage(funMessage, MessageType.Blame_PcMoveRepl);
        if (null == message)
            return;

        PcMoveRepl netMsg = message as PcMoveRepl;

        // Only the error code is checked; a successful move reply needs no client action.
        if (netMsg.error_code != ErrorCode.Success)
        {
            return;
        }
    }

    public void ReceivePcAttackRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage funMessage = body as funapi.network.fun_message.FunMessage;
        object message = FunapiMessage.GetMessage(funMessage, MessageType.Blame_PcAttackRepl);
        if (null == message)
            return;

        PcAttackRepl netMsg = message as PcAttackRepl;

        // As with the move reply, success is acknowledged without changing any state.
        if (netMsg.error_code != ErrorCode.Success)
        {
            return;
        }
    }

    public void ReceivePcActiveSkillRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage funMessage = body as funapi.network.fun_message.FunMessage;
        object message = FunapiMessage.GetMessage(funMessage, MessageType.Blame_PcActiveSkillRepl);
        if(null == message)
            return;

        PcActiveSkillRepl netMsg = message as PcActiveSkillRepl;

        // A successful active-skill reply changes nothing here; results arrive through
        // ReceiveBroadcastActiveSkillRepl.
        if(netMsg.error_code != ErrorCode.Success)
        {
            return;
        }
    }

    public void ReceiveBroadcastActiveSkillRepl(string strMessageType, object body)
    {
        if (InGameManager.instance.m_eStatus != InGameManager.eSTATUS.ePLAY)
            return;

        funapi.network.fun_message.FunMessage funMessage = body as funapi.network.fun_message.FunMessage;
        object message = FunapiMessage.GetMessage(funMessage, MessageType.Blame_BroadcastActiveSkillRepl);
        if (null == message)
            return;

        BroadcastActiveSkillRepl netMsg = message as BroadcastActiveSkillRepl;

        // As for attacks, the fury gauge is taken only when present and not -1.
        if (netMsg.remain_fury_gauge != -1 && netMsg.remain_fury_gaugeSpecified == true)
            RaidManager.instance.m_fRaidBossFuryGage = netMsg.remain_fury_gauge;

        CharacterBase srcBase = InGameManager.instance.FindCharacterBase(netMsg.object_id);
        if (null == srcBase)
            return;

        Vector3 TargetPos = new Vector3(netMsg.area.x, netMsg.area.y, netMsg.area.z);
        Vector3 ServMyPos = new Vector3(netMsg.pos.x, netMsg.pos.y, netMsg.pos.z);
        Vector3 CurMyPos = srcBase.m_MyObj.transform.position;
        // Info may be null for an unknown skill code; each later use is guarded by a null check.
        CAttackInfo Info = srcBase.GetAttackInfo((int)netMsg.skill_code);

        srcBase.damageCalculationData.fCURRENT_HIT_POINT = netMsg.remain_hp;

        // Targeting, facing and the 2-unit position snap happen only for known skills that are not
        // debuffs.
        if(Info != null && Info.skillinfo.buff_Type != eBuffType.eDEBUFF)
        {
            if(netMsg.affected_targets.Count > 0)
            {
                CharacterBase targetBase = InGameManager.instance.FindCharacterBase(netMsg.affected_targets[0].object_id);
                srcBase.SetAttackTarget(targetBase, false);
            }

            if (null == srcBase.attackTarget)
                srcBase.attackTarget = srcBase;

            if(srcBase.charUniqID != 0)
                srcBase.LookAtY(srcBase.transform.position + new Vector3(netMsg.new_pos.x, netMsg.new_pos.y, netMsg.new_pos.z));

            float fDis = (ServMyPos - CurMyPos).sqrMagnitude;
            if (fDis < 0)
                fDis *= -1;
            //정정
            if(srcBase.charUniqID != 0 && fDis > 4f)
                srcBase.m_MyObj.transform.position = ServMyPos;                    
        }
        
        // isdamage false starts the skill animation, and isdamage true applies its results. The
        // start is skipped for the 0 id, for skill code 0, for NPCs on the host, and for PCs that
        // are not online.
        if (netMsg.isdamage == false)
        {
            if (srcBase.charUniqID != 0 && netMsg.skill_code != 0)
            {
                if (srcBase.m_CharAi.m_eType == eAIType.eNPC || srcBase.m_CharAi.m_eType == eAIType.eHERONPC)
                {
                    if (InGameManager.instance.m_bHostPlay)
                        return;
                }
                else if (srcBase.m_CharAi.m_eType == eAIType.ePC)
                {
                    if (srcBase.m_CharAi.m_OnlineUser == false)
                        return;
                }

                // Casting a skill interrupts the caster's own attack-type reaction buff, as moves
                // do.
                BuffData_ReAction reActionBuff = srcBase.m_BuffController.FindFrontReActionBuff();
                if (reActionBuff != null && reActionBuff.m_iReActionType == BuffData_ReAction.eReActionType.REACTION_ATTACK)
                {
                    srcBase.m_BuffController.BuffEnd(reActionBuff);
                    NpcActionController pActionContrler = srcBase.m_CharAi.GetAIController();
                    if (pActionContrler != null)
                        pActionContrler.BreakCurAction(NpcAction.eNPpcActionType.eBEATTACKTED);
                }

                if (Info != null)
                {
                    // An AERO skill stores the area position as the push target for the caster.
                    if (Info.skillinfo.action_Type == eSkillActionType.eAERO)
                    {
                        srcBase.m_pushInfo.m_TargetPos = TargetPos;
                    }
                }

                if (srcBase.m_CharAi.m_eType == eAIType.eNPC || srcBase.m_CharAi.m_eType == eAIType.eHERONPC)
                    ((srcBase.m_CharAi) as NpcAI).SetSkillState(netMsg.skill_code);
                else if (srcBase.m_CharAi.m_eType == eAIType.ePC)
                {
                    if (Info != null)
                    {
                        // A PC whose skill has the resurrection code as its first affect enters
                        // the revival state, and any other PC skill enters the skill state. This
                        // reads element 0, so the skill needs at least one affect code.
                        if (Info.skillinfo.system_Affect_Code[0] == eAffectCode.eRESURRECTION_N)
                            ((srcBase.m_CharAi) as AutoAI).SetRevivalState();
                        else
                            ((srcBase.m_CharAi) as AutoAI).SetSkillState(netMsg.skill_code);
                    }
                    else
                        ((srcBase.m_CharAi) as AutoAI).SetSkillState(netMsg.skill_code);
                }
            }
        }
        else
        {
            // If the caster was waiting on this skill's result, the wait is closed, receipt is
            // marked and the stored target is cleared.
            if (srcBase.m_SkillNetReturnData.m_Waiting == true && srcBase.m_SkillNetReturnData.m_iSkillCode == netMsg.skill_code)
            {
                srcBase.m_SkillNetReturnData.m_Waiting = false;
                srcBase.m_SkillNetReturnData.m_bPacketReceive = true;
                srcBase.m_SkillNetReturnData.m_iSkillCode = netMsg.skill_code;
                srcBase.m_SkillNetReturnData.m_Target = null;
            }
            
            for (int ibridge = 0; ibridge < netMsg.affected_targets.Count; ++ibridge)
            {
                CharacterBase destBase = InGameManager.instance.FindCharacterBase(netMsg.affected_targets[ibridge].object_id);
                if (null != destBase)
                {
                    destBase.m_HitSkillNetData.m_iDamage = netMsg.affected_targets[ibridge].damage;
                    destBase.m_HitSkillNetData.m_statusEffect = netMsg.affected_targets[ibridge].status_effect;

                    destBase.damageCalculationData.fCURRENT_HIT_POINT = netMsg.affected_targets[ibridge].remain_hp;

                    // Link, chain and hit reaction need Info. Without it the target only gets the
                    // damage data and server hit points.
                    if (Info != null)
                    {
                        if (netMsg.normal_attack_type < Info.skillinfo.link_Skill_Code.Count)
                        {
                            if (Info.skillinfo.link_Skill_Code[(int)netMsg.normal_attack_type] > 0)
                                LinkSkillProcess(netMsg.affected_targets[ibridge].buff_list, srcBase, destBase, Info.skillinfo, netMsg.normal_attack_type,
                                    new Vector3(netMsg.affected_targets[ibridge].current_pos.x, netMsg.affected_targets[ibridge].current_pos.y, netMsg.affected_targets[ibridge].current_pos.z), ServMyPos);
                        }

                        if (netMsg.normal_attack_type < Info.skillinfo.chain_Affect_Code.Count)
                        {
                            if (Info.skillinfo.chain_Affect_Code[(int)netMsg.normal_attack_type] > 0)
                                ChainSkillProcess(netMsg.affected_targets[ibridge].buff_list, srcBase, destBase, Info.skillinfo, netMsg.normal_attack_type,
                                    new Vector3(netMsg.affected_targets[ibridge].current_pos.x, netMsg.affected_targets[ibridge].current_pos.y, netMsg.affected_targets[ibridge].current_pos.z), ServMyPos);
                        }

                        destBase.GetHitSkill(srcBase, srcBase.m_AttackInfos[(int)netMsg.skill_code].skillinfo, (int)netMsg.normal_attack_type);
                    }
                    // The server's hit points decide a death even where no hit reaction ran.
                    destBase.CheckDie(DIE_TYPE.eDIE_NORMAL);

                    // A perfect dodge replaces whatever extra affect the server sent with guard
                    // break and clears the caster's return target.
                    if (netMsg.affected_targets[ibridge].status_effect == StatusEffect.ePERFECTDODGE)
                    {
                        netMsg.affected_targets[ibridge].extra_affected_code = (long)eAffectCode.eGUARDBREAK;
                        srcBase.m_SkillNetReturnData.m_Target = null;
                    }

                    // Extra affects apply only to living targets and only when a code is set; the
                    // code is read through a byte cast.
                    if (destBase.m_CharState == CHAR_STATE.LIVE && netMsg.affected_targets[ibridge].extra_affected_code != 0)
                    {
                        BuffData pBuff = null;
                        // The code is cut to its low byte before matching. For example 0x105 would
                        // be handled as 0x05.
                        switch ((eAffectCode)(byte)netMsg.affected_targets[ibridge].extra_affected_code)
                        {
                            case eAffectCode.ePUSHING:
                                // Pushing applies only to a target with charUniqID 0. For any
                                // other target this return ends the whole handler, so targets
                                // later in the list are not processed.
                                if (destBase.charUniqID == 0)
                                {
                                    pBuff = BuffController.CreateAttackReActionFactory(srcBase, destBase.m_BuffController, eAffectCode.ePUSHING, 0);
                                }
                                else
                                    return;
                                break;
                            case eAffectCode.eSCREW:
                                pBuff = BuffController.CreateAttackReActionFactory(srcBase, destBase.m_BuffController, eAffectCode.eSCREW, 0);
                                break;
                            default:
                                pBuff = BuffController.CreateAttackReActionFactory(srcBase, destBase.m_BuffController, (eAffectCode)(byte)netMsg.affected_targets[ibridge].extra_affected_code, 0);
                                break;
                        }

                        if (pBuff != null)
                        {
                            // The extra value is copied onto the buff, an active attack reaction
                            // is ended, and the buff is added with the second extra value.
                            pBuff.m_AffectValue = netMsg.affected_targets[ibridge].extra_affected_value;

                            BuffData_ReAction reActionBuff = destBase.m_BuffController.FindFrontReActionBuff();
                            if (reActionBuff != null && reActionBuff.m_iReActionType == BuffData_ReAction.eReActionType.REACTION_ATTACK)
                            {
                                destBase.m_BuffController.BuffEnd(reActionBuff);
                                NpcActionController pActionContrler = destBase.m_CharAi.GetAIController();
                                if (pActionContrler != null)
                                    pActionContrler.BreakCurAction(NpcAction.eNPpcActionType.eBEATTACKTED);
                            }
                            pBuff.m_bDontprevent = true;
                            destBase.AddExtraBuff((int)netMsg.skill_code, pBuff, netMsg.affected_targets[ibridge].extra_affected_value2);
                        }
                    }
                }
            }            
        }
    }

    public void ReceiveBroadcastEndMultiRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage funMessage = body as funapi.network.fun_message.FunMessage;
        object message = FunapiMessage.GetMessage(funMessage, MessageType.Blame_BroadcastEndMultiRepl);
        if (null == message)
            return;

        BroadcastEndMultiRepl netMsg = message as BroadcastEndMultiRepl;

        // The selected raid mode is reset for every game mode; the rest runs only in a raid.
        RaidManager.instance.m_SelectedMode = RaidManager.SelectedMode.NONE;

        if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_RAID)
        {
            if (SceneManager.instance.GetUIComponent(SceneManager.eCOMPONENT.PopupRaidRebirth) != null)
                SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.PopupRaidRebirth);

            // Setting the boss to -1 hit points before CheckDie forces its death at raid end
            // whatever its current hit points.
            NpcManager.instance.NpcBoss.damageCalculationData.fCURRENT_HIT_POINT = -1;
            NpcManager.instance.NpcBoss.CheckDie(DIE_TYPE.eDIE_NORMAL);
        }
    }

    public void ReceiveBroadcastPVPResultRepl(string strMessageType, object body)
    {
        funapi.network.fun_message.FunMessage funMessage = body as funapi.network.fun_message.FunMessage;
        object message = FunapiMessage.GetMessage(funMessage, MessageType.Blame_BroadCastPvpResultRepl);
        if (null == message)
            return;

        // The countdown UI is removed before the result is applied.
        SceneManager.instance.DeleteUIComponent(SceneManager.eCOMPONENT.PvpReadyCountDown);

        BroadCastPvpResultRepl netMsg = message as BroadCastPvpResultRepl;

        for (int iplayer = 0; iplayer < PlayerManager.instance.m_PlayerInfo.Count; ++iplayer)
        {
            // Only the first player whose name equals the loser is handled; the loop stops there
            // even if that player has no character to kill.
            if (PlayerManager.instance.m_PlayerInfo[iplayer].strName.Equals(netMsg.loser))
            {
                if (PlayerManager.instance.m_PlayerInfo[iplayer].playerCharBase != null)
                {
                    PlayerManager.instance.m_PlayerInfo[iplayer].playerCharBase.damageCalculationData.fCURRENT_HIT_POINT = -1;
                    PlayerManager.instance.m_PlayerInfo[iplayer].playerCharBase.CheckDie(DIE_TYPE.eDIE_NORMAL);
                }
                break;
            }
        }
		
        UI_PvpEnd UI = (UI_PvpEnd)SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.PvpEnd);
        // MakePvpInfo takes streak, stack points, win count and lose count in that order, filled
        // from the winner fields and then from the loser fields.
        PlayerPvpInfo winnerInfo = PlayerManager.instance.MakePvpInfo(netMsg.win_streak, netMsg.win_stack_point, netMsg.win_win_count, netMsg.win_lose_count);
        PlayerPvpInfo loserInfo = PlayerManager.instance.MakePvpInfo(netMsg.lose_streak, netMsg.lose_stack_point, netMsg.lose_win_count, netMsg.lose_lose_count);
        UI.Init(netMsg.winner, netMsg.loser, winnerInfo, loserInfo);
		
        // The first player's AI is assumed to be AutoAI, and its auto play is stopped and reset
        // once the result screen is up.
        if (PlayerManager.instance.playerInfoList[0] != null && PlayerManager.instance.playerInfoList[0].playerCharBase != null)
        {
            ((PlayerManager.instance.playerInfoList[0].playerCharBase.m_CharAi) as AutoAI).StopAutoPlay();
            ((PlayerManager.instance.playerInfoList[0].playerCharBase.m_CharAi) as AutoAI).SetAutoPlayState(AutoAI.eAutoProcessState.eNone);
        }
	}
}
