// Stand-in for UnityEngine.Mesh, MeshFilter, BoneWeight and CombineInstance: mesh data kept in
// arrays; CombineMeshes really appends the meshes (vertices moved by each instance's matrix).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

		public Mesh() { name = ""; }

		/// <summary>
		/// Mesh arrays are handed out and stored by reference here, so editing a returned array
		/// changes the mesh; Unity copies them on every get and set.
		/// </summary>
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector4[] tangents { get; set; } = new Vector4[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Vector2[] uv2 { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public Color32[] colors32 { get; set; } = new Color32[0];
		public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];
		public Matrix4x4[] bindposes { get; set; } = new Matrix4x4[0];
		public Bounds bounds { get; set; }
		public int vertexCount => vertices.Length;
		public bool isReadable => true;

		public int subMeshCount
		{
			get => m_SubMeshes.Count;
			set { while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]); if (value < m_SubMeshes.Count) m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value); }
		}
		public int[] triangles
		{
			get { var all = new List<int>(); foreach (var s in m_SubMeshes) all.AddRange(s); return all.ToArray(); }
			set { m_SubMeshes = new List<int[]> { (int[])(value ?? new int[0]).Clone() }; }
		}
		public int[] GetTriangles(int submesh) => (int[])m_SubMeshes[submesh].Clone();
		public int[] GetIndices(int submesh) => GetTriangles(submesh);
		/// <summary>
		/// A submesh index past the end grows subMeshCount here, whereas Unity rejects it with an
		/// error.
		/// </summary>
		public void SetTriangles(int[] tris, int submesh) { subMeshCount = Math.Max(subMeshCount, submesh + 1); m_SubMeshes[submesh] = (int[])tris.Clone(); }

		public void Clear() { vertices = new Vector3[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; boneWeights = new BoneWeight[0]; m_SubMeshes = new List<int[]> { new int[0] }; }
		public void RecalculateBounds()
		{
			if (vertices.Length == 0) { bounds = new Bounds(); return; }
			var b = new Bounds(vertices[0], Vector3.zero);
			foreach (var v in vertices) b.Encapsulate(v);
			bounds = b;
		}
		/// <summary>
		/// Only allocates zero vectors, whereas Unity computes the normals from the triangles.
		/// </summary>
		public void RecalculateNormals() { normals = new Vector3[vertices.Length]; }
		public void MarkDynamic() { }
		/// <summary>
		/// Ignores its argument, so isReadable stays true, unlike Unity, where passing true makes
		/// the mesh data unreadable from scripts.
		/// </summary>
		public void UploadMeshData(bool markNoLongerReadable) { }
		public void Optimize() { }

		internal void CopyFrom(Mesh m)
		{
			vertices = (Vector3[])m.vertices.Clone(); normals = (Vector3[])m.normals.Clone(); uv = (Vector2[])m.uv.Clone();
			colors = (Color[])m.colors.Clone(); boneWeights = (BoneWeight[])m.boneWeights.Clone(); bindposes = (Matrix4x4[])m.bindposes.Clone();
			m_SubMeshes = m.m_SubMeshes.ConvertAll(s => (int[])s.Clone());
			bounds = m.bounds;
		}

		public void CombineMeshes(CombineInstance[] combine) => CombineMeshes(combine, true, true);
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) => CombineMeshes(combine, mergeSubMeshes, true);
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			var verts = new List<Vector3>(); var norms = new List<Vector3>(); var uvs = new List<Vector2>();
			var subs = new List<List<int>>();
			foreach (var ci in combine)
			{
				if (ci.mesh == null) continue;
				int baseIndex = verts.Count;
				foreach (var v in ci.mesh.vertices) verts.Add(useMatrices ? ci.transform.MultiplyPoint3x4(v) : v);
				foreach (var n in ci.mesh.normals) norms.Add(useMatrices ? ci.transform.MultiplyVector(n) : n);
				uvs.AddRange(ci.mesh.uv);
				var tris = ci.mesh.m_SubMeshes[Math.Min(ci.subMeshIndex, ci.mesh.subMeshCount - 1)];
				if (mergeSubMeshes) { if (subs.Count == 0) subs.Add(new List<int>()); }
				else subs.Add(new List<int>());
				foreach (var t in tris) subs[subs.Count - 1].Add(t + baseIndex);
			}
			vertices = verts.ToArray(); normals = norms.ToArray(); uv = uvs.ToArray();
			m_SubMeshes = subs.Count == 0 ? new List<int[]> { new int[0] } : subs.ConvertAll(s => s.ToArray());
			RecalculateBounds();
		}
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;
		public Mesh sharedMesh { get => m_Mesh; set => m_Mesh = value; }
		/// <summary>
		/// Returns the shared mesh itself, whereas Unity hands back its own copy of the shared mesh
		/// the first time.
		/// </summary>
		public Mesh mesh { get => m_Mesh ??= new Mesh(); set => m_Mesh = value; }
	}

	public struct BoneWeight
	{
		public int boneIndex0 { get; set; }
		public int boneIndex1 { get; set; }
		public int boneIndex2 { get; set; }
		public int boneIndex3 { get; set; }
		public float weight0 { get; set; }
		public float weight1 { get; set; }
		public float weight2 { get; set; }
		public float weight3 { get; set; }
	}

	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 center { get; set; }
		public Vector3 extents { get; set; }
		public Vector3 size { get => extents * 2f; set => extents = value * 0.5f; }
		public Vector3 min { get => center - extents; set => SetMinMax(value, max); }
		public Vector3 max { get => center + extents; set => SetMinMax(min, value); }
		public void SetMinMax(Vector3 min, Vector3 max) { extents = (max - min) * 0.5f; center = min + extents; }
		public void Encapsulate(Vector3 point) => SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
		public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }
		public void Expand(float amount) => extents += new Vector3(amount, amount, amount) * 0.5f;
		public bool Contains(Vector3 p) { var a = min; var b = max; return p.x >= a.x && p.y >= a.y && p.z >= a.z && p.x <= b.x && p.y <= b.y && p.z <= b.z; }
		public bool Intersects(Bounds b) { var a0 = min; var a1 = max; var b0 = b.min; var b1 = b.max; return a0.x <= b1.x && a1.x >= b0.x && a0.y <= b1.y && a1.y >= b0.y && a0.z <= b1.z && a1.z >= b0.z; }
		public Vector3 ClosestPoint(Vector3 p) => Vector3.Max(min, Vector3.Min(max, p));
		public float SqrDistance(Vector3 p) => (ClosestPoint(p) - p).sqrMagnitude;
	}
}
