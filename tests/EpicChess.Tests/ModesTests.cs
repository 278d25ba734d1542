/*
 * Plays each game mode through the board and menus: Classic mate and time-out, Poddavki's forced
 * captures and end, Izmena's colour change, quests won, lost and restarted, education steps,
 * Chapaev's pushes, Triple's three-way turns and the pause menu. Stage.Move and ClickCell play the
 * moves, with frames run so animations finish. Results are read from Data's turn, pause state,
 * history and cells and from the GUI record.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ModesTests
{
	const string Empty = "... ... ... ... ... ... ... ...";

	[Fact]
	public void ClassicMateOpensTheEndBoxNamingTheWinnerAndGoesBackToTheMenu()
	{
		Stage.Play("Classic");
		Stage.ClickCell(1, 5);
		Stage.Frames(1);
		// A pawn on its first move gets two marks, one and two squares ahead.
		Assert.Equal(2, Engine.Objects.Count(o => o.name == "Move(Clone)"));
		// Row 4 is not a legal target, so the move is refused and White keeps the turn.
		Stage.ClickCell(4, 5);
		Stage.Frames(5);
		Assert.Equal(ColorPlayer.White, Data.hod);
		Stage.Move(1, 5, 2, 5);
		Stage.Move(6, 4, 4, 4);
		Stage.Move(1, 6, 3, 6);
		// After f3, e5, g4 the queen move from row 7, column 3 to row 3, column 7 is mate.
		Stage.Move(7, 3, 3, 7);
		Stage.Frames(60);
		Assert.True(Data.mat);
		Assert.Equal(StatePause.MatPat, Data.statePause);
		Assert.Contains(GUI.Record, e => e.Contains(Data.GetText("Rezult/labelWin") + " Черный"));
		Assert.Contains("1. Пешка F2 - F3", Data.historyWhite);
		Assert.Contains("2. Ферзь D8 - H4", Data.historyBlack);
		Stage.Press(Data.GetText("Rezult/End"));
		Stage.Frames(1);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ClassicTimeOutOpensTheBoxAndEndsTheGame()
	{
		Stage.Start();
		Stage.Press(Data.GetText("Mode/Classic"));
		// Option 1 of the time list gives each side 30 seconds, and 1600 frames let White's clock
		// run out.
		Stage.Choose(Data.GetText("Menu/NoTime"), 1);
		Stage.Press(Data.GetText("Menu/Play"));
		Assert.InRange(Data.timeValuePlayerWhite, 29.9f, 30);
		Stage.Frames(1600);
		Assert.Equal(StatePause.TimeOut, Data.statePause);
		Assert.True(Stage.Shows("Время вышло, проиграл: Белый"));
		Stage.Press(Data.GetText("Yes"));
		Stage.Frames(1);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void PoddavkiAllowsAndMarksOnlyTakesWhenBlackCanTake()
	{
		Stage.Play("Poddavki");
		Stage.Move(1, 4, 3, 4);
		Stage.Move(6, 3, 4, 3);
		Stage.Move(1, 0, 2, 0);
		// After Black's pawn reached d5, White's a3 leaves Black a capture, so the h7 pawn gets no
		// marks and its move is refused.
		Stage.ClickCell(6, 7);
		Stage.Frames(1);
		Assert.DoesNotContain(Engine.Objects, o => o.name == "Move(Clone)");
		Stage.ClickCell(5, 7);
		Stage.Frames(5);
		Assert.NotNull(Data.cells[6, 7].figure);
		Stage.ClickCell(4, 3);
		Stage.Frames(1);
		// The pawn on d5 shows a single attack mark, the capture on e4.
		Assert.Single(Engine.Objects, o => o.name == "MoveAttack(Clone)");
		Stage.ClickCell(3, 4);
		Stage.Frames(150);
		Assert.Equal(ColorPlayer.Black, Data.cells[3, 4].figure.Color);

		// A lone black rook and a white pawn: after a2-a3 the rook takes the pawn, White has no
		// pieces left, and the game ends with Black named the winner rather than a draw.
		Stage.Position("Poddavki", "BR0 ... ... ... ... ... ... ...", Empty, Empty, Empty, Empty, Empty, "WP0 ... ... ... ... ... ... ...", Empty);
		Stage.Move(1, 0, 2, 0);
		Stage.Move(7, 0, 2, 0);
		Assert.Equal(StatePause.MatPat, Data.statePause);
		Assert.Contains(GUI.Record, e => e.Contains(Data.GetText("Rezult/labelWin") + " Черный"));
		Assert.False(Stage.Shows(Data.GetText("Rezult/Draw")));
	}

	[Fact]
	public void IzmenaTurnsTheTakingPieceToTheOtherSide()
	{
		Stage.Play("Izmena");
		Stage.Move(1, 4, 3, 4);
		Stage.Move(6, 3, 4, 3);
		// The white pawn takes on d5 and turns black, texture included.
		Stage.Move(3, 4, 4, 3);
		Figure pawn = Data.cells[4, 3].figure;
		Assert.Equal(ColorPlayer.Black, pawn.Color);
		Assert.Equal("FigureBlack", pawn.Obj.renderer.material.mainTexture.name);
	}

	[Fact]
	public void QuestWinBringsTheNextPuzzleAndALostOneIsReplayed()
	{
		Stage.Play("Quest");
		// The rook's move along column 0 from row 0 to row 7 is mate in the first puzzle.
		Stage.Move(0, 0, 7, 0);
		Assert.True(Data.mat);
		Stage.Press(Data.GetText("Yes"));
		Stage.Frames(2);
		Assert.Equal(TypeFigur.Queen, Data.cells[0, 3].figure.Type);
		// The next puzzle starts with an empty history, so no step-back button is shown.
		Assert.Empty(Data.history);
		Assert.False(Stage.Shows(Data.GetText("StepBack")));

		// This move fails the second puzzle; after the AI answers, the quest counts as lost.
		Stage.Move(0, 3, 1, 3);
		Stage.AwaitAI();
		Stage.Frames(2);
		Assert.Equal(StatePause.QuestLose, Data.statePause);
		Assert.True(Stage.Shows(Data.GetText("LostQuest")));
		// Yes replays the same puzzle, with the queen back on row 0, column 3 and the game running
		// again.
		Stage.Press(Data.GetText("Yes"));
		Assert.Equal(TypeFigur.Queen, Data.cells[0, 3].figure.Type);
		Assert.Equal(State.Game, Data.state);

	}

	[Fact]
	public void AfterAWonQuestTheNextQuestFromTheMenuWaitsForThePlayer()
	{
		Stage.Play("Quest");
		Stage.Move(0, 0, 7, 0);
		Stage.Press(Data.GetText("Yes"));
		Stage.Frames(2);
		Stage.Move(0, 3, 7, 3);
		Assert.True(Data.mat);
		Stage.Press(Data.GetText("Yes"));
		Stage.Frames(1);
		Assert.Equal("Menu", Application.loadedLevelName);

		Stage.Press(Data.GetText("Mode/Quest"));
		Stage.Choose("Мат в 1 ход", 1);
		Stage.Press(Data.GetText("Menu/Play"));
		Stage.Frames(60);
		// A quest chosen from the menu after a win waits for White instead of letting the AI move
		// first, and no message box is left open.
		Assert.False(Data.moveAI);
		Assert.Equal(ColorPlayer.White, Data.hod);
		Assert.Equal(TypeFigur.Rook, Data.cells[7, 4].figure.Type);
		Assert.Null(Controls.currentMessageBox);
	}

	[Fact]
	public void AQuestMateInTwoIsSolvedAndRestartResetsIt()
	{
		Stage.Start();
		Stage.Press(Data.GetText("Mode/Quest"));
		Stage.Choose("Мат в 1 ход", 1);
		Stage.Press(Data.GetText("Menu/Play"));
		Stage.Frames(2);
		// This puzzle allows four half-moves, two for each side.
		Assert.Equal(4, Data.maxStepQuest);

		Stage.Move(1, 4, 7, 4);
		Stage.AwaitAI();
		Assert.Equal(ColorPlayer.Black, Data.cells[7, 4].figure.Color);
		Stage.Press(Data.GetText("Menu"));
		// Restart resets the puzzle: the rook returns to row 1, column 4 and the black piece to
		// row 7, column 4.
		Stage.Press(Data.GetText("Restart"));
		Assert.Equal(TypeFigur.Rook, Data.cells[1, 4].figure.Type);
		Assert.Equal(ColorPlayer.Black, Data.cells[7, 4].figure.Color);

		Stage.Move(1, 4, 7, 4);
		Stage.AwaitAI();
		Stage.Move(0, 4, 7, 4);
		Assert.True(Data.mat);
		Assert.True(Stage.Shows(Data.GetText("WinQuest")));
		Stage.Press(Data.GetText("Yes"));
		Stage.Frames(1);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void EducationTakesOnlyTheAllowedCellsAndWalksTheSteps()
	{
		Stage.Play("Education");
		// Only the step's allowed cell accepts the pawn, so a click on row 2 leaves it in place
		// and no "->" button is shown.
		Stage.ClickCell(2, 4);
		Stage.Frames(5);
		Assert.NotNull(Data.cells[1, 4].figure);
		Assert.False(Stage.Shows("->"));
		Stage.ClickCell(3, 4);
		Stage.Frames(150);
		Assert.True(Stage.Shows("->"));
		Stage.Press("->");
		Assert.Contains(GUI.Record, e => e.StartsWith("Box") && e.Contains("Шаг 2."));
		Stage.Press("<-");
		Assert.Contains(GUI.Record, e => e.StartsWith("Box") && e.Contains("Шаг 1."));
	}

	[Fact]
	public void AnEducationStepOfBlackGivesBlackTheMove()
	{
		Stage.Play("Education");
		Stage.Move(1, 4, 3, 4);
		Stage.Press("->");
		Stage.Move(6, 4, 4, 4);
		Stage.Press("->");
		// Going back to the black step gives Black the move again, so the black pawn can be moved
		// once more.
		Stage.Press("<-");
		Assert.Equal(ColorPlayer.Black, Data.hod);
		Stage.Move(6, 4, 4, 4);
		Assert.Equal(ColorPlayer.Black, Data.cells[4, 4].figure.Color);
		Assert.Null(Data.cells[6, 4].figure);
	}

	[Fact]
	public void ChapaevPushesThePressedPieceTowardTheReleaseOverAPieceOrAnEmptySquare()
	{
		Stage.Play("Chapaev");
		Figure pawn = Data.figures.First(f => f.Type == TypeFigur.Pawn && f.Color == ColorPlayer.White && f.Obj.transform.position == new Vector3(4, 0, 1));
		Vector3 from = Camera.main.WorldToScreenPoint(new Vector3(4, 0, 1)), to = Camera.main.WorldToScreenPoint(new Vector3(4, 0, 6));
		// GUI y runs down from the top and screen points up from the bottom, so y is flipped with
		// Screen.height.
		Stage.Drag(from.x, Screen.height - from.y, to.x, Screen.height - to.y);
		// The pressed piece is pushed toward the release point, and the turn passes to Black.
		Assert.Equal(new Vector3(0, 0, 200), pawn.Obj.rigidbody.force);
		Assert.Equal(ColorPlayer.Black, Data.hod);

		Figure rook = Data.figures.First(f => f.Obj.transform.position == new Vector3(0, 0, 7));
		from = Camera.main.WorldToScreenPoint(new Vector3(0, 0, 7));
		to = Camera.main.WorldToScreenPoint(new Vector3(1, 0, 5));
		Stage.Drag(from.x, Screen.height - from.y, to.x, Screen.height - to.y);
		// In both pushes the larger axis of the force is 200 and the other keeps the drag's ratio:
		// a (1, -2) drag gives (100, -200).
		Assert.Equal(new Vector3(100, 0, -200), rook.Obj.rigidbody.force);
	}

	[Fact]
	public void TripleGivesTheMoveAndTheChosenTimeToWhiteBlackAndRedInTurn()
	{
		Stage.Start();
		Stage.Press(Data.GetText("Mode/Triple"));
		Stage.Choose(Data.GetText("Menu/NoTime"), 1);
		Stage.Press(Data.GetText("Menu/Play"));
		Stage.Frames(3);
		// The turn passes White, Black, Red and back to White, and each side gets the 30 seconds
		// chosen.
		Stage.Move(0, 1, 0, 3);
		Assert.Equal(ColorPlayer.Black, Data.hod);
		Stage.Move(4, 6, 4, 4);
		Assert.Equal(ColorPlayer.Red, Data.hod);
		Assert.True(Stage.Shows("30"));
		Stage.Move(0, 10, 0, 8);
		Assert.Equal(ColorPlayer.White, Data.hod);
		Assert.Equal(TypeFigur.Pawn, Data.cells[0, 8].figure.Type);
	}

	[Fact]
	public void ThePauseMenuChangesTheSetTheSoundAndShowsTheInformation()
	{
		Stage.Play("Classic");
		Stage.Press(Data.GetText("Menu"));
		Stage.Press(Data.GetText("ChangeFigure"));
		// Changing the set to Knight adds one highlight clone for each of the 32 pieces.
		Assert.Equal("Knight", PlayerPrefs.GetString("SetFigure"));
		Assert.Equal(32, Engine.Objects.Count(o => o.name.StartsWith("BackLight") && o.name.EndsWith("(Clone)")));
		Stage.Press(Data.GetText("Sound"));
		Assert.True(PlayerPrefs.HasKey("Sound"));
		Stage.Press(Data.GetText("Continue"));
		Assert.Equal(State.Game, Data.state);
		Stage.Press(Data.GetText("Information/Information"));
		Assert.True(Stage.Shows(Data.GetText("Information/Title")));
		// Closing the information returns to the game with no message box left.
		Stage.Press(Data.GetText("Return"));
		Assert.Equal(State.Game, Data.state);
		Assert.Null(Controls.currentMessageBox);
	}
}
