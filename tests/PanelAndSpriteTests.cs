/*
 * Checks that a prompt takes PlayerGuiController's text panel over a timed message, and that only
 * a matching PromptType clears it. Then checks that PlayerSprite picks frames by action, facing
 * and sheet.
 */
using UnityEngine;
using Xunit;

public class PanelAndSpriteTests
{
	[Fact]
	public void PromptOwnsThePanelAndATimedMessageWaitsBehindIt ()
	{
		Play.Start ();
		PlayerGuiController gui = Play.Player (1).playerGui;
		// The 1 s message is set at 0 s. Once the prompt is cleared, the panel is blank at 0.4 s,
		// shows the message again at 0.6 s and is empty by 1.4 s.
		gui.SetMessage ("Hello", 1f);
		Play.Type ("wait 0.1");
		Assert.Equal ("Hello", gui.playerText.text);

		gui.ControlPromptAcive ("Revive", ButtonType.ButtonY, PromptType.Revive);
		Play.Type ("wait 0.1");
		Assert.Equal ("Revive", gui.playerText.text);
		Assert.True (gui.buttonYObj.activeSelf);
		// Clearing a different PromptType leaves the Revive prompt in place.
		gui.ControlPromptDeactive (PromptType.PickUp);
		Assert.Equal ("Revive", gui.playerText.text);

		gui.ControlPromptDeactive (PromptType.Revive);
		Assert.False (gui.buttonYObj.activeSelf);
		Play.Type ("wait 0.2");
		Assert.Equal ("", gui.playerText.text);
		Play.Type ("wait 0.2");
		Assert.Equal ("Hello", gui.playerText.text);
		Play.Type ("wait 0.8");
		Assert.Equal ("", gui.playerText.text);
	}

	[Fact]
	public void FramesFollowActionFacingAndSheet ()
	{
		Play.Start ();
		// Out of play the player no longer drives its own frames.
		GameController.instance.gameState = GameState.GameOver;
		PlayerSprite sprite = Play.Player (1).playerSprite;
		Assert.Same (sprite.unarmedSprites [0], sprite.rend.sprite);

		// Walking while facing left starts at unarmedSprites[12] and moves to frame 13 after 0.12
		// s.
		sprite.SetFacing (MoveDirection.Left);
		sprite.SetAction (PlayerAction.walking);
		Assert.Same (sprite.unarmedSprites [12], sprite.rend.sprite);
		Play.Type ("wait 0.12");
		Assert.Same (sprite.unarmedSprites [13], sprite.rend.sprite);

		// CarryItem switches to the carry sheet. Walking frames fall in 9 to 14, and idle is frame
		// 8.
		sprite.CarryItem ();
		Play.Type ("wait 0.1");
		Assert.InRange (System.Array.IndexOf (sprite.carrySprites, sprite.rend.sprite), 9, 14);
		sprite.SetAction (PlayerAction.idle);
		Assert.Same (sprite.carrySprites [8], sprite.rend.sprite);

		// On the bow sheet the attack frame is index 19. The die action plays from deathSprites
		// and is at frame 7 after 0.5 s.
		sprite.SetWeapon (EquippedItem.Bow);
		sprite.SetAction (PlayerAction.attack);
		Assert.Same (sprite.bowSprites [19], sprite.rend.sprite);
		sprite.SetAction (PlayerAction.die);
		Play.Type ("wait 0.5");
		Assert.Same (sprite.deathSprites [7], sprite.rend.sprite);
	}
}
