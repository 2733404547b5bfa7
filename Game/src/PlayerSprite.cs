/*
 * Animates a player's SpriteRenderer from indexed sprite sheets. SetWeapon or CarryItem chooses
 * the active sheet, SetFacing picks its right or left half, and SetAction picks the animation. A
 * change of facing or action resets the frame counters and redraws at once, while Update advances
 * the current animation every frame. Weapon sheets hold 11 frames per facing and carry sheets 8.
 * Death frames come from a separate sheet with 4 per facing.
 */
using UnityEngine;

public class PlayerSprite : MonoBehaviour
{
    public SpriteRenderer rend;

    public Sprite[] sprites, unarmedSprites, carrySprites, axeSprites, spearSprites, bowSprites, deathSprites;
    /// <summary>
    /// Index 0 to 3 for Fist, Axe, Spear and Bow, set alongside the sheet in SetWeapon.
    /// </summary>
    int curWeapon = 0;

    public int frameCount = 0;
    public float frameTimer = 0;
    /// <summary>
    /// 0 faces right and 1 faces left. It multiplies the per-facing frame count to reach the left
    /// half of a sheet.
    /// </summary>
    public int moveDirection = 0;

    public float frameRate = .2f;

    /// <summary>
    /// Selects the 8-frame stride of a carry sheet instead of 11.
    /// </summary>
    bool carryResource = false;

    public PlayerAction curAction, lastAction;

    void Start()
    {
        SetAction(PlayerAction.idle);
        SetWeapon(EquippedItem.Fist);
    }

    public void SetWeapon(EquippedItem equippedItem)
    {
        // Equipping any item drops the carry layout, so the stride goes back to 11.
        carryResource = false;
        switch (equippedItem)
        {
            case EquippedItem.Fist:
                curWeapon = 0;
                sprites = unarmedSprites;
                break;

            case EquippedItem.Axe:
                curWeapon = 1;
                sprites = axeSprites;
                break;

            case EquippedItem.Spear:
                curWeapon = 2;
                sprites = spearSprites;
                break;

            case EquippedItem.Bow:
                curWeapon = 3;
                sprites = bowSprites;
                break;
        }
    }

    public void CarryItem()
    {
        // The carry sheet stays active until the next SetWeapon call.
        sprites = carrySprites;
        carryResource = true;
    }

    public void SetFacing(MoveDirection moveDirection)
    {
        if (moveDirection == MoveDirection.Left)
        {
            if (this.moveDirection != 1)
            {
                this.moveDirection = 1;
                frameTimer = 0f;
                frameCount = 0;
                UpdateSprite();
            }
        }
        else
        {
            if (this.moveDirection != 0)
            {
                this.moveDirection = 0;
                 frameTimer = 0f;
                frameCount = 0;
                UpdateSprite();
            }
        }
    }
    

    public void SetAction(PlayerAction curAction)
    {
        this.curAction = curAction;
        // Repeating the current action keeps the counters, so a walk cycle continues instead of
        // restarting on every call.
        if(lastAction != curAction)
        {
            frameTimer = 0f;
            frameCount = 0;
            UpdateSprite();
            lastAction = curAction;
        }
    }

    void Update()
    {
        UpdateSprite();
    }

    void UpdateSprite()
    {
        switch (curAction)
        {
            case PlayerAction.idle:
                // Idle and jump draw a single frame, and only while frameCount is 0. SetAction and
                // SetFacing reset it to 0 when entering them.
                if (frameCount == 0)
                {
                    // Each facing holds 11 frames in a weapon sheet: 0 idle, 1 to 6 walk, 7 jump,
                    // 8 to 10 attack; left idle is 11, or 8 in a carry sheet.
                    rend.sprite = sprites[0 + moveDirection * (carryResource ? 8 : 11)];
                }

                break;

            case PlayerAction.walking:
                if (frameTimer <= 0)
                {
                    if (carryResource)
                    {
                        // For example, facing left at frameCount 2 gives index 2 + 1 + 8 = 11 in a
                        // carry sheet.
                        rend.sprite = sprites[frameCount + 1 + moveDirection * 8];
                    }
                    else
                    {
                        rend.sprite = sprites[frameCount + 1 + moveDirection * 11];
                    }
                    // Each walk frame shows for about 0.08 seconds. frameCount cycles from 0 to 5,
                    // giving sheet frames 1 to 6.
                    frameTimer = .08f;

                    if (frameCount < 5)
                    {
                        frameCount++;
                    }
                    else
                    {
                        frameCount = 0;
                    }
                }
                else
                {
                    frameTimer -= Time.deltaTime;
                }

                break;

            case PlayerAction.attack:
                if (frameTimer <= 0)
                {
                    // Attack uses frames 8 to 10 with the 11 stride; for example, facing left at
                    // frameCount 2 gives index 21. frameCount stops at 2, so the last frame holds
                    // until the action changes.
                    rend.sprite = sprites[frameCount + 8 + moveDirection * 11];
                    frameTimer = .04f;

                    if (frameCount < 2)
                    {
                        frameCount++;
                    }
                }
                else
                {
                    frameTimer -= Time.deltaTime;
                }
                break;

            case PlayerAction.jump:
                if (frameCount == 0)
                {
                    if (carryResource)
                    {
                        rend.sprite = sprites[7 + moveDirection * 8];
                    }
                    else
                    {
                        rend.sprite = sprites[7 + moveDirection * 11];
                    }
                }

                break;

            case PlayerAction.die:
                if (frameTimer <= 0)
                {
                    // Death frames come from deathSprites whatever the weapon is. frameCount stops
                    // at 3, so the fourth frame stays on screen.
                    rend.sprite = deathSprites[frameCount + moveDirection * 4];
                    frameTimer = .08f;

                    if (frameCount < 3)
                    {
                        frameCount++;
                    }
                }
                else
                {
                    frameTimer -= Time.deltaTime;
                }
                break;
        }
    }
}
