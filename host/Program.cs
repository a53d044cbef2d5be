// The host: plays Unity's part so that the game can be started and played from typed commands. It
// registers the scenes and prefabs (Scenes.cs), loads StartGame and runs one command a line from
// standard input until its end, "quit" or Application.Quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
	public static void Main()
	{
		Start();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
			Run(line);
		// Unity writes PlayerPrefs to disk when the application quits.
		PlayerPrefs.Save();
	}

	public static void Start()
	{
		Engine.Reset();
		Scenes.Register();
		Engine.LoadScene("StartGame");
		Engine.Frame();
	}

	public static void Run(string command)
	{
		string[] words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0])
		{
			case "tap" when words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
			                                  && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y):
				Tap(At(x, y), words[1] + " " + words[2]);
				break;
			case "tap" when words.Length > 1:
				string name = string.Join(" ", words.Skip(1));
				Tap(Engine.Objects().FirstOrDefault(o => o.name == name && o.activeInHierarchy), name);
				break;
			case "key" when words.Length == 2 && words[1] == "escape":
				Engine.PressEscape();
				Engine.Frame();
				break;
			case "wait" when words.Length == 2 && double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds):
				Engine.Wait(seconds);
				break;
			case "pause":
			case "resume":
				Engine.ApplicationPause(words[0] == "pause");
				break;
			case "show":
				foreach (GameObject o in Engine.Objects().Where(o => o.activeInHierarchy)) Console.WriteLine(Describe(o));
				break;
			default:
				Console.WriteLine("commands: tap NAME | tap X Y | key escape | wait SECONDS | pause | resume | show | quit");
				break;
		}
	}

	/// <summary>OnMouseDown, a frame, then OnMouseUp and the object's Button, and a frame.</summary>
	static void Tap(GameObject target, string what)
	{
		if (target == null)
		{
			Console.WriteLine("nothing to tap: " + what);
			return;
		}
		Engine.Send(target, "OnMouseDown");
		Engine.Frame();
		Engine.Send(target, "OnMouseUp");
		Engine.Frame();
	}

	/// <summary>The topmost active object whose collider's sprite rectangle holds the world point.</summary>
	static GameObject At(float x, float y)
	{
		return Engine.Objects().Where(o => o.activeInHierarchy && o.GetComponent<Collider>() != null && o.GetComponent<SpriteRenderer>()?.sprite != null)
			.Where(o =>
			{
				Vector3 size = o.GetComponent<SpriteRenderer>().sprite.bounds.size, p = o.transform.position, s = o.transform.localScale;
				return Math.Abs(x - p.x) <= size.x * Math.Abs(s.x) / 2 && Math.Abs(y - p.y) <= size.y * Math.Abs(s.y) / 2;
			})
			.Reverse().OrderBy(o => o.transform.position.z).FirstOrDefault();
	}

	static string Describe(GameObject o)
	{
		string line = o.name + " " + o.transform.position;
		Sprite sprite = o.GetComponent<SpriteRenderer>()?.sprite ?? o.GetComponent<Image>()?.sprite;
		if (sprite != null) line += " sprite=" + sprite.name;
		Text text = o.GetComponent<Text>();
		if (text != null) line += " text=\"" + text.text + "\" color=" + text.color;
		LineRenderer lineRenderer = o.GetComponent<LineRenderer>();
		if (lineRenderer != null) line += " line=" + string.Join(" ", lineRenderer.positions);
		return line;
	}
}
