using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Drives the Game scene through the host, as typed lines would.
/// </summary>
public static class Play
{
	public static void Load ()
	{
		Engine.AddLevel ("Game", GameScene.Build);
		Engine.LoadLevel ("Game");
	}

	public static void Type (string lines)
	{
		foreach (string line in lines.Split ('\n')) {
			Program.Run (line.Split (new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
		}
	}

	/// <summary>
	/// Player 1 joins by Space and, if asked, player 2 by RightShift; play begins.
	/// </summary>
	public static void Start (bool twoPlayers = false)
	{
		Load ();
		Type (twoPlayers ? "press Space RightShift\nwait 7" : "press Space\nwait 7");
	}

	public static T Find<T> (string name) where T : Component
	{
		GameObject obj = Engine.SceneObjects ().Find (o => o.name == name);
		return obj == null ? null : obj.GetComponent<T> ();
	}

	public static int Count (string name)
	{
		return Engine.SceneObjects ().FindAll (o => o.name == name).Count;
	}

	public static string Output (Action act)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		try {
			act ();
		} finally {
			Console.SetOut (console);
		}
		return output.ToString ();
	}
}
