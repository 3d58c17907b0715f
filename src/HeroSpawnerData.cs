using UnityEngine;

/// <summary>
/// A hero spawn point of a stage's spawn file (Data/MapToolFileBinFile).
/// </summary>
public class HeroSpawnerData
{
	public int m_nHeroSpawnerID;
	public int m_nHeroSpawnerGroup;
	public Vector3 m_v3Position;
	public Vector3 m_v3EulerAngles;
	public Vector3 m_v3LocalScale;
}
