/*
 * An item that destroys itself after ten seconds unless it is held. PickUpResource pauses the
 * countdown, and DropResource restarts it from a full ten seconds.
 */
using UnityEngine;

public class Resource : MonoBehaviour
{
    public ResourceType resourceType;

    public bool isHeld;

    public float destroyTimer = 10f;

    void Start ()
    {

    }

    void Update ()
    {
        if (!isHeld) {
            if (destroyTimer > 0f) {
                destroyTimer -= Time.deltaTime;
            } else {
                DestroyResource ();
            }
        }
    }

    public void DestroyResource ()
    {
        Destroy (this.gameObject);
    }

    public void PickUpResource ()
    {
        isHeld = true;
    }

    public void DropResource ()
    {
        destroyTimer = 10f;
        isHeld = false;
    }
}
