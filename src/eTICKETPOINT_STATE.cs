/*
 * View states 0 to 3 whose AP, CP, LP, GP order matches the first four values of
 * eDUNGEONPOINT_TYPE.
 */
using UnityEngine;

public enum eTICKETPOINT_STATE
{
  eVIEW_AP = 0,
  eVIEW_CP,
  eVIEW_LP,
  eVIEW_GP,
}
