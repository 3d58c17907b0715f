/*
 * Builds NPCs and one-affect skills by hand and checks the battle rules on them, with no stage or
 * server involved. Each test starts from a reset engine, with the game manager set offline and in
 * play. MakeProp fills a monster row, and MakeNpc links that row to a new character through its AI
 * before the stats are refreshed, so every stat check reads values derived from that row. Buffs
 * always go through CreateBuffFactory and then AddBuff, and AddBuff's result shows whether a buff
 * was taken. Timed buffs are counted down by EngineHost.Frame, so those tests step frames instead
 * of calling the buff controller's timer.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests.InGame
{
	// The rules a fight rests on: an NPC's stats from its table row and its buffs
	// (DamageCalculationData), the hit and damage rolls (DamageManager), and buffs coming, holding
	// and going (BuffController).
	[Collection("Engine")]
	public class BattleRuleTests
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so this reset runs before every test, and the
		/// "Engine" collection keeps these tests from running alongside other users of the shared
		/// engine.
		/// </summary>
		public BattleRuleTests()
		{
			EngineHost.Reset();
			InGameManager.instance.m_bOffLine = true;
			InGameManager.instance.m_eStatus = InGameManager.eSTATUS.ePLAY;
		}

		static NpcInfo.NpcProp MakeProp()
		{
			NpcInfo.NpcProp prop = new NpcInfo.NpcProp();
			prop.Npc_Code = 10001;
			prop.Battle_Type = eNPC_BATTLE_TYPE.eBATTLE;
			prop.Npc_Type = eNPC_TYPE.eMONSTER;
			prop.Npc_Class = eNPC_CLASS.eNORMAL;
			prop.Identity_Fnd = eTargetState.eHOSTILE;
			prop.Npc_Level = 10;
			prop.Npc_AttackValue = 100;
			prop.Npc_DefenseValue = 50;
			prop.Npc_HPValue = 1000;
			prop.Att_Speed = 1.0f;
			prop.Walk_Speed = 2;
			prop.Run_Speed = 4;
			prop.Att_CoolTime = new float[] { 1, 2 };
			prop.link_SkillCode = new List<int> { 1 };
			prop.link_SkillRate = new List<int> { 100 };
			return prop;
		}

		/// <summary>
		/// The NavMeshAgent is added before CharacterBase and NpcAI, and m_CharAi is set before
		/// RefreshStats, because the stats are read from this prop.
		/// </summary>
		static CharacterBase MakeNpc(NpcInfo.NpcProp prop)
		{
			GameObject go = new GameObject("npc");
			go.AddComponent<NavMeshAgent>();
			CharacterBase npc = go.AddComponent<CharacterBase>();
			npc.m_CharacterType = eCharacter.eNPC;
			NpcAI ai = go.AddComponent<NpcAI>();
			ai.Init(eAIType.eNPC, new AI.OnAiEventEnd(npc.OnAiEventEnd));
			ai.m_NpcProp = prop;
			npc.m_CharAi = ai;
			npc.RefreshStats();
			// RefreshStats sets the maximum HP, and this line starts the NPC at full health (1000
			// for MakeProp's row).
			npc.damageCalculationData.fCURRENT_HIT_POINT = npc.damageCalculationData.fMAX_HIT_POINT;
			return npc;
		}

		/// <summary>
		/// Every skill made here has code 900 and a single affect with one duration; the attack
		/// speed test shows that two such buffs with different affects both apply.
		/// </summary>
		static SkillDataInfo.SkillInfo MakeSkill(eAffectCode code, int value, float time, eBuffType type, eBuff_Trait trait)
		{
			SkillDataInfo.SkillInfo skill = new SkillDataInfo.SkillInfo();
			skill.skill_Code = 900;
			skill.skill_Type = eSkillActiveType.eACTIVE;
			skill.buff_Type = type;
			skill.buff_trait = trait;
			skill.system_Affect_Code = new List<eAffectCode> { code };
			skill.system_Affect_Value = new List<int> { value };
			skill.buff_Time = new float[] { time };
			return skill;
		}

		[Fact]
		public void NpcStats_ComeFromItsRowAndItsBuffs()
		{
			CharacterBase npc = MakeNpc(MakeProp());
			DamageCalculationData data = npc.damageCalculationData;
			// An attack value of 100 gives a range of 90 to 110, which is plus or minus 10%.
			Assert.Equal(90f, data.fITEM_FIX_ATTACK_MIN, 3);
			Assert.Equal(110f, data.fITEM_FIX_ATTACK_MAX, 3);
			Assert.Equal(1000.0, data.fMAX_HIT_POINT);
			Assert.Equal(50f, data.fTOTAL_DEFENSE, 3);

			// A +20% defence buff shows in the stats as soon as it starts.
			BuffData buff = BuffController.CreateBuffFactory(npc, npc.m_BuffController, MakeSkill(eAffectCode.ePHYSICAL_DEFENSE_UP_RATIO, 20, 5f, eBuffType.eBUFF, eBuff_Trait.eNONE), 0);
			Assert.Equal(BuffController.eBuffResult.eSUCCESS, npc.m_BuffController.AddBuff(buff));
			// A defence of 50 with a +20% buff gives 50 * 1.2 = 60.
			Assert.Equal(60f, data.fTOTAL_DEFENSE, 3);
		}

		[Fact]
		public void AttackSpeed_UpAndDownBuffsMultiply()
		{
			CharacterBase npc = MakeNpc(MakeProp());
			npc.m_BuffController.AddBuff(BuffController.CreateBuffFactory(npc, npc.m_BuffController, MakeSkill(eAffectCode.eATTACK_SPEED_UP_RATIO, 20, 5f, eBuffType.eBUFF, eBuff_Trait.eNONE), 0));
			npc.m_BuffController.AddBuff(BuffController.CreateBuffFactory(npc, npc.m_BuffController, MakeSkill(eAffectCode.eATTACK_SPEED_DOWN_RATIO, 10, 5f, eBuffType.eBUFF, eBuff_Trait.eNONE), 0));

			// 1.0 * (1 + 0.2) * (1 - 0.1)
			Assert.Equal(1.08f, npc.damageCalculationData.fATTACK_SPEED, 3);
		}

		[Fact]
		public void SkillDataSetting_KeepsOnlyTheHitsAffect()
		{
			DamageCalculationData data = new DamageCalculationData();
			SkillDataInfo.SkillInfo skill = MakeSkill(eAffectCode.ePHYSICAL_DAMAGE_RATIO, 150, 0f, eBuffType.eNONE, eBuff_Trait.eNONE);
			skill.system_Affect_Code.Add(eAffectCode.ePHYSICAL_DAMAGE_ADD);
			skill.system_Affect_Value.Add(30);

			// Index 1 keeps only the second affect, so the flat +30 is stored and the 150% ratio
			// stays at 0.
			data.SkillDataSetting(skill, 1);
			Assert.Equal(0, data.nSKILL_PHYSICAL_DAMAGE_RATIO);
			Assert.Equal(30, data.nSKILL_PHYSICAL_DAMAGE_ADD);

			// A null skill clears the values set by the earlier call.
			data.SkillDataSetting(null, 0);
			Assert.Equal(0, data.nSKILL_PHYSICAL_DAMAGE_ADD);
		}

		[Fact]
		public void Damage_IsAtLeastOneAndNothingWithoutASkill()
		{
			CharacterBase attacker = MakeNpc(MakeProp());
			NpcInfo.NpcProp tankProp = MakeProp();
			// With a defence of 1,000,000 the raw damage falls far below 1, so the first call
			// shows the floor of 1; with no skill the second call gives 0.
			tankProp.Npc_DefenseValue = 1000000;
			CharacterBase tank = MakeNpc(tankProp);
			SkillDataInfo.SkillInfo skill = MakeSkill(eAffectCode.ePHYSICAL_DAMAGE_RATIO, 1, 0f, eBuffType.eNONE, eBuff_Trait.eNONE);

			bool bCri = false;
			Assert.Equal(1.0, DamageManager.instance.DamageProcess(attacker.damageCalculationData, tank.damageCalculationData, skill, 0, ref bCri, (byte)eCharacter.eNPC, (byte)eCharacter.eNPC));
			Assert.Equal(0.0, DamageManager.instance.DamageProcess(attacker.damageCalculationData, tank.damageCalculationData, null, 0, ref bCri, (byte)eCharacter.eNPC, (byte)eCharacter.eNPC));
		}

		[Fact]
		public void Accuracy_IsClampedToCertainHitAndCertainMiss()
		{
			DamageCalculationData attacker = new DamageCalculationData();
			DamageCalculationData defender = new DamageCalculationData();
			attacker.fTOTAL_ACCURACY = 50;
			defender.fTOTAL_DODGE = 0;
			// The hit roll is random, so 50 rolls stand in for "every time": accuracy 50 against
			// dodge 0 always hits, and against dodge 150 it never does.
			for (int i = 0; i < 50; ++i)
			{
				Assert.True(DamageManager.instance.AccuracyValid(attacker, defender, null, 0));
			}

			defender.fTOTAL_DODGE = 150;
			for (int i = 0; i < 50; ++i)
			{
				Assert.False(DamageManager.instance.AccuracyValid(attacker, defender, null, 0));
			}
		}

		[Fact]
		public void TimedBuff_GoesOnTheFrameItsTimeIsUsedUp()
		{
			CharacterBase npc = MakeNpc(MakeProp());
			npc.m_BuffController.AddBuff(BuffController.CreateBuffFactory(npc, npc.m_BuffController, MakeSkill(eAffectCode.ePHYSICAL_DEFENSE_UP_RATIO, 20, 1.0f, eBuffType.eBUFF, eBuff_Trait.eNONE), 0));

			// The character counts its buffs down once a frame; 1.0 s is used up exactly after
			// two frames of 0.5 s (a time landing on 0 used to keep the buff for good).
			float fFrameTime = EngineHost.FrameTime;
			// The previous frame time is restored in finally, because FrameTime is engine state
			// that the other tests share.
			EngineHost.FrameTime = 0.5f;
			try
			{
				// The loop steps 0.5 s frames until at most 0.5 s of life is left, with a cap of 5
				// frames; the buff must still be active at that point.
				for (int i = 0; i < 5 && npc.m_BuffController.GetBuffDataAt(0) != null && npc.m_BuffController.GetBuffDataAt(0).m_fLifeTime > 0.5f; ++i)
				{
					EngineHost.Frame();
				}
				Assert.Equal(20, npc.m_BuffController.GetBuffDataValue(eAffectCode.ePHYSICAL_DEFENSE_UP_RATIO));

				// This last frame uses up the remaining time, and the buff and its +20% go in the
				// same frame.
				EngineHost.Frame();
				Assert.Null(npc.m_BuffController.GetBuffDataAt(0));
				Assert.Equal(0, npc.m_BuffController.GetBuffDataValue(eAffectCode.ePHYSICAL_DEFENSE_UP_RATIO));
			}
			finally
			{
				EngineHost.FrameTime = fFrameTime;
			}
			Assert.Equal(50f, npc.damageCalculationData.fTOTAL_DEFENSE, 3);
		}

		[Fact]
		public void MoveControl_DisablesMovingWhileTheBuffRuns()
		{
			CharacterBase npc = MakeNpc(MakeProp());
			SkillDataInfo.SkillInfo root = MakeSkill(eAffectCode.eROOTED_N, 0, 3f, eBuffType.eBUFF, eBuff_Trait.eNONE);
			// A buff_Move_Control of 2 adds to the move-disable count for as long as the buff
			// runs, and BuffEnd takes it back to 0.
			root.buff_Move_Control = 2;
			BuffData buff = BuffController.CreateBuffFactory(npc, npc.m_BuffController, root, 0);
			npc.m_BuffController.AddBuff(buff);
			Assert.True(npc.m_BuffController.GetCharDisable(BuffController.eBuffCharDisable.eMOVE) > 0);

			npc.m_BuffController.BuffEnd(buff);
			Assert.Equal(0, npc.m_BuffController.GetCharDisable(BuffController.eBuffCharDisable.eMOVE));
		}

		[Fact]
		public void Reaction_AirborneIsNotCutByDownButIsByPulling()
		{
			CharacterBase attacker = MakeNpc(MakeProp());
			CharacterBase npc = MakeNpc(MakeProp());
			BuffController controller = npc.m_BuffController;

			// The reactions are cast by a second NPC. Airborne is taken, a down cast while
			// airborne returns eNONE, and pulling still replaces it with eSUCCESS.
			Assert.Equal(BuffController.eBuffResult.eSUCCESS, controller.AddBuff(BuffController.CreateBuffFactory(attacker, controller, MakeSkill(eAffectCode.eAIRBORNE_N, 0, 2f, eBuffType.eDEBUFF, eBuff_Trait.eNONE), 0)));
			Assert.Equal(BuffController.eBuffResult.eNONE, controller.AddBuff(BuffController.CreateBuffFactory(attacker, controller, MakeSkill(eAffectCode.eDOWN_N, 0, 2f, eBuffType.eDEBUFF, eBuff_Trait.eNONE), 0)));
			Assert.Equal(BuffController.eBuffResult.eSUCCESS, controller.AddBuff(BuffController.CreateBuffFactory(attacker, controller, MakeSkill(eAffectCode.ePULLING_N, 0, 2f, eBuffType.eDEBUFF, eBuff_Trait.eNONE), 0)));
		}

		[Fact]
		public void Knockdown_OnAGuardingCharacterBreaksTheGuardInstead()
		{
			CharacterBase attacker = MakeNpc(MakeProp());
			CharacterBase npc = MakeNpc(MakeProp());
			npc.m_GuardState = SHIELDGUARD_STATE.eGUARDING;

			// On a guarding character the down is not applied as a down; it turns into a
			// guard-break reaction, which becomes the front reaction buff.
			npc.m_BuffController.AddBuff(BuffController.CreateBuffFactory(attacker, npc.m_BuffController, MakeSkill(eAffectCode.eDOWN_N, 0, 2f, eBuffType.eDEBUFF, eBuff_Trait.eNONE), 0));

			// ShieldGuard_Unlock of the guard break puts the guard down after marking it broken.
			Assert.NotEqual(SHIELDGUARD_STATE.eGUARDING, npc.m_GuardState);
			Assert.Equal(eAffectCode.eGUARDBREAK, npc.m_BuffController.FindFrontReActionBuff().m_AffectCode);
		}

		// A map's event area shows its hidden children to the first character that walks in, also after
		// a collider of another layer came first.
		[Fact]
		public void AMapEventAreaShowsItsChildrenToTheFirstCharacterIn()
		{
			GameObject area = new GameObject("area");
			GameObject child = new GameObject("event");
			child.transform.parent = area.transform;
			MapEventArea events = area.AddComponent<MapEventArea>();
			// Adding MapEventArea hides the child straight away, before any character has entered.
			Assert.False(child.activeSelf);

			// The arrow's collider keeps the default layer, so it does not count as a character
			// and the child stays hidden.
			events.OnTriggerEnter(new GameObject("arrow").AddComponent<BoxCollider>());
			Assert.False(child.activeSelf);
			GameObject hero = new GameObject("hero");
			// Only a collider on the "Character" layer shows the children.
			hero.layer = LayerMask.NameToLayer("Character");
			events.OnTriggerEnter(hero.AddComponent<BoxCollider>());
			Assert.True(child.activeSelf);
		}
	}
}
