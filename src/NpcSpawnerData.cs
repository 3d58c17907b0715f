using UnityEngine;

/// <summary>
/// An NPC spawn point (or, for groups under 200, a way point) of a stage's spawn file
/// (Data/MapToolFileBinFile).
/// </summary>
public class NpcSpawnerData
{
	public int m_nSpawnerID;
	public int m_nNpcSpawnerGroup;
	public int m_nNpcCode;
	public int m_nFreeActivityRadius_cm;
	public int m_nAIGroupID;
	public Vector3 m_v3Position;
	public Vector3 m_v3EulerAngles;
	public Vector3 m_v3LocalScale;
}
