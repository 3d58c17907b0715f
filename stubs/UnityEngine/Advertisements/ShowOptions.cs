// Stand-in for the engine's Unity Ads module (UnityEngine.Advertisements.ShowOptions): how a shown ad reports its end.
namespace UnityEngine.Advertisements
{
	public class ShowOptions
	{
		public System.Action<ShowResult> resultCallback { get; set; }
	}
}
