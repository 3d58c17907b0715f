using System;

////////////////////////////////////////////////////////////////////////////////
// 미션 종류 eDAILY       = 1,         // 일일      ; Daily
//           eNORMAL      = 4,         // 통상       ; Normal
//           eACHIEVEMENT = 9,         // 업적 탭   ; Achievement
////////////////////////////////////////////////////////////////////////////////
public enum eMISSION_TYPE
{
  /// <summary>
  /// The values are sparse, so do not iterate them as a range.
  /// </summary>
  eDAILY        = 1,   
  eNORMAL       = 4,
  eACHIEVEMENT  = 9,
}

////////////////////////////////////////////////////////////////////////////////
// 미션 목표
////////////////////////////////////////////////////////////////////////////////
public enum eMISSION_KIND
{
  // 던전 계열

  // 싱글던전에서 클리어한 횟수, 갯수 상관 없음
  // FInish 될 경우, 육성 던전 스테이지 갯수로 카운트 됨
  // 다만 될 경우 잘못된 통계가 인식될 수 있는 위험요소가 있어 분리 함
	eCLEAR_SINGLE_DUNGEON = 11,

  // 레이드 입장 횟수. 
  // Sweeps 로는 증가 하지 않음.
	eTRIED_RAID = 12,

  // 레이드 클리어 횟수. 
  // 글로벌 레이드일 경우에도 모든 몬스터 잡아줘야 클리어로 인정.
  // Sweeps 로는 증가 하지 않음.
	eCLEAR_RAID = 13,

  // 어비스/일일 던전 클리어 횟수 
  // 클리어 리스트 미정으로, 구분을 함.
  eCLEAR_DAILY_DUNGEON = 14, 

  // 금화 던전 클리어 횟수 
  eCLEAR_GOLD_DUNGEON = 15, 

  // 시련의 던전 클리어 횟수
  eCLEAR_TRIAL_DUNGEON = 16,

  // PVP 진입 회수
  eTRIED_PVP = 17,
  
  // 자유 토벌에 진입 회수
  eTRIED_FREEFIGHT = 18,  
  
  // PVP 승리 회수
  eWIN_PVP = 19,        
  
  // 자유 토벌 몬스터 || NPC 처치 회수
  eKILL_FREEFIGHT = 20,    
  
  // PVP 결과 N 연승
  eWINSTREAK_PVP = 21,        

  // GAME에서 NPC 처치 횟수
  // eNPC_TYPE.eNONE       = 0,
  // eNPC_TYPE.eMONSTER    = 1, <= 몬스터
  // eNPC_TYPE.eNPC        = 2, <= NPC
  // eNPC_TYPE.eDESTROYABLE_OBJ  = 3, <= 파괴 가능 오브젝트
  // eNPC_TYPE.eZONEWALL_OBJ     = 4: <= 구역 방벽
  eKILL_NPC = 22,   // NPC Type 에 포함된 NPC 타입만 카운팅 됨.

  // GAME에서 보스 몬스터를 처치한 횟수(Class 보스 이상)
	eKILL_BOSS = 23,

  // GAME에서 스킬을 사용한 횟수
	eUSED_SKILL = 24,

  // 아이템 획득한 횟수
	eGET_ITEM = 25,

  // 아이템(방어구, 무기)를 강화/방어(별) 획득 횟수
	eTOUGHEN_ITEM = 26,

  // 아이템 승급 횟수
	ePROMOTION_ITEM = 27,

  // _싱글던전 Point + (System 획득으로만)
	eGAIN_GOLD = 28,

  // LobbyHero 의 Level 도달
  // Level마다 정해진 값으로 체크 됨.
	eREACHED_LEVEL = 29,

  // 미니샵 구매 회수(구매시, 총 몇번 구매하는지가 갱신이나 Log로 기록.
	eUSE_SINGLEDUNGEON_MINISHOP = 30,

  // 특정(TID) 스테이지 Clear
  // PARAM[0] = TID(년도 ~ 해당 스테이지 최종값)
  // PARAM[1] = 몇번 클리어 하는지의 Limit Set
	eCLEAR_SPECIFIC_SINGLE_DUNGEON =31,

  // 특정(TID) 스토리 Clear
  // PARAM[0] = TID(년도 ~ 해당 스테이지 최종값)
  // PARAM[1] = 몇번 클리어 하는지의 Limit Set
	eCLEAR_SPECIFIC_SCENARIO_DUNGEON = 32,

  // 특정(TID) 시련 Clear
  // PARAM[0] = TID(년도 ~ 해당 스테이지 최종값)
  // PARAM[1] = 몇번 클리어 하는지의 Limit Set
	eCLEAR_SPECIFIC_TRIAL_DUNGEON = 33,

  // 특정(TID) 보스 처치
  // PARAM[0] = TID(년도 ~ 해당 스테이지 최종값)
  // PARAM[1] = 몇번 처치 하는지의 Limit Set
	eKILL_SPECIFIC_BOSS = 34,

  // 특정(TID) 보스 처치
  // PARAM[0] = TID(년도 ~ 해당 스테이지 최종값)
  // PARAM[1] = 몇번 처치 하는지의 Limit Set
	eKILL_SPECIFIC_RAIDBOSS = 35,

  // 특정(TID) 아이템 획득
  // PARAM[0] = 강화 수치, PARAM[1] = 승급수치, 
  // PARAM[2] = TID(년도 ~ 해당 아이템 최종 숫자값)
  // PARAM[3] = 몇번 획득 하는지의 Limit Set
	eGET_SPECIFIC_LEVELLED_ITEM = 36,

  // 일일 미션 Clear (일반 미션이 아닌, 그 외 미션 클리어 시)
  // PARAM[0] = TID(0 제외 년도 ~ 해당 아이템 최종 숫자값)
  // PARAM[1] = 몇번 클리어 하는지의 Limit Set
	eCLEAR_DAILY_MISSION = 37,

  // 특정(TID) 주간 미션 Clear
  // PARAM[0] = TID(0 제외 년도 ~ 해당 주 시작일 숫자값(20180805 & 20180812 & 20180819 등))
  // PARAM[1] = 몇번 클리어 하는지의 Limit Set
	eCLEAR_WEEKLY_MISSION = 38,

	// 친구 소원들어준 횟수
	eHELP_FRIEND = 39,

	// 누적 로그인 횟수
	eLOGIN_CONSECUTIVE_DAY = 40,

	// 부활 횟수(GameFlowController 에서 처리)
	eREBIRTH_TIME = 41,

  // 펫 들인 횟수
  eGET_PET = 42,    // PARAM[0] = TID(0 제외 년도 ~ 해당 아이템 최종 숫자값)

  /// <summary>
  /// Each ad-view count tier is a separate kind, not one kind with a count parameter.
  /// </summary>
  eVIEW_VIDEO_ADS_5 = 45,   // 비디오 광고 5회 시청
  eVIEW_VIDEO_ADS_10 = 46,   // 비디오 광고 10회 시청
  eVIEW_VIDEO_ADS_20 = 47,   // 비디오 광고 20회 시청
  eVIEW_VIDEO_ADS_30 = 48,   // 비디오 광고 30회 시청
  eVIEW_VIDEO_ADS_40 = 49,   // 비디오 광고 40회 시청
}
