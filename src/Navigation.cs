/*
 * Keeps a navigation marker under the character and, in each LateUpdate while the marker is
 * active, picks the nearest target and updates the goal position. Awake loads the marker prefab,
 * parents it at the character's origin at one hundredth scale and finds its circle effect child.
 * GetTarget prefers the nearest live, hostile NPC that is not a zone wall or destroyable object,
 * stores it in m_target, and may switch on the character's collision detection when that NPC is
 * very close. With no such NPC it falls back to the nearest enemy-team player from
 * GetTargetTransform. The goal comes from the current waypoint, or from the boss position once the
 * boss button flag is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class Navigation : MonoBehaviour 
{
	//------------------------------------------------------------------------
	public CharacterBase	m_target			= null;
	public Transform		m_trNavigtion;
	private Transform		m_trCharacter;
	private CharacterBase	m_CharacterBase		= null;
    public Vector3          m_trNavigationGoal = Vector3.zero;
	public GameObject		m_FxNaviCircle;
	//------------------------------------------------------------------------
    public void SetActiveOn()
    {
		// Needs the marker created in Awake and must not be called after DestroyNavigation has
		// cleared m_trNavigtion.
		m_trNavigtion.gameObject.SetActive(true);
    }
    
    public void SetActiveOff()
    {
        m_trNavigtion.gameObject.SetActive(false);
    }

	//------------------------------------------------------------------------
	void Awake()
	{
        m_trNavigtion = (Instantiate(Resources.Load("UI/Prefabs/UI_Navigation")) as GameObject).transform;
		m_FxNaviCircle = m_trNavigtion.FindChild("FX_PC_NAVI_CIRCLE").gameObject;
		// Parenting happens before localPosition and localScale are set, so those values are
		// relative to the character.
		m_trNavigtion.parent = transform;
		m_trNavigtion.localPosition = new Vector3(0,0,0);
		m_trNavigtion.localScale = Vector3.one * 0.01f;

		m_trCharacter = transform;
        m_CharacterBase = m_trCharacter.GetComponent<CharacterBase>();
	}

	//------------------------------------------------------------------------
	void OnDestroy()
	{
		m_target			= null;
		m_trNavigtion		= null;
		m_trCharacter		= null;
		m_CharacterBase		= null;
	}

	//------------------------------------------------------------------------
	void Start()
	{
		Vector3 position = m_trCharacter.position;

		if(NpcManager.instance.NpcBoss != null)
		{
			if(NpcManager.instance.NpcBoss.m_CharState == CHAR_STATE.LIVE)
			{
				position = NpcManager.instance.NpcBoss.gameObject.transform.position;
			}

		}
	}
    

	//------------------------------------------------------------------------
	void LateUpdate()
	{

		if ( null != m_trNavigtion && m_trNavigtion.gameObject.activeSelf == true )
        {
            // Called for its effects: it updates m_target and may turn on collision detection.
            GetTarget();

            if (EventTriggerManager.instance.m_bPressButtonBoss == false)
            {
                // If the current waypoint index has no entry, the previous goal is kept.
                if (SpawnDataManager.instance.m_WayPointsDic.ContainsKey(SpawnDataManager.instance.m_WayPointIdx))
                {
                    m_trNavigationGoal = SpawnDataManager.instance.m_WayPointsDic[SpawnDataManager.instance.m_WayPointIdx];
                }
            }
            else
            {
                // Expects NpcBoss to exist whenever the boss button flag is set.
                m_trNavigationGoal = NpcManager.instance.NpcBoss.transform.position;
            }
        }
	}

	/// <summary>
	/// Only drops the stored references; it does not destroy the marker object.
	/// </summary>
	public void DestroyNavigation()
	{
		if (null != m_target)
			m_target = null;
		if (null != m_trNavigtion)
			m_trNavigtion = null;
		if (null != m_trCharacter)
			m_trCharacter = null;
	}

	//------------------------------------------------------------------------
	private Vector3 GetTarget()
	{
        // Distances are compared squared, which keeps the same order as real distances without
        // taking a square root.
        List<CharacterBase> targets = NpcManager.instance.GetNpcTargetsBySpwaned();
        Transform target = null;
		Vector3 targetPos = Vector3.zero;
        float fDistance = 0;
        if(targets != null)
		{
            for(int i = 0; i < targets.Count; i++ )
            {
				if(!targets[i].enabled)
					continue;

                if(targets[i].m_CharState != CHAR_STATE.LIVE)
                    continue;

                if(targets[i].m_CharAi.GetNpcProp().Npc_Type == eNPC_TYPE.eZONEWALL_OBJ)
                    continue;
				
                if(targets[i].m_CharAi.GetNpcProp().Npc_Type == eNPC_TYPE.eDESTROYABLE_OBJ)
                    continue;

				// Only NPCs whose Identity_Fnd is hostile count. On a tie the earlier NPC is kept,
				// since only a strictly smaller distance replaces it.
				if (targets[i].m_CharAi.GetNpcProp().Identity_Fnd != eTargetState.eHOSTILE)
					continue;

                if (null == target)
                {
                    target = targets[i].transform;
                    m_target = targets[i];
                    fDistance = Vector3.SqrMagnitude(m_trCharacter.position - target.position);
                }
                else
                {
                    Transform compare = targets[i].transform;
                    float compareDistance = Vector3.SqrMagnitude(m_trCharacter.position - compare.position);
                    if(compareDistance < fDistance)
                    {
                        target = compare;
                        m_target = targets[i];
                        fDistance = compareDistance;
                    }
                }
                
            }
		}

		// When no NPC qualifies, m_target keeps its previous value unless GetTargetTransform finds
		// a player.
		if(null == target)
		{
			CharacterBase target1 = null;
			target1 = GetTargetTransform(0);
			if(null != target1)
			{
				target = target1.transform;
			}

			if(null != target)
            {
				targetPos = target.position;
            }
		}
		else
        {
			if(null != m_target.m_CharAi)
			{
				if(m_CharacterBase.m_CharState == CHAR_STATE.LIVE)
				{
					if(false == m_CharacterBase.m_CharAi.GetCollisionDetection())
					{
						NpcInfo.NpcProp props = m_target.m_CharAi.GetNpcProp();
						// The threshold is the sum of both radii minus 0.05, compared squared
						// against the squared distance. Example: radii 1.0 and 1.5 give 2.45,
						// squared 6.0025. At a distance of 2.4 the squared value 5.76 is below
						// that, so collision detection is turned on.
						float fCollision = (m_CharacterBase.GetRadius() + m_target.GetRadius()) - 0.05f;

						if(null != props)
						{
							// Only targets with Npc_Size of 3 or more and of monster or NPC type
							// trigger this, and this code only ever sets the flag to true.
							if(3 <= props.Npc_Size)
							{
								if(props.Npc_Type == eNPC_TYPE.eMONSTER
									|| props.Npc_Type == eNPC_TYPE.eNPC)
								{
									if(fDistance < fCollision * fCollision)
									{
										m_CharacterBase.SetCollisionDetection(true);
									}
								}
							}
						}
					}
				}
			}

			targetPos = target.position;
		}
		return targetPos;
	}

	
	//------------------------------------------------------------------------
	private CharacterBase GetTargetTransform(int gameMode)
    {
		float fDistance = 0;
		CharacterBase target = null;

		for(int i = 0; i < PlayerManager.instance.m_PlayerInfo.Count; ++i)
        {
			if(null != PlayerManager.instance.m_PlayerInfo[i].playerObj)
			{
				if(PlayerManager.instance.m_PlayerInfo[i].playerObj.activeSelf)
				{
					if(PlayerManager.instance.m_PlayerInfo[i].Team != PlayerManager.instance.m_PlayerInfo[0].Team)
					{
						if(PlayerManager.instance.m_PlayerInfo[i].playerCharBase.chrState == CHAR_STATE.LIVE)
						{
							if(PlayerManager.instance.m_PlayerInfo[i].playerCharBase.m_IngameObjectID != PlayerManager.instance.m_PlayerInfo[0].playerCharBase.m_IngameObjectID)
							{
								if (null == target)
								{
									target = PlayerManager.instance.m_PlayerInfo[i].playerCharBase;
									if(0 == gameMode)
									{
										m_target = PlayerManager.instance.m_PlayerInfo[i].playerCharBase;
									}
									fDistance = Vector3.SqrMagnitude(m_trCharacter.position - target.transform.position);
								}
								else
								{
									CharacterBase i_target = PlayerManager.instance.m_PlayerInfo[i].playerCharBase;
									float i_fDistance = Vector3.SqrMagnitude(m_trCharacter.position - i_target.transform.position);

									if (i_fDistance < fDistance)
									{
										target = i_target;
										if(0 == gameMode)
										{
											m_target = PlayerManager.instance.m_PlayerInfo[i].playerCharBase;
										}
										fDistance = i_fDistance;
									}
								}
							}
						}
					}
				}
			}
        }

		return target;
    }
}
