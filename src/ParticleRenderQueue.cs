/*
 * On Start, gives the material of every child particle renderer the render queue in m_nValue,
 * which defaults to 3000.
 */
using UnityEngine;

public class ParticleRenderQueue : MonoBehaviour
{
    [SerializeField]
    private int m_nValue = 3000;
    
    // Use this for initialization
	void Start ()
    {
        ParticleSystem[] arrayParticle = this.GetComponentsInChildren<ParticleSystem>();

        for(int i = 0; i < arrayParticle.Length; ++i)
        {
            arrayParticle[i].GetComponent<Renderer>().material.renderQueue = m_nValue;
        }
	}
}
