using System.Collections.Generic;

namespace SkillDataInfo
{
	/// <summary>
	/// An effect of EFFECT_LIST (or a projectile of PROJECTILE_LIST) as a skill uses it: id, prefab
	/// name, key id, the bone it attaches to, whether it stays behind when its owner moves (orphan),
	/// how many instances to keep, and the instances made from it.
	/// </summary>
	public class EffectResInfo
	{
		public uint unEffectID;
		public string strEffectName;
		public uint unEffectKeyID;
		public string strTargetPosition;
		public int nOrphan;
		public byte byInstanceCount;

		public bool bProjectile;
		public float fEffectRadius;
		public List<EffectObjInfo> m_EffObjList = new List<EffectObjInfo>();

		public EffectResInfo(uint p_unEffectID, string p_strEffectName, uint p_unEffectKeyID, string p_strTargetPosition, int p_nOrphan, byte p_byInstanceCount)
		{
			unEffectID = p_unEffectID;
			strEffectName = p_strEffectName;
			unEffectKeyID = p_unEffectKeyID;
			strTargetPosition = p_strTargetPosition;
			nOrphan = p_nOrphan;
			byInstanceCount = p_byInstanceCount;
			fEffectRadius = 1.0f;
		}
	}
}
