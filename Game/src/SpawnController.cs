/*
 * During play, runs three separate countdowns that spawn creatures at random spawn points, parent
 * them under spawnParent and start their AI from the point's first node and platform. Two kinds
 * are capped by maxSpawns and maxSpawnsTri, while passive spawns have no cap. Each wait gets
 * shorter as DayCycle's day count grows.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnController : MonoBehaviour
{
    public static SpawnController instance;

    public int maxSpawns = 2;
    public float timeBetweenSpawns = 150f;
    /// <summary>
    /// The first creature of this kind appears after 60 s; later gaps are based on
    /// timeBetweenSpawns.
    /// </summary>
    private float currentTimeBetween = 60f;

    public int maxSpawnsTri = 1;
    public float timeBetweenSpawnsTri = 240f;
    private float currentTimeBetweenTri = 180f;

    public SpawnPointController[] spawnPoints;

    public GameObject veloObj;
    public GameObject triObj;
    public GameObject passiveCreature;
    public GameObject spawnParent;

    private int currentSpawns = 0;
    private int currentSpawnsTri = 0;

    private float timeBetweenPassiveSpawns = 40f;
    private float curTimeBetweenPassive = 40f;

    void Awake ()
    {
        instance = this;
    }

    void Update ()
    {
        if (GameController.instance.gameState == GameState.Game) {
            SpawnUpdate ();
            SpawnPassiveUpdate ();
        }

    }

    void SpawnUpdate ()
    {
        // At the cap the countdown stops with a full gap already loaded, so after a death the next
        // spawn waits out that whole gap.
        if (currentSpawns < maxSpawns) {
            if (currentTimeBetween > 0f) {
                currentTimeBetween -= Time.deltaTime;
            } else {
                currentSpawns++;
                // The next gap is 165 s plus a roll of 0 to 9, minus 2 s per day. For example, day
                // 3 with a roll of 4 gives 165 + 4 - 6 = 163 s.
                currentTimeBetween = timeBetweenSpawns + 15f + (Random.Range (0, 10) - (DayCycle.instance.dayCount * 2));
                Spawn ();
            }
        }

        if (currentSpawnsTri < maxSpawnsTri) {
            if (currentTimeBetweenTri > 0f) {
                currentTimeBetweenTri -= Time.deltaTime;
            } else {
                currentSpawnsTri++;
                // Same formula on a 255 s base; for example, day 5 with a roll of 0 gives 245 s.
                currentTimeBetweenTri = timeBetweenSpawnsTri + 15f + (Random.Range (0, 10) - (DayCycle.instance.dayCount * 2));
                SpawnTri ();
            }
        }
    }

    void SpawnPassiveUpdate ()
    {
        if (curTimeBetweenPassive > 0f) {
            curTimeBetweenPassive -= Time.deltaTime;
        } else {
            // Passive gaps lose only 1 s per day. For example, day 5 with a roll of 0 gives 40 +
            // 15 + 0 - 5 = 50 s.
            curTimeBetweenPassive = timeBetweenPassiveSpawns + 15f + (Random.Range (0, 10) - DayCycle.instance.dayCount);
            SpawnPassive ();
        }
    }

    void SpawnPassive ()
    {
        int rand = Random.Range (0, spawnPoints.Length);
        GameObject newObj = Instantiate (passiveCreature, spawnPoints [rand].transform.position, spawnPoints [rand].transform.rotation) as GameObject;
        newObj.transform.parent = spawnParent.transform;

        AIController newScript = newObj.GetComponent<AIController> ();
        newScript.NewSpawn (spawnPoints [rand].firstNode, spawnPoints [rand].spawnOnPlatform);
    }

    void SpawnTri ()
    {
        int rand = Random.Range (0, spawnPoints.Length);
        GameObject newObj = Instantiate (triObj, spawnPoints [rand].transform.position, spawnPoints [rand].transform.rotation) as GameObject;
        newObj.transform.parent = spawnParent.transform;

        AIController newScript = newObj.GetComponent<AIController> ();
        newScript.NewSpawn (spawnPoints [rand].firstNode, spawnPoints [rand].spawnOnPlatform);
    }

    void Spawn ()
    {
        int rand = Random.Range (0, spawnPoints.Length);
        GameObject newObj = Instantiate (veloObj, spawnPoints [rand].transform.position, spawnPoints [rand].transform.rotation) as GameObject;
        newObj.transform.parent = spawnParent.transform;

        AIController newScript = newObj.GetComponent<AIController> ();
        newScript.NewSpawn (spawnPoints [rand].firstNode, spawnPoints [rand].spawnOnPlatform);
    }

    /// <summary>
    /// Frees one slot under maxSpawns, so SpawnUpdate's countdown for that kind runs again.
    /// </summary>
    public void SpawnDied ()
    {
        currentSpawns--;
    }
}
