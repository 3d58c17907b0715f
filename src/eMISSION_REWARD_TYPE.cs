using UnityEngine;

/// <summary>
/// eAP and eCOIN both equal 2, so converting to a string or switching on the value cannot tell them
/// apart.
/// </summary>
public enum eMISSION_REWARD_TYPE
{
  eGOLD = 1,             // 골드(cash_item으로 자동) +
  eAP = 2,               // 어비스 포인트 (변경 : 골드) 
  eCOIN = 2,             // 어비스 포인트 (초기)
  eCASH = 3,             // 캐쉬, 구슬.
  eFRIENDSPOINT = 4,     // 친구 포인트
  eITEM = 5,             // 무기/방어구
  eGACHA = 6,            // 뽑기권
  ePOTION = 7,            // 포션
}
