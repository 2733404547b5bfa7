using UnityEngine;

/// <summary>
/// A point an AI walks to on its path; a Jump node launches it with jumpVelocity towards
/// nextPlatform. Drop nodes name the platform they start from in jumpDownFromPlatform.
/// </summary>
public class AIPathNode : MonoBehaviour
{
	public NodeType type;
	public Vector3 jumpVelocity;
	public GameObject nextPlatform;
	public GameObject jumpDownFromPlatform;
}
