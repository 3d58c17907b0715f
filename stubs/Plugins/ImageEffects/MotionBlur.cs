// Stand-in for the engine's standard image effect MotionBlur: a camera effect that keeps its on/off state;
// nothing is drawn here.
using UnityEngine;

public class MotionBlur : MonoBehaviour
{
}
