// Stand-in for UnityEngine.Camera (with CameraClearFlags, DepthTextureMode): a camera that draws
// nothing but keeps its settings and does the real projection math (world <-> screen/viewport, rays).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static readonly List<Camera> s_All = new List<Camera>();

		public Camera() { s_All.Add(this); }

		static List<Camera> Live() => s_All.FindAll(c => Object.IsAlive(c) && c.isActiveAndEnabled);

		public static Camera main => Live().Find(c => c.CompareTag("MainCamera"));
		/// <summary>
		/// Always the main camera here; Unity gives the camera that is currently rendering.
		/// </summary>
		public static Camera current => main;
		public static Camera[] allCameras => Live().ToArray();
		public static int allCamerasCount => Live().Count;
		public static int GetAllCameras(Camera[] cameras)
		{
			var l = Live();
			int n = System.Math.Min(l.Count, cameras.Length);
			for (int i = 0; i < n; i++) cameras[i] = l[i];
			return n;
		}

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public int eventMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public DepthTextureMode depthTextureMode { get; set; }
		public RenderingPath renderingPath { get; set; } = RenderingPath.UsePlayerSettings;
		public RenderTexture targetTexture { get; set; }
		public bool useOcclusionCulling { get; set; } = true;
		public bool allowHDR { get; set; }
		public bool hdr { get => allowHDR; set => allowHDR = value; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public Rect pixelRect
		{
			get { var r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); }
			set => rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height);
		}
		public int pixelWidth => (int)pixelRect.width;
		public int pixelHeight => (int)pixelRect.height;
		float? m_Aspect;
		public float aspect { get => m_Aspect ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); set => m_Aspect = value; }
		public void ResetAspect() => m_Aspect = null;
		/// <summary>
		/// Always zero here; Unity reports the camera's movement since the last frame.
		/// </summary>
		public Vector3 velocity => Vector3.zero;

		Matrix4x4? m_Projection;
		public Matrix4x4 projectionMatrix
		{
			get => m_Projection ?? (orthographic
				? Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane)
				: Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane));
			set => m_Projection = value;
		}
		public void ResetProjectionMatrix() => m_Projection = null;
		// camera space looks down -z
		public Matrix4x4 worldToCameraMatrix => Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix;
		public Matrix4x4 cameraToWorldMatrix => worldToCameraMatrix.inverse;

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var v = worldToCameraMatrix.MultiplyPoint3x4(position);
			var clip = projectionMatrix * new Vector4(v.x, v.y, v.z, 1f);
			float w = clip.w == 0f ? 1f : clip.w;
			return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float ndcX = position.x * 2f - 1f, ndcY = position.y * 2f - 1f;
			var inv = projectionMatrix.inverse;
			var p = inv * new Vector4(ndcX, ndcY, -1f, 1f);
			var dir = new Vector3(p.x / p.w, p.y / p.w, p.z / p.w);
			Vector3 camPoint;
			if (orthographic) camPoint = new Vector3(dir.x, dir.y, -position.z);
			else camPoint = dir * (position.z / -dir.z);
			return cameraToWorldMatrix.MultiplyPoint3x4(camPoint);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var v = WorldToViewportPoint(position);
			var r = pixelRect;
			return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position) => ViewportToWorldPoint(ScreenToViewportPoint(position));
		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			var r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}
		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			var r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}
		public Ray ViewportPointToRay(Vector3 position)
		{
			var near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			var far = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
			return new Ray(orthographic ? near : transform.position, orthographic ? far - near : near - transform.position);
		}
		public Ray ScreenPointToRay(Vector3 position) => ViewportPointToRay(ScreenToViewportPoint(position));

		/// <summary>
		/// Draws nothing.
		/// </summary>
		public void Render() { }
		/// <summary>
		/// Only the settings listed below are copied; Unity copies all camera settings and also
		/// matches the transform and layer to the other camera.
		/// </summary>
		public void CopyFrom(Camera other)
		{
			fieldOfView = other.fieldOfView; nearClipPlane = other.nearClipPlane; farClipPlane = other.farClipPlane;
			orthographic = other.orthographic; orthographicSize = other.orthographicSize; depth = other.depth;
			cullingMask = other.cullingMask; clearFlags = other.clearFlags; backgroundColor = other.backgroundColor; rect = other.rect;
		}
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	[System.Flags]
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

	public enum RenderingPath { UsePlayerSettings = -1, VertexLit = 0, Forward = 1, DeferredLighting = 2, DeferredShading = 3 }
}
