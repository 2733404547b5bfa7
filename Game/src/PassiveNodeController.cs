using UnityEngine;

public class PassiveNodeController : MonoBehaviour 
{

	//set
	public static PassiveNodeController instance;
	public GameObject[] passiveNodes;
	// Use this for initialization
	void Awake () {
		instance = this;
	}
	
	void Start () 
	{
		//load all the passive nodes
		passiveNodes = GameObject.FindGameObjectsWithTag("PassiveNode");
	}
	
}
