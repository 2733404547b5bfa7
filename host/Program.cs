// The start: does the engine's part for the game. It loads the Game scene and runs it from typed
// lines on standard input until they end:
//   press KEY...        KeyCode names, down together for one frame
//   hold KEY / release KEY
//   axis NAME VALUE     e.g. axis Horizontal1 -1
//   wait SECONDS        runs frames of 0.02 s
//   show [NAME]         active objects whose name begins with NAME, with their plain fields
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public static class Program
{
	public static void Main ()
	{
		// The builder is registered under the same name that is then loaded.
		Engine.AddLevel ("Game", GameScene.Build);
		Engine.LoadLevel ("Game");
		string line;
		// Reads until end of input, where ReadLine returns null.
		while ((line = Console.ReadLine ()) != null) {
			// Empty entries are dropped, so blank lines and extra spaces do nothing.
			string[] words = line.Split (new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length > 0) {
				Run (words);
			}
		}
	}

	public static void Run (string[] words)
	{
		try {
			switch (words [0]) {
			case "press":
				// Every key goes down before one step and up after it, so GetKeyDown sees them all
				// on the same frame.
				for (int i = 1; i < words.Length; i++) {
					Engine.SetKey (Key (words [i]), true);
				}
				Engine.Step ();
				for (int i = 1; i < words.Length; i++) {
					Engine.SetKey (Key (words [i]), false);
				}
				break;
			case "hold":
				// The key stays down across later frames until released.
				Engine.SetKey (Key (words [1]), true);
				break;
			case "release":
				Engine.SetKey (Key (words [1]), false);
				break;
			case "axis":
				Engine.SetAxis (words [1], float.Parse (words [2]));
				break;
			case "wait":
				// Steps until at most 0.001 s remain, which absorbs float rounding; with 0.02 s
				// frames, wait 0.1 runs five frames, and wait 0 runs none.
				for (float t = float.Parse (words [1]); t > 0.001f; t -= Time.deltaTime) {
					Engine.Step ();
				}
				break;
			case "show":
				Show (words.Length > 1 ? words [1] : "");
				break;
			default:
				Console.WriteLine ("commands: press KEY..., hold KEY, release KEY, axis NAME VALUE, wait SECONDS, show [NAME]");
				break;
			}
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
			Console.WriteLine ("? " + string.Join (" ", words));
		}
	}

	static KeyCode Key (string name)
	{
		// Names must match KeyCode members exactly, case included.
		return (KeyCode)Enum.Parse (typeof(KeyCode), name);
	}

	static void Show (string prefix)
	{
		// An empty prefix matches every object.
		foreach (GameObject obj in Engine.SceneObjects ()) {
			if (!obj.name.StartsWith (prefix, StringComparison.Ordinal)) {
				continue;
			}
			Console.WriteLine (obj.name + " " + obj.transform.position + " scale " + obj.transform.localScale);
			foreach (Component component in Engine.Components (obj)) {
				string fields = "";
				if (component is Transform) {
					continue;
				}
				// Climbs from the component's own type until reaching Behaviour or Component,
				// leaving those base levels out; DeclaredOnly lists each level's members once.
				for (Type type = component.GetType (); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType) {
					BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
					foreach (FieldInfo field in type.GetFields (flags)) {
						fields += Field (field.Name, field.FieldType, field.GetValue (component));
					}
					foreach (PropertyInfo property in type.GetProperties (flags)) {
						fields += Field (property.Name, property.PropertyType, property.GetValue (component));
					}
				}
				// Components with no plain members print nothing.
				if (fields != "") {
					Console.WriteLine ("  " + component.GetType ().Name + ":" + fields);
				}
			}
		}
	}

	static string Field (string name, Type type, object value)
	{
		// An array is judged by its element type.
		Type element = type.IsArray ? type.GetElementType () : type;
		bool plain = element.IsPrimitive || element.IsEnum || element == typeof(string) ||
		             element == typeof(Color) || element == typeof(Vector2) || element == typeof(Vector3);
		// Non-plain or null values print nothing.
		if (!plain || value == null) {
			return "";
		}
		if (type.IsArray) {
			string items = "";
			foreach (object item in (IEnumerable)value) {
				// Items are joined with commas, for example [1, 2].
				items += (items == "" ? "" : ", ") + item;
			}
			value = "[" + items + "]";
		}
		return " " + name + "=" + value;
	}
}
