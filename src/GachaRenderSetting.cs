using UnityEngine;

/// <summary>
/// The gacha show's own scene lighting, set on the GachaSystem prefab: when the show wakes it keeps
/// the scene's fog and ambient light and puts its own in their place; Restore gives the scene's back
/// when the show shuts down.
/// </summary>
public class GachaRenderSetting : MonoBehaviour
{
	[SerializeField]
	private bool m_bFog = false;
	[SerializeField]
	private Color m_AmbientLight = Color.white;

	private bool m_bSceneFog;
	private Color m_SceneAmbientLight;

	void Awake()
	{
		m_bSceneFog = RenderSettings.fog;
		m_SceneAmbientLight = RenderSettings.ambientLight;
		RenderSettings.fog = m_bFog;
		RenderSettings.ambientLight = m_AmbientLight;
	}

	public void Restore()
	{
		RenderSettings.fog = m_bSceneFog;
		RenderSettings.ambientLight = m_SceneAmbientLight;
	}
}
