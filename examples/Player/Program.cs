/*
 * Replays a scripted session against the game. Main registers the scene builders, loads "Menu",
 * then reads one command per line, echoes it with "> " and passes the first word and the rest to
 * Run. Run drives Input and advances the engine one frame after each action, or prints the GUI
 * record or the scene objects.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs the game from the "Menu" scene and reads commands from standard input or a file:
/// frames N, click X Y, press X Y, release X Y, move X Y, key NAME, type TEXT, screen, scene.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		// The scene builders are registered before the first scene is loaded by name.
		Scenes.Register();
		Engine.LoadLevelNow("Menu");
		string line;
		while ((line = input.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with # are skipped without being echoed.
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			// Splits at the first space only, so "type hello world" gives command "type" and rest
			// "hello world".
			string[] words = line.Split(new[] { ' ' }, 2);
			string rest = words.Length > 1 ? words[1] : string.Empty;
			// Only format, argument and index errors are reported with "? ". Any other exception,
			// such as a missing script file, leaves Main.
			try
			{
				Run(words[0], rest);
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("? " + e.Message);
			}
		}
		return 0;
	}

	static void Run(string command, string rest)
	{
		// Every token of rest becomes a float, and a token that fails to parse becomes 0, so
		// "click 10 abc" presses at (10, 0). A command with fewer than two tokens throws at xy[1],
		// and Main reports it.
		float[] xy = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(n => float.TryParse(n, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0).ToArray();
		switch (command)
		{
			case "frames":
				// A missing or non-numeric count throws FormatException. A count of zero or less
				// runs no frame.
				for (int i = int.Parse(rest); i > 0; i--)
					Engine.Frame();
				break;
			// The press and the release land in separate frames.
			case "click":
				Input.Press(xy[0], xy[1]);
				Engine.Frame();
				Input.Release(xy[0], xy[1]);
				Engine.Frame();
				break;
			case "press":
				Input.Press(xy[0], xy[1]);
				Engine.Frame();
				break;
			case "release":
				Input.Release(xy[0], xy[1]);
				Engine.Frame();
				break;
			case "move":
				Input.MoveMouse(xy[0], xy[1]);
				Engine.Frame();
				break;
			case "key":
				// An unknown key name makes Enum.Parse throw ArgumentException.
				Input.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest));
				Engine.Frame();
				break;
			case "type":
				Input.Type(rest);
				Engine.Frame();
				break;
			case "screen":
				foreach (string entry in GUI.Record)
					Console.WriteLine(entry);
				break;
			case "scene":
				foreach (GameObject o in Engine.Objects)
				{
					Vector3 p = o.transform.position;
					Vector3 s = Camera.main != null ? Camera.main.WorldToScreenPoint(p) : Vector3.zero;
					bool clickable = o.collider != null && o.collider.enabled;
					// The y is counted from the top. For example, with a height of 600 and s.y of
					// 100 it prints 500. Without a main camera s is zero, so the click point is
					// (0, height).
					Console.WriteLine(o.name + " " + p + (clickable ? string.Format(CultureInfo.InvariantCulture, " click {0:0} {1:0}", s.x, Screen.height - s.y) : string.Empty));
				}
				break;
			default:
				Console.WriteLine("? unknown command: " + command);
				break;
		}
	}
}
