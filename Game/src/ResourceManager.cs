/*
 * Keeps the shared stock of meat, wood, leaf and stone, copies it into four UI texts after every
 * change, and places resource spawners. Each spawn picks a random free ResourceNode and a random
 * spawner prefab, marks the node as taken, hands the spawner this manager and its node, and
 * records it in curSpawners; spawners leave that list through RemoveSpawner. A new attempt is made
 * every 5 to 10 seconds, and nothing is placed while five spawners exist.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ResourceManager : MonoBehaviour
{
    public static ResourceManager instance;
    public int[] resourceCounts; //0 = meat, 1 = wood, 2 = leaf, 3 = stone

    /// <summary>
    /// Needs four Texts in the same order as resourceCounts, since UpdateDisplay indexes both
    /// arrays together.
    /// </summary>
    public Text[] resourceDisplays;

    public ResourceNode[] nodes;

    public GameObject[] spawners;
    public List<GameObject> curSpawners;

    private float spawnTimer;

    public UpgradeWeapon AxeUpgradeWeapon = new UpgradeWeapon (WeaponType.Axe, 2, 1, 3);
    public UpgradeWeapon SpearUpgradeWeapon = new UpgradeWeapon (WeaponType.Spear, 2, 3, 1);
    public UpgradeWeapon BowUpgradeWeapon = new UpgradeWeapon (WeaponType.Bow, 3, 1, 2);

    void Awake ()
    {
        instance = this;
    }

    void Start ()
    {
        InitResourceManager ();
    }

    void Update ()
    {
        if (spawnTimer > 0f) {
            spawnTimer -= Time.deltaTime;
        } else {
            AttemptSpawn ();
        }
    }

    public void IncreaseResource (ResourceType resourceType)
    {
        switch (resourceType) {
        case ResourceType.meat:
            resourceCounts [0]++;
            break;
        case ResourceType.wood:
            resourceCounts [1]++;
            break;
        case ResourceType.leaf:
            resourceCounts [2]++;
            break;
        case ResourceType.stone:
            resourceCounts [3]++;
            break;
        }
        UpdateDisplay ();

    }

    public int CurrentCount (ResourceType resourceType)
    {
        switch (resourceType) {
        case ResourceType.meat:
            return resourceCounts [0];
        case ResourceType.wood:
            return resourceCounts [1];
        case ResourceType.leaf:
            return resourceCounts [2];
        case ResourceType.stone:
            return resourceCounts [3];
        default:
            return 0;
        }
    }

    /// <summary>
    /// Counts are not clamped. Camp and CraftTableController compare CurrentCount before they call
    /// this.
    /// </summary>
    public void DecreaseResource (ResourceType resourceType, int amount)
    {
        switch (resourceType) {
        case ResourceType.meat:
            resourceCounts [0] -= amount;
            break;
        case ResourceType.wood:
            resourceCounts [1] -= amount;
            break;
        case ResourceType.leaf:
            resourceCounts [2] -= amount;
            break;
        case ResourceType.stone:
            resourceCounts [3] -= amount;
            break;
        }
        UpdateDisplay ();
    }

    public void UpdateDisplay ()
    {
        for (int i = 0; i < 4; i++) {
            resourceDisplays [i].text = resourceCounts [i].ToString ();
        }
    }

    public void RemoveSpawner (GameObject remove)
    {
        curSpawners.Remove (remove);
    }

    public void AttemptSpawn ()
    {
        if (curSpawners.Count < 5) {
            List<ResourceNode> availableSpawnNodes = new List<ResourceNode> ();

            for (int i = 0; i < nodes.Length; i++) {
                if (!nodes [i].hasSpawner) {
                    availableSpawnNodes.Add (nodes [i]);
                }
            }

            if (availableSpawnNodes.Count > 0) {

                int rand = Random.Range (0, availableSpawnNodes.Count);

                GameObject newObj = Instantiate (spawners [Random.Range (0, spawners.Length)], availableSpawnNodes [rand].transform.position, Quaternion.identity) as GameObject;
                // The node is flagged so that later attempts skip it.
                availableSpawnNodes [rand].hasSpawner = true;
                newObj.GetComponent<ResourceSpawner> ().InitResource (this, availableSpawnNodes [rand]);
                curSpawners.Add (newObj);
            }
        }

        // Integer Random.Range excludes 11, so the wait is a whole 5 to 10 seconds. The timer
        // resets even when nothing was spawned.
        spawnTimer = Random.Range (5, 11);
    }

    public void InitResourceManager ()
    {
        UpdateDisplay ();
        // Five attempts at start fill up to the cap at once, limited by how many nodes are free.
        for (int i = 0; i < 5; i++) {
            AttemptSpawn ();
        }
    }
}
