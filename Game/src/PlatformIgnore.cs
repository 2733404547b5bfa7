/*
 * Lets the object rise through platforms on layer 9 and land on them when falling, by toggling
 * that layer pair's collisions from the object's vertical movement each frame. Awake also turns
 * off collisions with the parent's layer.
 */
using UnityEngine;

public class PlatformIgnore : MonoBehaviour 
{
    void Awake()
    {
        Physics2D.IgnoreLayerCollision(gameObject.layer, transform.parent.gameObject.layer);
    }

    float lastHeight;
    int platformLayer = 9;

    void Update()
    {
        float yPos = transform.position.y;
        // Any downward step turns platform collisions back on. Ignoring them needs a rise of more
        // than 3 units within one frame.
        if (yPos < lastHeight)
        {
            Physics2D.IgnoreLayerCollision(gameObject.layer, platformLayer, false);
        }
        else if (yPos > lastHeight + 3f)
        {
            Physics2D.IgnoreLayerCollision(gameObject.layer, platformLayer, true);
        }
        lastHeight = yPos;
        
    }
}
