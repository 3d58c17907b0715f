/*
 * Adds no members to BaseUIComponent.
 */
using UnityEngine;

public class UI_DungeonsLobby : BaseUIComponent
{
}
