// Stand-in for UnityEngine.Object: the base of every engine object (filled in by the engine stand-in).
namespace UnityEngine
{
	public class Object
	{
	}
}
