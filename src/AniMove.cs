using UnityEngine;

/// <summary>
/// The step forward a character makes during an attack (an animation event gives the distance and
/// the time): the character slides along its facing, and stops at the edge of the walkable area.
/// </summary>
public class AniMove : MonoBehaviour, IAniMove
{
	float m_fSpeed;
	float m_fRemainTime;
	Vector3 m_v3Direction;

	public GameObject gameObj { get { return gameObject; } }
	public float speed { get { return m_fSpeed; } }
	public string id { get { return gameObject.name; } }

	public bool IsMoving { get { return m_fRemainTime > 0; } }

	/// <summary>
	/// Moves p_goTarget forward by p_fDistance over p_fTime seconds (at once with no time).
	/// </summary>
	public void AttactMoveSet_Distance(GameObject p_goTarget, float p_fDistance, float p_fTime)
	{
		Transform tr = p_goTarget.transform;
		m_v3Direction = tr.forward;
		m_v3Direction.y = 0;
		m_v3Direction = m_v3Direction.normalized;

		if (p_fTime <= 0)
		{
			Step(p_fDistance);
			m_fRemainTime = 0;
			return;
		}
		m_fSpeed = p_fDistance / p_fTime;
		m_fRemainTime = p_fTime;
	}

	void Update()
	{
		if (m_fRemainTime <= 0)
		{
			return;
		}
		float fDelta = Mathf.Min(Time.deltaTime, m_fRemainTime);
		m_fRemainTime -= fDelta;
		Step(m_fSpeed * fDelta);
	}

	void Step(float p_fDistance)
	{
		Vector3 v3Goal = transform.position + m_v3Direction * p_fDistance;
		NavMeshHit hit;
		if (NavMesh.SamplePosition(v3Goal, out hit, 0.5f, 255))
		{
			v3Goal = hit.position;
		}
		transform.position = v3Goal;
	}
}
