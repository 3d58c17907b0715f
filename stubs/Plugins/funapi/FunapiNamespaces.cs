// Stand-in for the funapi client plug-in's namespaces that the game imports (using directives in
// NetworkManager) but calls nothing from: a namespace exists in Plugins.dll only through a type in it,
// so each holds one internal marker.
namespace funapi.common
{
	internal static class Namespace { }
}

namespace funapi.service
{
	internal static class Namespace { }
}

namespace funapi.service.multicast_message
{
	internal static class Namespace { }
}
