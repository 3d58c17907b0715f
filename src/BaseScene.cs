/*
 * Empty MonoBehaviour base that SceneManager fetches from each loaded scene's UI root.
 */
using UnityEngine;

public class BaseScene : MonoBehaviour
{
    
}
