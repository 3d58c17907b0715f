/*
 * Declares an empty component that adds no state or behaviour to its object.
 */
using UnityEngine;

public class UI_BattleReward_Phase3 : MonoBehaviour
{
}
