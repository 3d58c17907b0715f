// Stand-in for the ootii camera plug-in's com.ootii.Cameras namespace: the code imports it and calls nothing in it.
namespace com.ootii.Cameras
{
	static class NamespaceMarker
	{
	}
}
