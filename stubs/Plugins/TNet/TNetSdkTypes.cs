// Stand-in for the TNet SDK plug-in's TNetSdkTypes namespace: the code imports it and calls nothing in it.
namespace TNetSdkTypes
{
	static class NamespaceMarker
	{
	}
}
