using UnityEngine;

/// <summary>
/// The lighting of the gacha show: while it is on, the scene's fog is off and the ambient light is
/// the show's own. Restore gives the scene back the settings it had before.
/// </summary>
public class GachaRenderSetting : MonoBehaviour
{
	public Color m_colAmbientLight = Color.white;

	private bool m_bSceneFog;
	private Color m_colSceneAmbientLight;
	private bool m_bApplied;

	void Awake()
	{
		m_bSceneFog = RenderSettings.fog;
		m_colSceneAmbientLight = RenderSettings.ambientLight;

		RenderSettings.fog = false;
		RenderSettings.ambientLight = m_colAmbientLight;
		m_bApplied = true;
	}

	public void Restore()
	{
		if (m_bApplied == false)
		{
			return;
		}

		RenderSettings.fog = m_bSceneFog;
		RenderSettings.ambientLight = m_colSceneAmbientLight;
		m_bApplied = false;
	}
}
