/*
 * Mouse control for the camera path animator cached in Start. Releasing the left button toggles
 * play and pause, and releasing the right button restarts the path from the beginning.
 */
using UnityEngine;

public class SimplePathControl : MonoBehaviour
{
    CameraPathBezierAnimator animator;

    void Start ()
    {
        animator = GetComponent<CameraPathBezierAnimator>();
    }

    void Update ()
    {
        if(Input.GetMouseButtonUp(0))
        {
            if(animator.isPlaying) animator.Pause();
            else animator.Play();
        }

        if(Input.GetMouseButtonUp(1))
        {
            animator.Seek(0.0f);
            if(!animator.isPlaying) animator.Play();
        }
    }
}
