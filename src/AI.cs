/*
 * Defines the abstract base for character AI. It keeps the AI type, a pool of reusable NpcAction
 * objects and an event callback, and leaves navigation, targeting and character lookups to
 * subclasses through abstract members. Init must run first, because it builds the pool and stores
 * the callback. End clears the pool and sets it to null, so using the pool after End needs another
 * Init. OnEvent forwards actions to the stored callback, and CheckMontionStateChange asks the
 * controller from GetAIController whether the current action may be cut off.
 */
using ObteVex;
using UnityEngine;
using System.Collections.Generic;
//-------------------------------------------------------------------------------
public abstract class AI : CharacterAIBase
{
    /// <summary>
    /// The action is passed by ref, but OnEvent passes its own parameter. A callback that assigns a
    /// new action therefore changes only OnEvent's local copy, not the variable of whoever called
    /// OnEvent.
    /// </summary>
    public delegate void OnAiEventEnd(ref NpcAction p_Action);

    //-------------------------------------------------------------------------------
    public eAIType m_eType;

    //-------------------------------------------------------------------------------
    public ObjectPool<NpcAction> m_Ai_ActionPool = null;

    //-------------------------------------------------------------------------------
    public MOTION_STATE m_eEndMotionState;
    public eMoveType m_eMoveType;

    public float m_fCorrectionSpeed;

    //-------------------------------------------------------------------------------
    private int m_nUniqueID;

	public int m_OriginalNavMeshavoidancePriority = 0;

	
// OBB 체크로 인해 저장한다.
	public bool m_OnlineUser = false;

    //-------------------------------------------------------------------------------
    public int nUniqueID { get { return m_nUniqueID; } set { m_nUniqueID = value; } }

    //-------------------------------------------------------------------------------
    public OnAiEventEnd m_AiEventCallBack = null;

    //-------------------------------------------------------------------------------
    public void Init(eAIType p_eType, OnAiEventEnd p_Callback)
    {
        // Each call builds a fresh pool, so calling Init again drops any actions pooled before.
        // The lambda is how the pool creates new NpcAction instances when it needs them.
        m_Ai_ActionPool = new ObjectPool<NpcAction>(() => new NpcAction(), 8);

        m_eType = p_eType;
        m_AiEventCallBack = p_Callback;
    }
    public virtual void End()
    {

        if (null != m_Ai_ActionPool)
        {
            m_Ai_ActionPool.Clear();
        }

        // Setting the pool to null after Clear marks the AI as ended, so any code that touches the
        // pool after this must check for null.
        m_Ai_ActionPool = null;
    }

    //-------------------------------------------------------------------------------
    public void OnEvent(NpcAction p_Action)
    {
        // With no callback stored, the event is dropped without any effect.
        if (null != m_AiEventCallBack)
            m_AiEventCallBack(ref p_Action);
    }
    //-------------------------------------------------------------------------------
    abstract public CharacterBase GetCharacterBase();
    abstract public NpcActionController GetAIController();
    abstract public bool GetAvailableRange( float range );

    abstract public void SetNavMeshAgent(bool bTurnOn);
    abstract public void SetNavMeshAgent(bool bTurnOn, Vector3 DestPosition);
    abstract public void SetNavMeshAgentSpeed();
    abstract public void SetNavMeshobstacleAvoidanceType(UnityEngine.ObstacleAvoidanceType p_eType);
    abstract public void SetNavMeshavoidancePriority(int p_iPriority);

	abstract public void RollBackNavMeshavoidancePriority();

    abstract public void SampleNavMesh(out NavMeshHit hit);
    abstract public bool RayCastNavMesh(Vector3 p_TargetPos,out NavMeshHit hit);
    abstract public void GetNavMeshPath(Vector3 p_TargetPos, ref NavMeshPath p_Paths);

	abstract public Vector3 GetNavMeshAgentDest();
	abstract public float GetNavMeshAgentSpeed();
    abstract public void FreezeRotate(bool p_bOn);
    abstract public bool HasPath();
    abstract public void NavMeshAgentMove(Vector3 p_Offset);
    abstract public NavMeshPathStatus NavPathState();
    abstract public List<CharacterBase> FindTarget(eTargetState p_TargetState, eCharacter[] p_TargetClass, int p_AggroRank);
    abstract public void SetAniEnd(MOTION_STATE eMotionState);
    abstract public NpcInfo.NpcProp GetNpcProp();

    abstract public PlayerInfo GetPlayProp();
    abstract public PlayerNpcInfo.PlayerNpcProp GetPlayerNpcProp();
    abstract public bool IsBattle();

    abstract public bool GetCollisionDetection();

    //-------------------------------------------------------------------------------
    // Auto play: only the player's AutoAI runs it; every other AI stays disabled.
    public AutoAI.eAutoProcessState m_eAutoPlayState = AutoAI.eAutoProcessState.eDISABLE;

    public virtual AutoAI.eAutoProcessState GetAutoPlayState() { return m_eAutoPlayState; }
    /// <summary>
    /// The base setter ignores its argument. The state changes only through an override or a direct
    /// write to the public field.
    /// </summary>
    public virtual void SetAutoPlayState(AutoAI.eAutoProcessState p_eState) { }
    public virtual void StopAutoPlay() { }

    /// <summary>
    /// Whether the AI may be interrupted now (no action running, or the running one can be cancelled).
    /// </summary>
    public virtual bool CheckMontionStateChange()
    {
        NpcActionController controller = GetAIController();
        return controller == null || controller.GetActionCount() == 0 || controller.IsCurActionCancelAble();
    }
    //-------------------------------------------------------------------------------
	

}
