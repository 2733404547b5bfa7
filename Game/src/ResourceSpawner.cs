using UnityEngine;

/// <summary>
/// A tree or rock on a resource node. Each mining drops one of its resources; the last drop frees
/// the node, leaves the manager's list and removes the spawner.
/// </summary>
public class ResourceSpawner : MonoBehaviour
{
    public GameObject[] resources;
    public int resourceAmount = 3;

    private ResourceManager resourceManager;
    private ResourceNode resourceNode;

    public void InitResource (ResourceManager manager, ResourceNode node)
    {
        resourceManager = manager;
        resourceNode = node;
    }

    public void MineResource ()
    {
        // A fist and a projectile can both hit in the frame before the spawner goes.
        if (resourceAmount <= 0) {
            return;
        }
        resourceAmount--;

        GameObject drop = Instantiate (resources [Random.Range (0, resources.Length)], transform.position, Quaternion.identity) as GameObject;
        drop.rigidbody2D.velocity = new Vector2 (Random.Range (-60, 60), Random.Range (150, 200));

        if (resourceAmount == 0) {
            resourceNode.hasSpawner = false;
            resourceManager.RemoveSpawner (gameObject);
            Destroy (gameObject);
        }
    }
}
