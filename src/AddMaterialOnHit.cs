using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A buff effect drawn as a material over the character (ice, poison): while the buff lasts, the
/// effect's material is added on top of every renderer of the character; when it ends they get
/// their own materials back.
/// </summary>
public class AddMaterialOnHit : MonoBehaviour
{
	Dictionary<Renderer, Material[]> m_OriginalMaterials = new Dictionary<Renderer, Material[]>();
	float m_fRemainTime;

	/// <summary>
	/// Puts the material on p_Target's renderers for p_fLifeTime seconds (again from the start when
	/// it is already on).
	/// </summary>
	public void UpdateMaterial(Transform p_Target, float p_fLifeTime)
	{
		Renderer effectRenderer = GetComponent<Renderer>();
		if (p_Target == null || effectRenderer == null || effectRenderer.sharedMaterial == null)
		{
			return;
		}

		m_fRemainTime = p_fLifeTime;
		if (m_OriginalMaterials.Count > 0)
		{
			return;
		}

		Renderer[] renderers = p_Target.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; ++i)
		{
			if (renderers[i] == effectRenderer)
			{
				continue;
			}
			Material[] original = renderers[i].sharedMaterials;
			m_OriginalMaterials[renderers[i]] = original;

			Material[] overlaid = new Material[original.Length + 1];
			System.Array.Copy(original, overlaid, original.Length);
			overlaid[original.Length] = effectRenderer.sharedMaterial;
			renderers[i].sharedMaterials = overlaid;
		}
	}

	void Update()
	{
		if (m_OriginalMaterials.Count == 0)
		{
			return;
		}
		m_fRemainTime -= Time.deltaTime;
		if (m_fRemainTime <= 0)
		{
			Restore();
		}
	}

	void Restore()
	{
		foreach (KeyValuePair<Renderer, Material[]> pair in m_OriginalMaterials)
		{
			if (pair.Key != null)
			{
				pair.Key.sharedMaterials = pair.Value;
			}
		}
		m_OriginalMaterials.Clear();
	}

	void OnDisable()
	{
		Restore();
	}
}
