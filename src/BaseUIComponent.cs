/*
 * Empty MonoBehaviour base under which SceneManager keeps each created UI component.
 */
using UnityEngine;

public class BaseUIComponent : MonoBehaviour
{

}
