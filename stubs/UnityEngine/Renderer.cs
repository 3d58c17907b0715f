// Stand-in for UnityEngine.Renderer and its kinds (MeshRenderer, SkinnedMeshRenderer, LineRenderer,
// TrailRenderer, ParticleSystemRenderer): draw nothing; keep materials and settings. `material` gives
// this renderer's own copy of the shared material on first use, as the engine does.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material[] m_Shared = new Material[0];
		bool m_OwnMaterials;

		public bool enabled { get; set; } = true;
		/// <summary>
		/// In this stub isVisible is true whenever the renderer is enabled and its object is active
		/// in the hierarchy. In Unity it is true only while some camera sees the renderer.
		/// </summary>
		public bool isVisible => enabled && gameObject.activeInHierarchy;
		public int sortingOrder { get; set; }
		public int sortingLayerID { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool receiveShadows { get; set; } = true;
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
		public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; } = Rendering.ReflectionProbeUsage.BlendProbes;
		public Rendering.LightProbeUsage lightProbeUsage { get; set; } = Rendering.LightProbeUsage.BlendProbes;
		public bool useLightProbes { get; set; } = true;
		public int lightmapIndex { get; set; } = -1;
		/// <summary>
		/// This is always a zero-size box at the transform's position. Unity gives the world-space
		/// box around what the renderer draws.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, Vector3.zero);

		public Material sharedMaterial
		{
			get => m_Shared.Length > 0 ? m_Shared[0] : null;
			set { if (m_Shared.Length == 0) m_Shared = new Material[1]; m_Shared[0] = value; }
		}
		public Material[] sharedMaterials
		{
			get => (Material[])m_Shared.Clone();
			set { m_Shared = value == null ? new Material[0] : (Material[])value.Clone(); m_OwnMaterials = false; }
		}
		public Material material
		{
			get { MakeOwn(); return sharedMaterial; }
			set { sharedMaterial = value; m_OwnMaterials = true; }
		}
		public Material[] materials
		{
			get { MakeOwn(); return sharedMaterials; }
			set { m_Shared = value == null ? new Material[0] : (Material[])value.Clone(); m_OwnMaterials = true; }
		}

		void MakeOwn()
		{
			if (m_OwnMaterials) return;
			m_OwnMaterials = true;
			if (m_Shared.Length == 0) m_Shared = new[] { new Material((Shader)null) };
			for (int i = 0; i < m_Shared.Length; i++)
				m_Shared[i] = (object)m_Shared[i] == null ? new Material((Shader)null) : new Material(m_Shared[i]) { name = m_Shared[i].name + " (Instance)" };
		}
	}

	public class MeshRenderer : Renderer
	{
		public Mesh additionalVertexStreams { get; set; }
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];
		public Transform rootBone { get; set; }
		public SkinQuality quality { get; set; }
		public bool updateWhenOffscreen { get; set; }
		public Bounds localBounds { get; set; }
		/// <summary>
		/// This copies the shared mesh as it is, with no skinning applied, and does nothing when
		/// sharedMesh is null. Unity bakes a snapshot of the mesh as the bones currently pose it.
		/// </summary>
		public void BakeMesh(Mesh mesh) { if (sharedMesh != null) mesh.CopyFrom(sharedMesh); }
	}

	public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];
		public int positionCount { get => m_Positions.Length; set => Array.Resize(ref m_Positions, value); }
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public bool useWorldSpace { get; set; } = true;
		public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
		public Vector3 GetPosition(int index) => m_Positions[index];
		public void SetPositions(Vector3[] positions) => m_Positions = (Vector3[])positions.Clone();
		public void SetVertexCount(int count) => positionCount = count;
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public bool emitting { get; set; } = true;
		/// <summary>
		/// This body is empty, so it removes nothing. In Unity, Clear removes every point of the
		/// trail.
		/// </summary>
		public void Clear() { }
	}

	public class ParticleSystemRenderer : Renderer
	{
		public Mesh mesh { get; set; }
		public ParticleSystemRenderMode renderMode { get; set; }
	}

	public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4, None = 5 }
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
	public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1, BlendProbesAndSkybox = 2, Simple = 3 }
	public enum LightProbeUsage { Off = 0, BlendProbes = 1, UseProxyVolume = 2 }
}
