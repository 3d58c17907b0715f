using UnityEngine;

/// <summary>
/// A dropped coin that flies to the local player once its drop animation has played, and tells
/// the caller when it arrives (the gold is then shown on the player).
/// </summary>
public class AniMoveDrop : MonoBehaviour
{
	public delegate void OnArrive();

	// 떨어지는 연출 후 플레이어에게 날아가기까지의 시간
	public float m_fWaitTime = 0.6f;
	public float m_fSpeed = 12.0f;
	// 이 거리 이내면 도착
	public float m_fArriveDistance = 0.3f;

	OnArrive m_OnArrive;
	float m_fTimer;
	bool m_bMove;

	public void Init(OnArrive p_OnArrive)
	{
		m_OnArrive = p_OnArrive;
		m_fTimer = m_fWaitTime;
		m_bMove = true;
	}

	void Update()
	{
		if (m_bMove == false)
		{
			return;
		}

		if (m_fTimer > 0)
		{
			m_fTimer -= Time.deltaTime;
			return;
		}

		Transform target = GetTarget();
		if (target == null)
		{
			Arrive();
			return;
		}

		Vector3 v3Goal = target.position + Vector3.up;
		transform.position = Vector3.MoveTowards(transform.position, v3Goal, m_fSpeed * Time.deltaTime);
		if (Vector3.Distance(transform.position, v3Goal) <= m_fArriveDistance)
		{
			Arrive();
		}
	}

	Transform GetTarget()
	{
		if (PlayerManager.instance.m_PlayerInfo == null || PlayerManager.instance.m_PlayerInfo.Count == 0)
		{
			return null;
		}
		GameObject player = PlayerManager.instance.m_PlayerInfo[0].playerObj;
		return player != null ? player.transform : null;
	}

	void Arrive()
	{
		m_bMove = false;
		OnArrive onArrive = m_OnArrive;
		m_OnArrive = null;
		gameObject.SetActive(false);
		if (onArrive != null)
		{
			onArrive();
		}
	}
}
