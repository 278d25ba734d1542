using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the player runs it: a fresh scene, the game's statics back at their start, the "Menu" loaded.
/// </summary>
public static class Stage
{
	/// <summary>
	/// Puts every static field of the game assembly back to a fresh value. Tests share these
	/// statics, which is why parallel runs are off.
	/// </summary>
	public static void Start(bool offline = true)
	{
		Engine.Reset();
		foreach (Type type in typeof(Data).Assembly.GetTypes())
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				// Constants and readonly fields can't be set, and static fields of open generic
				// types can't be set either.
				if (field.IsLiteral || field.IsInitOnly || type.IsGenericTypeDefinition)
					continue;
				Type t = field.FieldType;
				bool collection = typeof(IEnumerable).IsAssignableFrom(t) && t != typeof(string) && !t.IsArray;
				// Collections other than arrays get a new empty instance, value types their
				// default, and everything else null.
				field.SetValue(null, collection ? Activator.CreateInstance(t) : t.IsValueType ? Activator.CreateInstance(t) : null);
			}
		Scenes.Register();
		Engine.LoadLevelNow("Menu");
		// Two frames let the menu draw its entries into GUI.Record before Press looks them up.
		Frames(2);
		if (offline)
			Press(Data.GetText("Login/Offline"));
	}

	/// <summary>A scene of its own that draws the controls under test once a frame.</summary>
	public static void Gui(Action draw)
	{
		Start();
		Engine.RegisterScene("Gui", () =>
		{
			GameObject audio = new GameObject("Audio");
			foreach (string clip in new[] { "ClickButton", "ClickComboBox", "ClickCheckBox" })
				audio.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
			new GameObject("Drawer").AddComponent<Drawer>().draw = draw;
		});
		Engine.LoadLevelNow("Gui");
		// One frame runs the first OnGUI, so Find has entries to read.
		Frames(1);
	}

	class Drawer : MonoBehaviour
	{
		public Action draw;
		void OnGUI() { draw(); }
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame();
	}

	public static void Click(float x, float y)
	{
		// Press and release fall in separate frames, so each is seen as its own event.
		Input.Press(x, y);
		Engine.Frame();
		Input.Release(x, y);
		Engine.Frame();
	}

	/// <summary>Press at one point, release at another a frame later.</summary>
	public static void Drag(float x, float y, float toX, float toY)
	{
		Input.Press(x, y);
		Engine.Frame();
		Input.Release(toX, toY);
		Engine.Frame();
	}

	/// <summary>Open the combo box that shows this text and pick its line (from 0).</summary>
	public static void Choose(string shown, int line)
	{
		Rect combo = Find(shown);
		Click(combo.x + 5, combo.y + 5);
		Click(combo.x + 5, combo.yMax + combo.height * line + 5);
		Engine.Frame();
	}

	/// <summary>Click the centre of the GUI entry of the last frame whose text is this, then draw a frame.</summary>
	public static void Press(string text)
	{
		Rect rect = Find(text);
		Click(rect.x + rect.width / 2, rect.y + rect.height / 2);
		Engine.Frame();
	}

	public static bool Shows(string text)
	{
		return GUI.Record.Any(e => Text(e) == text);
	}

	public static Rect Find(string text)
	{
		// An entry is one word, then x y width height, then the text. The last match wins when a
		// text is drawn more than once.
		string entry = GUI.Record.LastOrDefault(e => Text(e) == text);
		Assert.True(entry != null, "no GUI entry '" + text + "' in: " + string.Join(" | ", GUI.Record));
		// InvariantCulture makes a decimal point parse whatever the machine's culture is.
		float[] n = entry.Split(' ').Skip(1).Take(4).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
		return new Rect(n[0], n[1], n[2], n[3]);
	}

	static string Text(string entry)
	{
		// A text may hold spaces, so all words from the sixth on are joined back.
		return string.Join(" ", entry.Split(' ').Skip(5));
	}

	/// <summary>Click the cell (row, column) of the board where the camera shows it.</summary>
	public static void ClickCell(int row, int column)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(new Vector3(column, 0, row));
		// Screen points count y from the bottom, GUI from the top.
		Click(p.x, Screen.height - p.y);
	}

	/// <summary>Select the piece on one cell and move it to another, then let the animations end.</summary>
	public static void Move(int row, int column, int toRow, int toColumn)
	{
		ClickCell(row, column);
		Frames(1);
		ClickCell(toRow, toColumn);
		// 150 frames are allowed for the move's animations.
		Frames(150);
	}

	/// <summary>Start a mode from the menu as the player does.</summary>
	public static void Play(string mode)
	{
		Start();
		Press(Data.GetText("Mode/" + mode));
		Press(Data.GetText("Menu/Play"));
		Frames(3);
	}

	/// <summary>Start a mode, then set the pieces as the lines say (rank 8 first, tokens as Data.CreateBoard reads them).</summary>
	public static void Position(string mode, params string[] lines)
	{
		Play(mode);
		// Always index 0. This relies on DeleteFigure taking the piece out of Data.figures, or the
		// loop never ends.
		while (Data.figures.Count > 0)
			Data.figures[0].DeleteFigure();
		foreach (Cell cell in Data.cells)
			if (cell != null)
				cell.figure = null;
		string[,] board = new string[8, 8];
		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
				board[i, j] = lines[i].Split(' ')[j];
		Data.CreateBoard(board);
		Frames(1);
	}

	/// <summary>Wait until the AI has answered and its move is played to the end of its animation.</summary>
	public static void AwaitAI()
	{
		// Waits at most 3000 frames, until it is White's turn again and nothing animates. Each
		// frame may join the AI thread for up to 50 ms, so up to 150 s at worst.
		for (int i = 0; i < 3000 && (Data.moveAI || Main.startAI != null && Main.startAI.IsAlive || Data.hod != ColorPlayer.White || Data.state == State.Animation
			|| Data.figures.Any(f => f.AnimationSequence.GetCount() > 0)); i++)
		{
			Engine.Frame();
			if (Main.startAI != null && Main.startAI.IsAlive)
				Main.startAI.Join(50);
		}
		Frames(150);
	}

	public static string Board()
	{
		string[,] board = Data.ConvertBoard();
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		for (int i = 0; i < 8; i++)
		{
			for (int j = 0; j < 8; j++)
				sb.Append(board[i, j] + " ");
			sb.AppendLine();
		}
		return sb.ToString();
	}
}
