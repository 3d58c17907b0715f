// Stand-in for the engine's scene-wide render settings and batching (RenderSettings, FogMode,
// StaticBatchingUtility, LightmapSettings, QualitySettings): values that are kept; batching does nothing.
namespace UnityEngine
{
	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity { get; set; } = 0.01f;
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; } = 300f;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static float ambientIntensity { get; set; } = 1f;
		public static Material skybox { get; set; }
	}

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public static class StaticBatchingUtility
	{
		/// <summary>
		/// Both overloads have empty bodies, so no meshes are combined. Unity merges the static
		/// meshes under the root into batches.
		/// </summary>
		public static void Combine(GameObject staticBatchRoot) { }
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
		public static int antiAliasing { get; set; }
		public static int pixelLightCount { get; set; } = 4;
		public static int masterTextureLimit { get; set; }
		public static float shadowDistance { get; set; } = 40f;
		public static int GetQualityLevel() => s_Level;
		public static void SetQualityLevel(int index) => s_Level = index;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) => s_Level = index;
		public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int s_Level = 3;
	}
}
