// Stand-in for the Colorful image-effects plug-in (Colorful.HueSaturationValue, Colorful.RadialBlur): camera
// effects that keep their shader and on/off state; nothing is drawn here.
using UnityEngine;

namespace Colorful
{
	public class HueSaturationValue : MonoBehaviour
	{
		public Shader Shader;
	}

	public class RadialBlur : MonoBehaviour
	{
	}
}
