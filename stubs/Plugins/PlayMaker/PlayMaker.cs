// Stand-in for the PlayMaker plug-in's HutongGames.PlayMaker namespace: the code imports it and calls nothing in it.
namespace HutongGames.PlayMaker
{
	static class NamespaceMarker
	{
	}
}
