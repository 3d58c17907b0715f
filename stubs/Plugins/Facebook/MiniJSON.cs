// Stand-in for the Facebook SDK plug-in's Facebook.MiniJSON namespace: the code imports it and calls
// nothing in it (its JSON calls go to the MiniJSON stand-in).
namespace Facebook.MiniJSON
{
	static class NamespaceMarker
	{
	}
}
