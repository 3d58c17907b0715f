using UnityEngine;
using Colorful;

public class GachaTestCamera : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
    
    }
    
    // Update is called once per frame
    void Update ()
    {
    
    }

    /// <summary>
    /// Both Colorful components must be on this object, or GetComponent returns null and this
    /// throws.
    /// </summary>
    public void OnFX()
    {
        MotionBlur b = GetComponent<MotionBlur>();
        b.enabled = true;

        RadialBlur radial = GetComponent<RadialBlur>();
        radial.enabled = true;
    }
}
