/*
 * Exercises AIController creatures made through Play.Spawn or a scene spawn point. It covers a
 * velociraptor's entry, choice of target, bites and jumps between height levels, a triceratops'
 * wander and horn knock-back, and death with gibs and meat. Time advances through typed wait lines
 * or Play.WaitFor, and health is read as the player panel shows it.
 */
using UnityEngine;
using Xunit;

public class CreatureTests
{
	[Fact]
	public void VelociraptorWalksInTakesTheNearestPlayerAndBites ()
	{
		Play.Start (true);
		Play.MoveTo (Play.Player (1), -150f, 22f);
		SpawnPointController point = SpawnController.instance.spawnPoints [1];
		AIController raptor = Play.Spawn (SpawnController.instance.veloObj, point.transform.position.x);
		// NewSpawn is called again with the spawn point's own node and platform. The raptor's
		// collider is off while it enters and on after 2 s.
		raptor.NewSpawn (point.firstNode, point.spawnOnPlatform);
		Assert.False (raptor.collider2D.enabled);

		Play.Type ("wait 2");
		Assert.True (raptor.collider2D.enabled);
		// WaitFor stops as soon as player 2 is hit, or after 10 s. Player 1 was moved away to x
		// -150 and stays unhurt.
		Play.WaitFor (() => Play.Health (Play.Player (2)) < 100f, 10f);
		Assert.True (Play.Health (Play.Player (2)) < 100f);
		Assert.Equal (100f, Play.Health (Play.Player (1)));
	}

	[Fact]
	public void VelociraptorJumpsUpToAPlayerOnAPlatformAndDropsBackDown ()
	{
		Play.Start ();
		PlayerController player = Play.Player (1);
		// y 87 is the platform height a jump lands on. The raptor reaches Level1 to bite, and it
		// is back at Ground within 3 s of the player returning to y 22.
		Play.MoveTo (player, -150f, 87f);
		AIController raptor = Play.Spawn (SpawnController.instance.veloObj, 60f);

		Play.WaitFor (() => Play.Health (player) < 100f, 6f);
		Assert.Equal (HeightLevel.Level1, DetermineHeightLevel.CurrentHeight (raptor.transform));

		Play.MoveTo (player, -300f, 22f);
		Play.Type ("wait 3");
		Assert.Equal (HeightLevel.Ground, DetermineHeightLevel.CurrentHeight (raptor.transform));
	}

	[Fact]
	public void DownTargetIsDroppedForAnother ()
	{
		Play.Start (true);
		Play.MoveTo (Play.Player (2), 150f, 22f);
		// Player 1 is put Down with 100 damage before the raptor spawns, so the raptor must end
		// near player 2 at x 150 and bite it.
		Play.Player (1).TakeDamage (100);
		AIController raptor = Play.Spawn (SpawnController.instance.veloObj, -60f);
		Play.Type ("wait 6");
		Assert.InRange (raptor.transform.position.x, 110f, 190f);
		Assert.True (Play.Health (Play.Player (2)) < 100f);
	}

	[Fact]
	public void TriceratopsWandersToPassiveNodesAndItsHornKnocksPlayersBack ()
	{
		Play.Start ();
		PlayerController player = Play.Player (1);
		AIController tri = Play.Spawn (SpawnController.instance.triObj, 0f);
		Play.Type ("wait 0.1");
		// After 0.1 s the triceratops has left x 0. (node.x - x) * x is positive only for a node
		// lying further out on the side it moved to.
		float x = tri.transform.position.x;
		Assert.NotEqual (0f, x);
		Assert.Contains (PassiveNodeController.instance.passiveNodes, node => (node.transform.position.x - x) * x > 0f);

		// Placing the player on the horn's collider gives it horizontal velocity without lowering
		// its health.
		Play.MoveTo (player, tri.attackCol.transform.position.x, 22f);
		Play.Type ("wait 0.05");
		Assert.NotEqual (0f, player.rigidbody2D.velocity.x);
		Assert.Equal (100f, Play.Health (player));
	}

	[Fact]
	public void DamageScaledByDayKillsWithGibsMeatAndAFreedSlot ()
	{
		Play.Start ();
		// With dayCount at 2, 11 damage leaves the raptor alive, but two further hits of 1 kill
		// it.
		DayCycle.instance.dayCount = 2;
		AIController raptor = Play.Spawn (SpawnController.instance.veloObj, 200f);
		raptor.TakeDamage (11);
		Play.Type ("wait 0.02");
		// Unity's overloaded == reports a destroyed object as null, which is how death is read
		// here.
		Assert.False (raptor == null);

		raptor.TakeDamage (1);
		raptor.TakeDamage (1);
		Play.Type ("wait 0.02");
		Assert.True (raptor == null);
		// Death leaves one Gib per gibs entry plus five more, between 1 and spawnMaxCount meat,
		// and a DeathFX whose renderer is already off.
		Assert.Equal (raptor.gibs.Length + 5, Play.Count ("Gib(Clone)"));
		Assert.InRange (Play.Count ("Meat(Clone)"), 1, raptor.spawnMaxCount);
		Assert.False (Play.Find<SpriteRenderer> ("DeathFX(Clone)").enabled);
	}
}
