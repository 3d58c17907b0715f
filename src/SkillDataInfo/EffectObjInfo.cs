using UnityEngine;

namespace SkillDataInfo
{
	/// <summary>
	/// One live instance of an effect (a buff, hit or projectile effect): its object and play state.
	/// </summary>
	public class EffectObjInfo
	{
		public GameObject m_EffPrefab;
		public ParticleSystem m_EffPS;
		public bool m_bLooping;
		public bool m_bIsPlaying;
		public float m_fPlayTime;
		public float m_fLifeTime;
	}
}
