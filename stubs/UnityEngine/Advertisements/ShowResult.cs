// Stand-in for the engine's Unity Ads module (UnityEngine.Advertisements.ShowResult): how a shown ad ended.
namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}
}
