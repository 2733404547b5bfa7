using UnityEngine;

/// <summary>
/// Holds the chain of jump nodes an AI follows to reach its target's height level. Assigning target
/// rebuilds the chain, so callers reset currentPlatform before setting a new target.
/// </summary>
public class Path
{
	//reference
	private Transform aiTransform;

	//privates
	private GameObject _target;
	
	//pulic
	public Vector3 currentMovePos;
	public AIPathNode[] nodePath;
	public int currentNodeIndex;
	public GameObject currentPlatform;
	public HeightLevel targetHeightAtCreation;

	public Path(GameObject newTarget, Transform aiTrans, GameObject curPlatform)
	{
		currentPlatform = curPlatform;
		aiTransform = aiTrans;
		// Assigned through the property so a path is built as soon as the object exists; a null
		// target leaves nodePath unset.
		target = newTarget;
	}

	public GameObject target
	{
		get
		{
			return _target;
		}
		set
		{
			_target = value;

			if (_target!= null)
			{
				//create a new path to target
				nodePath = BuildPath (_target);
			}
		}
	}

	//based on current position and targetPositon
	private AIPathNode[] BuildPath(GameObject newTarget)
	{
		//find the difference between 
		//check if the platform y levels: aitransform , _target
		//same plane
		HeightLevel curHeight = DetermineHeightLevel.CurrentHeight (aiTransform);
		HeightLevel targetHeight = DetermineHeightLevel.CurrentHeight (_target.transform);
		// Remembered so the mover can tell when the target has since changed level and the path is
		// stale.
		targetHeightAtCreation = targetHeight;

		if (curHeight != targetHeight)
		{
			//create path

			///for guard
			///if target is lower drop down 
			///if target is higher jump

			///for hunter
			///if target is lower jump down
			///if target is higher jump
			
			//get number of jumpss
			//if the targetheight is up
			System.Collections.Generic.List<AIPathNode> tempPath = new System.Collections.Generic.List<AIPathNode>();
			/// i.e jump from ground to level1 you will get the difference of 1
			/// 
			int differenceCount = 0;
			bool jumpUp = false;
			if (targetHeight > curHeight) 
			{
				// One node per level crossed, e.g. Ground(0) to Level2(2) gives two jump nodes.
				differenceCount = (int)targetHeight - (int)curHeight;
				jumpUp = true;
			}
			else 
			{
				differenceCount = (int)curHeight - (int)targetHeight;
				jumpUp = false;
			}

			GameObject curPlatformPosOn = currentPlatform;
			//add the number of jumps
			for (int i = 1; i <= differenceCount; i ++)
			{
												//level1                   //level0
				//loop until you get the diff  0   < go this path  1

				//get the current +1 of the height
				//eg...if ground then level 1 
				HeightLevel nextHeightLev = HeightLevel.Ground;
				if(jumpUp)
				{
					// Steps one level at a time from the AI's start height, so node i lands on
					// level curHeight plus or minus i.
					nextHeightLev= curHeight+i;
				}
				else
				{
					nextHeightLev= curHeight-i;

				}

				AIPathNode newNode = null;
				//select a random platform from list
				
				Debug.Log("jumpUp: "+jumpUp +"   nextHeight: "+nextHeightLev+"   curPlatformPosOn: "+curPlatformPosOn);

				//null mess
				if (nextHeightLev == HeightLevel.Ground && !jumpUp)
				{
					//find a node that has a platform that the ai is on as one of the nodes
					newNode = FindJumpNode(jumpUp, EnvironmentController.instance.GroundPlatform, curPlatformPosOn);
				}
				else if (nextHeightLev== HeightLevel.Level1)
				{
					newNode = FindJumpNode(jumpUp,EnvironmentController.instance.Level1Platforms, curPlatformPosOn);
				}
				else if (nextHeightLev== HeightLevel.Level2)
				{
					newNode = FindJumpNode(jumpUp, EnvironmentController.instance.Level2Platforms, curPlatformPosOn);
				}
				else if (nextHeightLev== HeightLevel.Level3)
				{
					newNode = FindJumpNode(jumpUp, EnvironmentController.instance.Level3Platforms, curPlatformPosOn);
				}

				// A missing link abandons the whole path; clearing the target makes the mover pick
				// a new one next frame.
				if (newNode == null)
				{
					Debug.Log("newNode is null ");
					//if problem default back to no path
					_target = null;
					return null;
				}

				//update to the new node's next platform
				curPlatformPosOn = newNode.nextPlatform;
				tempPath.Add(newNode);
			}

			Debug.Log("newPath: "+tempPath.Count);
			currentNodeIndex = 0;

			return tempPath.ToArray();
		}
		//if on the same plane
		else
		{
			currentNodeIndex = 0;
			// An empty path means the target is on the same level, so the mover heads straight for
			// it.
			return new AIPathNode[0];
		}
	}

	//get the first node in the path with the specific jump direction
	private AIPathNode FindJumpNode(bool JumpUp, GameObject[] PlatformsObj, GameObject curPlatformPosOn)
	{
		//loop through the platforms and determine the closest ones
		//initialize
		GameObject closestPlatform = null;
		// Picks the platform on this level nearest the target, not the AI; on ties the earlier
		// entry stays. An empty array leaves it null.
		for (int i = 0; i < PlatformsObj.Length; i++)
		{
			if (closestPlatform == null)
			{
				closestPlatform = PlatformsObj[i]; 
			}
			else
			{
				float prevDistance = Vector3.Distance(target.transform.position, closestPlatform.transform.position);
				float newDistance = Vector3.Distance(target.transform.position, PlatformsObj[i].transform.position);
				
				if (newDistance < prevDistance) {
					closestPlatform = PlatformsObj[i]; 
				}
			}
		}

		//get the platform component of the closest platform
		Platform closestPlatformComp = closestPlatform.GetComponent<Platform>();
		AIPathNode newNode = null;

		if (JumpUp) 
		{

			// Any of the platform's jump-up nodes may be chosen, regardless of where the AI
			// stands.
			int randomChance = Random.Range(0, closestPlatformComp.JumpUpNodes.Length);
			newNode = closestPlatformComp.JumpUpNodes[randomChance];
		}
		else
		{
			//loop down from the jump nodes on the hunter
			//find specific nodes with the jumpdown from platform eqaul the current platform the velociraptor is on

			System.Collections.Generic.List<AIPathNode> tempJumpNodes = new System.Collections.Generic.List<AIPathNode>();
			if(closestPlatformComp.JumpDownNodes.Length > 0)
			{
				Debug.Log(closestPlatformComp.JumpDownNodes[0].jumpDownFromPlatform.name +"  and  "+curPlatformPosOn.name);
			}
			for(int i=0; i<closestPlatformComp.JumpDownNodes.Length; i++)
			{
					// Only drop nodes that start from the platform the AI is on are usable, so the
					// drop begins where it stands.
					if(closestPlatformComp.JumpDownNodes[i].jumpDownFromPlatform == curPlatformPosOn)
					{

						tempJumpNodes.Add(closestPlatformComp.JumpDownNodes[i]);
						
					}

			}

			int randomChance = Random.Range(0, tempJumpNodes.Count);
			// No matching drop node reports failure, which aborts the path.
			if(tempJumpNodes.Count == 0)
			{
				return null;
			}
			return tempJumpNodes[randomChance];
		}

		return newNode;
	}

}
