/*
 * Drifts the object upward on the local Y axis at a constant speed.
 */
using UnityEngine;

/// <summary>
/// 임시
/// </summary>
public class DamageMove : MonoBehaviour
{
    private float m_fSpeed = 100f;

    void Update()
    {
        // 위로 이동
        transform.localPosition += (new Vector3(0.0f, 1.0f, 0.0f) * m_fSpeed * Time.deltaTime);
    }
}
