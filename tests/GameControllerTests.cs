/*
 * Checks GameController's join menu, the console host and the restart chord. Players join with
 * Space or a pad button, and the countdown hides the menu and spawns only the joined players under
 * playerAnchorObj. Program.Main reads its commands from Console.In. Holding all three restart
 * buttons together reloads the scene, with a new GameController in Menu.
 */
using UnityEngine;
using Xunit;

public class GameControllerTests
{
	[Fact]
	public void JoinedPlayersAreSpawnedWhenTheCountdownEnds ()
	{
		Play.Load ();
		GameController game = GameController.instance;
		int started = -1;
		// started begins at -1, so the range check proves the event fired.
		game.OnGameStart += player => started = player;

		// Pressing pad 3's button twice still leaves player 3 Ready, and pad 2, never pressed,
		// keeps "Press A".
		Play.Type ("press Space\npress Joystick3Button16\npress Joystick3Button16");
		Assert.Equal ("Ready!", game.Player1StartText.text);
		Assert.Equal ("Ready!", game.Player3StartText.text);
		Assert.Equal ("Press A", game.Player2StartText.text);

		// The menu is still up at 4.9 s and gone by 6.9 s.
		Play.Type ("wait 4.9");
		Assert.True (game.menu.activeSelf);
		Play.Type ("wait 2");
		Assert.False (game.menu.activeSelf);
		Assert.Equal (GameState.Game, game.gameState);
		Assert.InRange (started, 0, 1);
		Assert.Same (game.playerAnchorObj.transform, Play.Find<PlayerController> ("Player1(Clone)").transform.parent);
		Assert.Same (game.playerAnchorObj.transform, Play.Find<PlayerController> ("Player3(Clone)").transform.parent);
		Assert.Null (Play.Find<PlayerController> ("Player2(Clone)"));
	}

	[Fact]
	public void HostLoadsTheSceneAndPlaysTypedLines ()
	{
		// Console.In is swapped for a string of commands and restored in finally. The unknown
		// "bogus" line makes the host print its command help.
		System.IO.TextReader input = System.Console.In;
		System.Console.SetIn (new System.IO.StringReader ("press RightShift\nwait 7\nshow Player2\nshow Player1\nbogus"));
		string output;
		try {
			output = Play.Output (Program.Main);
		} finally {
			System.Console.SetIn (input);
		}
		Assert.Contains ("Player 2 signed in", output);
		Assert.Contains ("Player2(Clone) (-20.0, 22.0, 0.0)", output);
		Assert.Contains ("PlayerController: controllerPlayer=Player2 playerState=Alive", output);
		Assert.DoesNotContain ("Player1(Clone)", output);
		Assert.Contains ("commands: press KEY...", output);
	}

	[Fact]
	public void RestartChordReloadsOnlyWhenAllThreeAreHeldTogether ()
	{
		Play.Start ();
		GameController game = GameController.instance;
		// Two buttons pressed while the third is held and then released separately do not restart.
		// Pressing all three in one line does, and the old controller then reads as destroyed.
		Play.Type ("press Joystick2Button13 Joystick2Button14\nhold Joystick2Button10\nwait 0.1\nrelease Joystick2Button10");
		Assert.Same (game, GameController.instance);

		Play.Type ("press Joystick2Button13 Joystick2Button14 Joystick2Button10");
		Assert.NotSame (game, GameController.instance);
		Assert.True (game == null);
		Assert.Equal (GameState.Menu, GameController.instance.gameState);
	}
}
