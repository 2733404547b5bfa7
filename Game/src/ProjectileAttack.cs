/*
 * Flies a spear or arrow and resolves what it hits. FireProjectile sets the launch velocity and
 * SetLevel sets the damage, so both should run before impact. While it falls, FixedUpdate tilts it
 * toward its travel direction. Hitting the enemyTag knocks the target back, damages it and leaves
 * blood. Walls, ground and creatures embed it until EnterObstacle removes it, spawners are mined,
 * and armour bounces it away spinning.
 */
using UnityEngine;
using System.Collections;

public class ProjectileAttack : MonoBehaviour {

    public GameObject blood;

    public enum Weapon { Spear, Bow}
    public Weapon weapon;

    bool hitObstacle = false;

    /// <summary>
    /// Damage is the base times the level. For example, a level 2 spear deals 8 and a level 2 bow
    /// deals 6.
    /// </summary>
    int baseSpearDamage = 4, baseBowDamage = 3;
    int damage;

	MoveDirection moveDirection;
	public string enemyTag;
    public Vector2 fireForce;

	void FixedUpdate()
	{
		if (!hitObstacle) 
		{
			if (rigidbody2D.velocity.y <= 0) 
			{
				if (moveDirection == MoveDirection.Left) 
				{
					// The angle is set fresh each step, not accumulated. For example, falling at 7
					// units per second with a 0.02 step gives a Lerp t of 0.02, which is 1.8
					// degrees.
					float angle = Mathf.Lerp (0f, 90f, -rigidbody2D.velocity.y / 7f * Time.deltaTime);
					transform.rotation = Quaternion.Euler (0f, 0f, angle);
				} 
				else if (moveDirection == MoveDirection.Right) 
				{
					float angle = Mathf.Lerp (0f, -90f, -rigidbody2D.velocity.y / 7f * Time.deltaTime);
					transform.rotation = Quaternion.Euler (0f, 0f, angle);
				}
			}
		}
	}

    public void SetLevel(int lvl)
    {
        if (weapon == Weapon.Spear)
        {
            damage = baseSpearDamage * lvl;
        }
        else if (weapon == Weapon.Bow)
        {
            damage = baseBowDamage * lvl;
        }
    }

	public void FireProjectile(MoveDirection moveDir)
	{
		moveDirection = moveDir;

        if(moveDirection == MoveDirection.Right)
        {
            Vector3 newScale = transform.localScale;
            newScale.x = -1f;
            transform.localScale = newScale;
            // Rightward shots negate the configured x, so fireForce is authored for a leftward
            // throw.
            fireForce.x = -fireForce.x;
        }

		rigidbody2D.velocity = fireForce;
	}


	void OnTriggerEnter2D(Collider2D col)
    {
        if(col.tag == enemyTag)
        {
            MoveDirection knockBackDir;
            // The target is pushed away from the projectile: a target to its left is knocked left.
            if(col.gameObject.transform.position.x - transform.position.x < 0f)
            {
                knockBackDir = MoveDirection.Left;
            }
            else
            {
                knockBackDir = MoveDirection.Right;
            }
            col.gameObject.SendMessage("KnockBack", knockBackDir, SendMessageOptions.DontRequireReceiver);
            // Without DontRequireReceiver, Unity reports an error if no component on the target
            // handles TakeDamage.
            col.gameObject.SendMessage("TakeDamage", damage);

            GameObject bloodSplatter = Instantiate(blood, transform.position, transform.rotation) as GameObject;
            bloodSplatter.transform.parent = col.transform;
            Destroy(gameObject);
        }
        else if(col.tag == "Wall" || col.tag == "Ground" || col.tag == "Creature")
        {
            hitObstacle = true;
            // Parenting to the obstacle makes the embedded projectile move with it.
            transform.parent = col.transform;
			StartCoroutine(EnterObstacle());
        }
        else if(col.tag == "Spawner")
        {
            col.gameObject.SendMessage("MineResource");
        }
		else if(col.tag == "Armour")
		{
			hitObstacle = true;

			rigidbody2D.velocity = Vector2.zero;

			if(col.gameObject.transform.position.x - transform.position.x < 0f)
			{
				Vector3 newScale = transform.localScale;
				newScale.x = -1f;
				transform.localScale = newScale;
				// The integer Random.Range excludes its maximum, so the upward speed is 150 to
				// 279.
				rigidbody2D.velocity = new Vector2(200f, Random.Range(150, 280));
			}
			else
			{
				Vector3 newScale = transform.localScale;
				newScale.x = 1f;
				transform.localScale = newScale;
				rigidbody2D.velocity = new Vector2(-200f, Random.Range(150, 280));
			}
			rigidbody2D.AddTorque(200f);
		}
    }

    IEnumerator EnterObstacle()
    {
		rigidbody2D.velocity = Vector2.zero;

		rigidbody2D.isKinematic = true;
        // Turning off the collider stops further triggers while the projectile is embedded.
        collider2D.enabled = false;

		yield return new WaitForSeconds(.05f);

		yield return new WaitForSeconds(10f);
        Destroy(gameObject);
    }
}
