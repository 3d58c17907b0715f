/*
 * Plays the assigned particle effect and this object's AudioSource when a Player-tagged collider
 * enters the trigger, and stops both when any collider leaves.
 */
using UnityEngine;

public class ActivateEffects : MonoBehaviour
{
    public ParticleSystem particleEffect;
    
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            particleEffect.Play();
            GetComponent<AudioSource>().Play();
        }

    }

    void OnTriggerExit(Collider other)
    {
        particleEffect.Stop();
        GetComponent<AudioSource>().Stop();
    }
}
