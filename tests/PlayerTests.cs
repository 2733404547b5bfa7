/*
 * Tests PlayerController through pad input and direct damage. It covers walking and jumping onto a
 * platform, losing health until Down and dropping a carried resource, revival by holding Y beside
 * a down teammate, game over and a scene reload when the last player falls, and knock-back
 * strength. Health is read through Play.Health, which maps the bar's scale to 0 to 100.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
	[Fact]
	public void StickWalksAndAJumpsUpThroughAPlatformOntoIt ()
	{
		Play.Start ();
		PlayerController player = Play.Player (1);
		// 1.25 s of left stick from the start at x -50 moves the player to about -150, which is 80
		// units per second. moveDirection then reads 1.
		Play.Type ("axis Horizontal1 -1\nwait 1.25\naxis Horizontal1 0");
		Assert.InRange (player.transform.position.x, -151f, -149f);
		Assert.Equal (1, player.playerSprite.moveDirection);

		// Button 16 jumps. From x -150 the player rises through the platform above and lands at y
		// 87, back in idle.
		Play.Type ("press Joystick1Button16\nwait 0.1");
		Assert.Equal (PlayerAction.jump, player.playerSprite.curAction);
		Play.Type ("wait 1.5");
		Assert.Equal (87f, player.transform.position.y, 2);
		Assert.Equal (PlayerAction.idle, player.playerSprite.curAction);
	}

	[Fact]
	public void DamageLowersHealthAndAtZeroThePlayerGoesDownOnce ()
	{
		Play.Start (true);
		PlayerController player = Play.Player (1);
		int died = 0;
		GameController.instance.OnPlayerDied += () => died++;

		// 30 damage shows 70 on the bar.
		player.TakeDamage (30);
		Assert.Equal (70f, Play.Health (player), 2);
		GameObject wood = ResourceManager.instance.spawners [0].GetComponent<ResourceSpawner> ().resources [0];
		Resource carried = (Object.Instantiate (wood, player.transform.position, Quaternion.identity) as GameObject).GetComponent<Resource> ();
		// The wood is placed at the player, and button 17 picks it up after the 0.1 s wait.
		Play.Type ("wait 0.1\npress Joystick1Button17");
		Assert.True (carried.isHeld);
		// 80 more damage takes health past zero. The resource is let go and unparented, and the
		// player is Down with the die action and the revive bar shown. A further hit while Down
		// does not raise OnPlayerDied again.
		player.TakeDamage (80);
		Assert.False (carried.isHeld);
		Assert.Null (carried.transform.parent);
		Assert.Equal (PlayerState.Down, player.playerState);
		Assert.Equal (PlayerAction.die, player.playerSprite.curAction);
		Assert.True (player.playerGui.ReviveBarRoot.activeSelf);
		player.TakeDamage (10);
		Assert.Equal (1, died);

		// Down ignores the pad.
		Play.Type ("axis Horizontal1 1\nwait 0.5");
		// -50 is where Start leaves player 1.
		Assert.Equal (-50f, player.transform.position.x, 2);
	}

	[Fact]
	public void HoldingYBesideADownTeammateRevivesIt ()
	{
		Play.Start (true);
		PlayerController down = Play.Player (1);
		down.TakeDamage (100);
		Play.Type ("wait 0.1");
		Assert.Equal ("Revive", Play.Player (2).playerGui.playerText.text);
		Assert.True (Play.Player (2).playerGui.buttonYObj.activeSelf);

		// Letting go of Y after 1 s resets the revive bar to 0, so progress does not carry over.
		Play.Type ("hold Joystick2Button19\nwait 1\nrelease Joystick2Button19\nwait 0.1");
		Assert.Equal (0f, down.playerGui.ReviveBarObj.transform.localScale.x);
		Assert.Equal (PlayerState.Down, down.playerState);

		// Held again, the bar's scale is about 1 at 1.5 s and the revive is done by 3.1 s. The
		// player returns at 50 health, and the reviver's prompt is cleared.
		Play.Type ("hold Joystick2Button19\nwait 1.5");
		Assert.InRange (down.playerGui.ReviveBarObj.transform.localScale.x, 0.9f, 1.1f);
		Play.Type ("wait 1.6\nrelease Joystick2Button19");
		Assert.Equal (PlayerState.Alive, down.playerState);
		Assert.False (down.playerGui.ReviveBarRoot.activeSelf);
		Assert.Equal (50f, Play.Health (down), 2);
		Assert.Equal ("", Play.Player (2).playerGui.playerText.text);
	}

	[Fact]
	public void LastPlayerDownEndsTheGameAndReloadsTheScene ()
	{
		Play.Start (true);
		GameController game = GameController.instance;
		int over = 0, died = 0;
		game.OnGameOver += () => over++;
		game.OnPlayerDied += () => died++;

		// Player 1 goes down, is revived by 3.2 s of Y, and goes down again. Game over waits until
		// player 2 also falls, and OnPlayerDied has then fired twice.
		Play.Player (1).TakeDamage (100);
		Play.Type ("hold Joystick2Button19\nwait 3.2\nrelease Joystick2Button19");
		Play.Player (1).TakeDamage (100);
		Assert.Equal (0, over);
		Play.Player (2).TakeDamage (100);
		Assert.Equal (2, died);
		Assert.Equal (1, over);
		Assert.True (game.gameOverObj.activeSelf);
		Assert.Equal ("You Survived 1 Day...", game.gameOverText.text);

		// The scene reloads between 2.9 and 3.1 s after game over, leaving a new GameController
		// instance.
		Play.Type ("wait 2.9");
		Assert.Same (game, GameController.instance);
		Play.Type ("wait 0.2");
		Assert.NotSame (game, GameController.instance);
	}

	[Fact]
	public void KnockBacksPushAwayAndHornPushesHarder ()
	{
		Play.Start ();
		PlayerController player = Play.Player (1);
		// KnockBack to the left gives negative x velocity. The horn to the right replaces it with
		// a greater speed, and 0.2 s later the player is right of its -50 start.
		player.KnockBack (MoveDirection.Left);
		float knock = player.rigidbody2D.velocity.x;
		player.TakeHornAttack (MoveDirection.Right);
		Assert.True (knock < 0f);
		Assert.True (player.rigidbody2D.velocity.x > -knock);
		Play.Type ("wait 0.2");
		Assert.True (player.transform.position.x > -50f);
	}
}
