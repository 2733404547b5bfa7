using UnityEngine;

/// <summary>
/// Ground enemy state machine: Move follows the path or target, Attack strikes in range, Jump waits
/// for landing. Dead is set just before the object is destroyed.
/// </summary>
public class AIController : MonoBehaviour {

	//public
	public AudioClip fxVeloAttack;
	public GameObject deathFX;
	public Animator animator;
	public GameObject[] gibs;
	public GameObject meat;

	public int spawnMaxCount;
	private bool entered;

	//velociraptor
	public AIType aiType;


	//private reference
	private MoveDirection moveDirection;

	//specifics
	public GameObject attackCol;

	//private
	private AIState state = AIState.Move;
	private float health = 6.0f;
	private float jumpStrength = 300.0f;
	private int jumpCheckFrames = 1;
	private float moveSpeed = 45.0f;
	private float moveMaxSpeed = 110.0f;
	private float moveStopOffset = 15.0f;
	private float attackStopOffset = 25.0f;
	private float currentAttackTime;
	private float attackSpeed = 1.0f;
	private Path currentPath;

	
	private GameObject spawnedPlat;

	public void NewSpawn(GameObject tar, GameObject spawnedOnPlatform)
	{
		spawnedPlat = spawnedOnPlatform;
		// Stays off until the AI first reaches its target, so a new spawn can pass through level
		// geometry while entering.
		collider2D.enabled = false;

		// Path is built here, so NewSpawn must be called before the first Update.
		currentPath = new Path (tar, this.transform, spawnedOnPlatform);
	}

	void Awake()
	{
		//ignore camera and pickup
		Physics2D.IgnoreLayerCollision(this.gameObject.layer,13, true);
		Physics2D.IgnoreLayerCollision(10,13,true);
		//ignore player, trigger, projectiles
		Physics2D.IgnoreLayerCollision(this.gameObject.layer,12,true);
		Physics2D.IgnoreLayerCollision(15,12,true);
		//also ignore aionly
		Physics2D.IgnoreLayerCollision(15,this.gameObject.layer,true);
		//ignore different types of velociraptors
		Physics2D.IgnoreLayerCollision(gameObject.layer,gameObject.layer,true);
		int spawnPointLayer = 9;
		Physics2D.IgnoreLayerCollision(gameObject.layer,spawnPointLayer,true);

		int platformBoundryLayer = 8;
		Physics2D.IgnoreLayerCollision(gameObject.layer,platformBoundryLayer,true);
		//ignore platforms and ground
		Physics2D.IgnoreLayerCollision(gameObject.layer,10,true);
		Physics2D.IgnoreLayerCollision(platformBoundryLayer,10,true);
		Physics2D.IgnoreLayerCollision(10,10,true);


		if (aiType == AIType.Tank) 
		{
			// Health scales with the day count, e.g. a Hunter on day 3 starts with 18.
			health =8*DayCycle.instance.dayCount;
		}
		else if (aiType == AIType.Hunter) 
		{
			health =6*DayCycle.instance.dayCount;
		}
		else 
		{
			health =2*DayCycle.instance.dayCount;
		}
	}

	void Update()
	{
		if (GameController.instance.gameState == GameState.Game)
		{
			StateUpdate ();
		}
	}

	private void StateUpdate()
	{
		switch (state) 
		{
		case AIState.Move:
			
			Move();
			break;
			
		case AIState.Attack:
			
			AttackUpdate();
			break;
		}
	}

	private void AttackUpdate()
	{
		if (currentPath.target != null) 
		{
			//check if target is still in an AI attack state
			PlayerController player = currentPath.target.GetComponent<PlayerController>();
			if (player != null) 
			{
				//find a new target 
				//there is a chance that the player will be always in down mode and the AI will be in an attack state
				if (player.playerState == PlayerState.Down) 
				{
					// The platform is refreshed first because setting target rebuilds the path
					// from it.
					currentPath.currentPlatform = ReturnCurrentPlatform();
					currentPath.target = FindNewTarget();
					state = AIState.Move;
					return;
				}
			}

			//if  attacking an AI...
			//check if both are the same heights
			HeightLevel aiHeight = DetermineHeightLevel.CurrentHeight(transform);
			HeightLevel targetHeight = DetermineHeightLevel.CurrentHeight(currentPath.target.transform);

			// A target that left this level cannot be hit, so a fresh path is needed.
			if (aiHeight != targetHeight)
			{
				currentPath.currentPlatform = ReturnCurrentPlatform();
				currentPath.target = FindNewTarget();
				state = AIState.Move;
				return;
			}

			//only offset x
			float differenceAmount = this.transform.position.x - currentPath.target.transform.position.x;
			
			//there is an offset between the animal and the target to get a decent position 
			//we only want x value
			if(Mathf.Abs(differenceAmount) < moveStopOffset)
			{
				//create time between attack
				//attack will knock back 
				AttackTimer();
			}
			else
			{
				//go back to move if the animal isnt in attack range
				state = AIState.Move;
				return;
			}

		}
		else 
		{
			//find a new target
			currentPath.currentPlatform = ReturnCurrentPlatform();
			currentPath.target = FindNewTarget();
			return;
		}

	}
	/// <summary>
	/// The first call attacks at once since the timer starts at zero; after that one attack per
	/// attackSpeed seconds.
	/// </summary>
	private void AttackTimer()
	{
		//1 per second
		if (currentAttackTime > 0) 
		{
			currentAttackTime-=Time.deltaTime;
		}
		else 
		{
			currentAttackTime = attackSpeed;
			//create attack collider on same height level
			audio.PlayOneShot(fxVeloAttack);
			Attack();
		}
	}

	private void Attack()
	{		
		//define a point next to the animal to spawn the attack attackCol
		Vector3 spawnPoint = this.transform.position;
		if (moveDirection == MoveDirection.Left) 
		{
			//spawn attack on the left of the object
			spawnPoint.x = spawnPoint.x - this.collider2D.bounds.size.x;

			// Parented to the AI so the hit box follows it and the melee script can read knockback
			// direction from the parent.
			GameObject attack =  Instantiate(attackCol, spawnPoint, this.transform.rotation)as GameObject;
			//set attack parents
			attack.transform.parent = this.transform;
		}
		else  if (moveDirection == MoveDirection.Right)
		{
			//spawn attack on the right of the object
			spawnPoint.x = spawnPoint.x + this.collider2D.bounds.size.x;

			GameObject attack =  Instantiate(attackCol, spawnPoint, this.transform.rotation) as GameObject;
			//set attack parents
			attack.transform.parent = this.transform;
		}
	}

	private void Move()
	{
		//check if target exists
		if (currentPath.target != null) 
		{
			
			Vector3 posToMove = Vector3.zero;
			bool moveToNodePathPos = false;

			//checking the difference in levels
			HeightLevel aiPlatform = DetermineHeightLevel.CurrentHeight(transform);
			HeightLevel targetPlatform = DetermineHeightLevel.CurrentHeight(currentPath.target.transform);

			if (aiPlatform == targetPlatform) 
			{
				//move to player
				moveToNodePathPos = false;

				PlayerController player = currentPath.target.GetComponent<PlayerController>();
				if(player!= null)
				{
					//in case the player is down and the animal is on the same platform
					if(player.playerState == PlayerState.Down)
					{

						currentPath.currentPlatform = ReturnCurrentPlatform();
						currentPath.target = FindNewTarget();
						return;
					}

				}
				posToMove = currentPath.target.transform.position;

			}
			else if(currentPath.nodePath.Length > 0 && currentPath.currentNodeIndex != currentPath.nodePath.Length)
			{

				//check if this animal is a guard and the player has jumped up or down from the last node
				//recalculate the path
				if(currentPath.targetHeightAtCreation != targetPlatform)
				{

					//change of plan... target has changed height
					//now where is the current platform??
					currentPath.currentPlatform = ReturnCurrentPlatform();

					currentPath.target = FindNewTarget();
					//recalculate the path since the target has changed height level
					return;
				}

				moveToNodePathPos = true;
				//set current position to the node path
				posToMove = currentPath.nodePath[currentPath.currentNodeIndex].gameObject.transform.position;
			}
			else if (aiPlatform != targetPlatform)
			{
				//there is problem with the current path and the back to movement 
				//reset position and target
				currentPath.currentPlatform = ReturnCurrentPlatform();
				currentPath.target = FindNewTarget();
				return;
			}

			//only offset x
			float differenceAmount = this.transform.position.x - posToMove.x;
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

					//swap attack direction
					//only if it is a tank 
					if (moveDirection == MoveDirection.Right && aiType == AIType.Tank) 
					{
						Vector3 newAttackPos = attackCol.transform.localPosition;
						newAttackPos.x = -newAttackPos.x;
						attackCol.transform.localPosition = newAttackPos;
					}

					moveDirection = MoveDirection.Left;


					if(animator != null)
					{
						animator.SetTrigger("left");
					}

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

					if (moveDirection == MoveDirection.Left && aiType == AIType.Tank) 
					{
						Vector3 newAttackPos = attackCol.transform.localPosition;
						newAttackPos.x = -newAttackPos.x;
						attackCol.transform.localPosition = newAttackPos;
					}

					moveDirection = MoveDirection.Right;

					if(animator != null)
					{
						animator.SetTrigger("right");
					}

					rigidbody2D.velocity = newVelocity;
				}

			}
			else
			{
				//position in the node path has been found, check for the jump or drop state

				Debug.Log(this.gameObject.name + "  In target range");
				//remove velocity

				rigidbody2D.velocity = Vector3.zero;
				
				//drop to pick up the enter of the level and move to destination

				if(!entered)
				{
					//set to true for first time entering the level
					entered = true;
					this.collider2D.enabled = true;

					//reset node path to reassign a 
					currentPath.currentPlatform = ReturnCurrentPlatform();
					currentPath.target = FindNewTarget();
					return;
				}


				//check if a jump or movement state


				if(moveToNodePathPos)
				{
					AIPathNode curNode = currentPath.nodePath[currentPath.currentNodeIndex];

					// Non-jump nodes do nothing here, so the AI stays put at them.
					if(curNode.type == NodeType.Jump)
					{
						//use the velocity to calculate the jump
						StartJump(curNode.jumpVelocity);
					}
				}
				else
				{
					//reached the target

					//WHAT ACTION? pursue or attack
					if(aiType == AIType.Hunter)
					{
						//if this animal is a hunter then it should attack because 
						//the last jump is for the player to avoid

						state = AIState.Attack;
					}
					else if(aiType == AIType.Tank)
					{
						//pick up new node path to another
						currentPath.currentPlatform = ReturnCurrentPlatform();
						currentPath.target = FindNewTarget();

					}

				}
			}
		}
		else 
		{
			//in case of previous conflicts where the target is null
			currentPath.currentPlatform = ReturnCurrentPlatform();
			currentPath.target = FindNewTarget();
			return;
		}

	}

	public GameObject ReturnCurrentPlatform()
	{
		//raycast to ground layer
		int groundLayer = 1 << 9;
		// Casts up to 30 units down against layer 9 only; with no hit the last known platform is
		// kept.
		RaycastHit2D hit = Physics2D.Raycast (transform.position, new Vector3 (0, -1), 30, groundLayer);
		if (hit.collider != null) 
		{
			return hit.collider.gameObject;
		}

		return currentPath.currentPlatform;
	}

	private GameObject FindNewTarget()
	{
		GameObject[] potentialTargetArray = new GameObject[0];
		GameObject chosenTarget = null;

		//check if velo or tri
		if (aiType == AIType.Tank) 
		{
			//passive
			//find a location in the passive node controller
			potentialTargetArray = PassiveNodeController.instance.passiveNodes;

			// Tanks wander to a random passive node instead of chasing players.
			chosenTarget = potentialTargetArray[	Random.Range (0, potentialTargetArray.Length)];
		}
		else 
		{
			//agrressive
			//get the closest player
			potentialTargetArray = GameObject.FindGameObjectsWithTag("Player");
			float distance = 0.0f;
			for (int i = 0; i < potentialTargetArray.Length; i++)
			{
				if(chosenTarget == null)
				{
					PlayerController curPlayer = potentialTargetArray[i].GetComponent<PlayerController>();
					// Downed players are skipped; if all are down the result is null and the
					// caller retries next frame.
					if(curPlayer.playerState != PlayerState.Down)
					{
						chosenTarget = potentialTargetArray[i];

						distance = Vector3.Distance(transform.position, chosenTarget.transform.position);
					}

					
				}
				else 
				{
					//calculate distance
					PlayerController curPlayer = potentialTargetArray[i].GetComponent<PlayerController>();
					if(curPlayer.playerState != PlayerState.Down)
					{
						float newDistance = Vector3.Distance(transform.position,potentialTargetArray[i].transform.position);
						
						if (newDistance < distance) 
						{
							chosenTarget = potentialTargetArray[i]; 
							distance = newDistance;
						}
					}

				
				} 


			}
		}

		return chosenTarget;
	}

	private void StartJump(Vector3 jumpVelocity)
	{
		state = AIState.Jump;

		if(animator != null)
		{
			animator.SetBool("jump", true);
		}

		rigidbody2D.velocity = jumpVelocity;
	}

	void OnCollisionEnter2D(Collision2D coll)
	{
		if (coll.transform.tag == "Ground") 
		{
			//landed on the same height level
			//if the node with a jump has a notification with the original height to be same as the next height
			//the ai has successfully on the same level as it is before the jump

			if(state == AIState.Jump)
			{
				HeightLevel curHeight = DetermineHeightLevel.CurrentHeight(transform);
				// The node only advances when the landing is on the node's destination level;
				// otherwise the same node is retried from Move.
				HeightLevel curNodeNextPlatformHeight = DetermineHeightLevel.CurrentHeight(currentPath.nodePath[currentPath.currentNodeIndex].nextPlatform.transform);


				if(curHeight == curNodeNextPlatformHeight)
				{
					//continue to the next node in the sequence
					currentPath.currentPlatform = currentPath.nodePath[currentPath.currentNodeIndex].nextPlatform;
					currentPath.currentNodeIndex++;
				}
				else
				{
					//this means the that node needed to jump and also drop elevation to finish to the next node
					//ignore and will have to be fixed when the ai has reached the platform 
				}

				if(animator != null)
				{
					animator.SetBool("jump", false);
				}

				// Returning to Move after any ground landing keeps the AI from staying stuck in
				// Jump.
				state = AIState.Move;
			}

		}
	}

	public void TakeDamage(int damage)
	{
		health -= damage;

		// Health may go below zero; any value at or under zero kills, once.
		if (health <= 0 && state != AIState.Dead)
		{
			Debug.Log("Dead..");
			state = AIState.Dead;
			Dead();
		}
	}

	public void KnockBack(MoveDirection dir)
	{
		Vector2 knockbackAmount = new Vector2(45, 60);

		if (dir == MoveDirection.Left) 
		{
			knockbackAmount.x = -knockbackAmount.x;
		}
		rigidbody2D.velocity += knockbackAmount;

	}

	private void Dead()
	{
		//let the spawner know this was killed
		//for respawining
		SpawnController.instance.SpawnDied();

		Instantiate(deathFX);
		SpawnGibs();
		Destroy(this.gameObject);
	}

	private void SpawnGibs()
	{
		//extra breif about gibs
		int gibAmount = gibs.Length + 5;
		for(int i = 0 ; i < gibAmount ; i++)
		{
			GameObject curGib = Instantiate(gibs[Random.Range(0,gibs.Length)], transform.position, transform.rotation) as GameObject;



			curGib.rigidbody2D.velocity = new Vector2(Random.Range(-200, 200), Random.Range(360, 440));
			curGib.rigidbody2D.AddTorque(30500);
		}

		SpawnMeat();
	}

	private void SpawnMeat()
	{
		// Drops between 1 and spawnMaxCount pieces inclusive, since the upper bound of the int
		// range is exclusive.
		int meatAmount = Random.Range(1, spawnMaxCount + 1);
		for(int i = 0 ; i < meatAmount ; i++)
		{
			GameObject curMeat = Instantiate(meat, transform.position, transform.rotation) as GameObject;
			curMeat.rigidbody2D.velocity = new Vector2(Random.Range(-120, 120), Random.Range(200, 300));
		}

	}


}
