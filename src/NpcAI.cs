/*
 * Drives one NPC: it reads the table row and model data passed to SetCharacter_Npc, sets up the
 * NavMeshAgent, physics and layers, and then runs a per-frame state machine on m_npcState. Each
 * frame, Update ticks the attack cooldown and wait timers. In offline or host play it then runs
 * the time-trigger AI, then the pattern AI, then the basic state AI. Online clients run only the
 * death sequence. The state handlers do not move the NPC themselves; they take pooled actions from
 * m_Ai_ActionPool and hand them to m_ActionController, which is updated last every frame. Target
 * choice combines a distance search with a per-target aggro list, and death ends in a delayed
 * dissolve or sink before the object is deactivated.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ObteVex;
using System.Linq;

/// <summary>
/// Inherits from AI. Members used here but not declared in this class, such as m_eMoveType,
/// m_Ai_ActionPool, m_fCorrectionSpeed, m_eEndMotionState and the SafeClear/SafeRelease helpers,
/// come from that base.
/// </summary>
public class NpcAI : AI
{
	/// <summary>
	/// Table row for this NPC, stored by SetCharacter_Npc. Search_Range is changed during battle
	/// (widened to 1000) and restored from m_uiBattleSearchRange when the battle ends.
	/// </summary>
	public NpcInfo.NpcProp m_NpcProp;

	/// <summary>
	/// Highest-aggro character that is waiting out the 3 second switch delay; null when no switch
	/// is pending.
	/// </summary>
	GameObject m_NextAggroChar;
	[System.NonSerialized] public CharacterBase m_CharBaseScr		= null;
	[System.NonSerialized] public CharacterBase m_EnemyBaseScr		= null;
	/// <summary>
	/// Route and prefab name are only stored here and exposed through the matching properties.
	/// </summary>
	private string m_NpcModelDataRoute 		= null;			// 해당 Npc의 모델링 데이터 경로 저장 
	private string m_NpcModelDataName 		= null;
													
	/// <summary>
	/// Transform of the NPC body, taken from CharacterBase.m_MyObj in Start; used for range checks
	/// and moved directly while the corpse sinks.
	/// </summary>
	private Transform m_NpcObj				= null;		// 해당 책임이 되는 Npc실체 
	/// <summary>
	/// Stays null if the object has no NavMeshAgent, but most movement methods below use it without
	/// a null check.
	/// </summary>
	private NavMeshAgent m_NavMeshAgent 	= null;
	private NavMeshObstacle m_NavMeshObstacle = null;
	
	//Battle 상태 체크 
	public bool m_bBattleStart				= false;
	
	//network 체크
	public bool m_bNpcNetworkController		= false;
	
	public NpcActionController m_ActionController	= null;//Action Controller 
	
	public NpcAI_TimeTrigerController m_NpcAI_TimeTrigger = null;				//Time 체크 Controller
	public NpcAI_PatternController m_NpcAI_Pattern	= null;							// 사용될 Pattern controller 

	/// <summary>
	/// Only stored and exposed through nNpcGroup here.
	/// </summary>
	private int m_nNpcGroup;							//해당 npc의 속한 히든 그룹.
	/// <summary>
	/// Patrol radius: free-roaming picks points between 1.5 and this many units from
	/// m_v3SourcePosition.
	/// </summary>
	private int m_nFreeActivityRadius;
	/// <summary>
	/// Centre of free roaming; patrol points are offsets from here, not from the current position.
	/// </summary>
	private Vector3 m_v3SourcePosition;
	/// <summary>
	/// Seconds until the next patrol point is chosen; reset to a random 2 to 12 each time.
	/// </summary>
	private float m_fPatrolTimer;
	/// <summary>
	/// Delay before the first attack after a target is found, set per Ai_Type in Proc_PeaceState
	/// and counted down in CheckSkillCoolTime.
	/// </summary>
	private float m_fAIWaitTimer;
	private float m_fSideMoveTimer;
	/// <summary>
	/// Time limit for a guard trace or guard strafe move; once it runs out, the handler
	/// re-evaluates even if the move has not finished.
	/// </summary>
	private float m_fGuardMoveTimer;
	/// <summary>
	/// Set while pattern or time-trigger actions are queued, so that when they are gone the basic
	/// AI restarts from the peace state.
	/// </summary>
	private bool m_bUsePatternAI = false;
	/// <summary>
	/// One entry per prefab renderer, with null where the renderer does not use the rim shader; the
	/// index must stay aligned with the renderer index.
	/// </summary>
	public List<Material> m_DeathMaterial;
	/// <summary>
	/// Material instances that are actually dissolving; they are destroyed when the death sequence
	/// finishes.
	/// </summary>
	public List<Material> m_DieMaterialProc;
	
	/// <summary>
	/// Seconds between the death-wait stamp and the start of the vanish phase; SetDieState
	/// overwrites it by NPC class.
	/// </summary>
	public float DIE_DELAY_TIME = 3.5f;
	
	/// <summary>
	/// Seconds left before the next attack may start; zero means ready. It never goes below zero
	/// because CheckSkillCoolTime clamps it.
	/// </summary>
	float m_LinkSkillCoolTime = 0;
	
	/// <summary>
	/// Current AI state. eNONE stops Update entirely, including the action controller.
	/// </summary>
	NpcAI.eNpcState m_npcState = eNpcState.eSPWAN; // NPC가 생성될 때의 기본상태

	/// <summary>
	/// Aggro per source object. It is sorted in descending order only at specific moments
	/// (immediate switch, delayed switch, or a reduction on the current target), so index 0 is the
	/// top entry only after one of those sorts.
	/// </summary>
	private List<KeyValuePair<GameObject, uint>> m_uAggroData = new List<KeyValuePair<GameObject, uint>>();// 각 Target의 Aggro수치
	/// <summary>
	/// Descending order by aggro value: for values 5 and 9, the entry with 9 sorts first, and equal
	/// values compare as 0.
	/// </summary>
	public static int AggroMemeberComparer(KeyValuePair<GameObject, uint> x, KeyValuePair<GameObject, uint> y) { return ((x.Value > y.Value) ? -1 : (x.Value < y.Value ? 1 : 0)); }	// 우선순위 비교

	/// <summary>
	/// Search range from the table, kept so it can be restored after battle sets Search_Range to
	/// 1000.
	/// </summary>
	uint						m_uiBattleSearchRange = 1000;

	/// <summary>
	/// Timing flags for the death sequence: wait until DIE_DELAY_TIME has passed, then vanish for
	/// m_fGowayTime seconds.
	/// </summary>
	public struct DieVar
	{
		public bool m_bGowayWait;
		public float m_GowayWaitTime;
		public bool m_bGowayStart;
		public bool m_bStandingDeath;
		public float m_fGowayTime;
		public float m_fGowayTime_Dissolve;
		/// <summary>
		/// Stamps Time.time so the death delay is measured from the moment SetDieState runs; every
		/// flag starts cleared.
		/// </summary>
		public void Init()
		{
			m_bGowayWait			= false;
			m_GowayWaitTime			= Time.time;
			m_bGowayStart			= false;
			m_bStandingDeath		= false;
			m_fGowayTime 			= 0.0f;
			// Dissolve span used as the divisor when converting the remaining vanish time into the
			// _Dissolve value.
			m_fGowayTime_Dissolve 	= 1.5f;
		}
	}
	
	/// <summary>
	/// Not read here; it is only released in Destroy.
	/// </summary>
	public Color[] m_HColor = null;
	
	//Die Motion 관련 
	//--------------------------------------(Client Only)
	public DieVar m_DieVar	= new DieVar();			
	//--------------------------------------(Client Only)
	
	Texture2D m_DeathTexture	= null;
	/// <summary>
	/// Noise and ramp textures loaded only for monsters and plugged into the dissolve materials at
	/// death.
	/// </summary>
	Texture2D m_DeathTexture2	= null;
	/// <summary>
	/// Created empty for monsters; this class does not fill it.
	/// </summary>
	public List<Renderer> m_PrefabRandererCom;

	//*******************************************************************
	// 함수 
	//*******************************************************************
	protected void Awake()	
	{
		// Built in Awake so the controller exists before any Update call to UpdateActions or any
		// SetXxxState call that queues actions.
		m_ActionController = new NpcActionController(this);
		m_ActionController.Init();				
	}
	
	// Use this for initialization
	protected void Start() 
	{	
		// Start re-reads the CharacterBase, caches the body transform and resets the death timing.
		m_CharBaseScr	= GetComponent<CharacterBase>();
		m_NpcObj = m_CharBaseScr.m_MyObj;
		m_DieVar = new DieVar();

		m_DieMaterialProc = new List<Material>();

		// Skips the build when the death material list is already assigned.
		if (m_DeathMaterial == null)
		{
			m_DeathMaterial = new List<Material>();

			// Exactly one element is added per iteration, which is why m_DeathMaterial[i] on the
			// next lines refers to the material just added.
			for(int i = 0; i < m_CharBaseScr.m_preFabRenderer.Count; ++i) 
			{
				// Reading Renderer.material gives this renderer its own material instance, so the
				// values copied below come from that instance.
				if(m_CharBaseScr.m_preFabRenderer[i].GetComponent<Renderer>().material.shader.name == "Britevik/CartoonRim")
				{
					var sourceMaterial = m_CharBaseScr.m_preFabRenderer[i].GetComponent<Renderer>().material;
					Texture sourceTexture = m_CharBaseScr.m_preFabRenderer[i].material.GetTexture("_Diffuse");
					
					// The die-shader material starts with _Dissolve at 0 (fully visible) and
					// copies the diffuse texture and the rim and emission settings, so the swap at
					// death does not change the look until dissolving begins.
					m_DeathMaterial.Add(new Material(Shader.Find("Britevik/CartoonRimDie")));
					m_DeathMaterial[i].SetFloat("_Dissolve",0);
					m_DeathMaterial[i].SetTexture("_Diffuse",sourceTexture);
					m_DeathMaterial[i].SetFloat("_Diffuse_power",sourceMaterial.GetFloat("_Diffuse_power"));
					m_DeathMaterial[i].SetColor("_RimColor",sourceMaterial.GetColor("_RimColor"));
					m_DeathMaterial[i].SetFloat("_Emission_Power",sourceMaterial.GetFloat("_Emission_Power"));
					m_DeathMaterial[i].SetFloat("_RimIn",sourceMaterial.GetFloat("_RimIn"));
					m_DeathMaterial[i].SetFloat("_RimPower",sourceMaterial.GetFloat("_RimPower"));
				}
				else
				{
					// Placeholder that keeps the indices aligned; Proc_DieState skips null
					// entries.
					m_DeathMaterial.Add(null);
				}
			}
		}

		// Starts the NPC at full hit points when damage data exists.
		if (m_CharBaseScr.damageCalculationData != null)
			m_CharBaseScr.damageCalculationData.fCURRENT_HIT_POINT = m_CharBaseScr.damageCalculationData.fMAX_HIT_POINT;
	}

	/// <summary>
	/// Runs the base teardown first, then drops the aggro list, the controllers and the death
	/// materials; each list is cleared before its reference is nulled.
	/// </summary>
	public override void End()
	{
		base.End();

		if (m_uAggroData != null)
			m_uAggroData.Clear();
		m_uAggroData = null;
		
		m_ActionController = null;

		m_NpcAI_TimeTrigger = null;
		m_NpcAI_Pattern = null;


		if (m_DeathMaterial != null)
			m_DeathMaterial.Clear();
		m_DeathMaterial = null;
	}
	
	// Update is called once per frame
	protected void Update() 
	{
		// A global freeze stops all NPC logic, including cooldowns and queued actions.
		if( InGameManager.instance.DontMoveEveryOne() == true )
			return;

		// eNONE is set by SetStopState and at the end of the death sequence; from then on nothing
		// runs until the state is changed from outside.
		if(m_npcState == eNpcState.eNONE)
			return;
			
		//무적 상태가 아니면, Skill CoolTime 체크 
		CheckSkillCoolTime();
		
		//InGameManager가 OffLine Mode일 경우 진행 
		if( InGameManager.instance.m_bOffLine == true || InGameManager.instance.m_bHostPlay == true  )
		{
			// 전투 상태 일때만 Npc Pattern 발동 가능 
			if(m_NpcProp.Battle_Type == eNPC_BATTLE_TYPE.eBATTLE && m_bBattleStart == true)
			{
				//TimeTriger AI Update 
				UpdateTimeTriggerAction();
				
				//Pattern AI Update 
				UpdatePatternAction();
			}
			//Basic AI Update 
			UpdateBasicAction();
		}
		
		// Online clients do not make AI decisions, but they still run the death state locally so
		// the dissolve or sink plays on every client.
		if(InGameManager.instance.m_bOffLine == false && InGameManager.instance.m_bHostPlay == false && m_npcState == eNpcState.eDIE) 
		{
			UpdateBasicAction();
		}

		//Control AI Action any offline and online here
		m_ActionController.UpdateActions();		
	}
			
	// ================================================================================
	// 함수 
	//해당 NPC에 대해서 Atrribute 및 AI 세팅 함수 
	public void SetCharacter_Npc(NpcInfo.NpcProp NpcProp, 
								 NpcInfo.NpcModelList NpcModelList,
								 List<NpcAI_PatternInfo.Pattern_TableData> PatternDatas,						//PatternData Table
								 List<NpcAI_TimeTrigerInfo.TimeTriger_TableData> TimeTrigerDatas)				//TimeTriggerTable
	{
		// Configures the NPC in this order: nav agent, rigidbody, layers, model route, death
		// effect, table prop, and finally the pattern and time-trigger AI, which also puts the NPC
		// into the spawn state.
		m_CharBaseScr = gameObject.GetComponent<CharacterBase>();
		
		// The whole agent setup, including the monster death textures and the saved avoidance
		// priority, is skipped when there is no agent.
		m_NavMeshAgent = gameObject.GetComponent<NavMeshAgent>();
		if(m_NavMeshAgent != null)
		{
			m_NavMeshAgent.autoTraverseOffMeshLink = true;
			m_NavMeshAgent.autoBraking = false;					// 도착하면 속도 줄이기 - 웨이포인트에서 사용
			m_NavMeshAgent.autoRepath = false;
			m_NavMeshAgent.acceleration = 1000f;				// 가속도 - 초당 이동변화량 상한
			m_NavMeshAgent.angularSpeed = 360f;					// 방향회전 초당 회전 각도 
			// This uses the agent's radius as it is before the reassignment two statements below.
			m_NavMeshAgent.stoppingDistance = m_NavMeshAgent.radius * 0.1f;
			m_NavMeshAgent.obstacleAvoidanceType = ObstacleAvoidanceType.LowQualityObstacleAvoidance;			// 회피 낮은 품질로 세팅 
			// The world radius is divided by the body's x scale; for example, a radius of 1 on a
			// body scaled by 2 gives 0.5.
			m_NavMeshAgent.radius = m_CharBaseScr.GetRadius() / m_CharBaseScr.m_MyObj.transform.localScale.x;	// 지정 반경 			
			// In Unity a lower avoidance priority is more important, so bosses (40) are pushed
			// aside less than normal NPCs (50).
			switch (NpcProp.Npc_Class)
			{
				// 레어도 에 따른 회피우선순위 (숫자가 낮을수록 다른 캐릭터들보다 우선하여 움직임)
				case eNPC_CLASS.eNORMAL: 	m_NavMeshAgent.avoidancePriority = 50; break;
				case eNPC_CLASS.eELITE: 	m_NavMeshAgent.avoidancePriority = 45; break;
				case eNPC_CLASS.eBOSS: 		m_NavMeshAgent.avoidancePriority = 40; break;
				case eNPC_CLASS.eRAIDBOSS: 	m_NavMeshAgent.avoidancePriority = 40; break;
				case eNPC_CLASS.eNONE: 		m_NavMeshAgent.avoidancePriority = 40; break;
			}

			// Size then lowers the priority further; for example, a boss of size 3 ends at 40 - 2
			// = 38.
			switch (NpcProp.Npc_Size)
			{
				// 크기에 따른 회피우선순위 일반 몹보다 predefined monster 우선순위 높음 숫자가 적으면 피하지 않음. 
				// 0 = 일반딜러, 일반탱커, 원딜 서폿 1= 각종 소환수
				// 2 = 네임드 캐릭터, 보스 3 = 몸집이 큰보스들 
				case 0:	m_NavMeshAgent.avoidancePriority = m_NavMeshAgent.avoidancePriority; break;// 일반몹, 일반 tanker
				case 1:	m_NavMeshAgent.avoidancePriority = m_NavMeshAgent.avoidancePriority; break;// 일반몹, 일반 tanker
				case 2:	m_NavMeshAgent.avoidancePriority = m_NavMeshAgent.avoidancePriority - 1; break;
				case 3:	m_NavMeshAgent.avoidancePriority = m_NavMeshAgent.avoidancePriority - 2; break;
			}
			
			// Object-type NPCs do not walk. The agent is switched off, the body is dropped onto
			// the nav mesh height, and a NavMeshObstacle of the agent's size is added so other
			// agents path around it.
			if (NpcProp.Battle_Type == eNPC_BATTLE_TYPE.eOBJECT)
			{
				m_NavMeshAgent.updatePosition = false;
				m_NavMeshAgent.avoidancePriority = 1;
				m_NavMeshAgent.enabled = false;
				NavMeshHit hit;
				// Looks for the nearest nav mesh point within 10 units of the body; if none is
				// found, the height is left unchanged.
				SampleNavMesh(out hit);
				if(hit.hit)
				{
					m_CharBaseScr.m_MyObj.position = new Vector3(m_CharBaseScr.m_MyObj.position.x, hit.position.y, m_CharBaseScr.m_MyObj.position.z); 
				}
				
				// An existing obstacle is kept as it is; only a newly added one gets the agent's
				// height and radius.
				NavMeshObstacle NaveMeshObstacle = GetComponent<NavMeshObstacle>();
				if(NaveMeshObstacle == null)
				{
				    NaveMeshObstacle = gameObject.AddComponent<NavMeshObstacle>();
				    
				    NaveMeshObstacle.height = m_NavMeshAgent.height;		// 높이
				    NaveMeshObstacle.radius = m_NavMeshAgent.radius;		// 지정 반경
				}
			}
			
			if (NpcProp.Npc_Type == eNPC_TYPE.eMONSTER)
			{
				m_PrefabRandererCom = new List<Renderer>();			
				m_DeathTexture = ObteVex.KSResource.AssetBundleInstantiate<Texture2D>("Effect/Texture/512noise", true);
				m_DeathTexture2 = ObteVex.KSResource.AssetBundleInstantiate<Texture2D>("Effect/Texture/gradient_ramp", true);
			}

			// Kept so RollBackNavMeshavoidancePriority can undo temporary changes; class, size and
			// object overrides are already applied at this point.
			m_OriginalNavMeshavoidancePriority = m_NavMeshAgent.avoidancePriority;
		}

		// A kinematic rigidbody without gravity lets the body take part in physics contacts while
		// it is moved only by code and the agent.
		Rigidbody Rigidbody = m_CharBaseScr.gameObject.AddComponent<Rigidbody>();
		Rigidbody.isKinematic = true;
		Rigidbody.useGravity = false;
		
		Transform[] transformArr = m_CharBaseScr.gameObject.GetComponentsInChildren<Transform>();
		// Every child transform gets the layer so colliders on bones match the root. Raid bosses
		// go on Default instead of NPC; the strafe raycast in SetGuardMovingState checks both
		// layers.
		switch (NpcProp.Npc_Class)
		{
			case eNPC_CLASS.eNONE:
			case eNPC_CLASS.eNORMAL:
			case eNPC_CLASS.eELITE:
			case eNPC_CLASS.eBOSS: 
				int nlayer = LayerMask.NameToLayer("NPC");
				for (int i = 0; i < transformArr.Length; ++i)
		    	{
		    		transformArr[i].gameObject.layer = nlayer;
		    	}					
				break;
				
			case eNPC_CLASS.eRAIDBOSS: 
				int nlayerB = LayerMask.NameToLayer("Default");
				for (int i = 0; i < transformArr.Length; ++i)
		    	{
		    		transformArr[i].gameObject.layer = nlayerB;
		    	}					
				break;
		}
		
		//해당 Npc Model Data Routing
		m_NpcModelDataRoute = NpcModelList.Model_Data_route;
		m_NpcModelDataName = NpcModelList.Model_Prefabs_Name;
				
		//Death Effect 
		if(NpcProp.Die_Effect_Idx != 0)
		{
			// The death effect index is mapped to an effect code, then to an asset name, which is
			// loaded from "Effect/".
			string EFFECT_NAME = CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_NAME(SkillDataManager.instance.m_EffectCodeDic[NpcProp.Die_Effect_Idx]);
			
			NpcProp.Die_EffectObj = KSResource.AssetBundleInstantiate<GameObject>("Effect/" + EFFECT_NAME, false);
			UtilManager.instance.ResetShader(NpcProp.Die_EffectObj);

			// The effect is parented to the FX_base bone at zero offset and hidden until death.
			NpcProp.Die_EffectObj.transform.parent = m_CharBaseScr.GetCharEffectBone("FX_base");	// Bip001의 FX_base에 붙임
			NpcProp.Die_EffectObj.transform.localPosition = new Vector3(0,0,0);
			NpcProp.Die_EffectObj.SetActive(false);
		}
		
		//설정될 Skill Data 생성
		m_NpcProp = NpcProp;					//Table로 부터 가져온 Npc Prop을 설정.
		// Saves the table search range before battle can widen it.
		m_uiBattleSearchRange = m_NpcProp.Search_Range;
		
		// The first linked skill is the default, so link_SkillCode must hold at least one code.
		m_CharBaseScr.m_currSkillIndex = m_NpcProp.link_SkillCode[0];
		
		//각각 사용되는 AI 셋팅 
		SetCharacter_NpcAI(PatternDatas, TimeTrigerDatas);
	}
	
	//해당 NPC의 AI 셋팅 
	public void SetCharacter_NpcAI(List<NpcAI_PatternInfo.Pattern_TableData> PatternDatas, 	//Data 관련 
								   List<NpcAI_TimeTrigerInfo.TimeTriger_TableData> TimeTrigerDatas)				//TimeTriggerTable - 시간체크 관련
	{
		//우선적 AI는 Pattern 체크 
		if(PatternDatas != null)
			m_NpcAI_Pattern = new NpcAI_PatternController(this, PatternDatas.ToArray(), null);	//Pattern AI 셋팅 
			
		//Time Triger AI 셋팅 
		if(TimeTrigerDatas != null)
			m_NpcAI_TimeTrigger = new NpcAI_TimeTrigerController(this, TimeTrigerDatas.ToArray());	//Pattern AI 셋팅 
		
		//생성모션 기본으로 변경 
		SetSpwanState();
	}
	
	/// <summary>
	/// Always records the state. In offline or host play it also picks the move type that
	/// SetNavMeshAgentSpeed reads; states with no assignment keep the previous move type.
	/// </summary>
	public void SetNpcState(eNpcState state)
	{
		m_npcState = state;
		
		//***********************
		//InGameManager가 OffLine Mode일 경우 처리
		//***********************
		if(InGameManager.instance.m_bOffLine == true || InGameManager.instance.m_bHostPlay == true  )
		{
			switch(m_npcState)
			{
				case eNpcState.eSPWAN_STANDBY:
					break;
					
				case eNpcState.ePEACE:
				case eNpcState.eSPWAN:
					m_eMoveType = eMoveType.eWALK;
					break;

				case eNpcState.eGUARD:
				case eNpcState.eGUARD_MOVING:
					m_eMoveType = eMoveType.eSIDE;
					break;

				case eNpcState.eGUARD_TRACE:
				case eNpcState.eATTACK_READY:
				case eNpcState.eATTACK_READY_TRACE:
				case eNpcState.eATTACK_READY_COMPLETE:
				case eNpcState.eATTACK:
				case eNpcState.eSKILL:
					m_eMoveType = eMoveType.eRUN;
					break;

				// A plain move runs only while in battle with a target; patrol moves walk.
				case eNpcState.eMOVE:
					if(m_bBattleStart == true && m_CharBaseScr.attackTarget != null)
						m_eMoveType = eMoveType.eRUN;
					else
						m_eMoveType = eMoveType.eWALK;
					break;

				case eNpcState.eBEATTACKED:
					break;
					
				case eNpcState.eDIE:
					m_eMoveType = eMoveType.eNONE;
					break;					

			}
		}
	}

	/// <summary>
	/// With a target, the call is forwarded using the target's position as the destination. Without
	/// one, only turning off has an effect (clearing the path); turning on with no target does
	/// nothing.
	/// </summary>
	public override void SetNavMeshAgent(bool bTurnOn)
	{
		if(m_CharBaseScr.attackTarget != null)
		{
			//타겟의 포지션으로 목표지점 파악
			SetNavMeshAgent(bTurnOn,m_CharBaseScr.attackTarget.transform.position);
		}
		else
		{
			if(bTurnOn == false)
			{
				// ResetPath needs an active agent, so the agent is enabled first.
				if(m_NavMeshAgent.enabled == false)
					m_NavMeshAgent.enabled = true;

				m_NavMeshAgent.ResetPath();
			}
		}
	}

	/// <summary>
	/// The agent is always enabled, even when the call only clears the path.
	/// </summary>
	public override void SetNavMeshAgent(bool bTurnOn, Vector3 DestPosition)
	{
		if(m_NavMeshAgent.enabled == false)
			m_NavMeshAgent.enabled = true;

		if(bTurnOn == true)
		{
			// Speed is refreshed before each new destination so that a move-type change from
			// SetNpcState takes effect.
			SetNavMeshAgentSpeed();		// 속도 갱신

			// 특정 지점으로 이동
			m_NavMeshAgent.SetDestination(DestPosition);
		}
		else
		{
			m_NavMeshAgent.ResetPath();
		}
	}
	#region NavMeshAgent 갱신 
	
	/// <summary>
	/// Walk and side moves use the run speed scaled by Walk_Speed / Run_Speed; run moves use
	/// fMOVE_SPEED + fCOMBOMOVE_SPEED directly (for example 4 + 1 = 5). The correction speed is
	/// then added in every case. A zero walk or run speed returns early, which avoids dividing by
	/// zero.
	/// </summary>
	public override void SetNavMeshAgentSpeed()
	{
		if(m_NpcProp.Walk_Speed == 0 || m_NpcProp.Run_Speed == 0)
			return;

		switch(m_eMoveType)
		{
			case eMoveType.eWALK:
			case eMoveType.eSIDE:
				m_NavMeshAgent.speed = (m_CharBaseScr.damageCalculationData.fMOVE_SPEED + m_CharBaseScr.damageCalculationData.fCOMBOMOVE_SPEED) * (m_NpcProp.Walk_Speed / m_NpcProp.Run_Speed);
				break;

			case eMoveType.eRUN:
				m_NavMeshAgent.speed = m_CharBaseScr.damageCalculationData.fMOVE_SPEED + m_CharBaseScr.damageCalculationData.fCOMBOMOVE_SPEED;
				break;
		}
		m_NavMeshAgent.speed += m_fCorrectionSpeed;
	}
	public override void SetNavMeshobstacleAvoidanceType(UnityEngine.ObstacleAvoidanceType p_eType)
	{
		// Writes only on change.
		if(m_NavMeshAgent.obstacleAvoidanceType != p_eType)
		{
			m_NavMeshAgent.obstacleAvoidanceType = p_eType;
		}
	}
	public override void SetNavMeshavoidancePriority(int p_iPriority)
	{
		m_NavMeshAgent.avoidancePriority = p_iPriority;
	}
	public override void RollBackNavMeshavoidancePriority()
	{
		m_NavMeshAgent.avoidancePriority = m_OriginalNavMeshavoidancePriority;
	}
	/// <summary>
	/// Samples within 10 units of the body using area mask 255.
	/// </summary>
	public override void SampleNavMesh(out NavMeshHit hit)
	{
		NavMesh.SamplePosition(m_CharBaseScr.m_MyObj.transform.position, out hit, 10.0f, 255);
	}
	/// <summary>
	/// Unity's agent Raycast returns true when the nav mesh blocks the straight line to the target
	/// position before reaching it.
	/// </summary>
	public override bool RayCastNavMesh(Vector3 p_TargetPos, out NavMeshHit hit)
	{
		return m_NavMeshAgent.Raycast(p_TargetPos, out hit);
	}
	public override void GetNavMeshPath(Vector3 p_TargetPos, ref NavMeshPath p_Paths)
	{
	}
	public override Vector3 GetNavMeshAgentDest()
	{
		return m_NavMeshAgent.destination;
	}
	public override float GetNavMeshAgentSpeed()
	{
		return m_NavMeshAgent.speed;
	}
	/// <summary>
	/// Freezing stops the agent from turning the object, while it can still move it.
	/// </summary>
	public override void FreezeRotate(bool p_bOn)
	{
		m_NavMeshAgent.updateRotation = !p_bOn;
	}

	#endregion
	public override bool IsBattle()
	{
		return m_bBattleStart;
	}
	public void SetSpwanState()
	{
		SetNpcState(eNpcState.eSPWAN);
	}
	
	public void SetSpwanStandByState()
	{
		SetNpcState(eNpcState.eSPWAN_STANDBY);
	}
	
	public void SetPeaceState()
	{
		SetNpcState(eNpcState.ePEACE);
	}
		
	/// <summary>
	/// When a target exists but is farther than Alert_Distance_Max, the NPC traces to a random
	/// point between the min and max alert distance, on the line from the target toward the NPC.
	/// For example, with the target at the origin, the NPC at (10,0,0) and a drawn distance of 3,
	/// the point is (3,0,0). Otherwise, including when there is no target, the state becomes guard.
	/// </summary>
	private void SetGuardState()
	{
		if(GetAvailableRange(m_NpcProp.Alert_Distance_Max) == false && m_CharBaseScr.attackTarget != null)
		{
			float fDist = UtilManager.instance.Random(m_NpcProp.Alert_Distance_Min, m_NpcProp.Alert_Distance_Max);
			SetGuardTraceState(m_CharBaseScr.attackTarget.m_MyObj.transform.position + fDist * (m_CharBaseScr.m_MyObj.transform.position - m_CharBaseScr.attackTarget.m_MyObj.transform.position).normalized, fDist);
		}
		else
		{
			SetNpcState(eNpcState.eGUARD);
		}
	}
	/// <summary>
	/// When movement is disabled by a buff in offline or host play, the NPC drops to peace.
	/// Otherwise a guard-trace move carrying the guard radius is offered; a refused action goes
	/// back to the pool.
	/// </summary>
	private void SetGuardTraceState(Vector3 p_TargetPos, float p_fGuardRadius)
	{
		if((InGameManager.instance.m_bOffLine == true || InGameManager.instance.m_bHostPlay == true) && m_CharBaseScr.m_BuffController.GetCharDisable(BuffController.eBuffCharDisable.eMOVE) > 0)
		{
			SetPeaceState();
			return;
		}
		var newAction = m_Ai_ActionPool.ObjectNew();
		newAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.MOVE, new float[]{p_TargetPos.x, p_TargetPos.y, p_TargetPos.z}, (int)NpcAction.eBasicMoveAction.eGUARDTRACE, new float[]{0, p_fGuardRadius}, true, null);
		if(m_ActionController.ChangeActionOrSkip(newAction))
		{
			SetNpcState(NpcAI.eNpcState.eGUARD_TRACE);
			// Starts the re-check timer used by Proc_GuardTraceState.
			m_fGuardMoveTimer = NetworkManager.NPC_MOVE_DELAY;
		}
		else
		{
			m_Ai_ActionPool.ObjectDelete(newAction);
		}
	}
	/// <summary>
	/// Needs a live attackTarget, because the target is used without a null check. When the NPC is
	/// too close, it backs straight away (clockwise flag 1); otherwise it strafes left or right
	/// around the target.
	/// </summary>
	private void SetGuardMovingState()
	{
		if((InGameManager.instance.m_bOffLine == true || InGameManager.instance.m_bHostPlay == true) && m_CharBaseScr.m_BuffController.GetCharDisable(BuffController.eBuffCharDisable.eMOVE) > 0)
		{
			SetPeaceState();
			return;
		}
		var fDist = 0f;
		Vector3 v = (m_CharBaseScr.m_MyObj.transform.position - m_CharBaseScr.attackTarget.m_MyObj.transform.position).normalized;
		float fRadiusSum = (m_CharBaseScr.GetRadius() + m_CharBaseScr.attackTarget.GetRadius());
		float fCurrentDist = Vector3.Distance(m_CharBaseScr.m_MyObj.transform.position, m_CharBaseScr.attackTarget.m_MyObj.transform.position) - fRadiusSum;
		int iClockwise = 0;
		// The back-off threshold is the smaller of Alert_Distance_Min and Dead_Zone +
		// Alert_Distance_Min / 2; for example, with min 4 and dead zone 1 it is min(4, 3) = 3.
		if(GetAvailableRange(Mathf.Min(m_NpcProp.Alert_Distance_Min, m_NpcProp.Dead_Zone + (m_NpcProp.Alert_Distance_Min) * 0.5f)) == true)		// 지정된 이동 거리보다 짧으면 후진해서 거리벌림 Defense 
		{
			// The back-off distance is a random alert distance minus the current gap between the
			// two bodies; for example, a draw of 5 with a gap of 2 moves 3 units away.
			fDist = UtilManager.instance.Random(m_NpcProp.Alert_Distance_Min, m_NpcProp.Alert_Distance_Max) - fCurrentDist;
			iClockwise = 1;
		}
		else
		{
			// Crossing the direction away from the target with up gives a horizontal
			// perpendicular, so each sign is one side of the target.
			Vector3 vCross = Vector3.Cross(v, Vector3.up);						// 양 옆으로 이동하는 방향 (둘 다 타겟을 중심으로 90도 회전한 방향임, 다만 방향이 반대일 뿐)
			if(UtilManager.instance.RandomPercent(50) == true)					// 둘 중 하나의 방향을 랜덤으로 결정
			{
				v = vCross;																// 결정된 방향 ... 오른쪽
			}
			else
			{
				v = -vCross;															// 결정된 방향 ... 왼쪽
			}
			// The raw strafe distance is between 1 and max - min + 1. It is then cut to a random
			// value between half and nearly all of that, using thousandths and an exclusive upper
			// bound; for example, 3.0 becomes 3000, then Range(1500, 3000), giving 1.5 to 2.999.
			fDist = UtilManager.instance.Random(m_NpcProp.Alert_Distance_Min, m_NpcProp.Alert_Distance_Max) - m_NpcProp.Alert_Distance_Min + 1;
			int iDist = (int)(fDist * 1000);
			iDist = UnityEngine.Random.Range(iDist / 2, iDist);
			fDist = iDist / 1000.0f;
		}
		
		// 이동하려는 방향에 장애물이 없는지 체크
		Vector3 vOrigin = transform.position + new Vector3(0, 0.5f, 0);
		Ray ray = new Ray(vOrigin, v);
		// Only the first 30% of the move is probed, starting 0.5 units up; for example, 0.6 units
		// for a 2 unit move. Only hits tagged Col or NPC cancel the move, and the NPC falls back
		// to SetGuardState.
		float fCheckDist = fDist * 0.3f;
		RaycastHit hitInfo;
		int raycastLayer = (1 << LayerMask.NameToLayer("NPC"))|(1 << LayerMask.NameToLayer("Default"))|(1 << LayerMask.NameToLayer("Barricade"));
		if(Physics.Raycast(ray, out hitInfo, fCheckDist, raycastLayer))
		{
			if(hitInfo.transform.CompareTag("Col") == true || hitInfo.collider.CompareTag("NPC") == true)
			{
				SetGuardState();
				return;
			}
		}
		
		// 가려는 방향에 장애물이 없으므로 정해진 방향으로 이동하는 코드 추가 
		Vector3 vTargetPos = transform.position + (v * fDist);
		var newAction = m_Ai_ActionPool.ObjectNew();
		newAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.MOVE, new float[]{vTargetPos.x, vTargetPos.y, vTargetPos.z}, (byte)NpcAction.eBasicMoveAction.eGUARDMOVE, new float[]{iClockwise}, true, null);
		if(m_ActionController.ChangeActionOrSkip(newAction))
		{
			SetNpcState(eNpcState.eGUARD_MOVING);
			// Time limit of twice the walking time; for example, 2 units at walk speed 1 gives 4
			// seconds.
			m_fGuardMoveTimer = fDist / m_NpcProp.Walk_Speed * 2;	// 이동하는 속도 * 2 만큼 시간 제한
		}
		else
		{
			m_Ai_ActionPool.ObjectDelete(newAction);
		}
		return;
	}

	/// <summary>
	/// A dead or missing target sends the NPC to peace. Otherwise the skill is chosen here, so the
	/// range checks in the ready states use that skill's distance.
	/// </summary>
	private void SetAttackReadyState()
	{
		if(m_CharBaseScr.attackTarget == null || m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.DEATH)
		{
			SetNpcState(eNpcState.ePEACE);
			return;
		}
		
		m_CharBaseScr.m_currSkillIndex = GetNextSkill_Index();
		SetNpcState(eNpcState.eATTACK_READY);
	}
		
	/// <summary>
	/// Movement disabled by a buff, or an inactive body, drops the NPC to peace. Otherwise a move
	/// request toward the target is added with a stop distance of half the skill range (a range of
	/// 6 stops at 3). It is appended, not swapped in, and the state changes either way.
	/// </summary>
	private void SetAttackReadyTraceState()
	{
		if(((InGameManager.instance.m_bOffLine == true || InGameManager.instance.m_bHostPlay == true) && m_CharBaseScr.m_BuffController.GetCharDisable(BuffController.eBuffCharDisable.eMOVE) > 0) || m_CharBaseScr.gameObject.activeInHierarchy == false)
		{
			SetPeaceState();
			return;
		}

		var newAction = m_Ai_ActionPool.ObjectNew();
		newAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.MOVE, new float[]{m_CharBaseScr.attackTarget.transform.position.x, m_CharBaseScr.attackTarget.transform.position.y, m_CharBaseScr.attackTarget.transform.position.z}, (byte)NpcAction.eBasicMoveAction.eMOVEREQUEST, new float[]{(float)m_CharBaseScr.m_AttackInfos[m_CharBaseScr.m_currSkillIndex].skillinfo.skill_Dist * 0.5f}, true, null);

		m_ActionController.AddAction(newAction);
		SetNpcState(eNpcState.eATTACK_READY_TRACE);
	}

	/**
	* @brief 지정 위치로 움직여주는 상태 변경 함수 
	* @param p_fStopDistance = 목표 지점에서 멈출 거리
	* @return void
	*/
	public void SetMoveState(Vector3 p_TargetPos, NpcActionController p_ExtraController = null, float p_fStopDistance = 0)
	{
		// Dead bodies, movement-disabled NPCs in offline or host play, and inactive bodies ignore
		// move orders.
		if(m_CharBaseScr.m_CharState == CHAR_STATE.DEATH || (((InGameManager.instance.m_bOffLine == true || InGameManager.instance.m_bHostPlay == true) && m_CharBaseScr.m_BuffController.GetCharDisable(BuffController.eBuffCharDisable.eMOVE) > 0) || m_CharBaseScr.gameObject.activeInHierarchy == false))
		{
			return;
		}
		
		// Without an extra controller, this NPC's controller gets a plain move and the state
		// becomes eMOVE when it is accepted. With one, a move request is offered to that
		// controller and this NPC's state is left untouched.
		if(p_ExtraController == null)
		{
			var newAction = m_Ai_ActionPool.ObjectNew();
			newAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.MOVE, new float[]{p_TargetPos.x, p_TargetPos.y, p_TargetPos.z}, (int)NpcAction.eBasicMoveAction.eMOVE, new float[]{p_fStopDistance}, true, null);
			if(m_ActionController.ChangeActionOrSkip(newAction))
			{
				SetNpcState(eNpcState.eMOVE);
			}
			else
			{
				m_Ai_ActionPool.ObjectDelete(newAction);
			}
		}
		else
		{
			var newAction = m_Ai_ActionPool.ObjectNew();
			newAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.MOVE, new float[]{p_TargetPos.x, p_TargetPos.y, p_TargetPos.z}, (int)NpcAction.eBasicMoveAction.eMOVEREQUEST, new float[]{p_fStopDistance}, true, null);
			p_ExtraController.ChangeActionOrSkip(newAction);
		}
	}

	/**
	* @brief 지정된 스킬을 사용하는 상태로 변경
	* @param p_iUseSkillIndex - 사용할 스킬
	* @return 처리 결과
	*/
	public bool SetSkillState(long p_iUseSkillIndex)
	{
		// Skill orders are blocked by death, by a skill-disable buff in offline or host play, or
		// by an inactive body.
		if(m_CharBaseScr.m_CharState == CHAR_STATE.DEATH || (((InGameManager.instance.m_bOffLine == true || InGameManager.instance.m_bHostPlay == true) && m_CharBaseScr.m_BuffController.GetCharDisable(BuffController.eBuffCharDisable.eSKILL) > 0) || m_CharBaseScr.gameObject.activeInHierarchy == false))
		{
			return false;
		}

		var newAction = m_Ai_ActionPool.ObjectNew();
		// eHOLD skill action for the given skill; the code travels as a float in the parameter
		// array.
		newAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.SKILL, new float[]{(float)p_iUseSkillIndex}, (int)NpcAction.eBasicSkillAction.eHOLD, new float[1], false, null);
		if(m_ActionController.ChangeActionOrSkip(newAction))
		{
			SetNpcState(eNpcState.eSKILL);
		}
		else
		{
			m_Ai_ActionPool.ObjectDelete(newAction);
		}
		return false;
	}
	/**
	* @brief 지정된 스킬을 다른 Action보다 우선하여 사용
	* @param p_iUseSkillIndex - 사용할 스킬
	* @return 처리 결과
	*/
	public bool SetFuryState(long p_iUseSkillIndex)
	{
		// Unlike the other orders, buffs are not checked here.
		if(m_CharBaseScr.m_CharState == CHAR_STATE.DEATH || (m_CharBaseScr.gameObject.activeInHierarchy == false))
		{
			return false;
		}
		
		var newAction = m_Ai_ActionPool.ObjectNew();
		// Queued at time-trigger grade and forced through SuperCancelAction. Pattern and basic AI
		// then stand by until it is gone, and the guard state is already set for when they resume.
		newAction.InitAction(this, NpcAction.eNpcActionGrade.eTIMETRIGER, (int)NpcAction.eBasicActionType.SKILL, new float[]{(float)p_iUseSkillIndex}, (int)NpcAction.eBasicSkillAction.eHOLD, new float[1], false, null);
		m_ActionController.SuperCancelAction(newAction);
		SetNpcState(eNpcState.eGUARD);
		return true;
	}
	public bool SetNormalAttackState(int p_iUseSkillIndex, NpcActionController p_ExtraController = null)
	{
		// Blocked by death, an attack-disable buff in offline or host play, or an inactive body.
		// With an extra controller, the attack is appended to that controller and no state is
		// changed.
		if(m_CharBaseScr.m_CharState == CHAR_STATE.DEATH || (((InGameManager.instance.m_bOffLine == true || InGameManager.instance.m_bHostPlay == true) && m_CharBaseScr.m_BuffController.GetCharDisable(BuffController.eBuffCharDisable.eATTACK) > 0) || m_CharBaseScr.gameObject.activeInHierarchy == false))
		{
			return false;
		}
		
		if(p_ExtraController == null)
		{
			var newAction = m_Ai_ActionPool.ObjectNew();
			newAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.NORAML, new float[]{(float)p_iUseSkillIndex}, (int)NpcAction.eBasicAttackAction.eATTACK, new float[1], false, null);
			if(m_ActionController.ChangeActionOrSkip(newAction))
			{
				SetNpcState(eNpcState.eSKILL);
			}
			else
			{
				m_Ai_ActionPool.ObjectDelete(newAction);
			}
		}
		else
		{
			var newAction = m_Ai_ActionPool.ObjectNew();
			newAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.NORAML, new float[]{(float)p_iUseSkillIndex}, (int)NpcAction.eBasicAttackAction.eATTACK, new float[1], false, null);
			p_ExtraController.AddAction(newAction);
		}
		return false;
	}
	/// <summary>
	/// Online play attacks without checking Check_IsAttackAble. Only m_bOffLine is read here, so in
	/// host play the NPC does not turn toward the target before attacking. An offline NPC that
	/// cannot attack falls back to choosing a skill again.
	/// </summary>
	public void SetAttackReadyCompleteState(long p_iSkillCode)
	{
		if(Check_IsAttackAble() == true || InGameManager.instance.m_bOffLine == false)
		{

			if(InGameManager.instance.m_bOffLine == true)
			{
				if(m_CharBaseScr.attackTarget != null && m_CharBaseScr.attackTarget != m_CharBaseScr)
				{
					m_CharBaseScr.LookAtY(m_CharBaseScr.attackTarget.m_MyObj.transform.position);
				}				
			}
			var newAction = m_Ai_ActionPool.ObjectNew();
			newAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, (int)NpcAction.eBasicActionType.NORAML, new float[]{p_iSkillCode}, (int)NpcAction.eBasicAttackAction.eATTACK_ONLY, new float[1], false, null);
			// When the swap is refused, the attack is queued behind the current action and the
			// state is left as it was.
			if(m_ActionController.ChangeActionOrSkip(newAction))
			{
				SetNpcState(eNpcState.eATTACK);
			}
			else
			{
				m_ActionController.AddAction(newAction);
			}
		}
		else
		{
			SetAttackReadyState();
		}
	}

	private void SetTraceState()
	{
		
	}
	
	private void SetAttackIdleState()
	{
		
	}

	private void SetBattleState()
	{
		
	}

	/// <summary>
	/// 맞을 때
	/// </summary>
	/// <param name="type">맞았을 때의 반응 종류</param>
	/// <returns></returns>
	public bool SetDamageState(eREACTION_TYPE type)
	{
		// Non-battle NPCs show no hit reaction.
		if(m_NpcProp.Battle_Type != eNPC_BATTLE_TYPE.eBATTLE)
		{
			return false;
		}
		var newAction = m_Ai_ActionPool.ObjectNew();
		newAction.InitAction(this, NpcAction.eNpcActionGrade.eBASE, 1000, new float[]{(byte)type}, (int)NpcAction.eBasicDamageAction.eDEFAULT, new float[1], false, null);
		// Hit_Ani == 1 suppresses the reaction only for physical damage; other reaction types
		// still play.
		if(m_NpcProp.Hit_Ani == 1 && type == eREACTION_TYPE.ePHYGICAL_DAMAGE)
		{
			//애니메이션을 사용하지 않는 것으로 설정되어있으면 아래 코드는 처리되지 않게할것
			m_Ai_ActionPool.ObjectDelete(newAction);
			return false;
		}
		// Returns true only when the reaction action was accepted and the state switched to
		// eBEATTACKED.
		if(m_ActionController.ChangeActionOrSkip(newAction))
		{
			SetNpcState(eNpcState.eBEATTACKED);
			return true;
		}
		else
		{
			m_Ai_ActionPool.ObjectDelete(newAction);
		}
		return false;
	}
	
	/// <summary>
	/// Byte-backed; the order of the members fixes their stored values.
	/// </summary>
	public enum eNpcState : byte
	{
		ePEACE,
		eGUARD,
		eGUARD_TRACE,
		eGUARD_MOVING,
		eATTACK_READY,
		eATTACK_READY_TRACE,
		eATTACK_READY_COMPLETE,
		eATTACK,
		eBEATTACKED,
		eMOVE,
		eDIE,
		eSKILL,			// 무적 끝난 후, 다음 스킬을 시전할 때
		eSPWAN,	
		eSPWAN_STANDBY, 
		eNONE
		
	}
	/// <summary>
	/// Clears the pattern and time-trigger AI first so they cannot queue actions. It then resets
	/// the death timing, stops all actions, battle, navigation and aggro, and records whether the
	/// body dies standing. The vanish itself begins in Proc_DieState once m_bGowayWait is set.
	/// </summary>
	public void SetDieState(DIE_TYPE p_eDieType)
	{
		ClearPatternAction();	
		ClearTimeTriggerAction();
		
		m_DieVar.Init();
		switch(m_NpcProp.Npc_Class)
		{
			// Per-class wait before the vanish phase: classless NPCs wait 2 s, every other class 1
			// s.
			case eNPC_CLASS.eNONE: 			DIE_DELAY_TIME = 2.0f; 	break;
			case eNPC_CLASS.eNORMAL: 		DIE_DELAY_TIME = 1.0f; 	break;
			case eNPC_CLASS.eELITE: 		DIE_DELAY_TIME = 1.0f; 	break;
			case eNPC_CLASS.eBOSS: 			DIE_DELAY_TIME = 1.0f; 	break;
			case eNPC_CLASS.eRAIDBOSS: 		DIE_DELAY_TIME = 1.0f; 	break;
		}
				
		//모든 Action들은 강제로 없애버리는가?  다음 Action은 강제이므로 start를 비운다.
		SetNpcState(eNpcState.eDIE);
		m_ActionController.RemoveAllAction();
		m_bBattleStart = false;
		// The path is cleared while the agent is still enabled, because ResetPath needs an active
		// agent, and only then is the agent switched off.
		if(m_NavMeshAgent.enabled == true)
			SetNavMeshAgent(false);
		m_NavMeshAgent.enabled = false;
		if(GetNpcProp().Npc_Type == eNPC_TYPE.eDESTROYABLE_OBJ)
		{
			// A destroyable object stops carving the nav mesh once dead.
			NavMeshObstacle navMeshObstacle = m_CharBaseScr.GetComponent<NavMeshObstacle>();
			if(navMeshObstacle != null)
			{
				navMeshObstacle.enabled = false;
			}
		}
		m_uAggroData.Clear();
		m_eEndMotionState = MOTION_STATE.eMOTION_NONE;
		switch(p_eDieType)
		{
			case DIE_TYPE.eDIE_NORMAL:
				m_DieVar.m_bStandingDeath = false;
				break;
			case DIE_TYPE.eDIE_STAND:
				//Animation이 없는 보스 같은 몬스터들도 사라지도록 시간처리를 해준다.
				m_DieVar.m_bStandingDeath = true;
				break;
		}
		m_NextAggroChar = null;
	}
	/// <summary>
	/// Removes all actions and sets eNONE, which makes Update return at once, so not even queued
	/// actions run.
	/// </summary>
	public void SetStopState()
	{
		m_ActionController.RemoveAllAction();
		m_eEndMotionState = MOTION_STATE.eMOTION_NONE;
		SetNpcState(eNpcState.eNONE);
	}
		
	#region 각 체크 함수 
	/**
	* @brief 타겟의 위치와 내 위치가 지정 거리 이내인가?
	* @return 처리 결과
	*/
	public override bool GetAvailableRange(float range)
	{
		if (m_CharBaseScr.attackTarget == null)
		{
			return false;
		}

		range += m_CharBaseScr.GetRadius();
		if(m_CharBaseScr.attackTarget != m_CharBaseScr)
		{
			range += m_CharBaseScr.attackTarget.GetRadius();
		}
		// Measured from the body transform to the target's root transform.
		float fLeng = (m_NpcObj.position - m_CharBaseScr.attackTarget.transform.position).sqrMagnitude;
		if(fLeng <= (range * range))
		{
			return true;
		}
		return false;
	}
	
	/**
	* @brief 다음에 사용할 스킬을 고른다
	* @return 선택된 스킬
	*/
	public int GetNextSkill_Index()
	{
		int selectedSkillIndex = 0;
		if(m_NpcProp.link_SkillCode.Count == 1)
		{
			return m_NpcProp.link_SkillCode[0];
		}

		selectedSkillIndex = m_NpcProp.link_SkillCode[UtilManager.instance.Random(0, m_NpcProp.link_SkillRate.Count)];
		if(selectedSkillIndex == m_CharBaseScr.m_currSkillIndex && UtilManager.instance.RandomPercent(50) == true)
		{
			//50%확률로 같은 스킬은 사용하지 않도록한다.
			selectedSkillIndex = m_NpcProp.link_SkillCode[UtilManager.instance.Random(0, m_NpcProp.link_SkillRate.Count)];
		}
		return selectedSkillIndex;
	}
	/// <summary>
	/// Only battle-type NPCs search. Candidates are active players, player summons and NPCs whose
	/// Identity_Fnd is eFRIENDLY, and each must be standing and within Search_Range. A standing
	/// m_EnemyBaseScr in range is taken first; otherwise the closest candidate becomes the attack
	/// target.
	/// </summary>
	bool Check_IsThereTargets()
	{
		if(m_NpcProp.Battle_Type == eNPC_BATTLE_TYPE.eNON_BATTLE)
		{
			return false;
		}
		else if(m_NpcProp.Battle_Type == eNPC_BATTLE_TYPE.eBATTLE)
		{
			// 검출 대상만 골라내서 가까운 녀석으로 셋팅 
			List<CharacterBase> PlayerList = FindAllPlayer();
			PlayerList.AddRange(FindEnemyNpc());
			// Initial squared-distance bound, equal to 1000 units.
			float fDistTemp = 1000000;
			bool bTargetExist = false;
			int iListIndex = 0;
			if(m_EnemyBaseScr != null)
			{
				for(int i = 0; i < PlayerList.Count; ++i)
				{
					if(PlayerList[i] == m_EnemyBaseScr && PlayerList[i].gameObject != null && PlayerList[i].gameObject.activeSelf == true)
					{
						float fLength = (m_NpcObj.position - PlayerList[i].m_MyObj.position).sqrMagnitude;
						if(fLength <= (m_NpcProp.Search_Range * m_NpcProp.Search_Range) && PlayerList[i].m_CharState == CHAR_STATE.STANDING && fLength < fDistTemp)
						{
							fDistTemp = fLength;
							iListIndex = i;
							bTargetExist = true;
							m_CharBaseScr.SetAttackTarget(PlayerList[iListIndex], false);
							return bTargetExist;
						}
					}
				}
			}

			for(int i = 0; i < PlayerList.Count; ++i)
			{
				if(PlayerList[i].gameObject != null && PlayerList[i].gameObject.activeSelf == true)
				{
					float fLength = (m_NpcObj.position - PlayerList[i].m_MyObj.position).sqrMagnitude;
					if(fLength <= (m_NpcProp.Search_Range * m_NpcProp.Search_Range) && PlayerList[i].m_CharState == CHAR_STATE.STANDING && fLength < fDistTemp)
					{
						fDistTemp = fLength;
						iListIndex = i;
						bTargetExist = true;
					}
				}
			}
			if(bTargetExist == true)
			{
				m_CharBaseScr.SetAttackTarget(PlayerList[iListIndex], false);
			}
			return bTargetExist;
		}
		return false;
	}
	/// <summary>
	/// Only eFRIENDLY collects candidates; the other target states return an empty list. With an
	/// aggro rank r that exists in the list, only the living character whose object is aggro entry
	/// r - 1 is kept; for example, rank 1 keeps the top entry, which is the highest only if the
	/// list was sorted since the last change.
	/// </summary>
	public override List<CharacterBase> FindTarget(eTargetState p_TargetState, eCharacter[] p_TargetClass, int p_AggroRank)
	{
		List<CharacterBase> PlayerList = new List<CharacterBase>();
		switch(p_TargetState)
		{
			case eTargetState.eNONE://target없는 상태. 아무 기능 없음. 중립. Default
				break;
			
			case eTargetState.eHOSTILE://적. 서로 적대 유닛.
				break;
			
			case eTargetState.eFRIENDLY:
				PlayerList.AddRange(FindAllPlayer());
				PlayerList.AddRange(FindEnemyNpc());
				break;
		}
		if(p_AggroRank > 0 && m_uAggroData.Count > p_AggroRank - 1)//PvP때문에 Player AI에서도 Aggro가 필요할 수도 있음.
		{
			for(int i = PlayerList.Count - 1; i >= 0; --i)
			{
				if(PlayerList[i].gameObject != m_uAggroData[p_AggroRank - 1].Key || PlayerList[i].m_CharState == CHAR_STATE.DEATH)
				{
					PlayerList.RemoveAt(i);
				}
			}
		}
		return PlayerList;
	}
	
	/// <summary>
	/// Players whose object is active, plus active player summons.
	/// </summary>
	private List<CharacterBase> FindAllPlayer()
	{
		List<CharacterBase> PlayerList = new List<CharacterBase>();
		// 검출 대상만 골라내서 가까운 녀석으로 셋팅 
		for(int i = 0; i < PlayerManager.instance.m_PlayerInfo.Count; ++i)
		{
			if(PlayerManager.instance.m_PlayerInfo[i].playerObj != null && PlayerManager.instance.m_PlayerInfo[i].playerObj.activeSelf == true)
			{
				PlayerList.Add(PlayerManager.instance.m_PlayerInfo[i].playerCharBase);
			}
		}
		
		for(int i = 0; i < NpcManager.instance.m_PlayerSummonObjs.Count; ++i)
		{
			if(NpcManager.instance.m_PlayerSummonObjs[i] != null &&
				NpcManager.instance.m_PlayerSummonObjs[i].gameObject != null && 
				NpcManager.instance.m_PlayerSummonObjs[i].gameObject.activeSelf == true)
			{
				PlayerList.Add(NpcManager.instance.m_PlayerSummonObjs[i]);
			}
		}
		return PlayerList;
	}
	
	private List<CharacterBase> FindAllNpc()
	{
		return NpcManager.instance.GetNpcTargetsBySpwaned();
	}
	
	/// <summary>
	/// Front Npc끼리의 공격
	/// </summary>
	/// <returns></returns>
	private List<CharacterBase> FindEnemyNpc()
	{
		List<CharacterBase> attackablePlayerList = new List<CharacterBase>();
		
		List<CharacterBase> npcList = NpcManager.instance.GetNpcTargetsBySpwaned();
		for(int i = 0; i < npcList.Count; ++i)
		{
			NpcAI npcAi = (NpcAI)npcList[i].m_CharAi;
			if(npcAi != null)
			{
				if(npcAi.GetNpcProp().Identity_Fnd == eTargetState.eFRIENDLY)
					attackablePlayerList.Add(npcList[i]);
			}
		}
		
		return attackablePlayerList;
	}
	
	/**
	* @brief 공격 가능한 상태인지 체크
	* @return 공격 가능하면 True, 아니면 false
	*/
	public bool Check_IsAttackAble()
	{
		//InGameManager가 OffLine Mode일 경우 처리
		if(InGameManager.instance.m_bOffLine == true || InGameManager.instance.m_bHostPlay == true)
		{
			if(m_CharBaseScr.m_BuffController.GetCharDisable(BuffController.eBuffCharDisable.eATTACK) > 0)
			{
				return false;
			}
		}
		if(m_CharBaseScr.m_currSkillIndex == 0)
		{
			return false;
		}
		return true;
	}
	

	//***********************************
	//********* Get 함수들 **************
	//***********************************
	
	// 캐릭터 Base 스크립트 (CharacterBase) 반환
	public override CharacterBase GetCharacterBase()
	{
		return m_CharBaseScr;
	}
	
	// Npc ActionController 스크립트 반환
	public override NpcActionController GetAIController()
	{
		return m_ActionController;
	}
	
	/// <summary>
	/// Stores the motion that just ended; SetDieState and SetStopState reset it to none.
	/// </summary>
	public override void SetAniEnd(MOTION_STATE eMotionState)
	{
		m_eEndMotionState = eMotionState;
	}
	#endregion
	
	// Npc's instance prop config(NpcInfo.NpcProp) 반환.
	public override NpcInfo.NpcProp GetNpcProp()
	{
		return m_NpcProp;
	}
	// PlayerNpc's instance prop config(PlayerNpcInfo.PlayerNpcProp) 반환.
	public override PlayerNpcInfo.PlayerNpcProp GetPlayerNpcProp()
	{
		return null;
	}
	
	// PlayerData(PlayerInfo) 반환
	public override PlayerInfo GetPlayProp()
	{
		return null;
	}


	/// <summary>
	/// Reports no path only when the agent is enabled, not computing a path, within stopping
	/// distance, and either has no path or is not moving. A disabled agent, or one still computing,
	/// counts as having a path.
	/// </summary>
	public override bool HasPath()
	{
		if (!m_NavMeshAgent.pathPending)
		{
			if (m_NavMeshAgent.enabled)
			{
				if (m_NavMeshAgent.remainingDistance <= m_NavMeshAgent.stoppingDistance)
				{
					// velocity를 체크하면 PathStatus상관없이 이동하지 않으면 멈춰있다고 판단
					if(!m_NavMeshAgent.hasPath || m_NavMeshAgent.velocity.sqrMagnitude == 0f)
					{
						return false;
					}
				}
			}
		}
		
		return true;
	}

	public override void NavMeshAgentMove(Vector3 p_Offset)
	{
		// Moves the agent directly by the offset, without pathfinding.
		m_NavMeshAgent.Move(p_Offset);
	}
	
	public override NavMeshPathStatus NavPathState()
	{
		return m_NavMeshAgent.path.status;
	}

	public void SetBossHighLight()
	{
	}

	private void ClearPatternAction()
	{
		if(m_NpcAI_Pattern != null)
			m_NpcAI_Pattern.Clear();
	}
	
	private void ClearTimeTriggerAction()
	{
		if(m_NpcAI_TimeTrigger != null)
			m_NpcAI_TimeTrigger.Clear();
	}

	/// <summary>
	/// Time triggers run only while the NPC is alive and has a target.
	/// </summary>
	private void UpdateTimeTriggerAction()
	{
		if(m_npcState == eNpcState.eDIE || m_CharBaseScr.attackTarget == null)
		{
			return;
		}
		if(m_NpcAI_TimeTrigger != null)
			m_NpcAI_TimeTrigger.UpdatePatern();
	}

	/// <summary>
	/// Any queued time-trigger action blocks the pattern AI. Because Update runs the time trigger
	/// first, a trigger queued this frame already wins.
	/// </summary>
	private void UpdatePatternAction()
	{
		if(m_npcState == eNpcState.eDIE || m_CharBaseScr.attackTarget == null)
		{
			return;
		}
		if(m_NpcAI_Pattern != null)
		{
			if(m_ActionController.GetCountActionGrade(NpcAction.eNpcActionGrade.eTIMETRIGER) > 0)
			{
				return;
			}
			m_NpcAI_Pattern.UpdatePatern();
		}
	}

	/// <summary>
	/// Basic AI runs only for battle NPCs with a non-zero Ai_Type, except that a dying NPC always
	/// runs so its death sequence plays.
	/// </summary>
	private void UpdateBasicAction()
	{
		if((m_NpcProp.Battle_Type != eNPC_BATTLE_TYPE.eBATTLE
		  || m_NpcProp.Ai_Type == 0) && m_npcState != eNpcState.eDIE)
		{
			return;
		}
		// While pattern or time-trigger actions are queued, the basic AI stands by and remembers
		// that it did.
		if(m_ActionController.GetCountActionGrade(NpcAction.eNpcActionGrade.ePATTERN) > 0 
			|| m_ActionController.GetCountActionGrade(NpcAction.eNpcActionGrade.eTIMETRIGER) > 0)
		{
			m_bUsePatternAI = true;
			return;
		}
		else if(m_bUsePatternAI == true && m_CharBaseScr.m_CharState == CHAR_STATE.STANDING)
		{
			m_bUsePatternAI = false;
			if(m_npcState != eNpcState.eSPWAN)
				SetPeaceState();
		}
		switch(m_npcState)
		{
		case eNpcState.ePEACE:
			Proc_PeaceState();
			break;
		case eNpcState.eGUARD:
			Proc_GuardState();
			break;
		case eNpcState.eGUARD_TRACE:
			Proc_GuardTraceState();
			break;
		case eNpcState.eGUARD_MOVING:
			Proc_GuardMovingState();
			break;
		case eNpcState.eATTACK_READY:	// 공격 준비 상태
			Proc_AttackReady();
			break;
		case eNpcState.eATTACK_READY_TRACE:
			Proc_AttackReadyTraceState();
			break;
		case eNpcState.eATTACK_READY_COMPLETE:	// 공격 준비 완료 상태
			Proc_AttackReady_Complete();
			break;			
		case eNpcState.eATTACK:			// 공격 상태
			Proc_AttackState();
			break;
		case eNpcState.eMOVE:			// Npc 후퇴
			Proc_MoveState();
			break;
		case eNpcState.eSKILL:			// 후딜 상태
			Proc_Skill();
			break;
		case eNpcState.eSPWAN_STANDBY:
			Proc_SpwaneStanbyState();
			break;
		case eNpcState.eBEATTACKED:		// 데미지 상태
			Proc_BeAttackState();
			break;
		case eNpcState.eDIE:			// 캐릭터 죽음
			Proc_DieState();
			break;
		}
	}

	/// <summary>
	/// Peace일때 본인 검출 
	/// </summary>
	private void Proc_PeaceState()
	{
		if(InGameManager.instance.CanAccessState() == false)
			return;
		
		if(EventTriggerManager.instance.IsTalking == true)
			return;
		
		if(EventTriggerManager.instance.Cutscene_Boss != null && EventTriggerManager.instance.Cutscene_Boss.State == CinemaDirector.Cutscene.CutsceneState.Playing)
			return;
		
		// Out of battle, a newly found or still-standing target starts the battle: the
		// first-attack wait is set by Ai_Type, then the NPC goes to guard and battle begins. For
		// example, with Att_CoolTime[0] = 2 and attack speed 1.5, Ai_Type 3 waits 3 seconds.
		// Ai_Type 2 does this only half the time and otherwise keeps the current wait, and type 1
		// attacks at once.
		if(m_bBattleStart == false)
		{
			// 먼저 타겟 검출하는 거리 내에 Spawned목록에 있는 Playnpc 찾기 
			if(Check_IsThereTargets()== true || (m_CharBaseScr.attackTarget != null && m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.STANDING))
			{
				//여기서 전투 시작 
				
				switch(m_NpcProp.Ai_Type)	// Ai_Type에 따라 AI 동작 방식을 결정함.  0=대기, 1=이동선공원거리, 2=이동선공랜덤, 3=대기선공원거리
				{
					case 0: 
						break;
					case 1:
						m_fAIWaitTimer = 0;
						break;
					case 2:
						if(UtilManager.instance.RandomPercent(50) == true)
						{
							m_fAIWaitTimer = m_NpcProp.Att_CoolTime[0] * m_CharBaseScr.damageCalculationData.fATTACK_SPEED;
						}
						break;
					case 3:
						m_fAIWaitTimer = m_NpcProp.Att_CoolTime[0] * m_CharBaseScr.damageCalculationData.fATTACK_SPEED;
						break;
					default: 
						break;
				}
				
				SetGuardState();
				BattleBegin();	
			}
			else if(m_NpcProp.Free_Activity >= 2)
			{
				// 자유활동범위가 2이상이면 자유활동(Peace 상태일 때만)
				m_eMoveType = eMoveType.eWALK;
				// When the timer is due, a random direction and distance are drawn. At most two
				// candidate points are tested: the third pass returns without moving, and because
				// the timer was already reset, the NPC waits for it before trying again.
				if(m_fPatrolTimer <= 0)
				{
					m_fPatrolTimer = UtilManager.instance.Random(2f, 12f);
					Vector3 v3Offset = Vector3.zero;
					Vector3 vModifiedGoal = Vector3.zero;
					int iLimitCount = 3;
					do
					{
						float fDir = UtilManager.instance.Random(0, 360);
						v3Offset = (Quaternion.Euler(0, fDir, 0)) * (new Vector3(0, 0, 1)) * UtilManager.instance.Random(1.5f, nFreeActivityRadius);
						--iLimitCount;
						if(iLimitCount == 0)
						{
							return;
						}
					}
					while(m_CharBaseScr.CheckCanMove((v3SourcePosition + v3Offset) - m_CharBaseScr.m_MyObj.transform.position, eAffectCode.eNONE, out vModifiedGoal, eSkillActionType.eNORMAL) == false);

					SetMoveState(v3SourcePosition + v3Offset, null);
				}
				// The patrol timer only runs down while free roaming is active.
				if(m_fPatrolTimer > 0.0f)
					m_fPatrolTimer -= Time.deltaTime;
			}
		}
		else
		{
			// In battle, the search covers 1000 units so a fleeing target is found again. In
			// chapter mode with no target, the battle ends, aggro and target are dropped, and the
			// table range is restored. Other modes stay in battle with the wide range.
			m_NpcProp.Search_Range = 1000;
			SceneManager.eGAMEMODE eCurrentGameMode = SceneManager.instance.GetCurGameMode();
			if(Check_IsThereTargets() == true)
			{
				SetGuardState();
			}
			else if(eCurrentGameMode == SceneManager.eGAMEMODE.eMODE_CHAPTER)
			{
				BattleEnd();
				DisperseAllAggro();
				m_NpcProp.Search_Range = m_uiBattleSearchRange;
			}
		}
	}
	
	/// <summary>
	/// 타겟 발견했을 때 초기 방어상태
	/// </summary>
	private void Proc_GuardState()
	{
		// 타겟이 죽었으면 대기 상태로
		if(m_CharBaseScr.attackTarget == null || m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.DEATH)
		{
			SetNpcState(eNpcState.ePEACE);
			return;
		}
		// 멀어졌다면 일단 가까이로 이동
		if(GetAvailableRange(m_NpcProp.Alert_Distance_Max) == false)
		{
			// 최초 선공 거리로 추격
			float fDist = UtilManager.instance.Random(m_NpcProp.Alert_Distance_Min, m_NpcProp.Alert_Distance_Max);
			Vector3 v3TargetPos = m_CharBaseScr.attackTarget.m_MyObj.transform.position;
			Vector3 v2Dist = m_CharBaseScr.m_MyObj.transform.position - m_CharBaseScr.attackTarget.m_MyObj.transform.position;
			v3TargetPos += fDist * v2Dist.normalized;
			SetGuardTraceState(v3TargetPos, fDist);
		}
		else
		{
			if(EventTriggerManager.instance.IsTalking == true)
			{
				return;
			}
			if(m_fAIWaitTimer + m_LinkSkillCoolTime <= 0)
			{
				m_fSideMoveTimer = m_fAIWaitTimer = 0;
				SetAttackReadyState();	// 공격 준비 상태로 서버 시뮬레이션
			}
			else if(m_CharBaseScr.attackTarget != null)
			{
				m_CharBaseScr.SetAttackTarget(m_CharBaseScr.attackTarget, true);
				
				//옆으로 움직일 필요성을 잠시 보류하기로 한다.
				if(m_fSideMoveTimer >= 0)
				{
					m_fSideMoveTimer -= Time.deltaTime;
				}	
			}
			else
			{
				// 타겟이 죽었으면 대기 상태로
				SetPeaceState();
			}
		}
	}		

	/// <summary>
	/// When the trace move finishes, the NPC re-guards or drops to peace. While moving, once the
	/// timer runs out, it checks each frame whether the target has gone past twice
	/// Alert_Distance_Max (for example, 10 units for a max of 5) and, if so, restarts guarding
	/// toward the new position.
	/// </summary>
	private void Proc_GuardTraceState()
	{
		if(m_ActionController.GetCurActionState() == NpcAction.eNpcActionState.eEND)
		{
			// 타겟이 죽었으면 대기 상태로
			if(m_CharBaseScr.attackTarget == null || m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.DEATH)
			{
				SetNpcState(eNpcState.ePEACE);
				return;
			}
			SetGuardState();
		}
		else
		{
			m_fGuardMoveTimer -= Time.deltaTime;
			if(m_fGuardMoveTimer <= 0)
			{
				if(m_CharBaseScr.attackTarget == null || m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.DEATH)
				{
					return;
				}
				float fLeng = (m_CharBaseScr.attackTarget.m_MyObj.position - m_CharBaseScr.m_MyObj.position).sqrMagnitude;
				float fRange = m_NpcProp.Alert_Distance_Max * 2.0f;
				if(fLeng > (fRange * fRange))
				{
					//이쯤이면 너무 멀리있는 것. 다시 Guard상태로 바꾼다
					SetGuardState();
				}
			}
		}
	}

	/// <summary>
	/// A strafe or back-off ends either when the move finishes or when its time limit passes,
	/// whichever comes first.
	/// </summary>
	private void Proc_GuardMovingState()
	{
		m_fGuardMoveTimer -= Time.deltaTime;
		if(m_ActionController.GetCurActionState() == NpcAction.eNpcActionState.eEND || m_fGuardMoveTimer < 0)
		{
			// 타겟이 죽었으면 대기 상태로
			if(m_CharBaseScr.attackTarget == null || m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.DEATH)
			{
				SetNpcState(eNpcState.ePEACE);
				return;
			}
			SetGuardState();
		}
	}

	/// <summary>
	/// Keeps the target set, then either moves into range of the chosen skill or starts the attack.
	/// </summary>
	private void Proc_AttackReady()
	{
		// 타겟이 죽었으면 대기 상태로
		if(m_CharBaseScr.attackTarget == null || m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.DEATH)
		{
			SetNpcState(eNpcState.ePEACE);
			return;
		}

		m_CharBaseScr.SetAttackTarget(m_CharBaseScr.attackTarget, true);
		// 사거리 이외의 상태라면, 이동
		if(!GetAvailableRange(m_CharBaseScr.m_AttackInfos[m_CharBaseScr.m_currSkillIndex].skillinfo.skill_Dist))
		{
			//Position정보와 함께 사거리 정보도 넘어간다.
			SetAttackReadyTraceState();
		}
		else
		{
			SetAttackReadyCompleteState(m_CharBaseScr.m_currSkillIndex);
		}
	}

	
	/// <summary>
	/// Attacks as soon as the target comes into skill range. If the move ends without reaching
	/// range, the NPC drops to peace whether or not the target is alive, and peace searches again.
	/// </summary>
	private void Proc_AttackReadyTraceState()
	{
		if(GetAvailableRange(m_CharBaseScr.m_AttackInfos[m_CharBaseScr.m_currSkillIndex].skillinfo.skill_Dist))
		{
			SetAttackReadyCompleteState(m_CharBaseScr.m_currSkillIndex);
		}
		else
		{
			if(m_ActionController.GetCurActionState() == NpcAction.eNpcActionState.eEND)
			{
				// 타겟이 죽었으면 대기 상태로, 예외처리
				if(m_CharBaseScr.attackTarget == null || m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.DEATH)
				{
					SetNpcState(eNpcState.ePEACE);
					return;
				}
				
				SetNpcState(eNpcState.ePEACE);
			}
		}
	}

	private void Proc_AttackReady_Complete()
	{
	}
	
	/// <summary>
	/// 공격 끝난 후 처리(idle 처럼 사용)
	/// </summary>
	private void Proc_AttackState()
	{
		if(m_ActionController.GetCurActionState() == NpcAction.eNpcActionState.eEND)
		{
			List<CharacterBase> targetList = null;
			if(m_CharBaseScr.attackTarget != null && m_CharBaseScr.attackTarget.m_CharState != CHAR_STATE.DEATH)
			{
				// 타겟이 살아 있으면 주변에 공격할 타겟이 있다면 서칭
				SetGuardState();
			}
			else
			{
				// 전투시에만 NONE target state npc는 EnemyNpc를 찾도록 조치 
				targetList = FindTarget(eTargetState.eFRIENDLY, null, 1);

				if(targetList.Count > 0)
				{
					m_CharBaseScr.SetAttackTarget(targetList[0], true);
				}
				else
				{
					m_CharBaseScr.SetAttackTarget(null, true);
				}
				
				if(m_CharBaseScr.attackTarget == null || m_CharBaseScr.attackTarget.m_CharState == CHAR_STATE.DEATH)
				{
					SetNpcState(eNpcState.ePEACE);
				}
				else
				{
					// 타겟이 살아 있으면 타겟을 계속 쫓아감
					SetGuardState();
				}
			}
			float fButtonAt = UtilManager.instance.Random(m_NpcProp.Att_CoolTime[0], m_NpcProp.Att_CoolTime[1]);
			StartSkillCoolTime(fButtonAt);
		}
	}
	
	/// <summary>
	/// Out of battle, a patrol is abandoned as soon as a target appears, so the next peace update
	/// can start the battle.
	/// </summary>
	private void Proc_MoveState()
	{
		if(m_bBattleStart == false)
		{
			// 먼저 타겟 검출하는 거리 내에 Spawned목록에 있는 Playnpc 찾기 
			if(Check_IsThereTargets()== true || m_CharBaseScr.attackTarget != null)
			{
				SetPeaceState();
				return;
			}
		}
		if(m_ActionController.GetCurActionState() == NpcAction.eNpcActionState.eEND)
		{
			SetPeaceState();
		}
	}
	private void Proc_Skill()
	{

	}
		
	/// <summary>
	/// After the hit reaction ends, a first hit starts the battle while the state stays
	/// eBEATTACKED. The next frame takes the other branch and guards.
	/// </summary>
	private void Proc_BeAttackState()	
	{
		if(m_ActionController.GetCurActionState() == NpcAction.eNpcActionState.eEND)
		{
			if(m_bBattleStart == false)
			{
				BattleBegin();
			}
			else
			{
				SetGuardState();// 공격중 맞으면 타겟 찾기 모드로
			}
		}
	}
		
	void Proc_TraceState()
	{
		
	}

	void Proc_AttackIdleState()
	{

	}
	void Proc_BattleState()
	{

	}
	/// <summary>
	/// With a Spawn clip, the NPC waits for its animation event to end; without one, it waits until
	/// the spawn time passes the shared threshold. Either way it goes idle, then peace.
	/// </summary>
	private void Proc_SpwaneStanbyState()
	{
		if(m_CharBaseScr.ksAnimation.GetAnimationClip("Spawn") != null)
		{
			if(m_CharBaseScr.ksAnimation.bEventEnd == true)
			{
				m_CharBaseScr.SetChangeMotionState(MOTION_STATE.eMOTION_IDLE);
				SetPeaceState();
			}
		}
		else
		{
			if(m_CharBaseScr.m_spwanTime > ObjectState_SpwaneStanby.NpcspwanTime)
			{
				m_CharBaseScr.SetChangeMotionState(MOTION_STATE.eMOTION_IDLE);
				SetPeaceState();
			}
		}
	}
	/// <summary>
	/// Works in two phases. First it waits until DIE_DELAY_TIME has passed since the death stamp,
	/// once m_bGowayWait is set. Then the vanish phase runs for m_fGowayTime seconds, after which
	/// the object is deactivated and reset.
	/// </summary>
	private void Proc_DieState()
	{
		Vector3 cpos = new Vector3();
	
	
		if(m_DieVar.m_bGowayWait == true)
		{
			if((Time.time - m_DieVar.m_GowayWaitTime) > DIE_DELAY_TIME)
			{
				m_DieVar.m_bGowayWait = false;
				m_DieVar.m_bGowayStart = true;
				// Buffs end when the vanish starts, not at death.
				m_CharBaseScr.m_BuffController.End();
				switch(m_NpcProp.Npc_Class)
				{
					case eNPC_CLASS.eNONE:
						m_DieVar.m_fGowayTime = 5.0f;
						break;
					case eNPC_CLASS.eNORMAL:
					case eNPC_CLASS.eELITE:
					case eNPC_CLASS.eBOSS:
					case eNPC_CLASS.eRAIDBOSS:
						// Classed NPCs vanish in 1.5 s. Each mesh renderer with a death material
						// gets it swapped in, and the texture, outline and light values for
						// dissolving are set. This assumes m_DeathMaterial has an entry at every
						// mesh renderer index.
						m_DieVar.m_fGowayTime = 1.5f;
						
						if(m_CharBaseScr.m_CharacterDamageEffect.m_MeshRenderer != null)
						{
							if(m_DieMaterialProc != null)
								m_DieMaterialProc.Clear();
								
							for(int i=0;i<m_CharBaseScr.m_CharacterDamageEffect.m_MeshRenderer.Length;i++)
							{
								if(m_DeathMaterial[i] != null)
								{
									m_CharBaseScr.m_CharacterDamageEffect.m_MeshRenderer[i].material = m_DeathMaterial[i];
									m_DieMaterialProc.Add( m_CharBaseScr.m_CharacterDamageEffect.m_MeshRenderer[i].material);
									
									if(m_DieMaterialProc[m_DieMaterialProc.Count-1] != null)
									{
										m_DieMaterialProc[m_DieMaterialProc.Count-1].SetFloat("_Dissolve",0);
										m_DieMaterialProc[m_DieMaterialProc.Count-1].SetTexture("_m",m_DeathTexture);
										m_DieMaterialProc[m_DieMaterialProc.Count-1].SetTextureScale("_m",new Vector2(3.0f,3.0f));
										
										m_DieMaterialProc[m_DieMaterialProc.Count-1].SetTexture("_Ramp",m_DeathTexture2);
										m_DieMaterialProc[m_DieMaterialProc.Count-1].SetTextureScale("_Ramp",new Vector2(3.0f,3.0f));
										
										m_DieMaterialProc[m_DieMaterialProc.Count-1].SetFloat("_OutlineWidth",0.1f);
										
										m_DieMaterialProc[m_DieMaterialProc.Count-1].SetFloat("_Emission_Power", 1.0f);
										m_DieMaterialProc[m_DieMaterialProc.Count-1].SetFloat("_Diffuse_power", 2.0f);
										m_DieMaterialProc[m_DieMaterialProc.Count-1].SetFloat("_RimPower", 0.5f);
									}
								}
							}
						}
						break;
				}
			}
		}
		
		if(m_DieVar.m_bGowayStart == true)
		{
			switch(m_NpcProp.Npc_Class)
			{
				// Classless NPCs sink at 1.666 units per second for 5 seconds, about 8.3 units in
				// all.
				case eNPC_CLASS.eNONE:
					cpos = m_NpcObj.position;				
					cpos.y =  m_NpcObj.position.y - 1.666f * Time.deltaTime;				
					m_NpcObj.position = cpos;
				break;
				
				case eNPC_CLASS.eNORMAL:
				case eNPC_CLASS.eELITE:
				case eNPC_CLASS.eBOSS:
				case eNPC_CLASS.eRAIDBOSS:
					
					if(m_CharBaseScr.m_CharacterDamageEffect.m_MeshRenderer != null)
					{
						// _Dissolve rises from 0 to 3 as the remaining time falls from 1.5 to 0;
						// for example, 0.75 s left gives (1 - 0.5) * 3 = 1.5.
						float fTurnTime = (1 - m_DieVar.m_fGowayTime / m_DieVar.m_fGowayTime_Dissolve) * 3f;
						if(fTurnTime > 6.0f)
							fTurnTime = 6.0f;
							
						for(int i=0;i<m_CharBaseScr.m_CharacterDamageEffect.m_MeshRenderer.Length;i++)
						{
							if(m_DieMaterialProc.Count>i)
							{
								if(m_DieMaterialProc[i] == null)
								{
									Debug.Log("m_DieMaterialProc == null~~~~~~~~~~~~~~~~~~~~~~~~~~");
								}
								else
								{
									m_DieMaterialProc[i].SetFloat("_Dissolve",fTurnTime);
								}
							}
						}
					}
					else	
					{
						// Classed NPCs without mesh renderers sink at 2 units per second instead
						// of dissolving.
						cpos = m_NpcObj.position;				
						cpos.y =  m_NpcObj.position.y - 2.0f * Time.deltaTime;				
						m_NpcObj.position = cpos;
					}
				break;
			}

			m_DieVar.m_fGowayTime -= Time.deltaTime;
			// At the end, the body is deactivated and removed from the spawned list unless
			// Npc_Search is 3. The NPC is then stopped, its target cleared, the original materials
			// restored, and the dissolve instances destroyed.
			if(m_DieVar.m_fGowayTime < 0.0f)
			{
				m_DieVar.m_bGowayStart = false;
				m_NpcObj.gameObject.SetActive(false);
				
				if(((NpcAI)m_CharBaseScr.m_CharAi).GetNpcProp().Npc_Search != 3)	// 검출 상태가 아니면
				    NpcManager.instance.NpcSpwanedListRemove(m_CharBaseScr);
				SetNpcState(eNpcState.eNONE);
				m_CharBaseScr.attackTarget = null;
				m_CharBaseScr.m_CharacterDamageEffect.Spawn_RecoveryMaterial();
				if(m_DieMaterialProc != null)
				{
					for(int i=0;i<m_DieMaterialProc.Count;i++)						
						GameObject.Destroy(m_DieMaterialProc[i]);
					m_DieMaterialProc.Clear();
				}
			}
		}
	}
	/// <summary>
	/// Spawned Npc의 전투가 시작됨. 전투 플래그를 셋팅한다.
	/// </summary>
	public void BattleBegin()
	{
		if(m_bBattleStart == false)
		{
			m_bBattleStart = true;
			NpcManager.instance.AlarmGroup(m_CharBaseScr);
			if(m_CharBaseScr.attackTarget != null)
			{
				GatherAggro(m_CharBaseScr.attackTarget.gameObject, m_NpcProp.First_Agro, true);
			}
		}
	}
	/// <summary>
	/// Spawned Npc의 전투가 끝났음. 전투 플래그를 초기화한다. 
	/// </summary>
	public void BattleEnd()
	{
		m_bBattleStart = false;
	}
	
	/// <summary>
	/// Adds the value to the source's entry, or creates the entry, then finds the highest entry;
	/// only values above 0 count, and ties keep the earliest. If that leader is already pending,
	/// nothing changes. With the immediate flag or no current target, the list is sorted now.
	/// Otherwise the leader becomes pending and, if it differs from the current target, a new 3
	/// second timer replaces any running coroutine. For example, with A 10 (target) and B 8, a hit
	/// from B for 5 makes B 13 and schedules the switch.
	/// </summary>
	public void GatherAggro(GameObject p_Source, uint p_iAggroValue, bool p_bImmedately = false)
	{
		bool bExist = true;
		for(int i = 0; i < m_uAggroData.Count; ++i)
		{
			if(m_uAggroData[i].Key == p_Source)
			{
				m_uAggroData[i] = new KeyValuePair<GameObject, uint>(p_Source, m_uAggroData[i].Value + p_iAggroValue);
				bExist = false;
				break;
			}
		}
		if(bExist == true)
		{
			m_uAggroData.Add(new KeyValuePair<GameObject, uint>(p_Source, p_iAggroValue));
		}
		uint uiKi = 0;
		GameObject pKi = null;
		for(int i = 0; i < m_uAggroData.Count; ++i)
		{
			if(m_uAggroData[i].Value > uiKi)
			{
				uiKi = m_uAggroData[i].Value;
				pKi = m_uAggroData[i].Key;
			}
		}
		if(m_NextAggroChar == pKi)
		{
			return;
		}
		else
		{
			if(p_bImmedately == true || m_CharBaseScr.attackTarget == null)
			{
				// 즉시 target변경 혹은 타겟이 없으면 바로 변경
				m_uAggroData.Sort(AggroMemeberComparer);
				m_NextAggroChar = null;
			}
			else
			{
				// 3초간 버틴 후 변경
				m_NextAggroChar = pKi;
				if(m_NextAggroChar != m_CharBaseScr.attackTarget.gameObject)
				{
					// Stops every coroutine on this component, so a pending switch restarts its
					// full 3 seconds.
					StopAllCoroutines();
					StartCoroutine("AggroTargetChange");
				}
			}
		}
		
	}
	
	/// <summary>
	/// 바로 뒤에서 데미지 가산해줌. 어그로 체크
	/// </summary>
	/// <param name="p_Source"></param>
	/// <param name="p_iAggroValue"></param>
	public void DisperseAggro(GameObject p_Source, uint p_iAggroValue)
	{
		for(int i = 0; i < m_uAggroData.Count; ++i)
		{
			if(m_uAggroData[i].Key == p_Source)
			{
				if(p_iAggroValue == 0)
				{
					m_uAggroData[i] = new KeyValuePair<GameObject, uint>(p_Source, ((uint)0));
				}
				else
				{
					m_uAggroData[i] = new KeyValuePair<GameObject, uint>(p_Source, m_uAggroData[i].Value > p_iAggroValue ? m_uAggroData[i].Value - p_iAggroValue : 0);
				}
				
				//타겟팅된 대상에 대해서만 Sorting한다.
				if(m_CharBaseScr.attackTarget != null && p_Source == m_CharBaseScr.attackTarget.gameObject)
				{
					m_uAggroData.Sort(AggroMemeberComparer);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Forgets all aggro and drops the current target without the immediate flag.
	/// </summary>
	public void DisperseAllAggro()
	{
		m_uAggroData.Clear();
		m_CharBaseScr.SetAttackTarget(null, false);
	}
	
	/// <summary>
	/// After 3 seconds, the list is sorted so its top entry is the highest, and the pending switch
	/// is cleared.
	/// </summary>
	private IEnumerator AggroTargetChange()
	{
		yield return new WaitForSeconds(3.0f);
		uint uiKi = 0;
		for(int i = 0; i < m_uAggroData.Count; ++i)
		{
			if(m_uAggroData[i].Value > uiKi)
			{
				uiKi = m_uAggroData[i].Value;
			}
		}
		m_uAggroData.Sort(AggroMemeberComparer);
		m_NextAggroChar = null;
	}
	
	public void SetCollisionDetection(bool p_bEnable)
	{
		m_NavMeshAgent.enabled = p_bEnable;
	}
	
	public override bool GetCollisionDetection()
	{
		return m_NavMeshAgent.enabled;
	}
	
	public void SetNaveMeshEnabled(bool sw)
	{
		m_NavMeshAgent.enabled = sw;
	}
	
	public eNpcState GetNpcState()
	{
		return m_npcState;
	}
	
	public float GetRemainSkillCoolTime()
	{
		return m_LinkSkillCoolTime;
	}
	
	public bool IsSkillCoolTime() // 현재 스킬이 쿨타임 중인지
	{
		return (m_LinkSkillCoolTime > 0);
	}
	
	/// <summary>
	/// The default of 0 means ready now; a positive value delays the next attack by that many
	/// seconds.
	/// </summary>
	public void StartSkillCoolTime(float p_fCoolTime = 0) // 시간 값을 주면 시전할 타임을 결정할 수 있다.
	{
		m_LinkSkillCoolTime = p_fCoolTime;
	}
	
	public void StopSkillCoolTime() // 강제로 시간을 초기화하고 싶을 때
	{
		m_LinkSkillCoolTime = 0;
	}
	
	/// <summary>
	/// Runs every frame before the AI. The cooldown is clamped to 0 when it runs out, while the
	/// wait timer stops decreasing once it is no longer positive and may end slightly below zero.
	/// </summary>
	private void CheckSkillCoolTime()
	{
		if(IsSkillCoolTime())
		{
			m_LinkSkillCoolTime -= Time.deltaTime;
			if(m_LinkSkillCoolTime <= 0)
			{
				StopSkillCoolTime();
			}
		}
		if(m_fAIWaitTimer > 0)
		{
			m_fAIWaitTimer -= Time.deltaTime;
		}
	}
	
	//Npc Model Data Routing
	public string NpcModelDataRoute
	{
		get { return m_NpcModelDataRoute; }
		set{ m_NpcModelDataRoute = value ; }
	}

	public string NpcModelDataName
	{
		get { return m_NpcModelDataName; }
		set{ m_NpcModelDataName = value ; }
	}

	public int nNpcGroup
	{
		get { return m_nNpcGroup; }
		set{ m_nNpcGroup = value ; }
	}

	public int nFreeActivityRadius
	{
		get { return m_nFreeActivityRadius; }
		set{ m_nFreeActivityRadius = value ; }
	}

	public Vector3 v3SourcePosition
	{
		get { return m_v3SourcePosition; }
		set{ m_v3SourcePosition = value ; }
	}
	
	/// <summary>
	/// Clears the lists and releases every held reference through the base helpers.
	/// </summary>
	protected override void Destroy()
	{
		SafeClear(m_uAggroData);
		SafeClear(m_DeathMaterial);
		SafeClear(m_DieMaterialProc);
		SafeClear(m_PrefabRandererCom);
			
		SafeRelease(m_NpcProp);
		SafeRelease(m_NextAggroChar);
			
		SafeRelease(m_CharBaseScr);
		SafeRelease(m_EnemyBaseScr);
			
		SafeRelease(m_NpcObj);
		SafeRelease(m_NavMeshAgent);
		SafeRelease(m_NavMeshObstacle);
		SafeRelease(m_ActionController);
		
		SafeRelease(m_NpcAI_TimeTrigger);
		SafeRelease(m_NpcAI_Pattern);
		SafeRelease(m_HColor);
		SafeRelease(m_DieVar);
		SafeRelease(m_DeathTexture);
		SafeRelease(m_DeathTexture2);
	}
}
