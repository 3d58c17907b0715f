using UnityEngine;

/// <summary>
/// Plays the particles under its object while the object is shown and stops them when it is
/// hidden, so a button's effect starts over each time the button lights up.
/// </summary>
public class ParticleTurnSwitch : MonoBehaviour
{
	void OnEnable()
	{
		ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
		for (int i = 0; i < particles.Length; ++i)
		{
			particles[i].Play();
		}
	}

	void OnDisable()
	{
		ParticleSystem[] particles = GetComponentsInChildren<ParticleSystem>(true);
		for (int i = 0; i < particles.Length; ++i)
		{
			particles[i].Stop();
		}
	}
}
