using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using SkillDataInfo;
using BitStream;
using ObteVex;
using blame_messages;
/// <summary>
/// 스킬 데이터 로드 및 관리 
/// </summary>

public class SkillDataManager : BaseManager  
{

	#region ##### Const Var #####
    public const int CHAIN_INDEX = 0;
	public const int AVOID_ROLLING= 3;
	#endregion
    
    #region ##### Instance #####
	static SkillDataManager m_Instance = null;
	public static SkillDataManager instance
	{
		get
		{
			if (m_Instance == null)
			{
                if( MainManager.instance != null )
                {
					m_Instance = BaseManager.CreateManager(typeof(SkillDataManager).Name).AddComponent<SkillDataManager>();
                }
				else
				{
					m_Instance = new SkillDataManager();
				}
				
				m_Instance.Initialize();
			}
			return m_Instance;
		}
	}
    #endregion

	#region ##### Member Var 
	public Dictionary<int, int> m_SkillCodeDic			= null;
	public Dictionary<int, int> m_EffectCodeDic			= null;
    public Dictionary<uint, int> m_EffectSizeCodeDic    = null;
	private Dictionary<int, int> m_AnimCodeDic			= null;
    private Dictionary<int, int> m_ProjectTileCodeDic = null;
    public Dictionary<string, int> m_ProjectTileNameDic = null;	

	public Dictionary<int, List<SkillAttributeData>> AttributeDatas { get; private set; }
    #endregion

    #region 멀티 관련
    public Dictionary<int, blame_messages.SkillInfo> MySkills { get; private set; }
    public List<int> mySkillCodes { get; private set; }
    #endregion

    #region ##### Initialize #####

    public override void Initialize()
    {
        CExcelData_SKILL_DATA.instance.Create();
        CExcelData_SKILL_DATA.instance.MEMORYTEXT_Create();

        CExcelData_EFFECT_LIST.instance.Create();
        CExcelData_EFFECT_LIST.instance.MEMORYTEXT_Create();

        CExcelData_ANIMATION_LIST.instance.Create();
        CExcelData_ANIMATION_LIST.instance.MEMORYTEXT_Create();

        CExcelData_PROJECTILE_LIST.instance.Create();
        CExcelData_PROJECTILE_LIST.instance.MEMORYTEXT_Create();

        CExcelData_EFFECT_SIZE.instance.Create();
        CExcelData_EFFECT_SIZE.instance.MEMORYTEXT_Create();
        
        CExcelData_SKILL_ATTRIBUTE_DATA.instance.Create();
        CExcelData_SKILL_ATTRIBUTE_DATA.instance.MEMORYTEXT_Create();
#if !BACKEND_TEST
        m_SkillCodeDic = new Dictionary<int, int>();
        for (int i = 0; i < CExcelData_SKILL_DATA.instance.SKILL_DATABASE_nRecordCount; i++)
        {
            m_SkillCodeDic.Add((int)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_CODE(i), i);
        }

        m_EffectCodeDic = new Dictionary<int, int>();
        for (int i = 0; i < CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_nRecordCount; i++)
        {
            m_EffectCodeDic.Add((int)CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_ID(i), i);
        }

        m_AnimCodeDic = new Dictionary<int, int>();
        for (int i = 0; i < CExcelData_ANIMATION_LIST.instance.ANIMATION_LISTBASE_nRecordCount; i++)
        {
            m_AnimCodeDic.Add((int)CExcelData_ANIMATION_LIST.instance.ANIMATION_LISTBASE_GetEFFECT_ID(i), i);
        }

        m_ProjectTileCodeDic = new Dictionary<int, int>();
        for (int i = 0; i < CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_nRecordCount; i++)
        {
            m_ProjectTileCodeDic.Add((int)CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_ID(i), i);
        }

        AttributeDatas = new Dictionary<int, List<SkillAttributeData>>();
        for (int i = 0; i < CExcelData_SKILL_ATTRIBUTE_DATA.instance.STANCE_DATABASE_nRecordCount; ++i)
        {
            SkillAttributeData SkillAtt = new SkillAttributeData(i);

            if (AttributeDatas.ContainsKey(SkillAtt.SkillCode))
            {
                AttributeDatas[SkillAtt.SkillCode].Add(SkillAtt);
            }
            else
            {
                AttributeDatas.Add(SkillAtt.SkillCode, new List<SkillAttributeData>());
                AttributeDatas[SkillAtt.SkillCode].Add(SkillAtt);
            }
        }

        m_EffectSizeCodeDic = new Dictionary<uint, int>();
        for (int i = 0; i < CExcelData_EFFECT_SIZE.instance.EFFECT_SIZEBASE_nRecordCount; i++ )
        {
            m_EffectSizeCodeDic.Add((uint)CExcelData_EFFECT_SIZE.instance.EFFECT_SIZEBASE_GetEFFECT_ID(i), i);
        }
#endif
    }
    #endregion

    #region ##### Process #####
    public override void Process()
    {
        
    }

    #endregion

    #region ##### Destroy #####
    public override void Destroy()
    {
        base.Destroy();
    }
    #endregion

    #region ##### Load #####
    public CAttackInfo Load(int skill_idx)
    {
        if (!m_SkillCodeDic.ContainsKey(skill_idx))
        {
            return null;
        }
        
        CAttackInfo kSkillInfo  = new CAttackInfo();
		kSkillInfo.skillinfo = new SkillDataInfo.SkillInfo();

		List<List<string>> DataValuesList = new List<List<string>>();
		string[] DataValues = null;

        kSkillInfo.skillinfo.skill_Code			= (int)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_CODE(m_SkillCodeDic[skill_idx]);     // 스킬 코드
        kSkillInfo.skillinfo.nextSkill_index    = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetNEXT_SKILL(m_SkillCodeDic[skill_idx]);           // 후속 스킬 인덱스
		kSkillInfo.skillinfo.skill_Name			= CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_NAME(m_SkillCodeDic[skill_idx]);           // 스킬 명칭
		kSkillInfo.skillinfo.skill_History		= CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_HISTORY(m_SkillCodeDic[skill_idx]);         // 스킬 설명
		kSkillInfo.skillinfo.skill_Affect       = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_AFFECT(m_SkillCodeDic[skill_idx]);         // 스킬 툴팁
        kSkillInfo.skillinfo.class_Type         = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetCLASS_TYPE(m_SkillCodeDic[skill_idx]);           // 클래스 타입
        kSkillInfo.skillinfo.skill_lv           = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_LV(m_SkillCodeDic[skill_idx]);             // 획득 레벨
        kSkillInfo.skillinfo.req_Use_State	    = (eRequireUseState)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetREQUIRE_USE_STATE(m_SkillCodeDic[skill_idx]);		// 필수 스킬 조건
		kSkillInfo.skillinfo.skill_Type         = (eSkillActiveType)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_TYPE(m_SkillCodeDic[skill_idx]);         // 스킬 타입
		kSkillInfo.skillinfo.casting_Type       = (eCastingType)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetCASTING_TYPE(m_SkillCodeDic[skill_idx]);       // 시전 타입
		kSkillInfo.skillinfo.target_State		= (eTargetState)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetTARGET_STATE(m_SkillCodeDic[skill_idx]);     // 타켓 상태
		kSkillInfo.skillinfo.target_Type		= (eTargetType)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetTARGET_TYPE(m_SkillCodeDic[skill_idx]);       // 타켓 타입
		kSkillInfo.skillinfo.action_Type		= (eSkillActionType)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetACTION_TYPE(m_SkillCodeDic[skill_idx]);	// 입력 타입

		DataValues					            = GetDataValue( CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetCASTING_TIME(m_SkillCodeDic[skill_idx]), ",");      // 시전 시간

		kSkillInfo.skillinfo.casting_Time		= float.Parse(DataValues[0], System.Globalization.CultureInfo.InvariantCulture);
		kSkillInfo.skillinfo.casting_Time_Count	= int.Parse(DataValues[1]);

        kSkillInfo.skillinfo.skill_Cancel     = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_CANCEL(m_SkillCodeDic[skill_idx]);      // 스킬 사용 중 캔슬 유무
		kSkillInfo.skillinfo.hit_Cancel       = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetHIT_CANCEL(m_SkillCodeDic[skill_idx]);        // 피격시 캔슬 유무
		
		DataValues							= GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetHIT_ANI(m_SkillCodeDic[skill_idx]), ",");       // 피격 모션
		kSkillInfo.skillinfo.hit_Ani			= new List<int>();
		for (int i = 0; i < DataValues.Length; i++)
		{
			kSkillInfo.skillinfo.hit_Ani.Add(int.Parse(DataValues[i]));
		}
			
		kSkillInfo.skillinfo.coolTime           = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetCOOL_TIME(m_SkillCodeDic[skill_idx]);		// 스킬 쿨 타임
		kSkillInfo.skillinfo.default_coolTime	= kSkillInfo.skillinfo.coolTime;
		
		kSkillInfo.skillinfo.direction			= (eDirTypeSelect)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetDIRECTION(m_SkillCodeDic[skill_idx]);	// 사용 방향

        kSkillInfo.skillinfo.area_Size          = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetAREA_SIZE(m_SkillCodeDic[skill_idx]);       // 타격 범위
        kSkillInfo.skillinfo.area_Angle         = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetAREA_ANGLE(m_SkillCodeDic[skill_idx]);      // 타격 각도
        kSkillInfo.skillinfo.skill_Dist         = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_DISTANCE(m_SkillCodeDic[skill_idx]);      // 사용 거리
		kSkillInfo.skillinfo.dist_Range			= CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetDISTANCE_RANGE(m_SkillCodeDic[skill_idx]);        // 이동 가능 거리 (해당 거리 이하이면 타겟에게 이동 후 스킬 사용)

		kSkillInfo.skillinfo.system_Affect_Code		= new List<eAffectCode>();
		kSkillInfo.skillinfo.system_Affect_Value	= new List<int>();
		kSkillInfo.skillinfo.default_system_Affect_Value	= new List<int>();

		DataValuesList					= GetDataVlueArr(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSYSTEM_AFFECT(m_SkillCodeDic[skill_idx]));   // 스킬 효과
		for (int i = 0; i < DataValuesList.Count; i++)
		{
			kSkillInfo.skillinfo.system_Affect_Code.Add((eAffectCode)System.Enum.Parse(typeof(eAffectCode), "e" + DataValuesList[i][0]));
			kSkillInfo.skillinfo.system_Affect_Value.Add(int.Parse(DataValuesList[i][1]));
			kSkillInfo.skillinfo.default_system_Affect_Value.Add(int.Parse(DataValuesList[i][1]));
		}
		DataValuesList.Clear();

        DataValues = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSTOP_TIME(m_SkillCodeDic[skill_idx]), ",");                // 액션 스탑
		kSkillInfo.skillinfo.Stop_time = new List<float>();
		for (int i = 0; i < DataValues.Length; i++)
		{
			kSkillInfo.skillinfo.Stop_time.Add(float.Parse(DataValues[i], System.Globalization.CultureInfo.InvariantCulture));
		}

		kSkillInfo.skillinfo.link_Skill_Code	= new List<int>();
		kSkillInfo.skillinfo.link_Skill_Rate	= new List<int>();
		kSkillInfo.skillinfo.default_link_Skill_Rate	= new List<int>();

		DataValuesList					= GetDataVlueArr(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetLINK_SKILL(m_SkillCodeDic[skill_idx]));        // 연계가능 스킬 코드
		for (int i = 0; i < DataValuesList.Count; i++)
		{
			kSkillInfo.skillinfo.link_Skill_Code.Add(int.Parse(DataValuesList[i][0]));
			kSkillInfo.skillinfo.link_Skill_Rate.Add(int.Parse(DataValuesList[i][1]));
			kSkillInfo.skillinfo.default_link_Skill_Rate.Add(int.Parse(DataValuesList[i][1]));
		}
		DataValuesList.Clear();

        DataValues = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetCHAIN_CONDITION(m_SkillCodeDic[skill_idx]), ",");                 // 연계가능 타입
		kSkillInfo.skillinfo.chain_Condition = new List<int>();
		for (int i = 0; i < DataValues.Length; i++)
		{
			kSkillInfo.skillinfo.chain_Condition.Add(int.Parse(DataValues[i]));
		}

		kSkillInfo.skillinfo.chain_Affect_Code  = new List<int>();
		kSkillInfo.skillinfo.chain_Affect_Rate  = new List<int>();

		DataValuesList					= GetDataVlueArr(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetCHAIN_AFFCTE(m_SkillCodeDic[skill_idx]));     // 연계효과
		for (int i = 0; i < DataValuesList.Count; i++)
		{
			kSkillInfo.skillinfo.chain_Affect_Code.Add(int.Parse(DataValuesList[i][0]));
			kSkillInfo.skillinfo.chain_Affect_Rate.Add(int.Parse(DataValuesList[i][1]));
		}
		DataValuesList.Clear();

        kSkillInfo.skillinfo.buff_Type              = (eBuffType)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_TYPE(m_SkillCodeDic[skill_idx]);             // 버프 타입
		kSkillInfo.skillinfo.buff_trait             = (eBuff_Trait)CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_TRAIT(m_SkillCodeDic[skill_idx]);          // 버프 특성
		kSkillInfo.skillinfo.buff_Group             = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_GROUP(m_SkillCodeDic[skill_idx]);                       // 버프 그룹
		kSkillInfo.skillinfo.buff_Lv                = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_LV(m_SkillCodeDic[skill_idx]);                          // 버프 레벨
		
		DataValues								    = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_TIME(m_SkillCodeDic[skill_idx]), ",");     // 버프 지속 시간
		kSkillInfo.skillinfo.buff_Time              = new float[DataValues.Length];
		kSkillInfo.skillinfo.default_buff_Time      = new float[DataValues.Length];
		for (int i = 0; i < DataValues.Length; i++)
		{
			kSkillInfo.skillinfo.buff_Time[i] = float.Parse(DataValues[i], System.Globalization.CultureInfo.InvariantCulture);
			kSkillInfo.skillinfo.default_buff_Time[i]	= kSkillInfo.skillinfo.buff_Time[i];
		}
		
		kSkillInfo.skillinfo.buff_Dead              = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_DEAD(m_SkillCodeDic[skill_idx]);                        // 버프 - 죽음
		kSkillInfo.skillinfo.buff_LogOut            = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_LOGOUT(m_SkillCodeDic[skill_idx]);                      // 버프 - 로그 아웃
		kSkillInfo.skillinfo.buff_Stage_Out         = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_STAGE_OUT(m_SkillCodeDic[skill_idx]);                   // 버프 - 스테이지 아웃
		kSkillInfo.skillinfo.buff_Hit_Cancel        = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_HIT_CANCEL(m_SkillCodeDic[skill_idx]);                  // 버프 - 피격 시 제거
		
		kSkillInfo.skillinfo.buff_Atk_Control       = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_ATT_CONTROL(m_SkillCodeDic[skill_idx]);                 // 버프 - 공격 제어
		kSkillInfo.skillinfo.buff_Move_Control      = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_MOVE_CONTROL(m_SkillCodeDic[skill_idx]);                // 버프 - 이동 제어
		kSkillInfo.skillinfo.buff_Item_Control      = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_ITEM_CONTROL(m_SkillCodeDic[skill_idx]);                // 버프 - 아이템 제어
		kSkillInfo.skillinfo.buff_Skill_Control     = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_SKILL_CONTROL(m_SkillCodeDic[skill_idx]);               // 버프 - 스킬 제어
        
		kSkillInfo.skillinfo.skill_Icon             = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_ICON(m_SkillCodeDic[skill_idx]);                       // 스킬 아이콘 번호


		kSkillInfo.skillinfo.skill_Animation        = new List<int>();
		DataValues = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_ANIMATION(m_SkillCodeDic[skill_idx]), ",");           // 스킬 애니메이션
		for( int i = 0; i < DataValues.Length; i++  )
		{
			kSkillInfo.skillinfo.skill_Animation.Add(int.Parse(DataValues[i]));
		}

		kSkillInfo.skillinfo.skill_Sound			= new List<int>();
		DataValues = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_SOUND(m_SkillCodeDic[skill_idx]), ",");              // 스킬 사운드
		for( int i = 0; i < DataValues.Length; i++ )
		{
			kSkillInfo.skillinfo.skill_Sound.Add(int.Parse(DataValues[i]));
		}
        
		kSkillInfo.skillinfo.skill_Effect			= new List<int>();
		DataValues = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_EFFECT(m_SkillCodeDic[skill_idx]), ",");                // 스킬 이펙트
		for( int i = 0; i < DataValues.Length; i++ )
		{
			kSkillInfo.skillinfo.skill_Effect.Add(int.Parse(DataValues[i]));
		}

        kSkillInfo.skillinfo.skill_Hit_Effect = new List<int>();
		DataValues = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_HIT_EFFECT(m_SkillCodeDic[skill_idx]), ",");            // 스킬 타격 이펙트
		for (int i = 0; i < DataValues.Length; i++)
        {
            kSkillInfo.skillinfo.skill_Hit_Effect.Add(int.Parse(DataValues[i]));
        }

        kSkillInfo.skillinfo.Buff_Effect = new List<int>();
		DataValues = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetBUFF_EFFECT(m_SkillCodeDic[skill_idx]), ",");               // 버프 상태 이펙트
		for( int i = 0; i < DataValues.Length; i++ )
		{
			kSkillInfo.skillinfo.Buff_Effect.Add(int.Parse(DataValues[i]));
		}

        kSkillInfo.skillinfo.projectile_Speed = new List<float>();
		DataValues = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetPROJECTILE_SPEED(m_SkillCodeDic[skill_idx]), ",");        // 투사체가 날아가는 속도
		for( int i = 0; i < DataValues.Length; i++ )
		{
			kSkillInfo.skillinfo.projectile_Speed.Add(float.Parse(DataValues[i], System.Globalization.CultureInfo.InvariantCulture)/1000.0f);	// 테이블에 ms 단위로 들어있기 때문.
		}

		kSkillInfo.skillinfo.projectile_Effect = new List<int>();
		DataValues = GetDataValue(CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetPROJECTILE_EFFECT(m_SkillCodeDic[skill_idx]), ",");       // 투사체 프리팹
		for( int i = 0; i < DataValues.Length; i++ )
		{
            kSkillInfo.skillinfo.projectile_Effect.Add(int.Parse(DataValues[i]));
		}

		kSkillInfo.skillinfo.target_Chase			= CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetTARGET_CHASE(m_SkillCodeDic[skill_idx]);						// 타겟 추적 유무
        kSkillInfo.skillinfo.Guide_Effect = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetGUIDE_EFFECT(m_SkillCodeDic[skill_idx]);      // 가이드 이펙트

	    /////////////////////////////// Effect Info //////////////////////////////
	
		kSkillInfo.skillinfo.effBodyInfo			= new List<EffectResInfo>();
		for (int i = 0; i < kSkillInfo.skillinfo.skill_Effect.Count; i++)
		{
			int refID = kSkillInfo.skillinfo.skill_Effect[i];

            if (refID == 0)
                continue;

			kSkillInfo.skillinfo.effBodyInfo.Add(GetEffectResInfoByEffID(refID));
		}

		kSkillInfo.skillinfo.effBuffInfo = new List<EffectResInfo>();
		for (int i = 0; i < kSkillInfo.skillinfo.Buff_Effect.Count; i++)
		{
			int refID = kSkillInfo.skillinfo.Buff_Effect[i];

            if (refID == 0)
                continue;

            kSkillInfo.skillinfo.effBuffInfo.Add(GetEffectResInfoByEffID(refID));
		}

		kSkillInfo.skillinfo.effHitInfo = new List<EffectResInfo>();
		for (int i = 0; i < kSkillInfo.skillinfo.skill_Hit_Effect.Count; i++)
		{
			int refID = kSkillInfo.skillinfo.skill_Hit_Effect[i];

            if (refID == 0)
                continue;

			kSkillInfo.skillinfo.effHitInfo.Add(GetEffectResInfoByEffID(refID));
		}

		kSkillInfo.skillinfo.effProjectTileInfo = new List<EffectResInfo>();
		for( int i = 0; i < kSkillInfo.skillinfo.projectile_Effect.Count; i++ )
        {
            int refID = kSkillInfo.skillinfo.projectile_Effect[i];

            if (refID == 0)
                continue;

            EffectResInfo effectRes = new EffectResInfo((uint)CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_ID(m_ProjectTileCodeDic[refID]),
                                                            CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_INFO(m_ProjectTileCodeDic[refID]),
                                                                1,
                                                                    UtilManager.instance.SplitString("`", CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetEFFECT_TARGET_POSITION(m_ProjectTileCodeDic[refID])),
                                                                        (int)CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetEFFECT_ORPHAN(m_ProjectTileCodeDic[refID]),
                                                                            (byte)1);
            effectRes.bProjectile = true;
            effectRes.fEffectRadius = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_SCALE(m_ProjectTileCodeDic[refID]);
            kSkillInfo.skillinfo.effProjectTileInfo.Add(effectRes);
        }

        if (kSkillInfo.skillinfo.Guide_Effect != 0)
        {
            kSkillInfo.skillinfo.effGuideInfo = GetEffectResInfoByEffID(kSkillInfo.skillinfo.Guide_Effect);
        }

		//////////////////////////// Animation Info //////////////////////////////
		kSkillInfo.skillinfo.aniResInfo				= new List<AnimationResInfo>();
		for (int i = 0; i < kSkillInfo.skillinfo.skill_Animation.Count; i++)
		{
			int refID = kSkillInfo.skillinfo.skill_Animation[i];

            if (refID == 0)
                continue;

			kSkillInfo.skillinfo.aniResInfo.Add(new AnimationResInfo(
            CExcelData_ANIMATION_LIST.instance.ANIMATION_LISTBASE_GetEFFECT_ID(m_AnimCodeDic[refID]),
			CExcelData_ANIMATION_LIST.instance.ANIMATION_LISTBASE_GetANIMATION_NAME(m_AnimCodeDic[refID]),
			CExcelData_ANIMATION_LIST.instance.ANIMATION_LISTBASE_GetLOOP_TYPE(m_AnimCodeDic[refID])));
			
		}

		kSkillInfo.skillinfo.projectTileInfo	= new List<ProjectTileInfo>();
		for( int i = 0; i  < kSkillInfo.skillinfo.projectile_Effect.Count; i++ )
		{
            if (kSkillInfo.skillinfo.projectile_Effect[i] != 0)
            {
                ProjectTileInfo projectTileInfo = new ProjectTileInfo();
                projectTileInfo.id = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_ID(m_ProjectTileCodeDic[kSkillInfo.skillinfo.projectile_Effect[i]]);
                projectTileInfo.infoName = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_INFO(m_ProjectTileCodeDic[kSkillInfo.skillinfo.projectile_Effect[i]]);
                projectTileInfo.bLoop = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_LOOP(m_ProjectTileCodeDic[kSkillInfo.skillinfo.projectile_Effect[i]]);
                projectTileInfo.endName = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_END(m_ProjectTileCodeDic[kSkillInfo.skillinfo.projectile_Effect[i]]);
                projectTileInfo.effOrphan = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetEFFECT_ORPHAN(m_ProjectTileCodeDic[kSkillInfo.skillinfo.projectile_Effect[i]]);

                projectTileInfo.effTarget_position = UtilManager.instance.SplitString("`", CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetEFFECT_TARGET_POSITION(m_ProjectTileCodeDic[kSkillInfo.skillinfo.projectile_Effect[i]]));
                projectTileInfo.effScale = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_SCALE(m_ProjectTileCodeDic[kSkillInfo.skillinfo.projectile_Effect[i]]);
                projectTileInfo.scriptName = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetEFFECT_SCRIPT(m_ProjectTileCodeDic[kSkillInfo.skillinfo.projectile_Effect[i]]);
                projectTileInfo.DestroyTime = CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_DESTROY_TIME(m_ProjectTileCodeDic[kSkillInfo.skillinfo.projectile_Effect[i]]);
                projectTileInfo.eType = (ePROJECTILE_TYPE)CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_TYPE(m_ProjectTileCodeDic[kSkillInfo.skillinfo.projectile_Effect[i]]);

                string sAdditiveSkill = UtilManager.instance.SplitString("`", CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_ADDITIVESKILL(m_ProjectTileCodeDic[kSkillInfo.skillinfo.projectile_Effect[i]]));
                if( !string.IsNullOrEmpty(sAdditiveSkill) )
                {
                    projectTileInfo.AdditiveSkill = UtilManager.instance.SplitIntArr(",", sAdditiveSkill);
                }
                sAdditiveSkill = UtilManager.instance.SplitString("`", CExcelData_PROJECTILE_LIST.instance.PROJECTILE_LISTBASE_GetPROJECTILE_OPTION(m_ProjectTileCodeDic[kSkillInfo.skillinfo.projectile_Effect[i]]));
                if (!string.IsNullOrEmpty(sAdditiveSkill))
                {
                    projectTileInfo.Options = UtilManager.instance.SplitFloatArr(",", sAdditiveSkill);
                }
                kSkillInfo.skillinfo.projectTileInfo.Add(projectTileInfo);
            }
		}

		//////////////////////////// Icon Info //////////////////////////////
        int iconkey = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetSKILL_ICON(m_SkillCodeDic[skill_idx]);     // 스킬아이콘 key
        if (iconkey != 0)
        {
            int index = CDataManager.dyIconListSequenceIndex[(uint)iconkey];
            kSkillInfo.skillinfo.strAtlasName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetATLAS_NAME(index);
            kSkillInfo.skillinfo.strSpriteName = CExcelData_ICON_LIST.instance.ICON_LISTBASE_GetSPRITE_NAME(index);
        }

        if (CDataManager.dyPresentSkillEnchantData.ContainsKey(skill_idx))
        {
            kSkillInfo.skillinfo.nSkillGroup = CDataManager.dyPresentSkillEnchantData[skill_idx].usSkillGroup;
        }

        // stun, knockdown 시 상대 밀림 속도
        int attack_push = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetATTACK_PUSH(m_SkillCodeDic[skill_idx]);
        kSkillInfo.skillinfo.AttackPush = attack_push;

        // 클래스 버프 추가 여부
        int iAddClassBuff = CExcelData_SKILL_DATA.instance.SKILL_DATABASE_GetADD_CLASS_BUFF(m_SkillCodeDic[skill_idx]);
        kSkillInfo.skillinfo.AddClassBuff = iAddClassBuff;
        
        return kSkillInfo;
    }

    public void UpgradeSkillFromAtt(CAttackInfo p_SkillInfo, List<SkillAttributeData> p_SkillAtt)
    {
		if( p_SkillAtt == null )
        {
            return;
        }

        for( int i = 0; i < p_SkillAtt.Count; i++ )
        {
            if( p_SkillAtt[i].AttributeLevel == 0 )
            {
                continue;
            }

            eAffectCode aAffectCode = (eAffectCode)(byte)p_SkillAtt[i].AddAffectId;
            int iVal = (int)p_SkillAtt[i].AffectValue;

			switch( aAffectCode)
			{
				case eAffectCode.eBUFF_POWER_UP_RATIO:
				case eAffectCode.ePHYSICAL_DAMAGE_RATIO:
					for( int j = 0; j < p_SkillInfo.skillinfo.system_Affect_Value.Count; j++ )
					{
                        if (p_SkillInfo.skillinfo.system_Affect_Code[j] == aAffectCode)
						{
							float fOffset = (float)p_SkillInfo.skillinfo.default_system_Affect_Value[j];
							fOffset *= ((float)iVal/100.0f);
							p_SkillInfo.skillinfo.system_Affect_Value[j] = p_SkillInfo.skillinfo.default_system_Affect_Value[j] + (int)fOffset;
						}
					}
				break;

				case eAffectCode.eCOOL_TIME_RATIO:
					float fCoolTimeOffset = (float)p_SkillInfo.skillinfo.default_coolTime;
					fCoolTimeOffset *= ((float)iVal/100.0f);
					p_SkillInfo.skillinfo.coolTime = p_SkillInfo.skillinfo.default_coolTime - (int)fCoolTimeOffset;
				break;

				case eAffectCode.eBUFF_TIME_RATIO:
					float fBuffTimeOffset = (float)p_SkillInfo.skillinfo.default_buff_Time[0];
					fBuffTimeOffset *= ((float)iVal/100.0f);
					p_SkillInfo.skillinfo.buff_Time[0] = p_SkillInfo.skillinfo.default_buff_Time[0] + (float)(fBuffTimeOffset);
				break;

				case eAffectCode.eLINK_SKILL_RATE_ADD:
					for( int j = 0; j < p_SkillInfo.skillinfo.link_Skill_Rate.Count; j++ )
					{
						float fAddLinkRate = (float)p_SkillInfo.skillinfo.default_link_Skill_Rate[j];
						fAddLinkRate *= ((float)iVal/100.0f);
						p_SkillInfo.skillinfo.link_Skill_Rate[j]	= p_SkillInfo.skillinfo.default_link_Skill_Rate[j] + (int)fAddLinkRate;
					}
				break;

				case eAffectCode.eHP_RECOVERY_RATIO:
					CAttackInfo LinkedSkillInfo	= PlayerManager.instance.m_PlayerInfo[ PlayerManager.MYPLAYER_INDEX ].playerCharBase.GetAttackInfo( p_SkillInfo.skillinfo.link_Skill_Code[0] );
					if(LinkedSkillInfo == null)
                    {
                        return;
                    }
					for( int j = 0; j < LinkedSkillInfo.skillinfo.system_Affect_Value.Count; j++ )
					{
                        if (LinkedSkillInfo.skillinfo.system_Affect_Code[j] == aAffectCode)
						{
							LinkedSkillInfo.skillinfo.system_Affect_Value[j]	= LinkedSkillInfo.skillinfo.default_system_Affect_Value[j] + iVal;
						}
					}
				break;

				case eAffectCode.eHP_DRAIN_RATIO:
					LinkedSkillInfo				= PlayerManager.instance.m_PlayerInfo[ PlayerManager.MYPLAYER_INDEX ].playerCharBase.GetAttackInfo( p_SkillInfo.skillinfo.link_Skill_Code[0] );
					if(LinkedSkillInfo == null)
                    {
                        return;
                    }
					for( int j = 0; j < LinkedSkillInfo.skillinfo.system_Affect_Value.Count; j++ )
					{
                        if (LinkedSkillInfo.skillinfo.system_Affect_Code[j] == aAffectCode)
						{
							LinkedSkillInfo.skillinfo.system_Affect_Value[j]	= LinkedSkillInfo.skillinfo.default_system_Affect_Value[j] + iVal;
						}
					}
				break;
			}
        }
    }

    public void InitSkillFromAtt(CAttackInfo p_SkillInfo, List<SkillAttributeData> p_SkillAtt)
    {
        if (p_SkillAtt == null)
        {
            return;
        }

        for (int i = 0; i < p_SkillAtt.Count; i++)
        {
            // 레벨이 1부터 시작 0은 적용안시킴.
            if (p_SkillAtt[i].AttributeLevel == 0)
            {
                continue;
            }

            eAffectCode aAffectCode = (eAffectCode)(byte)p_SkillAtt[i].AddAffectId;
            int iVal = (int)p_SkillAtt[i].AffectValue;
            CAttackInfo LinkedSkillInfo;
            switch (aAffectCode)
            {
                case eAffectCode.eBUFF_POWER_UP_RATIO:
                case eAffectCode.ePHYSICAL_DAMAGE_RATIO:
                    for (int j = 0; j < p_SkillInfo.skillinfo.system_Affect_Value.Count; j++)
                    {
                        if (p_SkillInfo.skillinfo.system_Affect_Code[j] == aAffectCode)
                        {
                            p_SkillInfo.skillinfo.system_Affect_Value[j] = p_SkillInfo.skillinfo.default_system_Affect_Value[j];
                        }
                    }
                    break;

                case eAffectCode.eCOOL_TIME_RATIO:
                    p_SkillInfo.skillinfo.coolTime = p_SkillInfo.skillinfo.default_coolTime;
                    break;

                case eAffectCode.eBUFF_TIME_RATIO:
                    p_SkillInfo.skillinfo.buff_Time[0] = p_SkillInfo.skillinfo.default_buff_Time[0];
                    break;

                case eAffectCode.eLINK_SKILL_RATE_ADD:
                    for (int j = 0; j < p_SkillInfo.skillinfo.link_Skill_Rate.Count; j++)
                    {
                        p_SkillInfo.skillinfo.link_Skill_Rate[j] = p_SkillInfo.skillinfo.default_link_Skill_Rate[j];
                    }
                    break;

                case eAffectCode.eHP_RECOVERY_RATIO:
                    LinkedSkillInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.GetAttackInfo(p_SkillInfo.skillinfo.link_Skill_Code[0]);
                    if (LinkedSkillInfo == null)
                    {
                        return;
                    }
                    for (int j = 0; j < LinkedSkillInfo.skillinfo.system_Affect_Value.Count; j++)
                    {
                        if (LinkedSkillInfo.skillinfo.system_Affect_Code[j] == aAffectCode)
                        {
                            LinkedSkillInfo.skillinfo.system_Affect_Value[j] = LinkedSkillInfo.skillinfo.default_system_Affect_Value[j];
                        }
                    }
                    break;

                case eAffectCode.eHP_DRAIN_RATIO:
                    LinkedSkillInfo = PlayerManager.instance.m_PlayerInfo[PlayerManager.MYPLAYER_INDEX].playerCharBase.GetAttackInfo(p_SkillInfo.skillinfo.link_Skill_Code[0]);
                    if (LinkedSkillInfo == null)
                    {
                        return;
                    }
                    for (int j = 0; j < LinkedSkillInfo.skillinfo.system_Affect_Value.Count; j++)
                    {
                        if (LinkedSkillInfo.skillinfo.system_Affect_Code[j] == aAffectCode)
                        {
                            LinkedSkillInfo.skillinfo.system_Affect_Value[j] = LinkedSkillInfo.skillinfo.default_system_Affect_Value[j];
                        }
                    }
                    break;
            }
        }

    }

    public EffectResInfo GetEffectResInfoByEffID(int refID)
    {
        if (m_EffectCodeDic.ContainsKey(refID))
        {
            int index = m_EffectCodeDic[refID];
            EffectResInfo eff = new EffectResInfo(
            (uint)CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_ID(index),
                CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_NAME(index),
                    (uint)CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_KEY_ID(index),
                        UtilManager.instance.SplitString("`", CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_TARGET_POSITION(index)),
                            (int)CExcelData_EFFECT_LIST.instance.EFFECT_LISTBASE_GetEFFECT_ORPHAN(index),
                                (byte)1);
            return eff;
        }
        return null;
    }

    public eREACTION_TYPE GetReactionType(eAffectCode p_Code)
    {
        switch (p_Code)
        {
            case eAffectCode.eSTUNNED_N: return eREACTION_TYPE.eSTUNNED;
            
            case eAffectCode.eKNOCK_BACK_N: return eREACTION_TYPE.eKNOCKBACK;
            case eAffectCode.eKNOCKBACK_INT: return eREACTION_TYPE.eKNOCKBACK_INT;
            case eAffectCode.eKNOCKBACK_INT_2: return eREACTION_TYPE.eKNOCKBACK_INT_2;
            case eAffectCode.eDOWN_N: return eREACTION_TYPE.eKNOCKDOWN;
            case eAffectCode.eAIRBORNE_N: return eREACTION_TYPE.eAIRBONE;
            case eAffectCode.ePULLING_N: return eREACTION_TYPE.ePULLING;
            case eAffectCode.ePUSHING: return eREACTION_TYPE.ePUSHING;

            case eAffectCode.eSCREW: return eREACTION_TYPE.eSCREW;
            case eAffectCode.eGUARDBREAK: return eREACTION_TYPE.eGUARDBREAK;
            case eAffectCode.eSTANDUP: return eREACTION_TYPE.eSTANDUP;
            case eAffectCode.ePANIC_N: return eREACTION_TYPE.ePANIC;
            case eAffectCode.eFROZEN_N: return eREACTION_TYPE.eFROZEN;

            default: return eREACTION_TYPE.ePHYGICAL_DAMAGE;
        }
    }
	public string GetAnimationClipName( int p_iAnimationIndex )
	{
		return		CExcelData_ANIMATION_LIST.instance.ANIMATION_LISTBASE_GetANIMATION_NAME(m_AnimCodeDic[p_iAnimationIndex]);
	}

    public Dictionary<int, int> skillCodeDic
    {
        get { return m_SkillCodeDic; }
        set { m_SkillCodeDic = value; }
    }
    #endregion

     #region 멀티 관련

    public void SetMySkillInfo(List<blame_messages.SkillInfo> skillInfos)
    {
        MySkills = new Dictionary<int,blame_messages.SkillInfo>();
        mySkillCodes = new List<int>();

        for( int i = 0; i < skillInfos.Count; i++)
        {
            if (skillInfos[i].id != 0)
            {
                MySkills.Add((int)skillInfos[i].id, skillInfos[i]);
                mySkillCodes.Add((int)skillInfos[i].id);
            }
        }
    }

    public List<SkillAttributeData> GetMySkillAttribute(int nSkillCode)
    {
        List<SkillAttributeData> attributeDatas = new List<SkillAttributeData>();
        
        for (int i = 0; i < AttributeDatas[nSkillCode].Count; i++)
        {
            if (AttributeDatas[nSkillCode][i].AttributePos == 1)
            {
                if (MySkills[nSkillCode].first == AttributeDatas[nSkillCode][i].AttributeLevel)
                {
                    attributeDatas.Add(AttributeDatas[nSkillCode][i]);
                }
            }
            else if (AttributeDatas[nSkillCode][i].AttributePos == 2)
            {
                if (MySkills[nSkillCode].second == AttributeDatas[nSkillCode][i].AttributeLevel)
                {
                    attributeDatas.Add(AttributeDatas[nSkillCode][i]);
                }
            }
            else if (AttributeDatas[nSkillCode][i].AttributePos == 3)
            {
                if (MySkills[nSkillCode].third == AttributeDatas[nSkillCode][i].AttributeLevel)
                {
                    attributeDatas.Add(AttributeDatas[nSkillCode][i]);
                }
            }
            else if (AttributeDatas[nSkillCode][i].AttributePos == 4)
            {
                if (MySkills[nSkillCode].fourth == AttributeDatas[nSkillCode][i].AttributeLevel)
                {
                    attributeDatas.Add(AttributeDatas[nSkillCode][i]);
                }
            }
        }
        return attributeDatas;
    }

    public Dictionary<long, blame_messages.SkillInfo> SortSkillBySlot(PlayerStanceInfo stanceInfo)
    {
        Dictionary<long, blame_messages.SkillInfo> skillSlots = new Dictionary<long, blame_messages.SkillInfo>();
        Dictionary<int, blame_messages.SkillInfo>.Enumerator e = MySkills.GetEnumerator();
        while (e.MoveNext())
        {
            blame_messages.SkillInfo skill = e.Current.Value;
            if (skill.stance == stanceInfo.m_nStanceType)
            {
                skillSlots.Add(skill.slot_no, skill);
            }
        }
        return skillSlots;
    }
	
	public float GetEffectSize(uint p_iEffectID, uint p_iSize)
    {
        if( m_EffectSizeCodeDic.ContainsKey(p_iEffectID) )
        {
            switch( p_iSize )
            {
                case 0: return CExcelData_EFFECT_SIZE.instance.EFFECT_SIZEBASE_GetSIZE_1(m_EffectSizeCodeDic[p_iEffectID]);
                case 1: return CExcelData_EFFECT_SIZE.instance.EFFECT_SIZEBASE_GetSIZE_2(m_EffectSizeCodeDic[p_iEffectID]);
                case 2: return CExcelData_EFFECT_SIZE.instance.EFFECT_SIZEBASE_GetSIZE_3(m_EffectSizeCodeDic[p_iEffectID]);
                case 3: return CExcelData_EFFECT_SIZE.instance.EFFECT_SIZEBASE_GetSIZE_4(m_EffectSizeCodeDic[p_iEffectID]);
                case 4: return CExcelData_EFFECT_SIZE.instance.EFFECT_SIZEBASE_GetSIZE_5(m_EffectSizeCodeDic[p_iEffectID]);
                case 5: return CExcelData_EFFECT_SIZE.instance.EFFECT_SIZEBASE_GetSIZE_5(m_EffectSizeCodeDic[p_iEffectID]);
            }
        }
        return 1.0f;
    }
    

    public void SetSortCurrentSkillSlot(PlayerStanceInfo StanceInfo)
    {
        PlayerInfo playerInfo = PlayerManager.instance.m_PlayerInfo[0];
        Dictionary<long, blame_messages.SkillInfo> StanceSkillSlot = SortSkillBySlot(StanceInfo);
        for (int i = 0; i < 4; i++)
        {
            if (StanceSkillSlot.ContainsKey(i + 1))
            {
                playerInfo.curSkillSlots[i] = StanceSkillSlot[i + 1].id;
            }
        }
    }
    #endregion

    #region ##### Private Method #####
    private string[] GetDataValue(string data, string delimCh)
    {
		string[] DataValues = null;
		string SplitChar	= null;

        SplitChar   = UtilManager.instance.SplitString("`", data);
        DataValues  = UtilManager.instance.SplitStringArr(delimCh, SplitChar);
		return DataValues;
    }

    private List<List<string>> GetDataVlueArr(string data)
    {
        List<List<string>> Datas = new List<List<string>>();

        string[] SplitData = null;
        SplitData = GetDataValue(data, "|");
        for (int i = 0; i < SplitData.Length; i++)
        {
            Datas.Add(UtilManager.instance.SplitStringArr(",", SplitData[i]).ToList());
        }

        return Datas;
    }
    #endregion
}
