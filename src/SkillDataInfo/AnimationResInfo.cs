namespace SkillDataInfo
{
	/// <summary>
	/// An animation of ANIMATION_LIST as a skill uses it: id, clip name and loop type.
	/// </summary>
	public class AnimationResInfo
	{
		public uint unAnimationID;
		public string strAnimationName;
		public byte byLoopType;

		public AnimationResInfo(uint p_unAnimationID, string p_strAnimationName, byte p_byLoopType)
		{
			unAnimationID = p_unAnimationID;
			strAnimationName = p_strAnimationName;
			byLoopType = p_byLoopType;
		}
	}
}
