// Stand-in for UnityEngine.Shader: shaders are known by name only (Find gives a shader of that name);
// global properties are kept.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();
		static readonly List<string> s_Ids = new List<string>();
		static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();

		Shader(string name) { this.name = name; }

		public int renderQueue { get; set; } = 2000;
		public bool isSupported => true;
		public int maximumLOD { get; set; } = -1;
		public static int globalMaximumLOD { get; set; } = -1;

		public static Shader Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			// Any non-empty name yields a shader, while Unity's Find returns null for a shader it
			// does not have.
			if (!s_Shaders.TryGetValue(name, out var s) || !IsAlive(s)) s_Shaders[name] = s = new Shader(name);
			return s;
		}

		public static int PropertyToID(string name)
		{
			int i = s_Ids.IndexOf(name);
			if (i < 0) { s_Ids.Add(name); i = s_Ids.Count - 1; }
			return i;
		}
		internal static string NameOf(int id) => id >= 0 && id < s_Ids.Count ? s_Ids[id] : "#" + id;

		public static void SetGlobalFloat(string name, float value) => s_Globals[name] = value;
		public static void SetGlobalInt(string name, int value) => s_Globals[name] = (float)value;
		public static void SetGlobalColor(string name, Color value) => s_Globals[name] = value;
		public static void SetGlobalVector(string name, Vector4 value) => s_Globals[name] = value;
		public static void SetGlobalTexture(string name, Texture value) => s_Globals[name] = value;
		public static void SetGlobalMatrix(string name, Matrix4x4 value) => s_Globals[name] = value;
		public static float GetGlobalFloat(string name) => s_Globals.TryGetValue(name, out var v) && v is float f ? f : 0f;
		public static Color GetGlobalColor(string name) => s_Globals.TryGetValue(name, out var v) && v is Color c ? c : Color.clear;
		public static Vector4 GetGlobalVector(string name) => s_Globals.TryGetValue(name, out var v) && v is Vector4 c ? c : Vector4.zero;
		/// <summary>
		/// Keywords are not recorded, so enabling one here changes nothing later.
		/// </summary>
		public static void EnableKeyword(string keyword) { }
		public static void DisableKeyword(string keyword) { }
		public static void WarmupAllShaders() { }
	}
}
