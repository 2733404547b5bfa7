/*
 * Hides the attached object's renderer on wake, leaving the object itself active.
 */
using UnityEngine;

public class MatOff : MonoBehaviour 
{
	void Awake()
	{
		transform.renderer.enabled = false;
	}
}
