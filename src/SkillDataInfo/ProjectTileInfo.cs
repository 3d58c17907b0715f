using System.Collections.Generic;

namespace SkillDataInfo
{
	/// <summary>
	/// A projectile of PROJECTILE_LIST as a skill fires it: the flying and end effects, scale, life,
	/// the script that moves it, the skills it adds on hit and its options.
	/// </summary>
	public class ProjectTileInfo
	{
		public uint id;
		public string infoName;
		public ePROJECTILE_TYPE eType;
		public byte bLoop;
		public string endName;
		public float effScale;
		public float DestroyTime;
		public string scriptName;
		public byte effOrphan;
		public string effTarget_position;
		public int[] AdditiveSkill;
		public float[] Options;
		public List<EffectObjInfo> pTileObjList = new List<EffectObjInfo>();
		public List<EffectObjInfo> pTileEndObjList = new List<EffectObjInfo>();
	}
}
