/*
 * An empty BaseUIComponent subclass that adds no members or behaviour of its own.
 */
using UnityEngine;

public class UI_TransparencyBlock : BaseUIComponent
{
}
