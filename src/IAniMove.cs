/*
 * Contract for an object that exposes its GameObject, a speed and a string id.
 */
using UnityEngine;


public interface IAniMove
{
    GameObject gameObj { get; }

    float speed { get; }
    
    string id { get; }
}
