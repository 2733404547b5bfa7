/*
 * Runs one player each frame from its own pad: moving and jumping, attacking, carrying resources,
 * crafting at a table, reviving Down teammates and showing one button prompt. Update calls the
 * steps in a fixed order, and only while the game state is Game and this player is not Down. A
 * Down player comes back only when a teammate's Revive calls its StandUp. The reach lists are
 * filled and emptied by the trigger callbacks and read by Attack, PickUpOrDrop, Revive and
 * UpdatePrompt. playerState links the steps: HoldingResource blocks attacking and crafting, and
 * EndCarry is the only way back to Alive from it.
 */
using System.Collections.Generic;
using UnityEngine;
using ConsoleControllerInput;

/// <summary>
/// One player: reads its own pad and stick only while the game is in play and it is not Down.
/// What is in reach is kept as Camp keeps the players in its fire, by trigger enter and exit.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Selects the pad for ControllerInput and, plus one, the axis name suffix; a pad whose value
    /// casts to 0 reads Horizontal1.
    /// </summary>
    public ControllerPlayer controllerPlayer;
    public PlayerState playerState;

    public PlayerGuiController playerGui;
    public PlayerSprite playerSprite;

    public GameObject spearProjectile;
    public GameObject arrowProjectile;

    /// <summary>
    /// Health stays between 0 and maxHealth; healing adds healAmount and is capped, and a revive
    /// sets it to half.
    /// </summary>
    int health = 100;
    int maxHealth = 100;
    int healAmount = 20;

    float moveSpeed = 80f;
    float jumpSpeed = 300f;
    /// <summary>
    /// Length of the downward ray in Move; carryHeight is the local offset of a carried resource
    /// above the player.
    /// </summary>
    float groundDistance = 14f;
    float carryHeight = 20f;

    /// <summary>
    /// The knock-back and attack timers count down to zero in Move; currentReviveTime counts up
    /// towards reviveTime in Revive.
    /// </summary>
    float knockBackTime = 0.3f;
    float currentKnockBackTime;
    float attackTime = 0.3f;
    float currentAttackTime;
    float reviveTime = 3f;
    float currentReviveTime;

    /// <summary>
    /// Kept from the last nonzero stick input; it decides which side Attack hits and which way a
    /// projectile flies.
    /// </summary>
    MoveDirection facing = MoveDirection.Right;
    UpgradeWeapon weapon;
    /// <summary>
    /// Set only while carrying; it can turn null without a drop, which Update checks for.
    /// </summary>
    Resource heldResource;
    /// <summary>
    /// Non-null only after the table's OpenTable accepted this player; cleared when the player
    /// leaves its trigger.
    /// </summary>
    CraftTableController openTable;
    PlayerController reviveTarget;
    /// <summary>
    /// The prompt now on screen, so UpdatePrompt only calls the GUI when the prompt changes.
    /// </summary>
    PromptType currentPrompt;

    /// <summary>
    /// Each trigger enter adds one entry and each exit removes one; resources are held as
    /// components, so a destroyed one shows as null.
    /// </summary>
    List<GameObject> creaturesInReach = new List<GameObject> ();
    List<GameObject> spawnersInReach = new List<GameObject> ();
    List<Resource> resourcesInReach = new List<Resource> ();
    List<PlayerController> playersInReach = new List<PlayerController> ();

    void Update ()
    {
        // The knock-back and attack timers are not advanced on skipped frames, so they resume
        // where they stopped.
        if (GameController.instance.gameState != GameState.Game || playerState == PlayerState.Down) {
            return;
        }

        // A carried resource that the camp banked is gone.
        if (playerState == PlayerState.HoldingResource && heldResource == null) {
            EndCarry ();
        }

        // Move runs before Attack, so a new attack's sprite shows from the next frame. Craft and
        // Revive both read Y, so one press beside an open table and a Down teammate does both.
        Move ();
        Attack ();
        PickUpOrDrop ();
        Craft ();
        Revive ();
        UpdatePrompt ();
    }

    void Move ()
    {
        // With a -0.5 stick, x velocity becomes -0.5 × 80 = -40.
        float axis = Input.GetAxis ("Horizontal" + ((int)controllerPlayer + 1));
        // Starts from the current velocity so that gravity, jumps and pushes keep their vertical
        // speed.
        Vector2 velocity = rigidbody2D.velocity;

        // A knock back keeps its push for a moment before the stick takes over again.
        if (currentKnockBackTime > 0f) {
            // While this timer runs, x velocity is not overwritten, so a 120-unit push lasts 0.3
            // s.
            currentKnockBackTime -= Time.deltaTime;
        } else {
            velocity.x = axis * moveSpeed;
        }

        if (axis != 0f) {
            facing = axis < 0f ? MoveDirection.Left : MoveDirection.Right;
            playerSprite.SetFacing (facing);
        }

        // Standing means a platform just below and not rising through one.
        bool grounded = velocity.y <= 0f && Physics2D.Raycast (transform.position, new Vector2 (0f, -1f), groundDistance, 1 << 9).collider != null;
        // A jump fires only on the frame A goes down. Clearing grounded makes this frame's sprite
        // show the jump.
        if (grounded && ControllerInput.GetKeyDown (ControllerKey.A, controllerPlayer)) {
            velocity.y = jumpSpeed;
            grounded = false;
        }
        rigidbody2D.velocity = velocity;

        // The attack sprite wins over jump, walk and idle for 0.3 s after a press, including
        // throws.
        if (currentAttackTime > 0f) {
            currentAttackTime -= Time.deltaTime;
            playerSprite.SetAction (PlayerAction.attack);
        } else if (!grounded) {
            playerSprite.SetAction (PlayerAction.jump);
        } else if (axis != 0f) {
            playerSprite.SetAction (PlayerAction.walking);
        } else {
            playerSprite.SetAction (PlayerAction.idle);
        }
    }

    /// <summary>
    /// Fist and axe hit all in reach on the facing side; spear and bow throw their projectile.
    /// The carry sheet has no attack frames, so a carrying player cannot attack.
    /// </summary>
    void Attack ()
    {
        if (playerState != PlayerState.Alive || !ControllerInput.GetKeyDown (ControllerKey.X_Xbox, controllerPlayer)) {
            return;
        }
        // The timer is set for every weapon, so projectiles also play the attack frames.
        currentAttackTime = attackTime;

        EquippedItem item = EquippedWeapon ();
        if (item == EquippedItem.Fist || item == EquippedItem.Axe) {
            // Fist deals 1 and Axe deals 2 × level; a level-3 axe deals 6.
            int damage = item == EquippedItem.Fist ? 1 : 2 * weapon.currentLevel;
            foreach (GameObject creature in InFront (creaturesInReach)) {
                // TakeDamage must have a receiver; KnockBack may be missing on a creature without
                // error.
                creature.SendMessage ("TakeDamage", damage);
                creature.SendMessage ("KnockBack", facing, SendMessageOptions.DontRequireReceiver);
            }
            foreach (GameObject spawner in InFront (spawnersInReach)) {
                // Each spawner in front is mined once per swing.
                spawner.SendMessage ("MineResource");
            }
        } else {
            // Every item besides Fist and Axe lands here; Spear uses the spear prefab and the rest
            // use the arrow.
            GameObject projectile = Instantiate (item == EquippedItem.Spear ? spearProjectile : arrowProjectile, transform.position, Quaternion.identity) as GameObject;
            ProjectileAttack projectileAttack = projectile.GetComponent<ProjectileAttack> ();
            projectileAttack.SetLevel (weapon.currentLevel);
            projectileAttack.FireProjectile (facing);
        }
    }

    List<GameObject> InFront (List<GameObject> inReach)
    {
        // An object counts as in front when it being left of the player matches facing Left. At
        // equal x it counts only when facing Right; a player at x 10 facing Left hits a creature
        // at x 4.
        return inReach.FindAll (obj => (obj.transform.position.x < transform.position.x) == (facing == MoveDirection.Left));
    }

    /// <summary>
    /// EquippedItem and WeaponType order their members differently, so the weapon maps by name.
    /// </summary>
    EquippedItem EquippedWeapon ()
    {
        if (weapon == null) {
            return EquippedItem.Fist;
        }
        // The weapon type's name must exist in EquippedItem, or Enum.Parse throws
        // ArgumentException.
        return (EquippedItem)System.Enum.Parse (typeof(EquippedItem), weapon.weaponType.ToString ());
    }

    void PickUpOrDrop ()
    {
        if (!ControllerInput.GetKeyDown (ControllerKey.B, controllerPlayer)) {
            return;
        }
        if (playerState == PlayerState.HoldingResource) {
            DropResource ();
        } else if (resourcesInReach.Count > 0) {
            // Takes the oldest resource still in reach.
            heldResource = resourcesInReach [0];
            heldResource.PickUpResource ();
            // Made kinematic and parented so it rides at carryHeight above the player without
            // physics pulling it away.
            heldResource.rigidbody2D.isKinematic = true;
            heldResource.rigidbody2D.velocity = Vector2.zero;
            heldResource.transform.parent = transform;
            heldResource.transform.localPosition = new Vector3 (0f, carryHeight, 0f);
            playerSprite.CarryItem ();
            playerState = PlayerState.HoldingResource;
        }
    }

    void DropResource ()
    {
        // Unparented before physics resumes, so it falls from its world position.
        heldResource.transform.parent = null;
        heldResource.rigidbody2D.isKinematic = false;
        heldResource.DropResource ();
        EndCarry ();
    }

    /// <summary>
    /// Shared by a normal drop and a resource that vanished while carried; it restores the weapon
    /// sprite set aside by CarryItem.
    /// </summary>
    void EndCarry ()
    {
        heldResource = null;
        playerState = PlayerState.Alive;
        playerSprite.SetWeapon (EquippedWeapon ());
    }

    void Craft ()
    {
        // Needs Alive, so a carrying or Down player cannot craft; Y must go down this frame.
        if (openTable == null || playerState != PlayerState.Alive || !ControllerInput.GetKeyDown (ControllerKey.Y, controllerPlayer)) {
            return;
        }
        // A null result means the table could not sell; the current weapon is kept.
        UpgradeWeapon bought = openTable.BuyItem ();
        if (bought != null) {
            weapon = bought;
            playerSprite.SetWeapon (EquippedWeapon ());
        } else {
            playerGui.SetMessage ("Cannot craft", 1.5f);
        }
    }

    /// <summary>
    /// Holding Y beside a Down teammate fills its revive bar; letting go empties it.
    /// </summary>
    void Revive ()
    {
        // The first Down teammate in reach is the one revived.
        PlayerController teammate = playersInReach.Find (player => player.playerState == PlayerState.Down);
        bool holding = ControllerInput.GetKey (ControllerKey.Y, controllerPlayer);

        // Switching teammates or letting go of Y clears the old bar; 1.5 s held of 3 shows 0.5,
        // and release drops it to 0.
        if (reviveTarget != null && (reviveTarget != teammate || !holding)) {
            reviveTarget.playerGui.SetRevivePercentage (0f);
            reviveTarget = null;
            currentReviveTime = 0f;
        }
        if (teammate != null && holding) {
            reviveTarget = teammate;
            currentReviveTime += Time.deltaTime;
            teammate.playerGui.SetRevivePercentage (currentReviveTime / reviveTime);
            // StandUp is private but is called on the teammate's instance, which the same class
            // may do.
            if (currentReviveTime >= reviveTime) {
                reviveTarget = null;
                currentReviveTime = 0f;
                teammate.StandUp ();
            }
        }
    }

    void StandUp ()
    {
        playerState = PlayerState.Alive;
        // Integer division: 100 gives 50, and an odd maxHealth rounds down.
        health = maxHealth / 2;
        playerGui.ReviveBarRoot.SetActive (false);
        playerGui.SetHealthPercentage ((float)health / maxHealth);
        playerSprite.SetAction (PlayerAction.idle);
        GameController.instance.PlayerRevived ();
    }

    /// <summary>
    /// One prompt at a time, in this order: drop, revive, pick up, mine. A prompt goes when its
    /// reason leaves reach.
    /// </summary>
    void UpdatePrompt ()
    {
        PromptType prompt = PromptType.None;
        ButtonType button = ButtonType.None;
        if (playerState == PlayerState.HoldingResource) {
            prompt = PromptType.Drop;
            button = ButtonType.ButtonB;
        } else if (playersInReach.Exists (player => player.playerState == PlayerState.Down)) {
            prompt = PromptType.Revive;
            button = ButtonType.ButtonY;
        } else if (resourcesInReach.Count > 0) {
            prompt = PromptType.PickUp;
            button = ButtonType.ButtonB;
        } else if (spawnersInReach.Count > 0) {
            prompt = PromptType.Mine;
            button = ButtonType.ButtonX;
        }

        // Any change hides the old prompt first, even when the new one is None.
        if (prompt != currentPrompt) {
            playerGui.ControlPromptDeactive (currentPrompt);
            if (prompt != PromptType.None) {
                playerGui.ControlPromptAcive (prompt.ToString (), button, prompt);
            }
            currentPrompt = prompt;
        }
    }

    public void TakeDamage (int damage)
    {
        if (playerState == PlayerState.Down) {
            return;
        }
        // Clamped at zero; 15 health hit for 20 becomes 0 and goes Down.
        health = Mathf.Max (health - damage, 0);
        playerGui.SetHealthPercentage ((float)health / maxHealth);

        if (health == 0) {
            GoDown ();
        }
    }

    void GoDown ()
    {
        // Dropped first, so the resource is not left parented and kinematic on a Down player.
        if (playerState == PlayerState.HoldingResource) {
            DropResource ();
        }
        playerState = PlayerState.Down;
        // Update stops running UpdatePrompt while Down, so the prompt is cleared here.
        playerGui.ControlPromptDeactive (currentPrompt);
        currentPrompt = PromptType.None;
        playerGui.SetRevivePercentage (0f);
        playerSprite.SetAction (PlayerAction.die);
        GameController.instance.PlayerDied ();
    }

    public void HealPlayer ()
    {
        // 90 + 20 is capped at 100.
        health = Mathf.Min (health + healAmount, maxHealth);
        playerGui.SetHealthPercentage ((float)health / maxHealth);
    }

    public void KnockBack (MoveDirection dir)
    {
        Push (dir, new Vector2 (120f, 150f));
    }

    public void TakeHornAttack (MoveDirection dir)
    {
        Push (dir, new Vector2 (250f, 250f));
    }

    void Push (MoveDirection dir, Vector2 push)
    {
        // The same push sizes serve both sides; only the sign of x follows dir.
        if (dir == MoveDirection.Left) {
            push.x = -push.x;
        }
        // The push replaces all velocity, and the timer keeps Move from overwriting x for 0.3 s.
        currentKnockBackTime = knockBackTime;
        rigidbody2D.velocity = push;
    }

    void OnTriggerEnter2D (Collider2D col)
    {
        // The tag routes a collider to one list; untagged colliders with a craft table component
        // may open it.
        if (col.tag == "Enemy") {
            creaturesInReach.Add (col.gameObject);
        } else if (col.tag == "Spawner") {
            spawnersInReach.Add (col.gameObject);
        } else if (col.tag == "Resource") {
            resourcesInReach.Add (col.GetComponent<Resource> ());
        } else if (col.tag == "Player") {
            playersInReach.Add (col.GetComponent<PlayerController> ());
        } else if (col.GetComponent<CraftTableController> () != null && openTable == null) {
            // OpenTable refuses a table that another player has open.
            if (col.GetComponent<CraftTableController> ().OpenTable (weapon)) {
                openTable = col.GetComponent<CraftTableController> ();
            }
        }
    }

    void OnTriggerExit2D (Collider2D col)
    {
        // Removal ignores tags; removing an entry that is not there changes nothing.
        creaturesInReach.Remove (col.gameObject);
        spawnersInReach.Remove (col.gameObject);
        // A destroyed resource no longer has its component to look up, so it goes as null.
        resourcesInReach.RemoveAll (resource => resource == null || resource.gameObject == col.gameObject);
        playersInReach.Remove (col.GetComponent<PlayerController> ());
        // Leaving the open table's own trigger closes it so that another player can open it.
        if (openTable != null && col.gameObject == openTable.gameObject) {
            openTable.CloseTable ();
            openTable = null;
        }
    }
}
