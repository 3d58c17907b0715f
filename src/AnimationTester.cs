/*
 * Two public methods with empty bodies, so calling either does nothing.
 */
using UnityEngine;

public class AnimationTester : MonoBehaviour
{
	public void HitPoint_Attack(int hit_Idx)
	{

	}

	public void FX()
	{
	}
}
