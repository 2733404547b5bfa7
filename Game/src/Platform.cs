using UnityEngine;

/// <summary>
/// Jump-up nodes lead onto this platform; jump-down nodes lead down onto it from the platforms
/// above.
/// </summary>
public class Platform : MonoBehaviour
{
	public AIPathNode[] JumpUpNodes;
	public AIPathNode[] JumpDownNodes;
}
