/*
 * On touching a Player-tagged collider, plays the horn sound, sends TakeHornAttack with a
 * knockback direction away from this object, and attaches blood to the player.
 */
using UnityEngine;

public class HornMeleeAttack : MonoBehaviour {
	public AudioClip fxTriAttack;
	public GameObject blood;

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "Player") 
		{
			MoveDirection knockback = MoveDirection.Right;
			// Equal x falls through to Right.
			if(col.gameObject.transform.position.x - transform.position.x  < 0)
			{
				knockback = MoveDirection.Left;
			}

			//knockback
			audio.PlayOneShot(fxTriAttack);
			col.gameObject.SendMessage("TakeHornAttack", knockback);

			GameObject bloodFX =  Instantiate(blood, transform.position, transform.rotation) as GameObject;
			bloodFX.transform.parent = col.transform;
			
		}
	}

}
