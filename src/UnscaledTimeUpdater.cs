/*
 * Advances child particle systems by hand while the game's time scale is zero, so their effects
 * keep playing during a pause.
 */
using UnityEngine;

public class UnscaledTimeUpdater : MonoBehaviour
{
    ParticleSystem[] m_arrayParticles;

    void Start()
    {
        // Passing true includes inactive children, so systems that are disabled at Start are still
        // stepped later.
        m_arrayParticles = transform.GetComponentsInChildren<ParticleSystem>(true);
    }

    void Update()
    {
        if (Time.timeScale > 0.0f)
            return;

        foreach (ParticleSystem kParticle in m_arrayParticles)
        {
            // Nested systems are already in the array, so withChildren is false to keep them from
            // advancing twice per frame, and restart is false to keep each system's progress.
            kParticle.Simulate(Time.unscaledDeltaTime, false, false);
        }
    }
}
