/*
 * Short-lived attack hitbox: Start picks damage by dino type and destroys the object after 0.15
 * seconds; any collider tagged enemyTag it touches is knocked away from the parent and sent that
 * damage, with blood attached to it.
 */
using UnityEngine;

public class AIMeleeAttack : MonoBehaviour
{
	public DinoType dino;
	public enum DinoType
	{
		Velo,
		Tri
	}
	public GameObject blood;
	private int damage = 0;
	public string enemyTag;

	private int baseVeloDamage = 20;

	private int baseTriDamage = 40;
	// Use this for initialization
	void Start ()
	{
		//update level
		SetLevel();
		Destroy(this.gameObject, 0.15f);
	}

	public void SetLevel()
	{
		if(dino== DinoType.Velo)
		{
			damage= baseVeloDamage;
		}
		else if(dino == DinoType.Tri)
		{
			damage = baseTriDamage;
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == enemyTag) 
		{
			///knock back depending on the location
			MoveDirection knockback = MoveDirection.Right;
			// Measured from the parent's x; target at 90, parent at 100 gives -10, so Left.
			if(col.gameObject.transform.position.x - transform.parent.position.x < 0)
			{
				knockback = MoveDirection.Left;
			}
			col.gameObject.SendMessage("KnockBack", knockback, SendMessageOptions.DontRequireReceiver);

			col.gameObject.SendMessage("TakeDamage", damage);
			//add blood effect
			GameObject bloodFX =  Instantiate(blood, transform.position, transform.rotation) as GameObject;
			bloodFX.transform.parent = col.transform;

		}
	}
}
