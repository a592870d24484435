// The start: registers MainMenu (scene 0) and Game (scene 1) with the engine stand-in and plays them from typed
// commands, one a line, while the stand-in prints what a player sees and hears.
using System;
using System.Collections;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public const string k_Usage = "commands: KEY [N] (space w a s d q e r f y u), wait N, mouse X Y, click NAME, slide NAME VALUE, show NAME, move NAME X Y Z, quit";

	public static void Main()
	{
		Host.Start(Scenes.All);
		Console.Error.WriteLine(k_Usage);
		string line;
		// The loop stops at end of input, on a line that trims to quit, or once Host.Quit is set,
		// which is checked before reading.
		while (!Host.Quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			try
			{
				// A bad line throws here, from a missing word, a name Host.Find returns null for,
				// or an unknown key; the loop reports it and reads on.
				Run(line);
			}
			catch (Exception error)
			{
				Console.Error.WriteLine("cannot do '" + line.Trim() + "' (" + error.Message + "); " + k_Usage);
			}
		}
	}

	public static void Run(string a_Line)
	{
		string[] words = a_Line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		// The words after the command, joined by single spaces, so multi-word names such as Main
		// Camera work.
		string name = string.Join(" ", words.Skip(1));
		switch (words[0])
		{
			case "wait":
				Host.Frames(int.Parse(words[1]));
				break;
			case "mouse":
				Host.Mouse(float.Parse(words[1]), float.Parse(words[2]));
				break;
			case "click":
				Host.Find(name).GetComponent<Button>().onClick.Invoke();
				Host.Frames(1);
				break;
			case "slide":
				// The last word is the value and the words between are the name: slide MusicSlid
				// 0.5.
				Host.Find(string.Join(" ", words[1..^1])).GetComponent<Slider>().value = float.Parse(words[^1]);
				Host.Frames(1);
				break;
			case "move":
				Host.Find(string.Join(" ", words[1..^3])).transform.position = new Vector3(float.Parse(words[^3]), float.Parse(words[^2]), float.Parse(words[^1]));
				break;
			case "show":
				Show(Host.Find(name));
				break;
			default:
				// Enum.Parse matches case, so letters are upper-cased; space is special-cased
				// because its member is Space. w 10 holds W ten frames.
				KeyCode key = words[0] == "space" ? KeyCode.Space : Enum.Parse<KeyCode>(words[0].ToUpperInvariant());
				Host.Key(key, words.Length > 1 ? int.Parse(words[1]) : 1);
				break;
		}
	}

	// The object's place, whether it is active, and its components' fields.
	static void Show(GameObject a_Object)
	{
		Host.Output.WriteLine($"{a_Object.name}: {(a_Object.activeInHierarchy ? "active" : "inactive")}, position {a_Object.transform.position}, rotation {a_Object.transform.rotation}");
		// The filter keeps the object's own components, not its children's, and drops the
		// Transform printed above.
		foreach (Component component in a_Object.GetComponentsInChildren<Component>().Where(c => c.gameObject == a_Object && !(c is Transform)))
		{
			var fields = Host.Fields(component.GetType()).Select(f => f.Name + "=" + Format(f.GetValue(component)));
			Host.Output.WriteLine("  " + component.GetType().Name + ": " + string.Join(", ", fields));
		}
	}

	static string Format(object a_Value)
	{
		if (a_Value is UnityEngine.Object || a_Value is string || a_Value == null || a_Value.GetType().IsValueType)
		{
			return a_Value == null ? "null" : a_Value.ToString();
		}
		if (a_Value is IEnumerable items)
		{
			return "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]";
		}
		// Serializable objects expand to all instance fields, recursively; others print only their
		// type name.
		if (!a_Value.GetType().IsDefined(typeof(SerializableAttribute), false))
		{
			return a_Value.GetType().Name;
		}
		return "{" + string.Join(", ", a_Value.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
			.Select(f => f.Name + "=" + Format(f.GetValue(a_Value)))) + "}";
	}
}
