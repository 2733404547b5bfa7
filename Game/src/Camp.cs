/*
 * Keeps a list of the players standing in this trigger. During play, every two seconds it trades
 * one meat for one heal for each Alive player in the list, for as long as meat lasts. Any
 * Resource-tagged object that touches the trigger is added to the shared stock in resourceManager,
 * and the object is then destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Camp : MonoBehaviour
{
    public AudioClip fxResource;

    public ResourceManager resourceManager;

    List<PlayerController> playersInFire = new List<PlayerController> ();

    float HealTime = 2f;
    float curHealTime = 2f;

    void Update ()
    {
        if (GameController.instance.gameState == GameState.Game) {
            if (playersInFire.Count > 0 && resourceManager.CurrentCount (ResourceType.meat) > 0) {
                // The countdown only runs while someone is in range and meat is in stock.
                // Otherwise it pauses rather than resets, so after a player comes back the next
                // heal arrives when the time that was left runs out.
                if (curHealTime > 0f) {
                    curHealTime -= Time.deltaTime;
                } else {
                    curHealTime = HealTime;
                    //heal
                    for (int i = 0; i < playersInFire.Count; i++) {
                        // Every Alive player costs one meat per tick, while meat is left.
                        if (playersInFire [i].playerState == PlayerState.Alive && resourceManager.CurrentCount (ResourceType.meat) > 0) {
                            playersInFire [i].HealPlayer ();
                            resourceManager.DecreaseResource (ResourceType.meat, 1);
                        }
                    }
                }
            }
        }
    }

    void OnTriggerEnter2D (Collider2D col)
    {
        if (col.tag == "Resource") {
            audio.PlayOneShot (fxResource);
            resourceManager.IncreaseResource (col.GetComponent<Resource> ().resourceType);
            Destroy (col.gameObject);
        } else if (col.tag == "Player" && !playersInFire.Contains (col.gameObject.GetComponent<PlayerController> ())) {
            playersInFire.Add (col.gameObject.GetComponent<PlayerController> ());
        }
    }

    void OnTriggerExit2D (Collider2D col)
    {
        if (col.tag == "Player" && playersInFire.Contains (col.gameObject.GetComponent<PlayerController> ())) {
            playersInFire.Remove (col.gameObject.GetComponent<PlayerController> ());
        }
    }
}
