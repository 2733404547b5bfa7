/*
 * Tests SpawnController and BirdSpawnController with their caps and timers overridden: maxSpawns
 * limits how many are alive, and timeBetweenSpawns is set negative. Passive creatures, raptors and
 * triceratops appear at different times under the same settings, and a death frees a slot that is
 * filled again.
 */
using UnityEngine;
using Xunit;

public class SpawnTests
{
	[Fact]
	public void HostileSpawnsKeepTheirTimersAndCapsAndARaptorDeathFreesItsSlot ()
	{
		Play.Start ();
		SpawnController spawns = SpawnController.instance;
		spawns.maxSpawns = 1;
		// With maxSpawns at 1, 40 s brings one passive creature but no raptor. A raptor appears by
		// 60 s, 330 to 390 units from x 0 on either side and parented to spawnParent.
		spawns.timeBetweenSpawns = -200f;

		Play.Type ("wait 40");
		Assert.Equal (1, Play.Count ("PassiveCreature(Clone)"));
		Assert.Equal (0, Play.Count ("Velociraptor(Clone)"));
		Play.Type ("wait 20");
		AIController raptor = Play.Find<AIController> ("Velociraptor(Clone)");
		Assert.InRange (Mathf.Abs (raptor.transform.position.x), 330f, 390f);
		Assert.Same (spawns.spawnParent.transform, raptor.transform.parent);

		Play.Type ("wait 1");
		Assert.Equal (1, Play.Count ("Velociraptor(Clone)"));
		// Killing the raptor frees its slot, and a new raptor fills it within 0.1 s.
		raptor.TakeDamage (100);
		Play.Type ("wait 0.1");
		Assert.Equal (1, Play.Count ("Velociraptor(Clone)"));
		Assert.NotSame (raptor, Play.Find<AIController> ("Velociraptor(Clone)"));

		// With the cap at 0 and the raptor killed, a triceratops still appears between 118 and 120
		// s later.
		spawns.maxSpawns = 0;
		Play.Find<AIController> ("Velociraptor(Clone)").TakeDamage (100);
		Play.Type ("wait 118");
		Assert.Equal (0, Play.Count ("Triceratops(Clone)"));
		Play.Type ("wait 2");
		Assert.Equal (1, Play.Count ("Triceratops(Clone)"));
	}

	[Fact]
	public void BirdsSpawnUpToThreeFlyPeckAndDieFreeingTheirSlot ()
	{
		Play.Start ();
		BirdSpawnController birds = BirdSpawnController.instance;
		birds.maxSpawns = 3;
		// Cap 3 and a negative interval fill three birds within 0.2 s, and they are already
		// flying.
		birds.timeBetweenSpawns = -100f;
		Play.Type ("wait 0.2");
		Assert.Equal (3, Play.Count ("Bird(Clone)"));

		BirdController bird = Play.Find<BirdController> ("Bird(Clone)");
		float x = bird.transform.position.x;
		Play.Type ("wait 0.2");
		Assert.NotEqual (x, bird.transform.position.x);

		PlayerController player = Play.Player (1);
		// A player placed on a bird is pecked within 0.02 s.
		Play.MoveTo (player, bird.transform.position.x, bird.transform.position.y);
		Play.Type ("wait 0.02");
		Assert.True (Play.Health (player) < 100f);

		// 2 damage kills the bird and drops one meat, plus gibs numbering its gibs array and five
		// more. The freed slot brings the count back to three birds a frame later.
		bird.TakeDamage (2);
		Assert.True (bird == null || Play.Count ("Meat(Clone)") == 1);
		Play.Type ("wait 0.02");
		Assert.True (bird == null);
		Assert.Equal (1, Play.Count ("Meat(Clone)"));
		Assert.Equal (bird.gibs.Length + 5, Play.Count ("Gib(Clone)"));
		Play.Type ("wait 0.02");
		Assert.Equal (3, Play.Count ("Bird(Clone)"));
	}
}
