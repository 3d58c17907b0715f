// Stand-in for the TNet SDK plug-in's TNetSdk namespace: the code imports it and calls nothing in it.
namespace TNetSdk
{
	static class NamespaceMarker
	{
	}
}
