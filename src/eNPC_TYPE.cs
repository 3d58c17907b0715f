/// <summary>
/// eKILL_NPC counts kills by these types.
/// </summary>
public enum eNPC_TYPE
{
  eNONE,
  eMONSTER,
  eNPC,
  eDESTROYABLE_OBJ,     // 파괴 가능 object 
  eZONEWALL_OBJ,        // 움직이는 구역공격 방벽 object(WARDING.csv 이용)
  // 이 구조는 Main Stage Type(ModeInfo.txt)에 의한 컨트롤에 의해서 만들어진 Object 라고 생각하시면 됩니다.

}
