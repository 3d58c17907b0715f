// Stand-in for the BitStream plug-in's BitStream namespace: the code imports it and calls nothing in it.
namespace BitStream
{
	static class NamespaceMarker
	{
	}
}
