// Stand-in for the rest of the Unity API that the game's scripts call: Time, Debug, Application,
// Input and KeyCode, WaitForSeconds, and the plain components that draw or play sound in Unity
// (AudioSource, AudioClip, Animator, Renderer, SpriteRenderer, Sprite, Light). Nothing is drawn or
// played here.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The host runs frames of a fixed 0.02 s.
	/// </summary>
	public static class Time
	{
		public static float deltaTime {
			get { return 0.02f; }
		}

		public static float time { get; internal set; }
	}

	/// <summary>
	/// Lines print as they come; Break says so, since there is no editor to pause.
	/// </summary>
	public static class Debug
	{
		public static void Log (object message)
		{
			System.Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			System.Console.WriteLine (message);
		}

		public static void Break ()
		{
			System.Console.WriteLine ("Debug.Break");
		}
	}

	public static class Application
	{
		public static bool runInBackground;

		/// <summary>
		/// The level is built again at the end of the frame.
		/// </summary>
		public static void LoadLevel (string name)
		{
			Engine.pendingLevel = name;
		}
	}

	public enum KeyCode
	{
		None,
		Space,
		RightShift,
		Joystick1Button9, Joystick1Button10, Joystick1Button13, Joystick1Button14, Joystick1Button16, Joystick1Button17, Joystick1Button18, Joystick1Button19,
		Joystick2Button9, Joystick2Button10, Joystick2Button13, Joystick2Button14, Joystick2Button16, Joystick2Button17, Joystick2Button18, Joystick2Button19,
		Joystick3Button9, Joystick3Button10, Joystick3Button13, Joystick3Button14, Joystick3Button16, Joystick3Button17, Joystick3Button18, Joystick3Button19,
		Joystick4Button9, Joystick4Button10, Joystick4Button13, Joystick4Button14, Joystick4Button16, Joystick4Button17, Joystick4Button18, Joystick4Button19
	}

	/// <summary>
	/// Keys and axes are set by the host between frames.
	/// </summary>
	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode> ();
		internal static HashSet<KeyCode> down = new HashSet<KeyCode> ();
		internal static HashSet<KeyCode> up = new HashSet<KeyCode> ();
		internal static Dictionary<string, float> axes = new Dictionary<string, float> ();

		public static bool GetKey (KeyCode key)
		{
			return held.Contains (key);
		}

		/// <summary>
		/// True only in the frame the key went down.
		/// </summary>
		public static bool GetKeyDown (KeyCode key)
		{
			return down.Contains (key);
		}

		public static bool GetKeyUp (KeyCode key)
		{
			return up.Contains (key);
		}

		public static float GetAxis (string axisName)
		{
			float value;
			axes.TryGetValue (axisName, out value);
			return value;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot (AudioClip clip)
		{
		}
	}

	public class Animator : Behaviour
	{
		public void SetTrigger (string name)
		{
		}

		public void SetBool (string name, bool value)
		{
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class Sprite : Object
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}
}
