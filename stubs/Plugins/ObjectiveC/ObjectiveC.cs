// Stand-in for the iOS bridge plug-in's ObjectiveC namespace: the code imports it and calls nothing in it.
namespace ObjectiveC
{
	static class NamespaceMarker
	{
	}
}
