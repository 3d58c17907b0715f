/*
 * Debug panel entry that lets a tester touch or click a character and then shows that character's
 * state as text. The constructor registers the object with DebugPanel and adds a button child.
 * Update raycasts every frame and keeps the last tagged character it hit as the target. It then
 * reads that target's AI to print IDs, name, HP, states, speed and the buff list. The text layout
 * depends on whether the AI is an NPC, a hero NPC or a player-driven AutoAI.
 */
using UnityEngine;
using System.Text;

public class CharInfoObject : DebugObject
{
    GameObject              m_Target;
    CharacterBase           m_TargetCharBase;

    public CharInfoObject(string p_Name) : base (p_Name)
    {
        DebugPanel.instance.AddPanel(this);
        AddChildObject(new CommonBtnObject("<color=#00FF00FF>Touch Character</color>"));
    }

    public override void Init()
    {
        
    }

    public override void Update()
    {
        Ray ray;
        ray = new Ray();
        
        // Touch input takes priority: while touching, the first touch's position is used every
        // frame. The mouse only counts on the frame the left button goes down; otherwise the ray
        // keeps its default value.
        if (Input.touchCount == 0)
        {
            if (Input.GetMouseButtonDown(0))
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        }
        else
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        
        RaycastHit[] raycast;
        // Hits up to 1000 units away on the Default, NPC and Character layers, combined into one
        // bitmask. For example, layers 0, 8 and 9 would give 1 | 256 | 512 = 769.
        raycast = Physics.RaycastAll(ray, 1000, 1 << LayerMask.NameToLayer("Default")
            | 1 << LayerMask.NameToLayer("NPC") | 1 << LayerMask.NameToLayer("Character"));
        if(raycast != null)
        {
            for (int i = 0; i < raycast.Length; i ++)
            {
                if(raycast[i].collider.CompareTag("NPC") || raycast[i].collider.CompareTag("Warrior") || raycast[i].collider.CompareTag("Magician") )
                {
                    // A hit on the current target is skipped so the search continues, and the
                    // first different tagged object becomes the new target. With no qualifying
                    // hit, the previous target stays selected.
                    if (m_Target != raycast[i].transform.gameObject)
                    {
                        m_Target = raycast[i].transform.gameObject;
                        m_TargetCharBase = m_Target.GetComponent<CharacterBase>();
                        break;
                    }
                }
            }
        }
        
        // Stays null if the touched object has no CharacterBase, in which case nothing is drawn.
        if(m_TargetCharBase != null)
        {
            StringBuilder SB = new StringBuilder();

            if (m_TargetCharBase.m_CharAi.m_eType == eAIType.eNPC)
            {
                NpcAI ai = (NpcAI)m_TargetCharBase.m_CharAi;

                // HP values are cast to int, which truncates 99.9 to 99. The {9:f1} format rounds
                // speed to one decimal, e.g. 3.46 becomes 3.5.
                SB.AppendFormat("ID = {0}\nTABLE_ID = {1}\nName = {2}\nHP = {3}\nMAXHP = {4}\nSTATE = {5}\nAI_STATE = {6}\nSTATE_MACHINE = {7}\nNPC_ACTION_STATE = {8}\nSPEED = {9:f1}\n-BUFF_INFO-\n",
                                m_Target.name, ai.GetNpcProp().Npc_Code, ai.GetNpcProp().Npc_NameID, (int)ai.GetCharacterBase().damageCalculationData.fCURRENT_HIT_POINT, (int)ai.GetCharacterBase().damageCalculationData.fMAX_HIT_POINT, ai.GetCharacterBase().m_CharState, ai.GetNpcState(), ai.GetCharacterBase().m_fsm.m_CurrentState, ai.m_ActionController.GetCurActionState(), ai.GetCharacterBase().damageCalculationData.fMOVE_SPEED);
                int index = 0;
                BuffData buffData;
                // Reads buffs by consecutive index starting from 0 and stops at the first null, so
                // the list ends at the first gap.
                while (true)
                {
                    buffData = ai.GetCharacterBase().m_BuffController.GetBuffDataAt(index);
                    if (buffData == null)
                        break;
                    SB.AppendFormat("BUFF_{0} : CODE={1} , VALUE={2} , SKILL={3}\n", index, buffData.m_AffectCode, buffData.m_AffectValue, buffData.m_iSkillCode);
                    ++index;
                }
            }
            else if (m_TargetCharBase.m_CharAi.m_eType == eAIType.eHERONPC)
            {
                HeroNpcAI ai = (HeroNpcAI)m_TargetCharBase.m_CharAi;
                
                SB.AppendFormat("ID = {0}\nTABLE_ID = {1}\nName = {2}\nHP = {3}\nMAXHP = {4}\nSTATE = {5}\nAI_STATE = {6}\nSTATE_MACHINE = {7}\nNPC_ACTION_STATE = {8}\nSPEED = {9:f1}\n-BUFF_INFO-\n",
                    m_Target.name, ai.GetNpcProp().Npc_Code, ai.GetNpcProp().Npc_NameID, (int)ai.GetCharacterBase().damageCalculationData.fCURRENT_HIT_POINT, (int)ai.GetCharacterBase().damageCalculationData.fMAX_HIT_POINT, ai.GetCharacterBase().m_CharState, ai.GetNpcState(), ai.GetCharacterBase().m_fsm.m_CurrentState, ai.m_ActionController.GetCurActionState(), ai.GetCharacterBase().damageCalculationData.fMOVE_SPEED);
                int index = 0;
                BuffData buffData;
                while (true)
                {
                    buffData = ai.GetCharacterBase().m_BuffController.GetBuffDataAt(index);
                    if (buffData == null)
                        break;
                    SB.AppendFormat("BUFF_{0} : CODE={1} , VALUE={2} , SKILL={3}\n", index, buffData.m_AffectCode, buffData.m_AffectValue, buffData.m_iSkillCode);
                    ++index;
                }
            }
            else
            {
                // Any AI type other than the two NPC kinds must be an AutoAI, or this cast throws
                // InvalidCastException.
                AutoAI ai = (AutoAI)m_TargetCharBase.m_CharAi;

                // Players show job type instead of table ID and take their name from PlayerManager
                // by charUniqID. Their displayed speed is move speed plus combo move speed.
                SB.AppendFormat("ID = {0}\nJOB_ID = {1}\nName = {2}\nHP = {3}\nMAXHP = {4}\nSTATE = {5}\nAI_STATE = {6}\nSTATE_MACHINE = {7}\nNPC_ACTION_STATE = {8}\nSPEED = {9:f1}\n-BUFF_INFO-\n",
                    m_Target.name, ai.GetPlayProp().jobType, PlayerManager.instance.playerInfoList[m_TargetCharBase.charUniqID].strName, (int)ai.GetCharacterBase().damageCalculationData.fCURRENT_HIT_POINT, (int)ai.GetCharacterBase().damageCalculationData.fMAX_HIT_POINT, ai.GetCharacterBase().m_CharState, ai.GetAutoState(), ai.GetCharacterBase().m_fsm.m_CurrentState, ai.m_ActionController.GetCurActionState(),ai.GetCharacterBase().damageCalculationData.fMOVE_SPEED + ai.GetCharacterBase().damageCalculationData.fCOMBOMOVE_SPEED);
                int index = 0;
                BuffData buffData;
                while (true)
                {
                    buffData = ai.GetCharacterBase().m_BuffController.GetBuffDataAt(index);
                    if(buffData == null)
                        break;
                    SB.AppendFormat("BUFF_{0} : CODE={1} , VALUE={2} , SKILL={3}\n", index, buffData.m_AffectCode, buffData.m_AffectValue, buffData.m_iSkillCode);
                    ++index;
                }
            }

            Rect rect = new Rect(0.0f, 0.21f, 0.73f, 0.7f);
            rect = DebugPanel.GetResizedRect(rect);
            // The Console window area is opened and closed with no content, which draws only an
            // empty framed window behind the label text.
            GUILayout.BeginArea(rect, "Console", GUI.skin.window);
            GUILayout.EndArea();
            
            rect = new Rect(0.0f, 0.0f, 0.73f, 0.68f);
            rect = DebugPanel.GetResizedRect(rect);
            GUIStyle style = new GUIStyle(GUI.skin.label); style.fontSize = DebugPanel.instance.m_style.fontSize;
            GUILayout.Label(SB.ToString(), style);
        }
    }
}
