/*
 * On Start, gives the material of every child MeshRenderer the render queue in m_nValue, which
 * defaults to 3000.
 */
using UnityEngine;

public class RendererRenderQueue : MonoBehaviour
{
    [SerializeField]
    private int m_nValue = 3000;

    // Use this for initialization
	void Start ()
    {
        MeshRenderer[] arrayRenderer = this.GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < arrayRenderer.Length; ++i)
        {
            arrayRenderer[i].GetComponent<Renderer>().material.renderQueue = m_nValue;
        }
	}
}
