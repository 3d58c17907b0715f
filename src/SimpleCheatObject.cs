/*
 * Provides a debug-panel entry with six in-game cheat buttons: kill spawned NPCs, kill the player,
 * revive the player, and give the player timed attack, dodge or move-speed buffs. The constructor
 * registers the object with DebugPanel and binds each button label to one handler through an
 * ObjectEvent delegate. Every handler first checks that the current map was created as IN_GAME and
 * does nothing otherwise, then works on the spawned NPC list or on the first entry of
 * PlayerManager's player list. The three buff handlers build a SkillInfo by hand and pass it
 * through BuffController.CreateBuffFactory to the player's own BuffController.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 적 던전에입장하면 보이는 치트모드 체크
/// 모든 몹 죽이기 / 자살 / 부활 / 최대힘 / 최대방어 / 최대 속도
/// </summary>
public class SimpleCheatObject : DebugObject
{
    public SimpleCheatObject(string p_Name)
        : base(p_Name)
    {
        // Creating an instance is enough to register it with DebugPanel; the buttons below are
        // then added to it in the order given.
        DebugPanel.instance.AddPanel( this );
        
        /////////////////////////////////////////////////////////////////////
        AddParambject( new DebugObjectEvent( "All Kill",	new ObjectEvent( All_Kill ) ) );
        AddParambject( new DebugObjectEvent( "Suicide",		new ObjectEvent( Suicide ) ) );
        AddParambject( new DebugObjectEvent( "Resurrection",new ObjectEvent( Resurrection ) ) );
        AddParambject( new DebugObjectEvent( "Max Power",	new ObjectEvent( Max_Power ) ) );
        AddParambject( new DebugObjectEvent( "Max Armor",	new ObjectEvent( Max_Armor ) ) );
        AddParambject( new DebugObjectEvent( "Max Speed",	new ObjectEvent( Max_Speed ) ) );
    }

    /// <summary>
    /// Init and Update do nothing here; all behaviour runs through the button handlers.
    /// </summary>
    public override void Init()
    {
    }

    public override void Update()
    {
    }

    /// <summary>
    /// Kills every spawned NPC that has an AI component, except zone-wall objects, then returns 0.
    /// </summary>
    public int All_Kill( int p_iOption )
    {
        if( SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME )
        {
            List<CharacterBase> curNpcObjs = NpcManager.instance.GetNpcTargetsBySpwaned();

            for( int i = 0; i < curNpcObjs.Count; ++i )
            {
                // NPCs without m_CharAi are skipped, since the zone-wall test below reads the NPC
                // properties through the AI.
                if( curNpcObjs[i].m_CharAi != null )
                {
                    if( curNpcObjs[i].m_CharAi.GetNpcProp().Npc_Type == eNPC_TYPE.eZONEWALL_OBJ )
                        continue;

                    // Hit points are zeroed first so that the following CheckDie runs with the NPC
                    // at zero hit points.
                    curNpcObjs[i].damageCalculationData.fCURRENT_HIT_POINT = 0.0f;
                    curNpcObjs[i].CheckDie( DIE_TYPE.eDIE_NORMAL );
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// Kills player 0 through the normal death check and returns 0.
    /// </summary>
    public int Suicide( int p_iOption )
    {
        if( SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME )
        {
            CharacterBase curPlayer = PlayerManager.instance.m_PlayerInfo[0].playerObj.GetComponent<CharacterBase>();

            //치트모드  자살할시 에러발생 되는 경우 그래서 초기화 시켜주고 죽임.
            curPlayer.CameraAnimatorInit();

            // Subtracts 100000 instead of setting zero, so hit points can end up negative before
            // CheckDie runs.
            curPlayer.damageCalculationData.fCURRENT_HIT_POINT -= 100000.0f;
            curPlayer.CheckDie( DIE_TYPE.eDIE_NORMAL );
        }
        return 0;
    }

    /// <summary>
    /// Revives player 0 by restoring full hit points and starting the resurrection skill stored in
    /// its PlayerManager entry.
    /// </summary>
    public int Resurrection( int p_iOption )
    {
        if( SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME )
        {
            CharacterBase curPlayer = PlayerManager.instance.m_PlayerInfo[0].playerObj.GetComponent<CharacterBase>();

            // The skill index is set before the motion state changes to eMOTION_SKILL, so it is
            // already in place when the skill state starts.
            curPlayer.m_currSkillIndex = PlayerManager.instance.m_PlayerInfo[0].reserrectionSkillIdx;
            curPlayer.damageCalculationData.fCURRENT_HIT_POINT = curPlayer.damageCalculationData.fMAX_HIT_POINT;
            curPlayer.SetChangeMotionState( MOTION_STATE.eMOTION_SKILL );
        }
        return 0;
    }

    /// <summary>
    /// Gives player 0 a hand-built enraged buff with one physical-attack-ratio effect; buff_Time
    /// holds two entries, 60.0 then 0.0.
    /// </summary>
    public int Max_Power( int p_iOption )
    {

        if( SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME )
        {

            SkillDataInfo.SkillInfo buffSkillInfo = new SkillDataInfo.SkillInfo();
            buffSkillInfo.buff_Type = eBuffType.eBUFF;
            buffSkillInfo.buff_Time = new float[2];
            buffSkillInfo.buff_Time[0] = 60.0f;
            buffSkillInfo.buff_Time[1] = 0.0f;
            buffSkillInfo.buff_Lv = 1;
            buffSkillInfo.buff_trait = eBuff_Trait.eENRAGED;
            buffSkillInfo.Buff_Effect = new List<int>();
            buffSkillInfo.Buff_Effect.Add( 761 );
            buffSkillInfo.system_Affect_Code = new List<eAffectCode>();
            buffSkillInfo.system_Affect_Value = new List<int>();
            // system_Affect_Code and system_Affect_Value are parallel lists, the entry at each
            // index of one pairing with the same index of the other, so both get exactly one
            // entry.
            buffSkillInfo.system_Affect_Code.Add( eAffectCode.ePHYSICAL_ATTACK_UP_RATIO );
            buffSkillInfo.system_Affect_Value.Add( 10000 );
            buffSkillInfo.strAtlasName = "SKILL_ICON_01_A";
            buffSkillInfo.strSpriteName = "warrior_AS_1";

            CharacterBase curPlayer = PlayerManager.instance.m_PlayerInfo[0].playerObj.GetComponent<CharacterBase>();
            // The buff is added only when the CharacterBase component is found; otherwise nothing
            // happens.
            if( curPlayer != null )
                curPlayer.m_BuffController.AddBuff( BuffController.CreateBuffFactory( curPlayer, curPlayer.m_BuffController, buffSkillInfo, 0 ), false );
        }

        return 0;
    }

    /// <summary>
    /// Built like Max_Power but with a dodge-ratio effect, a different Buff_Effect entry and no
    /// buff_trait assigned, so the trait keeps the value SkillInfo starts with.
    /// </summary>
    public int Max_Armor( int p_iOption )
    {
        if( SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME )
        {

            SkillDataInfo.SkillInfo buffSkillInfo = new SkillDataInfo.SkillInfo();
            buffSkillInfo.buff_Type = eBuffType.eBUFF;
            buffSkillInfo.buff_Time = new float[2];
            buffSkillInfo.buff_Time[0] = 60.0f;
            buffSkillInfo.buff_Time[1] = 0.0f;
            buffSkillInfo.buff_Lv = 1;
            buffSkillInfo.Buff_Effect = new List<int>();
            buffSkillInfo.Buff_Effect.Add( 757 );
            buffSkillInfo.system_Affect_Code = new List<eAffectCode>();
            buffSkillInfo.system_Affect_Value = new List<int>();
            buffSkillInfo.system_Affect_Code.Add( eAffectCode.eDODGE_RATIO );
            buffSkillInfo.system_Affect_Value.Add( 2000 );
            buffSkillInfo.strAtlasName = "SKILL_ICON_01_A";
            buffSkillInfo.strSpriteName = "warrior_AS_1";

            CharacterBase curPlayer = PlayerManager.instance.m_PlayerInfo[0].playerObj.GetComponent<CharacterBase>();
            if( curPlayer != null )
                curPlayer.m_BuffController.AddBuff( BuffController.CreateBuffFactory( curPlayer, curPlayer.m_BuffController, buffSkillInfo, 0 ), false );
        }
        return 0;
    }

    /// <summary>
    /// Built the same way with a first buff_Time entry of 10.0 and a move-speed-ratio effect;
    /// neither Buff_Effect nor buff_trait is assigned here.
    /// </summary>
    public int Max_Speed( int p_iOption )
    {
        if( SceneManager.instance.GetCurMapCreateType() == SceneManager.eMAP_CREATE_TYPE.IN_GAME )
        {
            SkillDataInfo.SkillInfo buffSkillInfo = new SkillDataInfo.SkillInfo();
            buffSkillInfo.buff_Type = eBuffType.eBUFF;
            buffSkillInfo.buff_Time = new float[2];
            buffSkillInfo.buff_Time[0] = 10.0f;
            buffSkillInfo.buff_Time[1] = 0.0f;
            buffSkillInfo.buff_Lv = 1;
            buffSkillInfo.system_Affect_Code = new List<eAffectCode>();
            buffSkillInfo.system_Affect_Value = new List<int>();
            buffSkillInfo.system_Affect_Code.Add( eAffectCode.eMOVE_SPEED_UP_RATIO );
            buffSkillInfo.system_Affect_Value.Add( 300 );
            buffSkillInfo.strAtlasName = "SKILL_ICON_01_A";
            buffSkillInfo.strSpriteName = "warrior_AS_10";

            CharacterBase curPlayer = PlayerManager.instance.m_PlayerInfo[0].playerObj.GetComponent<CharacterBase>();
            if( curPlayer != null )
                curPlayer.m_BuffController.AddBuff( BuffController.CreateBuffFactory( curPlayer, curPlayer.m_BuffController, buffSkillInfo, 0 ), false );
        }

        return 0;
    }
}
