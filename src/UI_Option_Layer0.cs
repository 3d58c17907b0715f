/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class UI_Option_Layer0 : MonoBehaviour
{
	void Start()
	{
	
	}
	
	void Update()
	{
	
	}
}
