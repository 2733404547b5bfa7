/*
 * A placement point whose flag tells ResourceManager it already holds a spawner.
 */
using UnityEngine;

public class ResourceNode : MonoBehaviour
{
	public bool hasSpawner;

	void Start ()
	{
	}

	void Update ()
	{
	}
}
