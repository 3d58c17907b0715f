/*
 * Empty component whose Awake does nothing.
 */
using UnityEngine;

public class UI_Option_Layer1 : MonoBehaviour
{
    void Awake()
    {
    }


}
