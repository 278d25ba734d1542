/*
 * Calls separate game-side routines directly after Stage.Play sets up a game: move-sequence
 * loading, board matrices, the byte board used by network games, capture checks, move marks,
 * Bezier curves, GUI rectangle logging, the camera, the music settings file and piece animation
 * sequences. Each test checks the outcome both in Data's cells and figures and in the scene
 * objects where pieces are drawn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class CallsTests
{
	/// <summary>
	/// An 8 by 8 matrix of "..." tokens, the empty square in the board matrices.
	/// </summary>
	static string[,] Empty()
	{
		string[,] board = new string[8, 8];
		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
				board[i, j] = "...";
		return board;
	}

	static string Log(Action action)
	{
		// Console output is redirected into a StringWriter while the action runs; finally puts the
		// old writer back even if the action throws.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	[Fact]
	public void LoadSequencePlaysTheMovesOfItsLines()
	{
		Stage.Play("Classic");
		// Each line is "row,column;row,column", so these three moves are e2-e4, e7-e5 and Ng1-f3,
		// which leaves Black to move.
		Data.LoadSequence(new[] { "1,4;3,4", "6,4;4,4", "0,6;2,5" });
		Assert.Equal(TypeFigur.Knight, Data.cells[2, 5].figure.Type);
		Assert.Equal(ColorPlayer.Black, Data.cells[4, 4].figure.Color);
		Assert.Equal(ColorPlayer.Black, Data.hod);
		Assert.Equal(new Vector3(5, 0, 2), Data.cells[2, 5].figure.Obj.transform.position);
	}

	[Fact]
	public void LoadCurrentLocationBoardMovesCreatesAndRemovesPieces()
	{
		Stage.Play("Classic");
		string[,] steps = Empty();
		steps[0, 6] = "WK1";
		steps[7, 4] = "BK1";
		steps[3, 3] = "WQ*";
		steps[6, 0] = "BP1";
		// Pieces missing from the matrix are removed, so the white king on row 0, column 4 is gone
		// and only the four listed pieces remain, both in figures and on the printed board.
		Data.LoadCurrentLocationBoard(steps);
		Assert.Equal(4, Data.figures.Count);
		Assert.Equal(TypeFigur.King, Data.cells[0, 6].figure.Type);
		Assert.Null(Data.cells[0, 4].figure);
		Assert.Equal("Queen1", Data.cells[3, 3].figure.Name);
		Assert.Equal("Pawn0", Data.cells[6, 0].figure.Name);
		Assert.Equal(4, Stage.Board().Split(new[] { ' ', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Count(t => t != "..."));
	}

	[Fact]
	public void TheBinaryDumpNumbersEachPieceByTypeAndColour()
	{
		Stage.Play("Classic");
		Assert.Equal(1, Data.GetFigureNumber(0, 4));
		Assert.Equal(17, Data.GetFigureNumber(7, 4));
		Assert.Equal(4, Data.GetFigureNumber(0, 7));
		Assert.Equal(11, Data.GetFigureNumber(1, 2));
		Assert.Equal(0, Data.GetFigureNumber(3, 3));
		// The dump is split on '\n' and must give exactly 67 lines; only the first, 61st and 65th
		// are pinned.
		string[] lines = Data.GetMatrixPole(new Point(0, 4)).Split('\n');
		Assert.Equal(67, lines.Length);
		Assert.Equal("000000000011", lines[0]);
		Assert.Equal("111100010001", lines[60]);
		Assert.Equal("100000000001", lines[64]);
	}

	[Fact]
	public void GetBoardIsReadBackByTheNetworkGame()
	{
		Stage.Play("Classic");
		Data.LoadSequence(new[] { "1,4;3,4", "6,3;4,3", "3,4;4,3" });
		// One byte per square, indexed row * 8 + column, so the pawn that took on row 4, column 3
		// sits at index 35.
		byte[] board = Data.GetBoard();
		Assert.Equal(64, board.Length);
		Assert.Equal(6, board[4]);
		Assert.Equal(1, board[4 * 8 + 3]);
		string before = Stage.Board();
		// The network game is given a new Room on the server instance before it is built from the
		// parameters.
		PhotonServer.Instance.room = new Room();
		// Keys 7, 15 and 16 carry the game type, the byte board and the colour to move, as the
		// cast values show.
		Data.CreateGameNetwork(new Dictionary<byte, object> { { 7, (int)TypeGame.Classic }, { 15, board }, { 16, (int)ColorPlayer.Black } });
		Assert.Equal(ColorPlayer.Black, Data.hod);
		// One pawn was captured, so 31 pieces are rebuilt from the bytes.
		Assert.Equal(31, Data.figures.Count);
		// Takes the second character of each board token, so only piece types per square are
		// compared and colours and names are ignored.
		Func<string, string> types = b => new string(b.Split(new[] { ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries).Select(t => t[1]).ToArray());
		Assert.Equal(types(before), types(Stage.Board()));
	}

	[Fact]
	public void CheckAttackTellsWhetherASideCanTake()
	{
		Stage.Play("Classic");
		// In the opening position neither side can capture anything.
		Assert.False(Data.CheckAttack(ColorPlayer.White));
		Data.LoadSequence(new[] { "1,4;3,4", "6,3;4,3" });
		Assert.True(Data.CheckAttack(ColorPlayer.White));
		Assert.True(Data.CheckAttack(ColorPlayer.Black));
		// Classic has no red pieces, so Red can never capture.
		Assert.False(Data.CheckAttack(ColorPlayer.Red));
	}

	[Fact]
	public void AMarkLeftFromAnotherSelectedPieceIsRemovedFromItsCell()
	{
		Stage.Play("Classic");
		ResolutionMove marks = new ResolutionMove();
		// Selecting the pawn after the knight must clear the knight's marks; removing the mark on
		// row 2, column 5 then leaves only the pawn's two-square mark on row 3, column 5.
		marks.Update(Data.cells[0, 6].figure);
		marks.Update(Data.cells[1, 5].figure);
		marks.RemoveResolutionCell(Data.cells[2, 5]);
		Assert.Single(Engine.Objects, o => o.name == "Move(Clone)");
		Assert.Equal(Data.cells[3, 5].GetPositionFigure(), GameObject.Find("Move(Clone)").transform.position);
	}

	[Fact]
	public void CurveBezieAndToVector3()
	{
		Vector3[] p = { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(1, 1, 0) };
		// With t = 0.5 the curve point is 0.25 * p0 + 0.5 * p1 + 0.25 * p2 = (0.75, 0.25, 0),
		// between the fixed end points.
		List<Vector3> curve = Simplify.CurveBezie(p, 2);
		Assert.Equal(new[] { p[0], new Vector3(0.75f, 0.25f, 0), p[2] }, curve);
		// The broken form gives the segment midpoints and the corners: (0.5, 0, 0), p1, (1, 0.5,
		// 0), p2.
		List<Vector3> broken = Simplify.CurveBezie(p, 2, true);
		Assert.Equal(new[] { new Vector3(0.5f, 0, 0), p[1], new Vector3(1, 0.5f, 0), p[2] }, broken);
		Assert.Equal(new Vector3(1, 2.5f, -3), "1;2.5;-3".ToVector3());
	}

	[Fact]
	public void TextureSizeDeterminateLogsTheCodeOfTheDraggedRectangle()
	{
		Stage.Gui(() => { });
		TextureSizeDeterminate determinate = new TextureSizeDeterminate();
		// The press is handled in one OnGUI call and the release in another after a frame, so the
		// rectangle comes from a drag across two frames.
		Input.Press(100, 100);
		determinate.OnGUI();
		Engine.Frame();
		Input.Release(300, 200);
		string log = Log(determinate.OnGUI);
		// A 200 by 100 drag from (100, 100) is logged as screen-relative divisors; each divisor is
		// the screen size over the pixel value, so a width of 1024 over 100 gives 10.24.
		Assert.Contains("new Rect(Screen.width / 10.24f, Screen.height / 7.68f, Screen.width / 5.12f, Screen.height / 7.68f)", log);
	}

	[Fact]
	public void CameraMoveTurnsAndZoomsWithinItsLimits()
	{
		Stage.Play("Classic");
		CameraMove camera = new CameraMove();
		Transform view = Camera.main.transform;
		camera.Update();
		// The camera starts 10 units from the board, pitched 40 degrees, so its height is 10 *
		// sin(40°).
		Assert.Equal(10 * (float)Math.Sin(40 * Math.PI / 180), view.position.y, 3);
		Input.Press(500, 400);
		camera.Update();
		// A 200-pixel upward drag lowers the pitch to 20 degrees.
		Input.MoveMouse(500, 200);
		camera.Update();
		Assert.Equal(10 * (float)Math.Sin(20 * Math.PI / 180), view.position.y, 3);
		Input.Release(500, 200);
		Engine.Frame();
		// Five scroll steps bring the distance down to 6, and the extra Update lets the zoom
		// settle before the check.
		for (int i = 0; i < 5; i++)
		{
			Input.Scroll(1);
			camera.Update();
		}
		camera.Update();
		Assert.Equal(6 * (float)Math.Sin(20 * Math.PI / 180), view.position.y, 3);
		camera.Rotation(new Vector2(180, 0));
		camera.Update();
		Assert.True(view.position.z > 3.5f);
	}

	[Fact]
	public void MusicManagerWritesEachSoundsVolumeOnTheMenu()
	{
		// A fresh temporary folder becomes the working directory, so the settings files are
		// written there and deleted in finally.
		string folder = Path.Combine(Path.GetTempPath(), "music" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		string current = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(folder);
		try
		{
			// With one sound set to 70, the generated ini must list that sound's volume followed
			// by a second sound at 0.
			File.WriteAllLines("AllMusicSetting.dll", new[] { "***", "name=Фоновая музыка", "volume=70" });
			Stage.Start();
			string[] ini = File.ReadAllLines("MusicManager.ini");
			Assert.Equal(new[] { "volume=70", "volume=0" }, ini.Where(l => l.StartsWith("volume")));
			Assert.Contains("name=Нажатие кнопки", ini);
		}
		finally
		{
			Directory.SetCurrentDirectory(current);
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void AnAnimationSequenceWalksItsStepsInOrderAndActsAtTheirEnd()
	{
		Stage.Play("Classic");
		Figure pawn = Data.cells[1, 0].figure;
		int acted = 0;
		pawn.AnimationSequence.AddSequence(string.Empty, 1, 1);
		pawn.AnimationSequence.AddSequence(string.Empty, 0.5f, () => acted++);
		// Both loops stop as soon as a step finishes and run at most 100 updates, so a sequence
		// that never finishes fails the asserts instead of hanging.
		for (int i = 0; i < 100 && pawn.AnimationSequence.GetCount() == 2; i++)
			pawn.AnimationSequence.Update();
		Assert.InRange(pawn.Obj.transform.position.z, 2.45f, 2.55f);
		// The action of the second step must not run until that step is over.
		Assert.Equal(0, acted);
		for (int i = 0; i < 100 && pawn.AnimationSequence.GetCount() == 1; i++)
			pawn.AnimationSequence.Update();
		Assert.Equal(1, acted);
		Assert.Equal(0, pawn.AnimationSequence.GetCount());
	}
}
