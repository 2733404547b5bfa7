/*
 * Tests ResourceManager and the resources its spawners make. Five spawners take free nodes. Mining
 * a spawner three times scatters three resources, frees its node and later brings a replacement.
 * Loose resources vanish after about ten seconds, and a player picks them up, carries and drops
 * them, and banks them at the camp. The last test checks the camp fire's heal, which spends meat.
 */
using UnityEngine;
using Xunit;

public class ResourceTests
{
	/// <summary>
	/// Wood in these tests; banking one raises the count shown at resourceDisplays[1].
	/// </summary>
	static GameObject WoodPrefab ()
	{
		return ResourceManager.instance.spawners [0].GetComponent<ResourceSpawner> ().resources [0];
	}

	[Fact]
	public void FiveSpawnersTakeFreeNodesAndASpentOneDropsItsResourcesAndIsReplaced ()
	{
		Play.Load ();
		Play.Type ("wait 0.02");
		ResourceManager manager = ResourceManager.instance;
		Assert.Equal (5, manager.curSpawners.Count);
		Assert.Equal (5, System.Array.FindAll (manager.nodes, node => node.hasSpawner).Length);

		GameObject spawner = manager.curSpawners [0];
		// Finds the node under the spawner by matching both coordinates exactly.
		ResourceNode node = System.Array.Find (manager.nodes, n => n.transform.position.x == spawner.transform.position.x && n.transform.position.y == spawner.transform.position.y);
		for (int i = 0; i < 3; i++) {
			// SendMessage calls MineResource by name. After three calls the spawner is destroyed,
			// leaving three resources that move upward.
			spawner.SendMessage ("MineResource");
		}
		Play.Type ("wait 0.02");
		Assert.Equal (3, Engine.SceneObjects ().FindAll (obj => obj.tag == "Resource").Count);
		Assert.True (Engine.SceneObjects ().Find (obj => obj.tag == "Resource").rigidbody2D.velocity.y > 0f);
		Assert.True (spawner == null);
		Assert.False (node.hasSpawner);
		Assert.Equal (4, manager.curSpawners.Count);

		// Counting from the mining, the resources remain at 9.92 s and are gone by 10.12 s, and a
		// fifth spawner is back by 11.12 s.
		Play.Type ("wait 9.9");
		Assert.Equal (3, Engine.SceneObjects ().FindAll (obj => obj.tag == "Resource").Count);
		Play.Type ("wait 0.2");
		Assert.Empty (Engine.SceneObjects ().FindAll (obj => obj.tag == "Resource"));
		Play.Type ("wait 1");
		Assert.Equal (5, manager.curSpawners.Count);
	}

	[Fact]
	public void PlayerPicksUpCarriesAndDropsAResourceAndTheCampBanksIt ()
	{
		Play.Start ();
		PlayerController player = Play.Player (1);
		// A resource left alone for 10.2 s is gone, so the prompt is blank. A second one placed
		// within reach brings up PickUp with the B button.
		Object.Instantiate (WoodPrefab (), new Vector3 (-40f, 30f), Quaternion.identity);
		Play.Type ("wait 10.2");
		Assert.Equal ("", player.playerGui.playerText.text);

		GameObject wood = Object.Instantiate (WoodPrefab (), new Vector3 (-40f, 30f), Quaternion.identity) as GameObject;
		Play.Type ("wait 0.2");
		Assert.Equal ("PickUp", player.playerGui.playerText.text);
		Assert.True (player.playerGui.buttonBObj.activeSelf);

		// Carrying holds off the timeout: after 11 s held, the wood still exists, the player is
		// HoldingResource on the carry sheet, and the prompt reads Drop.
		Play.Type ("press Joystick1Button17\nwait 11");
		Assert.Equal (PlayerState.HoldingResource, player.playerState);
		Assert.Same (player.playerSprite.carrySprites, player.playerSprite.sprites);
		Assert.Equal ("Drop", player.playerGui.playerText.text);
		Assert.False (wood == null);

		// Dropping returns the player to Alive and the unarmed sheet, and the wood at its feet
		// offers PickUp again.
		Play.Type ("press Joystick1Button17\nwait 0.5");
		Assert.Equal (PlayerState.Alive, player.playerState);
		Assert.Same (player.playerSprite.unarmedSprites, player.playerSprite.sprites);
		Assert.False (wood.GetComponent<Resource> ().isHeld);
		Assert.Equal ("PickUp", player.playerGui.playerText.text);

		// Picked up again and walked right for 0.4 s into the camp, the wood is banked. It is
		// destroyed, the count reads 1, and the player is back to Alive and unarmed.
		Play.Type ("press Joystick1Button17\naxis Horizontal1 1\nwait 0.4\naxis Horizontal1 0\nwait 0.1");
		Assert.True (wood == null);
		Assert.Equal ("1", ResourceManager.instance.resourceDisplays [1].text);
		Assert.Equal (PlayerState.Alive, player.playerState);
		Assert.Same (player.playerSprite.unarmedSprites, player.playerSprite.sprites);
	}

	[Fact]
	public void CampHealsStandingPlayersInItsFireForOneMeatEach ()
	{
		Play.Start (true);
		PlayerController inFire = Play.Player (2), outside = Play.Player (1);
		// Both players lose 50 and one meat is banked. After 2.1 s only player 2, in the fire, has
		// gained 20 and the meat is spent. With no meat left, a further 2.1 s heals nothing.
		inFire.TakeDamage (50);
		outside.TakeDamage (50);
		ResourceManager.instance.IncreaseResource (ResourceType.meat);

		Play.Type ("wait 2.1");
		Assert.Equal (70f, Play.Health (inFire), 2);
		Assert.Equal (50f, Play.Health (outside), 2);
		Assert.Equal (0, ResourceManager.instance.CurrentCount (ResourceType.meat));
		Play.Type ("wait 2.1");
		Assert.Equal (70f, Play.Health (inFire), 2);
	}
}
