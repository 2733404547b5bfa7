using UnityEngine;

/// <summary>
/// Keeps at most maxSpawns birds alive, spawning one per timer expiry; dead birds free their slot
/// via SpawnDied.
/// </summary>
public class BirdSpawnController : MonoBehaviour {

	//public static set
	public static BirdSpawnController instance;

	//check in game
	public int maxSpawns = 3;
	public float timeBetweenSpawns = 20;

	//pass to the bird
	public Transform [] spawnPoints;
	//3 variations
	public Transform[] birdPaths1;
	public Transform[] birdPaths2;
	public Transform[] birdsPaths3;
	//2 variations of birds
	public GameObject[] birds;

	public GameObject spawnParent;

	//private check
	private int currentSpawns = 0;
	private float currentTimeBetween;

	void Awake()
	{
		instance = this;
	}

	// Update is called once per frame
	void Update () 
	{
		SpawnUpdate ();
	}

	private void SpawnUpdate()
	{
		if (currentSpawns < maxSpawns) 
		{
			//timer
			if(currentTimeBetween > 0)
			{
				currentTimeBetween -= Time.deltaTime;
			}
			else
			{
				//increase spawn limiter
				currentSpawns++;

				//reset spawn timer
				currentTimeBetween = timeBetweenSpawns+15+(Random.Range(0,10)-DayCycle.instance.dayCount);
				Spawn();
			}
		}
	}

	//parents bird here
	private void Spawn()
	{
		int point = Random.Range (0, spawnPoints.Length);
		//birds
		int bird = Random.Range (0, birds.Length);
		// Selects one of the three patrol routes; upper bound is exclusive.
		int movePattern = Random.Range (0, 3);

		GameObject curSpawn = Instantiate (birds [bird], spawnPoints [point].transform.position, spawnPoints [point].transform.rotation)as GameObject;
		curSpawn.transform.parent = spawnParent.transform;

		//get the bird controller to pass the movement pattern
		BirdController birdComp = curSpawn.GetComponent<BirdController> ();

		//load movement pattern based on generated pattern
		if (movePattern == 0) {
			birdComp.SetPath (birdPaths1);
		
		}
		else if (movePattern == 1) {
			birdComp.SetPath (birdPaths2);
			
		}
		else if (movePattern == 2) {
			birdComp.SetPath (birdsPaths3);
			
		}

	}

	public void SpawnDied()
	{
		currentSpawns--;
	}
}
