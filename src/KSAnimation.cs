using UnityEngine;

/// <summary>
/// Animation component of a character model; DPadMovePlayer looks it up on the character
/// controller's object.
/// </summary>
public class KSAnimation : MonoBehaviour
{
}
