/*
 * Covers player attacks with each weapon. Armed starts a one-player game and banks ten of each
 * resource. When given a table name, it walks player 1 to that table, presses button 19 to buy,
 * and moves the player back to x -50. The tests place creatures or spawners beside the player,
 * press button 18 to attack, and read hits from destroyed objects or spawner amounts.
 * ProjectileTests fires spear prefabs directly, with a chosen level and direction, to check
 * sticking, damage, knock-back, mining and bouncing off armour.
 */
using UnityEngine;
using Xunit;

public class FightTests
{
	/// <summary>
	/// Player 1 buys the table's weapon and comes back to where it started.
	/// </summary>
	static PlayerController Armed (string tableName)
	{
		Play.Start ();
		PlayerController player = Play.Player (1);
		for (int i = 0; i < 10; i++) {
			ResourceManager.instance.IncreaseResource (ResourceType.wood);
			ResourceManager.instance.IncreaseResource (ResourceType.leaf);
			ResourceManager.instance.IncreaseResource (ResourceType.stone);
		}
		if (tableName != null) {
			Transform table = Play.Find<CraftTableController> (tableName).transform;
			// The 0.1 s wait lets the table open before button 19 buys from it.
			Play.MoveTo (player, table.position.x, table.position.y - 8f);
			Play.Type ("wait 0.1\npress Joystick1Button19");
			Play.MoveTo (player, -50f, 22f);
		}
		Play.Type ("wait 0.2");
		return player;
	}

	[Fact]
	public void FistHitsOnlyWhatIsInReachOnTheFacingSideAndMinesSpawners ()
	{
		PlayerController player = Armed (null);
		GameObject spawner = ResourceManager.instance.curSpawners [0];
		// A spawner 20 units to the player's right brings up the Mine prompt with the X button,
		// and one punch leaves resourceAmount at 2.
		Play.MoveTo (spawner.GetComponent<ResourceSpawner> (), player.transform.position.x + 20f, 30f);
		Play.Type ("wait 0.1");
		Assert.Equal ("Mine", player.playerGui.playerText.text);
		Assert.True (player.playerGui.buttonXObj.activeSelf);
		Play.Type ("press Joystick1Button18\nwait 0.1");
		Assert.Equal (2, spawner.GetComponent<ResourceSpawner> ().resourceAmount);
		// Moving the spawner away keeps it out of reach of the later punches.
		spawner.transform.position = new Vector3 (300f, 30f);

		AIController creature = Play.Spawn (SpawnController.instance.passiveCreature, -20f);
		// This punch plays the attack action, yet the creature survives. Turning left and punching
		// still misses, and only after turning right does a punch kill it.
		Play.Type ("wait 1\npress Joystick1Button18\nwait 0.1");
		Assert.Equal (PlayerAction.attack, player.playerSprite.curAction);
		Assert.False (creature == null);

		// A 0.02 s tilt turns the player; the stick is centred again before the punch.
		Play.Type ("axis Horizontal1 -1\nwait 0.02\naxis Horizontal1 0\npress Joystick1Button18\nwait 0.1");
		Assert.False (creature == null);
		Play.Type ("axis Horizontal1 1\nwait 0.02\naxis Horizontal1 0\npress Joystick1Button18\nwait 0.1");
		Assert.True (creature == null);

	}

	[Fact]
	public void AxeHitsHarderThanTheFist ()
	{
		// One axe swing kills the passive creature.
		PlayerController player = Armed ("AxeTable");
		Assert.Same (player.playerSprite.axeSprites, player.playerSprite.sprites);
		AIController creature = Play.Spawn (SpawnController.instance.passiveCreature, -20f);
		Play.Type ("wait 1\npress Joystick1Button18\nwait 0.1");
		Assert.True (creature == null);
	}

	/// <summary>
	/// Each row gives the table to buy from, the projectile's object name, and the expected launch
	/// velocity: x to one decimal place, and y no more than 12 below the given value.
	/// </summary>
	[Theory]
	[InlineData ("SpearTable", "Spear(Clone)", 250f, 150f)]
	[InlineData ("BowTable", "Arrow(Clone)", 350f, 80f)]
	public void SpearAndBowThrowTheirProjectileTheWayThePlayerFaces (string table, string projectile, float x, float y)
	{
		PlayerController player = Armed (table);
		Play.Type ("press Joystick1Button18");
		Rigidbody2D thrown = Play.Find<Rigidbody2D> (projectile);
		Assert.Equal (x, thrown.velocity.x, 1);
		Assert.InRange (thrown.velocity.y, y - 12f, y);
		// The projectile moves right with localScale.x of -1.
		Assert.Equal (-1f, thrown.transform.localScale.x);

		// A creature at x -40 dies within 0.02 s of the throw.
		AIController creature = Play.Spawn (SpawnController.instance.passiveCreature, -40f);
		Play.Type ("wait 1\npress Joystick1Button18\nwait 0.02");
		Assert.True (creature == null);
	}
}

public class ProjectileTests
{
	/// <summary>
	/// Spawns a copy of player 1's spear prefab at x, y, sets its level and fires it the given way.
	/// Level 1 knocks a raptor back, and level 2 kills it.
	/// </summary>
	static ProjectileAttack Throw (float x, float y, MoveDirection direction, int level)
	{
		GameObject spear = Play.Player (1).spearProjectile;
		ProjectileAttack thrown = (Object.Instantiate (spear, new Vector3 (x, y), Quaternion.identity) as GameObject).GetComponent<ProjectileAttack> ();
		thrown.SetLevel (level);
		thrown.FireProjectile (direction);
		return thrown;
	}

	[Fact]
	public void ProjectileSticksInTheGroundAndGoesTenSecondsLater ()
	{
		Play.Start ();
		// Thrown at ground height, the spear is stuck within 1 s: kinematic, collider off and no
		// longer moving. It is destroyed by 11 s.
		ProjectileAttack spear = Throw (100f, 22f, MoveDirection.Right, 1);
		Play.Type ("wait 1");
		Assert.True (spear.rigidbody2D.isKinematic);
		Assert.False (spear.collider2D.enabled);
		Vector3 stuck = spear.transform.position;
		Play.Type ("wait 1");
		Assert.Equal (stuck.x, spear.transform.position.x);
		Play.Type ("wait 9");
		Assert.True (spear == null);
	}

	[Fact]
	public void ProjectileDamagesByLevelAndKnocksBackMinesAndBouncesOffArmour ()
	{
		Play.Start ();
		AIController raptor = Play.Spawn (SpawnController.instance.veloObj, 200f);
		Play.Type ("wait 0.1");
		// Thrown 10 units left of the raptor, the level 1 spear is destroyed on the hit and sends
		// the raptor upward without killing it.
		ProjectileAttack spear = Throw (190f, 22f, MoveDirection.Right, 1);
		Play.Type ("wait 0.02");
		Assert.True (spear == null);
		Assert.True (raptor.rigidbody2D.velocity.y > 0f);
		Assert.False (raptor == null);
		Throw (raptor.transform.position.x - 10f, 22f, MoveDirection.Right, 2);
		Play.Type ("wait 0.02");
		Assert.True (raptor == null);

		GameObject spawner = ResourceManager.instance.curSpawners [0];
		// Thrown from inside a spawner, the spear mines it to resourceAmount 2, as a punch does.
		Throw (spawner.transform.position.x, spawner.transform.position.y, MoveDirection.Left, 1);
		Play.Type ("wait 0.02");
		Assert.Equal (2, spawner.GetComponent<ResourceSpawner> ().resourceAmount);

		AIController tri = Play.Spawn (SpawnController.instance.triObj, -300f);
		Play.Type ("wait 0.1");
		// The armour is found by its tag. A spear fired 14 units to its left is not destroyed; it
		// comes back at x velocity -200 and more than 100 upward.
		Transform armour = Engine.SceneObjects ().Find (obj => obj.tag == "Armour").transform;
		ProjectileAttack bounced = Throw (armour.position.x - 14f, armour.position.y, MoveDirection.Right, 1);
		Play.Type ("wait 0.02");
		Assert.False (bounced == null);
		Assert.True (bounced.rigidbody2D.velocity.y > 100f);
		Assert.Equal (-200f, bounced.rigidbody2D.velocity.x);
	}
}
