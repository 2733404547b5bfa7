/*
 * Checks ControllerInput's key reads against keys set through Engine. It covers a pad button read
 * for its own player, the PlayStation alias of that button, down and up edges across an
 * Engine.Step, and the logged error with a false result for a key or player outside the enums.
 */
using ConsoleControllerInput;
using UnityEngine;
using Xunit;

public class ControllerInputTests
{
	[Fact]
	public void ButtonsReadTheirPlayersPadAndPlayStationNamesShareThem ()
	{
		Play.Load ();
		// Setting the key makes GetKeyDown true before any Step. The asserts show that pad 2
		// button 16 reads as both A and X_PlayStation for Player2, and reads as neither Player1's
		// A nor X_Xbox.
		Engine.SetKey (KeyCode.Joystick2Button16, true);
		Assert.True (ControllerInput.GetKeyDown (ControllerKey.A, ControllerPlayer.Player2));
		Assert.True (ControllerInput.GetKey (ControllerKey.X_PlayStation, ControllerPlayer.Player2));
		Assert.False (ControllerInput.GetKey (ControllerKey.A, ControllerPlayer.Player1));
		Assert.False (ControllerInput.GetKey (ControllerKey.X_Xbox, ControllerPlayer.Player2));

		// After one Step the press is no longer new, so GetKeyDown turns false while GetKey stays
		// true.
		Engine.Step ();
		Assert.False (ControllerInput.GetKeyDown (ControllerKey.A, ControllerPlayer.Player2));
		Assert.True (ControllerInput.GetKey (ControllerKey.A, ControllerPlayer.Player2));
		Engine.SetKey (KeyCode.Joystick2Button16, false);
		Assert.True (ControllerInput.GetKeyUp (ControllerKey.X_PlayStation, ControllerPlayer.Player2));

		Engine.SetKey (KeyCode.Joystick4Button10, true);
		Assert.True (ControllerInput.GetKeyDown (ControllerKey.Back, ControllerPlayer.Player4));
		// Released so the pad 4 button is not left held.
		Engine.SetKey (KeyCode.Joystick4Button10, false);
	}

	[Fact]
	public void UnmappedKeyOrPlayerLogsBreaksAndReadsFalse ()
	{
		bool read = true;
		// (ControllerKey)42 lies outside the enum. Play.Output captures the console so the logged
		// error and the Debug.Break line can be checked.
		string output = Play.Output (() => read = ControllerInput.GetKey ((ControllerKey)42, ControllerPlayer.Player1));
		Assert.False (read);
		Assert.Contains ("Error: ControllerKey does not exist", output);
		Assert.Contains ("Debug.Break", output);

		output = Play.Output (() => read = ControllerInput.GetKeyDown (ControllerKey.Y, (ControllerPlayer)7));
		Assert.False (read);
		Assert.Contains ("Error: Player does not exist", output);
		Assert.Contains ("Debug.Break", output);
	}
}
