using UnityEngine;

/// <summary>
/// eCLEAR is 0 and means the mission is claimable, not that it was already claimed. eHAVE_CLEARED
/// means it was already claimed.
/// </summary>
public enum eMISSION_CLEAR_STATE
{
  eCLEAR,         // 클리어하지 않았으면서, 다 채운상황
  eNOT_CLEAR,     // 아직 요구치 안채웠음.
  eHAVE_CLEARED,  // 이미 클리어 했음.
}
