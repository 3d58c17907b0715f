using UnityEngine;

/// <summary>
/// Sits on the scene's "SpotLightMove" object and keeps it, and the shaders' spot light
/// (_SpotPosition), on its target: the player's character that PlayerManager hands it.
/// </summary>
public class SpotLighter : MonoBehaviour
{
	public Transform m_transform;

	void LateUpdate()
	{
		if( m_transform == null ) {
			return;
		}

		Vector3 pos = m_transform.position;
		transform.position = pos;
		Shader.SetGlobalVector( "_SpotPosition", new Vector4( pos.x, pos.y, pos.z, 0.0f ) );
	}
}
