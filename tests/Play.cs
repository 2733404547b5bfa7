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
		for (int pad = 1; pad <= 4; pad++) {
			Engine.SetAxis ("Horizontal" + pad, 0f);
		}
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
	/// Player 1 joins by Space and, if asked, player 2 by RightShift; play begins with no birds.
	/// </summary>
	public static void Start (bool twoPlayers = false)
	{
		Load ();
		BirdSpawnController.instance.maxSpawns = 0;
		Type (twoPlayers ? "press Space RightShift\nwait 7" : "press Space\nwait 7");
	}

	/// <summary>
	/// Runs frames until the condition holds, for at most the given seconds.
	/// </summary>
	public static void WaitFor (Func<bool> condition, float seconds)
	{
		for (float t = 0f; t < seconds && !condition (); t += Time.deltaTime) {
			Engine.Step ();
		}
	}

	public static T Find<T> (string name) where T : Component
	{
		GameObject obj = Engine.SceneObjects ().Find (o => o.name == name);
		return obj == null ? null : obj.GetComponent<T> ();
	}

	public static PlayerController Player (int number)
	{
		return Find<PlayerController> ("Player" + number + "(Clone)");
	}

	/// <summary>
	/// Health as the panel shows it; the bar stays hidden until the first hit.
	/// </summary>
	public static float Health (PlayerController player)
	{
		PlayerGuiController gui = player.playerGui;
		return gui.HealthBarRoot.activeSelf ? gui.HeathBarObj.transform.localScale.x * 50f : 100f;
	}

	public static void MoveTo (Component obj, float x, float y)
	{
		obj.transform.position = new Vector3 (x, y);
	}

	/// <summary>
	/// A creature as SpawnController makes one, entering by a node where it stands.
	/// </summary>
	public static AIController Spawn (GameObject prefab, float x)
	{
		GameObject creature = UnityEngine.Object.Instantiate (prefab, new Vector3 (x, 20f), Quaternion.identity) as GameObject;
		GameObject here = new GameObject ("Here");
		here.transform.position = new Vector3 (x, 18f);
		AIController ai = creature.GetComponent<AIController> ();
		ai.NewSpawn (here, EnvironmentController.instance.GroundPlatform [0]);
		return ai;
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
