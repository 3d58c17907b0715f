// Stand-in for UnityEngine.Material: a shader and named properties (floats, colours, vectors,
// textures) that are kept and read back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, float> m_Floats = new Dictionary<string, float>();
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
		HashSet<string> m_Keywords = new HashSet<string>();
		int m_RenderQueue = -1;

		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? "Material"; }
		public Material(Material source) { CopyFrom(source); name = source.name; }
		public Material(string contents) { name = "Material"; }

		void CopyFrom(Material source)
		{
			shader = source.shader;
			m_Floats = new Dictionary<string, float>(source.m_Floats);
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
			m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
			m_Keywords = new HashSet<string>(source.m_Keywords);
			m_RenderQueue = source.m_RenderQueue;
		}

		internal override Object CloneAsset()
		{
			var m = new Material(this);
			return m;
		}

		public Shader shader { get; set; }
		public int renderQueue { get => m_RenderQueue >= 0 ? m_RenderQueue : (shader?.renderQueue ?? 2000); set => m_RenderQueue = value; }
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
		public string[] shaderKeywords { get { var a = new string[m_Keywords.Count]; m_Keywords.CopyTo(a); return a; } set => m_Keywords = new HashSet<string>(value ?? new string[0]); }
		/// <summary>
		/// Always 1 in this stub; in Unity this is the number of passes in the material's shader,
		/// which can differ.
		/// </summary>
		public int passCount => 1;

		/// <summary>
		/// True here only for a name that was set on this material through SetFloat, SetInt,
		/// SetColor, SetVector or SetTexture; Unity instead asks the shader whether it declares the
		/// property, so a property the shader declares but nobody set is false here and true in
		/// Unity.
		/// </summary>
		public bool HasProperty(string name) => m_Floats.ContainsKey(name) || m_Colors.ContainsKey(name) || m_Vectors.ContainsKey(name) || m_Textures.ContainsKey(name);
		public bool HasProperty(int id) => HasProperty(Shader.NameOf(id));

		public void SetFloat(string name, float value) => m_Floats[name] = value;
		public void SetFloat(int id, float value) => SetFloat(Shader.NameOf(id), value);
		public float GetFloat(string name) => m_Floats.TryGetValue(name, out var v) ? v : 0f;
		public float GetFloat(int id) => GetFloat(Shader.NameOf(id));
		public void SetInt(string name, int value) => SetFloat(name, value);
		public int GetInt(string name) => (int)GetFloat(name);
		public void SetColor(string name, Color value) => m_Colors[name] = value;
		public void SetColor(int id, Color value) => SetColor(Shader.NameOf(id), value);
		public Color GetColor(string name) => m_Colors.TryGetValue(name, out var v) ? v : Color.white;
		public Color GetColor(int id) => GetColor(Shader.NameOf(id));
		public void SetVector(string name, Vector4 value) => m_Vectors[name] = value;
		public void SetVector(int id, Vector4 value) => SetVector(Shader.NameOf(id), value);
		public Vector4 GetVector(string name) => m_Vectors.TryGetValue(name, out var v) ? v : Vector4.zero;
		public Vector4 GetVector(int id) => GetVector(Shader.NameOf(id));
		public void SetTexture(string name, Texture value) => m_Textures[name] = value;
		public void SetTexture(int id, Texture value) => SetTexture(Shader.NameOf(id), value);
		public Texture GetTexture(string name) => m_Textures.TryGetValue(name, out var v) ? v : null;
		public Texture GetTexture(int id) => GetTexture(Shader.NameOf(id));
		public void SetTextureOffset(string name, Vector2 value) => m_Offsets[name] = value;
		public Vector2 GetTextureOffset(string name) => m_Offsets.TryGetValue(name, out var v) ? v : Vector2.zero;
		public void SetTextureScale(string name, Vector2 value) => m_Scales[name] = value;
		public Vector2 GetTextureScale(string name) => m_Scales.TryGetValue(name, out var v) ? v : Vector2.one;
		public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);
		public void DisableKeyword(string keyword) => m_Keywords.Remove(keyword);
		public bool IsKeywordEnabled(string keyword) => m_Keywords.Contains(keyword);
		public void CopyPropertiesFromMaterial(Material mat) => CopyFrom(mat);
		/// <summary>
		/// Does nothing in this stub; Unity's SetPass activates the given shader pass for immediate
		/// drawing and returns whether it could.
		/// </summary>
		public void SetPass(int pass) { }
	}
}
