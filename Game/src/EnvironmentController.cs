/*
 * Registers itself as the shared instance holding each height level's platforms, which path
 * building searches for jump nodes.
 */
using UnityEngine;

public class EnvironmentController : MonoBehaviour 
{
	public static EnvironmentController instance;
	public GameObject[] GroundPlatform;
	public GameObject[] Level1Platforms;
	public GameObject[] Level2Platforms;
	public GameObject[] Level3Platforms;
	// Use this for initialization
	void Awake ()
	{
		instance = this;
	}

}
