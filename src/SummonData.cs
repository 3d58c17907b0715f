/// <summary>
/// The player's own state of one summon (NpcManager.m_PlayerSummonList): level, experience, grade,
/// equip slot, pieces owned and whether it is acquired or dead; its name and model scale.
/// </summary>
public class SummonData
{
	public int nContentIndex;
	public int ExpLevel;
	public double Exp;
	public int Grade;
	public bool Equip;
	public int EquipIdx;
	public bool Acquire;
	public bool isAcquire;
	public bool Die;
	public int nCount;
	public string m_PlayerSummonIconName;
	public string m_PlayerSummonName;
	public float m_PlayerSummonScale = 1f;
}
