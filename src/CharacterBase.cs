using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A character on the battle field: the local and other players, NPCs and summoned heroes. It holds
/// the character's stats (damageCalculationData), buffs, skills (m_AttackInfos) and motion, plays
/// its attacks and skills on a timer (the hit lands part way through the motion, through the
/// SkillSender), takes hits, dies and revives. Its AI component (NpcAI, AutoAI or HeroNpcAI)
/// decides what it does.
/// </summary>
public class CharacterBase : MonoBehaviour
{
	#region nested types
	/// <summary>
	/// What the last hit on this character did, as sent to and received from the server.
	/// </summary>
	public class HitSkillNetData
	{
		public long m_iDamage;
		public long m_iReactionStatus;
		public bool m_bCritical;
		public blame_messages.StatusEffect m_statusEffect;
		public List<long> m_iApplyBuffListSend = new List<long>();
		public List<BuffData> m_NetBuffData = new List<BuffData>();

		public void Clear()
		{
			m_iDamage = 0;
			m_iReactionStatus = 0;
			m_bCritical = false;
			m_statusEffect = 0;
			m_iApplyBuffListSend.Clear();
			m_NetBuffData.Clear();
		}
	}

	/// <summary>
	/// A skill this character used and whose result it waits for from the server.
	/// </summary>
	public class SkillNetReturnData
	{
		public bool m_Waiting;
		public bool m_bPacketReceive;
		public long m_iSkillCode;
		[System.NonSerialized] public CharacterBase m_Target;
	}

	/// <summary>
	/// Where a push (an aero skill) carries the character.
	/// </summary>
	public class PushInfo
	{
		public Vector3 m_TargetPos;
	}

	/// <summary>
	/// A channelled skill: its tick interval, the time it has run and whether it was cancelled.
	/// </summary>
	public class ChannelingState
	{
		public bool m_bCancel;
		public float m_fChannelingInterValTime;
		public float m_fChannelingTime;
	}

	/// <summary>
	/// The motion the character is in, and how long it has been in it.
	/// </summary>
	public class StateMachine
	{
		public MOTION_STATE m_CurrentState = MOTION_STATE.eMOTION_NONE;
		public MOTION_STATE m_PrevState = MOTION_STATE.eMOTION_NONE;
		public float m_fStateTime;

		public void ChangeState(MOTION_STATE p_eState)
		{
			m_PrevState = m_CurrentState;
			m_CurrentState = p_eState;
			m_fStateTime = 0;
		}
	}
	#endregion

	#region constants
	// 기본 공격 모션 시간 (공격 속도 1 기준, 초)
	public const float ATTACK_MOTION_TIME = 1.0f;
	// 스킬 모션 시간 (초)
	public const float SKILL_MOTION_TIME = 1.2f;
	// 모션 중 타격 시점 (모션 시간의 비율)
	public const float HIT_TIME_RATIO = 0.4f;
	// 기본 캐릭터 반경
	public const float DEFAULT_RADIUS = 0.5f;
	// 죽은 뒤 부활 팝업까지의 시간
	public const float DIE_POPUP_DELAY = 1.5f;
	// 사망 모션 시간
	public const float DIE_MOTION_TIME = 1.0f;
	#endregion

	#region components and references
	// Set at run time (CharacterFactory, the AI's Init, the fight), never by the prefab: not serialized.
	[System.NonSerialized] public Transform m_MyObj;
	[System.NonSerialized] public AI m_CharAi;
	[System.NonSerialized] public BuffController m_BuffController;
	[System.NonSerialized] public EffectSkillManager m_EffectSkillManager;
	[System.NonSerialized] public SkillSender m_skSender;
	[System.NonSerialized] public MyCharacterController m_charController;
	[System.NonSerialized] public AniMove m_AniMove;
	[System.NonSerialized] public HPbar m_hpBar;
	[System.NonSerialized] public DamageUI m_damageUI;
	[System.NonSerialized] public CharacterDamageEffect m_CharacterDamageEffect;
	public List<Renderer> m_preFabRenderer = new List<Renderer>();
	public List<SkillDataInfo.EffectResInfo> m_BossCinemaEffs = new List<SkillDataInfo.EffectResInfo>();
	Dictionary<string, Transform> m_EffectBones = new Dictionary<string, Transform>();
	#endregion

	#region state
	public eCharacter m_CharacterType;
	public int m_CharUniqID = -1;
	public long m_IngameObjectID;
	public int m_nSpawnerId;
	public float m_spwanTime;
	// 소환수: 소환 목록의 번호 (소환수가 아니면 -1)
	public int m_SummonSlotIndex = -1;

	public CHAR_STATE m_CharState = CHAR_STATE.LIVE;
	public MOTION_STATE m_MotionState = MOTION_STATE.eMOTION_NONE;
	public StateMachine m_fsm = new StateMachine();

	[System.NonSerialized] public CharacterBase attackTarget;
	public Vector3 attackPosition;

	// 스킬 코드별 스킬 (슬롯의 스킬 코드는 long)
	public Dictionary<long, CAttackInfo> m_AttackInfos = new Dictionary<long, CAttackInfo>();
	public int m_currSkillIndex;
	public int m_UseSkillIndex;
	public int m_ComboCount;

	public bool m_bFront;
	public bool m_bMotionCancel;
	public bool m_bGuardPress;
	public bool m_bBossSuperArmor;
	public SHIELDGUARD_STATE m_GuardState = SHIELDGUARD_STATE.eNONE;
	public bool m_bHide;

	public ChannelingState m_ChannelingState = new ChannelingState();
	public PushInfo m_pushInfo = new PushInfo();
	public HitSkillNetData m_HitSkillNetData = new HitSkillNetData();
	public SkillNetReturnData m_SkillNetReturnData = new SkillNetReturnData();

	DamageCalculationData m_DamageCalculationData = new DamageCalculationData();
	float m_fRadius = DEFAULT_RADIUS;

	// 재생 중인 공격/스킬
	CAttackInfo m_PlayingSkill;
	float m_fSkillTime;
	float m_fSkillLength;
	List<float> m_SkillHitTimes = new List<float>();
	List<int> m_SkillHitIndexes = new List<int>();
	int m_iNextHit;

	float m_fDieTime;
	bool m_bDieReported;
	Vector3 m_v3RevivalPosition;
	bool m_bRadialBlur;
	#endregion

	#region properties
	public int charUniqID
	{
		get { return m_CharUniqID; }
		set { m_CharUniqID = value; }
	}

	public CHAR_STATE chrState
	{
		get { return m_CharState; }
		set { m_CharState = value; }
	}

	public DamageCalculationData damageCalculationData
	{
		get { return m_DamageCalculationData; }
		set { m_DamageCalculationData = value; }
	}

	public KSAnimation ksAnimation
	{
		get { return GetComponent<KSAnimation>(); }
	}

	public bool IsRadialBlur { get { return m_bRadialBlur; } }
	#endregion

	#region set up
	void Awake()
	{
		InitCharacter();
	}

	/// <summary>
	/// Makes what every character needs: its transform, buff controller, skill sender, effect
	/// manager and attack move. Safe to call again.
	/// </summary>
	public void InitCharacter()
	{
		if (m_MyObj == null)
		{
			m_MyObj = transform;
		}
		if (m_BuffController == null)
		{
			m_BuffController = new BuffController(this);
		}
		if (m_skSender == null)
		{
			m_skSender = GetComponent<SkillSender>();
			if (m_skSender == null)
			{
				m_skSender = gameObject.AddComponent<SkillSender>();
			}
		}
		if (m_EffectSkillManager == null)
		{
			m_EffectSkillManager = GetComponent<EffectSkillManager>();
			if (m_EffectSkillManager == null)
			{
				m_EffectSkillManager = gameObject.AddComponent<EffectSkillManager>();
			}
		}
		if (m_AniMove == null)
		{
			m_AniMove = GetComponent<AniMove>();
			if (m_AniMove == null)
			{
				m_AniMove = gameObject.AddComponent<AniMove>();
			}
		}
		if (m_CharacterDamageEffect == null)
		{
			// 피격/사망 연출은 모델의 렌더러에 적용
			m_preFabRenderer = new List<Renderer>(GetComponentsInChildren<Renderer>(true));
			m_CharacterDamageEffect = GetComponent<CharacterDamageEffect>();
			if (m_CharacterDamageEffect == null)
			{
				m_CharacterDamageEffect = gameObject.AddComponent<CharacterDamageEffect>();
			}
			m_CharacterDamageEffect.Character = this;
			m_CharacterDamageEffect.SetMeshRenderer(m_preFabRenderer);
		}
	}

	/// <summary>
	/// The player's class; a player character is a hero of that class (warrior, wizard, archer).
	/// </summary>
	public void SetCharType(eCharacter p_eType)
	{
		m_CharacterType = p_eType;
		if (m_CharAi != null && m_CharAi.m_eType == eAIType.ePC && PlayerManager.instance.m_PlayerInfo != null && m_CharUniqID >= 0 && m_CharUniqID < PlayerManager.instance.m_PlayerInfo.Count)
		{
			PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[m_CharUniqID];
			if (PlayerManager.instance.m_playerLevelupData != null && PlayerManager.instance.m_playerLevelupData.ContainsKey((int)playerInfo.level))
			{
				m_DamageCalculationData.DataSetting(playerInfo, m_BuffController);
				m_DamageCalculationData.Set_SetOptionSpeed(playerInfo);
				m_DamageCalculationData.fCURRENT_HIT_POINT = m_DamageCalculationData.fMAX_HIT_POINT;
			}
		}
	}

	/// <summary>
	/// The radius of the character, used for ranges (edge to edge) and the nav mesh agent.
	/// </summary>
	public float GetRadius()
	{
		CapsuleCollider capsule = GetComponent<CapsuleCollider>();
		if (capsule != null && capsule.radius > 0)
		{
			return capsule.radius * (m_MyObj != null ? m_MyObj.localScale.x : 1f);
		}
		return m_fRadius;
	}

	/// <summary>
	/// Where the character comes back when it is revived (its spawn point).
	/// </summary>
	public void SetRevivalPosition(Vector3 p_v3Position)
	{
		m_v3RevivalPosition = p_v3Position;
	}

	public void SetRadius(float p_fRadius)
	{
		m_fRadius = p_fRadius;
	}

	/// <summary>
	/// Remembers the effect bones (the children whose names start with "FX_") under p_Root.
	/// </summary>
	public void SetCharEffectBone(Transform p_Root)
	{
		m_EffectBones.Clear();
		if (p_Root == null)
		{
			return;
		}
		CollectEffectBones(p_Root);
	}

	void CollectEffectBones(Transform p_Node)
	{
		if (p_Node.name.StartsWith("FX_") && m_EffectBones.ContainsKey(p_Node.name) == false)
		{
			m_EffectBones.Add(p_Node.name, p_Node);
		}
		for (int i = 0; i < p_Node.childCount; ++i)
		{
			CollectEffectBones(p_Node.GetChild(i));
		}
	}

	/// <summary>
	/// The effect bone of that name, else the character itself.
	/// </summary>
	public Transform GetCharEffectBone(string p_strName)
	{
		Transform bone;
		if (string.IsNullOrEmpty(p_strName) == false && m_EffectBones.TryGetValue(p_strName, out bone) && bone != null)
		{
			return bone;
		}
		return m_MyObj != null ? m_MyObj : transform;
	}
	#endregion

	#region skills
	/// <summary>
	/// The character's skill of that code, loaded from the skill table the first time.
	/// </summary>
	public CAttackInfo GetAttackInfo(int p_iSkillCode)
	{
		CAttackInfo attackInfo;
		if (m_AttackInfos.TryGetValue(p_iSkillCode, out attackInfo))
		{
			return attackInfo;
		}
		attackInfo = SkillDataManager.instance.Load(p_iSkillCode);
		if (attackInfo != null)
		{
			m_AttackInfos.Add(p_iSkillCode, attackInfo);
		}
		return attackInfo;
	}

	/// <summary>
	/// Loads a skill used by the stage's area buffs, so it is ready when the trigger fires.
	/// </summary>
	public void InitBuffSkill(int p_iSkillCode)
	{
		GetAttackInfo(p_iSkillCode);
	}

	/// <summary>
	/// Reloads the player's skills (stance skills and the equipped slots) and applies the skill
	/// attributes the player bought.
	/// </summary>
	public void InitAttackInfos()
	{
		m_AttackInfos.Clear();
		if (m_CharUniqID < 0 || PlayerManager.instance.m_PlayerInfo == null || m_CharUniqID >= PlayerManager.instance.m_PlayerInfo.Count)
		{
			return;
		}

		PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[m_CharUniqID];
		List<PlayerStanceInfo> stances;
		if (PlayerManager.instance.m_PlayerStanceData != null && PlayerManager.instance.m_PlayerStanceData.TryGetValue((int)playerInfo.jobType, out stances))
		{
			for (int i = 0; i < stances.Count; ++i)
			{
				LoadSkills(stances[i].m_nNormalAttackID);
				LoadSkills(stances[i].m_nActiveSkillID);
			}
		}

		if (playerInfo.curSkillSlots != null)
		{
			for (int i = 0; i < playerInfo.curSkillSlots.Length; ++i)
			{
				if (playerInfo.curSkillSlots[i] == 0)
				{
					continue;
				}
				CAttackInfo attackInfo = GetAttackInfo((int)playerInfo.curSkillSlots[i]);
				if (attackInfo != null && SkillDataManager.instance.MySkills != null && SkillDataManager.instance.MySkills.ContainsKey(attackInfo.skillinfo.skill_Code))
				{
					List<SkillAttributeData> attributes = SkillDataManager.instance.GetMySkillAttribute(attackInfo.skillinfo.skill_Code);
					SkillDataManager.instance.InitSkillFromAtt(attackInfo, attributes);
					SkillDataManager.instance.UpgradeSkillFromAtt(attackInfo, attributes);
				}
			}
		}
	}

	/// <summary>
	/// Reloads an NPC's (or summon's) skills from its table data: the linked normal attacks and its
	/// own skills, and gives their effects to the NPC's effect manager.
	/// </summary>
	public void InitAttackInfo_Npc(ref EffectSkillManager p_EffectSkillManager)
	{
		if (p_EffectSkillManager != null)
		{
			m_EffectSkillManager = p_EffectSkillManager;
		}
		NpcInfo.NpcProp prop = m_CharAi != null ? m_CharAi.GetNpcProp() : null;
		if (prop == null)
		{
			return;
		}
		for (int i = 0; prop.link_SkillCode != null && i < prop.link_SkillCode.Count; ++i)
		{
			GetAttackInfo(prop.link_SkillCode[i]);
		}
		LoadSkills(prop.Npc_skill_Id);
		if (prop.link_SkillCode != null && prop.link_SkillCode.Count > 0)
		{
			m_currSkillIndex = prop.link_SkillCode[0];
		}
	}

	/// <summary>
	/// A bonus skill bound to a key (E: the stance's first special attack, Q: its second, else its
	/// dash attack), used at once.
	/// </summary>
	public void Cheat(KeyCode p_eKey)
	{
		AutoAI ai = m_CharAi as AutoAI;
		PlayerStanceInfo stance = ai != null ? ai.GetStance() : null;
		if (stance == null)
		{
			return;
		}
		int iSkillCode = 0;
		int[] specials = stance.m_nSpecialAttackID;
		if (p_eKey == KeyCode.E && specials != null && specials.Length > 0)
		{
			iSkillCode = specials[0];
		}
		else if (p_eKey == KeyCode.Q)
		{
			iSkillCode = (specials != null && specials.Length > 1) ? specials[1] : stance.m_nDashAttackID;
		}
		if (iSkillCode != 0)
		{
			ai.UseSkillNow(iSkillCode);
		}
	}

	void LoadSkills(int[] p_Codes)
	{
		for (int i = 0; p_Codes != null && i < p_Codes.Length; ++i)
		{
			if (p_Codes[i] != 0)
			{
				GetAttackInfo(p_Codes[i]);
			}
		}
	}

	/// <summary>
	/// Starts an attack or skill: the character turns to its target, plays the motion for the
	/// skill's time (shortened by attack speed) and deals each damage hit part way through it.
	/// False when the skill is unknown or the character cannot act.
	/// </summary>
	public bool UseSkill(int p_iSkillCode)
	{
		if (m_CharState == CHAR_STATE.DEATH)
		{
			return false;
		}

		CAttackInfo attackInfo = GetAttackInfo(p_iSkillCode);
		if (attackInfo == null || attackInfo.skillinfo == null)
		{
			return false;
		}

		bool bNormal = IsNormalAttack(attackInfo.skillinfo);
		if (m_BuffController != null)
		{
			BuffController.eBuffCharDisable eDisable = bNormal ? BuffController.eBuffCharDisable.eATTACK : BuffController.eBuffCharDisable.eSKILL;
			if (m_BuffController.GetCharDisable(eDisable) > 0)
			{
				return false;
			}
		}

		if (attackTarget != null && attackTarget != this)
		{
			LookAtY(attackTarget.m_MyObj.position);
		}

		m_PlayingSkill = attackInfo;
		m_currSkillIndex = p_iSkillCode;
		m_UseSkillIndex = p_iSkillCode;
		m_fSkillTime = 0;

		float fSpeed = m_DamageCalculationData.fATTACK_SPEED + m_DamageCalculationData.fCOMBOATTACK_SPEED;
		if (fSpeed <= 0.1f)
		{
			fSpeed = 1.0f;
		}
		m_fSkillLength = (bNormal ? ATTACK_MOTION_TIME : SKILL_MOTION_TIME) / fSpeed;

		// 데미지 효과마다 한 번씩 모션 중간에 타격
		m_SkillHitTimes.Clear();
		m_SkillHitIndexes.Clear();
		List<eAffectCode> affects = attackInfo.skillinfo.system_Affect_Code;
		for (int i = 0; affects != null && i < affects.Count; ++i)
		{
			m_SkillHitIndexes.Add(i);
		}
		for (int i = 0; i < m_SkillHitIndexes.Count; ++i)
		{
			float fRatio = HIT_TIME_RATIO + (1f - HIT_TIME_RATIO) * 0.5f * i / Mathf.Max(1, m_SkillHitIndexes.Count);
			m_SkillHitTimes.Add(m_fSkillLength * fRatio);
		}
		m_iNextHit = 0;

		SetChangeMotionState(bNormal ? MOTION_STATE.eMOTION_ATTACK_COMBO : MOTION_STATE.eMOTION_SKILL);
		return true;
	}

	public bool IsSkillPlaying()
	{
		return m_PlayingSkill != null;
	}

	/// <summary>
	/// Cuts the playing attack or skill off; hits not yet dealt are dropped.
	/// </summary>
	public void StopSkill()
	{
		if (m_PlayingSkill == null)
		{
			return;
		}
		m_PlayingSkill = null;
		m_SkillHitTimes.Clear();
		m_SkillHitIndexes.Clear();

		MOTION_STATE eEndMotion = m_MotionState;
		if (m_CharState != CHAR_STATE.DEATH && (m_MotionState == MOTION_STATE.eMOTION_ATTACK_COMBO || m_MotionState == MOTION_STATE.eMOTION_SKILL))
		{
			SetChangeMotionState(MOTION_STATE.eMOTION_IDLE);
		}
		if (m_CharAi != null)
		{
			m_CharAi.SetAniEnd(eEndMotion);
		}
	}

	/// <summary>
	/// A normal attack is one the class or NPC uses as its basic combo (no cool-down, no buff).
	/// </summary>
	public static bool IsNormalAttack(SkillDataInfo.SkillInfo p_SkillInfo)
	{
		return p_SkillInfo.coolTime <= 0 && p_SkillInfo.buff_Type != eBuffType.eBUFF;
	}

	void UpdateSkill()
	{
		if (m_PlayingSkill == null)
		{
			return;
		}

		m_fSkillTime += Time.deltaTime;
		while (m_PlayingSkill != null && m_iNextHit < m_SkillHitTimes.Count && m_fSkillTime >= m_SkillHitTimes[m_iNextHit])
		{
			int iHitIndex = m_SkillHitIndexes[m_iNextHit];
			++m_iNextHit;
			DoSkillHit(m_PlayingSkill.skillinfo, iHitIndex);
		}

		if (m_PlayingSkill != null && m_fSkillTime >= m_fSkillLength)
		{
			StopSkill();
		}
	}

	void DoSkillHit(SkillDataInfo.SkillInfo p_SkillInfo, int p_iHitIndex)
	{
		if (m_skSender == null)
		{
			return;
		}
		GameObject goTarget = (attackTarget != null) ? attackTarget.gameObject : null;
		if (InGameManager.instance.m_bOffLine)
		{
			m_skSender.DoSkill(this, goTarget, p_SkillInfo, p_iHitIndex, false);
		}
		else if (m_CharUniqID == 0 || (m_CharacterType == eCharacter.eNPC && InGameManager.instance.m_bHostPlay))
		{
			// 온라인: 맞은 대상을 모아서 서버에 보낸다. 결과는 서버가 알려준다.
			// (An NPC's hits are sent by the client that plays the NPCs.)
			m_skSender.DoSkill(this, goTarget, p_SkillInfo, p_iHitIndex, true);
			List<CharacterBase> targets = m_skSender.GetTargetsInRange();
			if (IsNormalAttack(p_SkillInfo))
			{
				NetworkManager.instance.networkSender.SendPcAttackReq(m_IngameObjectID, p_SkillInfo.skill_Code, false, m_MyObj.position, m_MyObj.forward, targets, p_iHitIndex, 0);
			}
			else
			{
				NetworkManager.instance.networkSender.SendPcActiveSkillReq(m_IngameObjectID, p_SkillInfo.skill_Code, false, m_MyObj.position, m_MyObj.forward, attackPosition, targets, p_iHitIndex);
			}
		}
	}
	#endregion

	#region hits and buffs
	/// <summary>
	/// This character was hit by a skill: offline the damage worked out by the sender is taken off
	/// the hit points (online the server already set them), the number is shown, an NPC reacts and
	/// gathers aggro, buffs that end on a hit end, and the character dies at zero.
	/// </summary>
	public void GetHitSkill(CharacterBase p_Src, SkillDataInfo.SkillInfo p_SkillInfo, int p_iHitIndex)
	{
		if (m_CharState == CHAR_STATE.DEATH)
		{
			return;
		}

		double dDamage = m_HitSkillNetData.m_iDamage;
		if (InGameManager.instance.m_bOffLine)
		{
			m_DamageCalculationData.fCURRENT_HIT_POINT -= dDamage;
			if (m_DamageCalculationData.fCURRENT_HIT_POINT < 0)
			{
				m_DamageCalculationData.fCURRENT_HIT_POINT = 0;
			}
		}

		if (dDamage > 0)
		{
			if (m_damageUI != null)
			{
				m_damageUI.ShowDamageUI(dDamage, m_HitSkillNetData.m_bCritical);
			}
			if (m_hpBar != null)
			{
				m_hpBar.SetHPStateDamage();
			}
			if (m_BuffController != null)
			{
				m_BuffController.DelBuffCondition(BuffController.eBuffDeleteCondition.eHit);
			}
		}

		NpcAI npcAI = m_CharAi as NpcAI;
		if (npcAI != null && p_Src != null)
		{
			npcAI.GatherAggro(p_Src.gameObject, (uint)Mathf.Max(1f, (float)dDamage));
			if (npcAI.IsBattle() == false)
			{
				SetAttackTarget(p_Src, false);
			}
		}

		CheckDie(DIE_TYPE.eDIE_NORMAL);

		if (m_CharState != CHAR_STATE.DEATH && npcAI != null && dDamage > 0)
		{
			npcAI.SetDamageState(eREACTION_TYPE.ePHYGICAL_DAMAGE);
		}
	}

	/// <summary>
	/// Applies every affect of a buff skill of p_Src to this character (an area buff of the stage,
	/// a summon's link skill).
	/// </summary>
	public void BuffLinkSkill(CharacterBase p_Src, SkillDataInfo.SkillInfo p_SkillInfo, int p_iHitIndex, bool p_bNetSend, ref List<long> p_HpEffectColorGroup, ref int p_iHpEffectSpawnCount)
	{
		if (p_SkillInfo == null || m_BuffController == null || m_CharState == CHAR_STATE.DEATH)
		{
			return;
		}

		for (int i = p_iHitIndex; i < p_SkillInfo.system_Affect_Code.Count; ++i)
		{
			BuffData buff = BuffController.CreateBuffFactory(p_Src, m_BuffController, p_SkillInfo, i);
			if (buff != null)
			{
				m_BuffController.AddBuff(buff);
				if (p_bNetSend)
				{
					m_HitSkillNetData.m_iApplyBuffListSend.Add((long)blame_messages.AffectType.eAPPLY);
				}
			}
		}

		p_HpEffectColorGroup.Add(m_IngameObjectID);
		++p_iHpEffectSpawnCount;
	}

	/// <summary>
	/// A buff the server added on top of a skill's hit (a guard break, a push).
	/// </summary>
	public void AddExtraBuff(int p_iSkillCode, BuffData p_Buff, float p_fValue2 = 0)
	{
		if (p_Buff == null || m_BuffController == null)
		{
			return;
		}
		p_Buff.m_iSkillCode = p_iSkillCode;
		if (p_fValue2 > 0)
		{
			p_Buff.m_fLifeTime = p_fValue2;
		}
		m_BuffController.AddBuff(p_Buff);
	}

	/// <summary>
	/// A buff started or ended (null: all ended): the stats are worked out again with the buffs now
	/// on, so a speed or attack buff takes effect at once. A reaction buff that starts makes an NPC
	/// react.
	/// </summary>
	public void BuffDataChangeCallBack(BuffData p_Buff)
	{
		RefreshStats();

		if (p_Buff != null && p_Buff.m_BuffState == BuffData.eBuffState.eSTART && p_Buff.m_eBuffStyle == BuffData.BUFF_STYLE.BUFF_STYLE_REACTION)
		{
			NpcAI npcAI = m_CharAi as NpcAI;
			if (npcAI != null && m_CharState != CHAR_STATE.DEATH)
			{
				npcAI.SetDamageState(SkillDataManager.instance.GetReactionType(p_Buff.m_AffectCode));
			}
		}
	}

	/// <summary>
	/// Works the stats out again from the character's data and its buffs; the hit points stay.
	/// </summary>
	public void RefreshStats()
	{
		if (m_BuffController == null || m_CharAi == null)
		{
			return;
		}

		switch (m_CharAi.m_eType)
		{
			case eAIType.ePC:
				{
					PlayerInfo playerInfo = m_CharAi.GetPlayProp();
					if (playerInfo == null || playerInfo.m_ItemStatus == null || PlayerManager.instance.m_playerLevelupData == null || PlayerManager.instance.m_playerLevelupData.ContainsKey((int)playerInfo.level) == false)
					{
						return;
					}
					m_DamageCalculationData.DataSetting(playerInfo, m_BuffController);
					m_DamageCalculationData.BattlePerfomance(playerInfo, m_BuffController);
				}
				break;

			case eAIType.eNPC:
				{
					NpcAI npcAI = (NpcAI)m_CharAi;
					if (npcAI.m_NpcProp == null)
					{
						return;
					}
					m_DamageCalculationData.DataSetting(npcAI.m_NpcProp, m_BuffController, m_CharacterType);
					m_DamageCalculationData.BattlePerfomance(npcAI, m_BuffController);
				}
				break;

			case eAIType.eHERONPC:
				{
					HeroNpcAI heroAI = (HeroNpcAI)m_CharAi;
					if (heroAI.m_NpcProp == null)
					{
						return;
					}
					m_DamageCalculationData.DataSetting(heroAI.m_NpcProp, m_BuffController, m_CharacterType);
					m_DamageCalculationData.BattlePerfomance(heroAI, m_BuffController);
				}
				break;
		}

		if (m_DamageCalculationData.fCURRENT_HIT_POINT > m_DamageCalculationData.fMAX_HIT_POINT)
		{
			m_DamageCalculationData.fCURRENT_HIT_POINT = m_DamageCalculationData.fMAX_HIT_POINT;
		}
	}

	public static bool IsEnemy(CharacterBase p_Src, CharacterBase p_Dest)
	{
		if (p_Src == null || p_Dest == null || p_Src == p_Dest)
		{
			return false;
		}
		return GetSide(p_Src) != GetSide(p_Dest);
	}

	/// <summary>
	/// 0 for the players' side (players, summoned heroes, friendly NPCs), 1 for hostile NPCs. In
	/// PvP every player is a side of its own.
	/// </summary>
	static int GetSide(CharacterBase p_Char)
	{
		if (p_Char.m_CharacterType == eCharacter.eNPC)
		{
			NpcAI npcAI = p_Char.m_CharAi as NpcAI;
			if (npcAI != null && npcAI.m_NpcProp != null && npcAI.m_NpcProp.Identity_Fnd == eTargetState.eFRIENDLY)
			{
				return 0;
			}
			return 1;
		}
		if (p_Char.m_CharacterType == eCharacter.eHERONPC)
		{
			return 0;
		}
		if (SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_PVP || SceneManager.instance.GetCurGameMode() == SceneManager.eGAMEMODE.eMODE_FREEFIGHT)
		{
			return 2 + p_Char.m_CharUniqID;
		}
		return 0;
	}
	#endregion

	#region motion and movement
	public void SetAttackTarget(CharacterBase p_Target, bool p_bLookAt)
	{
		attackTarget = p_Target;
		if (p_Target != null)
		{
			attackPosition = p_Target.m_MyObj.position;
			if (p_bLookAt && p_Target != this)
			{
				LookAtY(p_Target.m_MyObj.position);
			}
		}
	}

	/// <summary>
	/// Turns the character about the Y axis to face the point.
	/// </summary>
	public void LookAtY(Vector3 p_v3Position)
	{
		Vector3 v3Dir = p_v3Position - m_MyObj.position;
		v3Dir.y = 0;
		if (v3Dir.sqrMagnitude < 0.0001f)
		{
			return;
		}
		m_MyObj.rotation = Quaternion.LookRotation(v3Dir.normalized);
	}

	public void SetChangeMotionState(MOTION_STATE p_eState)
	{
		if (m_CharState == CHAR_STATE.DEATH && p_eState != MOTION_STATE.eMOTION_DIE && p_eState != MOTION_STATE.eMOTION_REVIVAL)
		{
			return;
		}
		m_MotionState = p_eState;
		m_fsm.ChangeState(p_eState);
	}

	/// <summary>
	/// Whether the character may go into that motion now: not while dead, held by a reaction, or in
	/// an attack that can't be cancelled.
	/// </summary>
	public bool CheckMontionStateChange(MOTION_STATE p_eNext)
	{
		if (m_CharState == CHAR_STATE.DEATH)
		{
			return p_eNext == MOTION_STATE.eMOTION_REVIVAL;
		}
		if (m_BuffController != null && m_BuffController.FindFrontReActionBuff() != null)
		{
			return false;
		}
		if (p_eNext == MOTION_STATE.eMOTION_RUN || p_eNext == MOTION_STATE.eMOTION_WALK)
		{
			if (m_BuffController != null && m_BuffController.GetCharDisable(BuffController.eBuffCharDisable.eMOVE) > 0)
			{
				return false;
			}
		}
		if (IsSkillPlaying() && m_bMotionCancel == false)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Whether a move by p_v3Offset stays on the nav mesh; p_v3Goal is where it would end.
	/// </summary>
	public bool CheckCanMove(Vector3 p_v3Offset, eAffectCode p_eAffect, out Vector3 p_v3Goal, eSkillActionType p_eActionType)
	{
		p_v3Goal = m_MyObj.position + p_v3Offset;
		NavMeshHit hit;
		if (NavMesh.SamplePosition(p_v3Goal, out hit, 1.0f, 255))
		{
			p_v3Goal = hit.position;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Moves the character by the offset (the D-pad move), unless it is held or dead.
	/// </summary>
	public void Move(Vector3 p_v3Offset, eAffectCode p_eSpeedCode)
	{
		if (m_CharState == CHAR_STATE.DEATH)
		{
			return;
		}
		if (m_BuffController != null && m_BuffController.GetCharDisable(BuffController.eBuffCharDisable.eMOVE) > 0)
		{
			return;
		}

		m_MyObj.position += p_v3Offset;
	}

	public void SetCollisionDetection(bool p_bEnable)
	{
		NpcAI npcAI = m_CharAi as NpcAI;
		if (npcAI != null)
		{
			npcAI.SetCollisionDetection(p_bEnable);
		}
	}

	/// <summary>
	/// Hides or shows the character's models (an animation event during a skill).
	/// </summary>
	public void SetCharacterHide(eSTATE_HIDE p_eHide)
	{
		m_bHide = p_eHide == eSTATE_HIDE.eSTATE_HIDE;
		for (int i = 0; i < m_preFabRenderer.Count; ++i)
		{
			if (m_preFabRenderer[i] != null)
			{
				m_preFabRenderer[i].enabled = !m_bHide;
			}
		}
	}

	/// <summary>
	/// An NPC moved by an event trigger: it walks to the area's point.
	/// </summary>
	public void SetEventTriggerData(EventTriggerData p_Data)
	{
		NpcAI npcAI = m_CharAi as NpcAI;
		if (npcAI == null || p_Data == null || string.IsNullOrEmpty(p_Data.ActionValue))
		{
			return;
		}
		string[] values = p_Data.ActionValue.Split(',');
		if (values.Length < 3)
		{
			return;
		}
		Vector3 v3Goal = new Vector3(float.Parse(values[0], System.Globalization.CultureInfo.InvariantCulture),
									 float.Parse(values[1], System.Globalization.CultureInfo.InvariantCulture),
									 float.Parse(values[2], System.Globalization.CultureInfo.InvariantCulture));
		npcAI.SetMoveState(v3Goal, null);
	}

	public void CameraAnimatorInit()
	{
		StopSkill();
		if (m_CharState != CHAR_STATE.DEATH)
		{
			SetChangeMotionState(MOTION_STATE.eMOTION_IDLE);
		}
	}

	public void StartRadialBlur(float p_fStrength, float p_fTime)
	{
		m_bRadialBlur = true;
		CancelInvoke("StopRadialBlur");
		if (p_fTime > 0)
		{
			Invoke("StopRadialBlur", p_fTime);
		}
	}

	public void StopRadialBlur()
	{
		m_bRadialBlur = false;
	}

	/// <summary>
	/// The shield guard was broken or released: the guard is down again.
	/// </summary>
	public void ShieldGuard_Unlock()
	{
		m_GuardState = SHIELDGUARD_STATE.eNONE;
		StopMagicianGuardEff();
	}

	public void StopMagicianGuardEff()
	{
		PlayerInfo playerInfo = m_CharAi != null ? m_CharAi.GetPlayProp() : null;
		if (playerInfo != null && playerInfo.shieldGuardEffObj != null)
		{
			playerInfo.shieldGuardEffObj.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the gold a dropped coin brought to the player.
	/// </summary>
	public void ShowDropGold(double p_dGold)
	{
		if (m_damageUI != null)
		{
			m_damageUI.ShowDropGoldUI(p_dGold);
		}
	}
	#endregion

	#region death and revival
	/// <summary>
	/// At zero hit points the character dies: an NPC drops its reward, gives experience and leaves
	/// after its death motion; the local player ends the run (revive offer, then the stage fails).
	/// </summary>
	public void CheckDie(DIE_TYPE p_eDieType)
	{
		if (m_CharState == CHAR_STATE.DEATH || m_DamageCalculationData.fCURRENT_HIT_POINT > 0)
		{
			return;
		}

		m_DamageCalculationData.fCURRENT_HIT_POINT = 0;
		m_CharState = CHAR_STATE.DEATH;
		StopSkill();
		attackTarget = null;
		SetChangeMotionState(MOTION_STATE.eMOTION_DIE);
		m_fDieTime = 0;
		m_bDieReported = false;

		if (m_CharAi != null && m_CharAi.GetAIController() != null)
		{
			m_CharAi.GetAIController().RemoveAllAction();
		}
		if (m_BuffController != null)
		{
			m_BuffController.DelBuffCondition(BuffController.eBuffDeleteCondition.eDEAD);
		}
		if (m_hpBar != null)
		{
			m_hpBar.TurnOff();
		}

		switch (m_CharacterType)
		{
			case eCharacter.eNPC:
				{
					NpcAI npcAI = m_CharAi as NpcAI;
					if (npcAI != null)
					{
						npcAI.SetDieState(p_eDieType);
					}
					InGameManager.instance.OnNpcDie(this);
				}
				break;

			case eCharacter.eHERONPC:
				{
					HeroNpcAI heroAI = m_CharAi as HeroNpcAI;
					if (heroAI != null)
					{
						heroAI.SetDieState(p_eDieType);
					}
					NpcManager.instance.OnSummonDie(this);
				}
				break;

			default:
				if (m_CharAi != null)
				{
					m_CharAi.StopAutoPlay();
				}
				InGameManager.instance.OnPlayerDie(this);
				break;
		}
	}

	/// <summary>
	/// Revives the character where it stands with full hit points.
	/// </summary>
	public void SetCharRevival()
	{
		m_CharState = CHAR_STATE.LIVE;
		RefreshStats();
		m_DamageCalculationData.fCURRENT_HIT_POINT = m_DamageCalculationData.fMAX_HIT_POINT;
		SetChangeMotionState(MOTION_STATE.eMOTION_REVIVAL);
		SetChangeMotionState(MOTION_STATE.eMOTION_IDLE);

		if (m_CharUniqID == 0)
		{
			InGameManager.instance.OnPlayerRevival(this);
		}
	}

	/// <summary>
	/// Revives the character (the server said so) at the point it started the stage from.
	/// </summary>
	public void CharRevivalPosition(blame_messages.BroadCastReviveRepl p_Message, bool p_bMine)
	{
		m_MyObj.position = m_v3RevivalPosition;
		SetCharRevival();
	}

	/// <summary>
	/// Offers the dead player a revive for cash, for a few seconds.
	/// </summary>
	public void ShowRisenPopup()
	{
		InGameManager.instance.m_bRisenPopup = true;
		InGameManager.instance.m_RisenTimer = InGameManager.RISEN_WAIT_TIME;
		SceneManager.instance.SetUIComponent(SceneManager.eCOMPONENT.RisenPopup);
	}

	/// <summary>
	/// The player took the revive: offline it happens at once, online the server is asked first.
	/// </summary>
	public void SendRisenPkt()
	{
		InGameManager.instance.m_bRisenPopup = false;
		if (InGameManager.instance.m_bOffLine)
		{
			SetCharRevival();
		}
		else
		{
			NetworkManager.instance.networkSender.SendPcRevive(true);
		}
	}

	/// <summary>
	/// The player gave up: the stage fails.
	/// </summary>
	public void GoToPrevScene()
	{
		InGameManager.instance.m_bRisenPopup = false;
		InGameManager.instance.StageFail();
	}
	#endregion

	#region frame
	void Update()
	{
		if (InGameManager.instance.DontMoveEveryOne())
		{
			return;
		}

		m_fsm.m_fStateTime += Time.deltaTime;

		if (m_BuffController != null)
		{
			m_BuffController.UpdateBuff();
		}

		if (m_CharState == CHAR_STATE.DEATH)
		{
			m_fDieTime += Time.deltaTime;
			// 사망 모션이 끝나면 Npc 는 사라지기 시작 (NpcAI 가 일정 시간 뒤 처리)
			NpcAI npcAI = m_CharAi as NpcAI;
			if (npcAI != null && npcAI.m_DieVar.m_bGowayWait == false && npcAI.m_DieVar.m_bGowayStart == false && m_bDieReported == false &&
				(m_fDieTime >= DIE_MOTION_TIME || npcAI.m_DieVar.m_bStandingDeath))
			{
				m_bDieReported = true;
				npcAI.m_DieVar.m_bGowayWait = true;
			}
			if (m_bDieReported == false && m_fDieTime >= DIE_POPUP_DELAY && m_CharUniqID == 0 && m_CharacterType != eCharacter.eNPC && m_CharacterType != eCharacter.eHERONPC)
			{
				m_bDieReported = true;
				InGameManager.instance.OnPlayerDieMotionEnd(this);
			}
			return;
		}

		m_spwanTime += Time.deltaTime;
		UpdateSkill();
	}

	/// <summary>
	/// The AI's callback for every action that ended.
	/// </summary>
	public void OnAiEventEnd(ref NpcAction p_Action)
	{
		if (p_Action == null)
		{
			return;
		}
		if (p_Action.GetActionType() == NpcAction.eNPpcActionType.eATTACK && m_CharacterType != eCharacter.eNPC)
		{
			++m_ComboCount;
		}
	}

	void OnDestroy()
	{
		if (m_BuffController != null)
		{
			m_BuffController.DestroyBuffController();
			m_BuffController = null;
		}
	}
	#endregion
}
