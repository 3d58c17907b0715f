/*
 * Turns this object about its local Y axis while a press that began on it is dragged sideways.
 * Update starts a drag when IsMouseDown finds this transform, either by a ray through the UI
 * camera's point or, failing that, through the main camera. In the second case the hit also needs
 * a front CharacterBase and the MyLobby scene state. On each rolling frame, GetVector yields the
 * horizontal pixel movement since the last frame and DoRolling turns it into a rotation. A release
 * of the button or a second touch ends the drag.
 */
using UnityEngine;

public class CharacterDragRolling : MonoBehaviour
{
    enum eSTATE
    {
        ROLL = 0,
        STOP
    }

    /// <summary>
    /// Found in Awake by the "UICamera" tag; IsMouseDown and GetUIMousePosition depend on it.
    /// </summary>
    Camera m_uiCamera = null;

    private float m_fCurMouseX = 0;
    private float m_fPrevMouseX = 0;
    private eSTATE m_eState = eSTATE.STOP;
    /// <summary>
    /// A 5 pixel move in a 0.02 s frame rotates 5 × 0.02 × 20 = 2 degrees.
    /// </summary>
    private float m_fDragSpeed = 20f;

    void Awake()
    {
        m_uiCamera = GameObject.FindGameObjectWithTag("UICamera").GetComponent<Camera>();
    }
    void Update()
    {
        if (IsMouseDown() == true)
        {
            m_eState = eSTATE.ROLL;
            m_fCurMouseX = Input.mousePosition.x;
            // Both values start at the press position, so the first rolling frame gives zero
            // movement instead of a jump from an old position.
            m_fPrevMouseX = Input.mousePosition.x;
        }

        // Checked after the press test, so a press and release in the same frame leave the state
        // at STOP.
        if (IsMouseUp() == true || Input.touchCount == 2)
        {
            m_eState = eSTATE.STOP;
        }

        if (m_eState == eSTATE.ROLL)
        {
            float nVectorX = GetVector();
            DoRolling(nVectorX);
        }


    }

    /// <summary>
    /// Returns the X change since the last call and makes the current X the new baseline.
    /// </summary>
    private float GetVector()
    {
        // 초기화
        m_fCurMouseX = Input.mousePosition.x;

        // 벡터 구하기
        float result = (m_fCurMouseX - m_fPrevMouseX);

        // 업데이트
        m_fPrevMouseX = m_fCurMouseX;

        return result;
    }

    private void DoRolling(float fVectorX)
    {
        // The sign is flipped, so a rightward drag gives a negative angle about local up;
        // deltaTime scales the step by frame time.
        transform.Rotate(Vector3.up * -fVectorX * Time.deltaTime * m_fDragSpeed, Space.Self);
    }

    private bool IsMouseDown()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 v3MousePos = GetUIMousePosition();
            // The ray starts farClipPlane units behind the UI point and runs along +Z for twice
            // that distance, so it covers both sides of the point.
            RaycastHit[] hits = Physics.RaycastAll(v3MousePos - new Vector3(0, 0, m_uiCamera.farClipPlane),
                                                        new Vector3(0, 0, 10),
                                                        m_uiCamera.farClipPlane * 2.0f);

            for (int i = 0; i < hits.Length; ++i)
            {
                if (hits[i].transform == transform)
                {
                    return true;
                }
            }

            // A hit here counts only if it has a CharacterBase with m_bFront set, is this object,
            // and the scene is MyLobby.
            if (Camera.main != null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                hits = Physics.RaycastAll(ray.origin, ray.direction);
                for (int i = 0; i < hits.Length; i++)
                {
                    CharacterBase cInfo = hits[i].transform.GetComponent<CharacterBase>();
                    if (cInfo == null)
                        continue;

                    if (cInfo.m_bFront == true)
                    {
                        if (hits[i].transform == transform)
                        {
                            if (SceneManager.instance.GetCurSceneState() == SceneManager.eSCENE_STATE.MyLobby)
                                return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    private bool IsMouseUp()
    {
        if (Input.GetMouseButtonUp(0))
        {
            return true;
        }

        return false;
    }

    private Vector3 GetUIMousePosition()
    {
        Vector3 v3RetVal = Vector3.zero;
        Vector3 v3MousePos = Input.mousePosition;

        // Pixels become 0..1 viewport units, clamped at the edges; x = 960 on a 1920-wide screen
        // gives 0.5.
        v3MousePos.x = Mathf.Clamp01(v3MousePos.x / (float)Screen.width);
        v3MousePos.y = Mathf.Clamp01(v3MousePos.y / (float)Screen.height);

        v3RetVal = m_uiCamera.ViewportToWorldPoint(v3MousePos);

        return v3RetVal;
    }
}
