namespace ObteVex
{
	/// <summary>
	/// Base of the characters' AI components: a KSMono, so an AI lets go of what it holds in Destroy
	/// with SafeRelease and SafeClear.
	/// </summary>
	public abstract class CharacterAIBase : KSMono
	{
	}
}
