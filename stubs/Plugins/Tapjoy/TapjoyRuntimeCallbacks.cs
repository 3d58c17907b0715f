// Stand-in for the Tapjoy plug-in's TapjoyUnity.TapjoyRuntimeCallbacks: the component a game subclasses to
// hand the SDK values at run time (the user id for the offer provider).
using UnityEngine;

namespace TapjoyUnity
{
	public abstract class TapjoyRuntimeCallbacks : MonoBehaviour
	{
		public virtual string GetFyberUserId()
		{
			return string.Empty;
		}
	}
}
