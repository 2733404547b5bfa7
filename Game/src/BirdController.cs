using UnityEngine;
using System.Collections;

public class BirdController : MonoBehaviour {

	public GameObject deathfx;
	public AudioClip fxBird;
	public Animator animator;
	public GameObject[] gibs;
	public GameObject meat;
	public GameObject blood;
	
	private Transform []path;
	private int curPathIndex;

	//settings
	private int health = 2;

	private int damage = 10;

	private float differenceOffset = 0.5f;

	private float moveSpeed = 30.0f;

	private float moveMaxSpeed = 80.0f;

	private float moveStopOffset = 10.0f;

	void Awake()
	{
		//offset the speed
		moveSpeed = moveSpeed - moveSpeed*(Random.Range(0,differenceOffset));
		moveMaxSpeed = moveMaxSpeed- moveMaxSpeed*(Random.Range(0,differenceOffset));

		health = 2 * DayCycle.instance.dayCount;

	}

	public void SetPath(Transform[] newPath)
	{
		path = newPath;

		//start at 0
		curPathIndex=0;
	}


	void Update()
	{
		// Dead birds stop steering; Dead also destroys the object.
		if (health > 0) 
		{
			Move ();
		}
	}

	private void Move()
	{
		//only offset x
		Vector3 targetPos = path[curPathIndex].position;
		float differenceAmount = this.transform.position.x - targetPos.x;
		
		//there is an offset between the animal and the target to get a decent position 
		//we only want x value
		if(Mathf.Abs(differenceAmount) > moveStopOffset)
		{
			Vector3 newVelocity = rigidbody2D.velocity;
			//to target
			if (differenceAmount > 0) 
			{
				newVelocity -= new Vector3 (moveSpeed, 0, 0);
				//max speed
				if (newVelocity.x < -moveMaxSpeed)
				{
					newVelocity.x = -	moveMaxSpeed;
				}
				
				
				animator.SetBool("isLeft", true);

				rigidbody2D.velocity = newVelocity;
			}
			else if (differenceAmount < 0) 
			{
				newVelocity += new Vector3 (moveSpeed, 0, 0);
				//max speed
				if (newVelocity.x > moveMaxSpeed)
				{
					newVelocity.x = moveMaxSpeed;
				}

				animator.SetBool("isLeft", false);
				
				rigidbody2D.velocity = newVelocity;
			}
		}
		else
		{
			//next wayppoint
			if(curPathIndex < path.Length-1)
			{
				//go to next
				curPathIndex++;
			}
			else
			{
				//reset
				curPathIndex = 0;
			}
		}

	}

	void OnTriggerEnter2D(Collider2D col)
	{

		if (col.tag == "Player") 
		{
			//add blood effect
			audio.PlayOneShot(fxBird);
			GameObject bloodFX =  Instantiate(blood,col.transform.position, col.transform.rotation) as GameObject;
			bloodFX.transform.parent = col.transform;

			// Contact damages every time the trigger is entered, with no cooldown.
			col.gameObject.SendMessage("TakeDamage", damage);
		}
	}

	public void TakeDamage(int damage)
	{
		health -= damage;
		
		// Only the hit that takes health to zero kills, so Dead runs once.
		if (health <= 0 && health + damage > 0)
		{
			Dead();
		}
	}

	private void Dead()
	{
		//let the spawner know this was killed
		//for respawining
		Instantiate(deathfx);
		BirdSpawnController.instance.SpawnDied();

		SpawnGibs();

		//immeadiate destroy
		Destroy(this.gameObject);
	}


	private void SpawnGibs()
	{
		int gibAmount = gibs.Length + 5;
		for(int i = 0 ; i < gibAmount ; i++)
		{
			GameObject curGib = Instantiate(gibs[Random.Range(0,gibs.Length)], transform.position, transform.rotation) as GameObject;

			
			
			curGib.rigidbody2D.velocity = new Vector2(Random.Range(-120, 120), Random.Range(400, 480));
			curGib.rigidbody2D.AddTorque(30500);
		}

		SpawnMeat();
	}

	private void SpawnMeat()
	{

		GameObject curMeat = Instantiate(meat, transform.position, transform.rotation) as GameObject;
		curMeat.rigidbody2D.velocity = new Vector2(Random.Range(-120, 120), Random.Range(200, 300));
	}

	IEnumerator AnimateDead()
	{
		yield return new WaitForSeconds(1);
		Destroy(this.gameObject);
	}



}
