/*
 * Drives the chess AI both inside a running game and directly. Direct use builds an AlgorithmicAI
 * on a text board, passes White's move to Step, and reads back Black's answer and the AI's own
 * board. Boards are eight lines of three-letter tokens, rank 8 first, so line i holds game row 7 -
 * i. In-game tests start a game, move pieces and wait for the AI, then compare Stage.Board() with
 * the AI's GetBoard() so both boards stay in step. Points handed to the AI mirror the column, and
 * answers are mapped back through cells[Y, 7 - X].
 */
using System;
using System.Linq;
using EpicChessAI;

using Xunit;

public class AITests
{
	/// <summary>
	/// One empty rank: eight "..." tokens separated by single spaces, the form Board splits on.
	/// </summary>
	const string Empty = "... ... ... ... ... ... ... ...";

	/// <summary>A board as Data.ConvertBoard gives it, from eight lines, rank 8 first.</summary>
	static string[,] Board(params string[] lines)
	{
		// Needs eight lines of at least eight space-separated tokens each; fewer lines or tokens
		// throw IndexOutOfRangeException.
		string[,] board = new string[8, 8];
		for (int i = 0; i < 8; i++)
			for (int j = 0; j < 8; j++)
				board[i, j] = lines[i].Split(' ')[j];
		return board;
	}

	/// <summary>The point Main hands the AI for a cell (row, column) of the game.</summary>
	static EpicChessAI.Point At(int row, int column)
	{
		// Mirrors the column into X and puts the row in Y, so At(1, 4) is Point(3, 1); the tests
		// undo this with cells[Y, 7 - X].
		return new EpicChessAI.Point(7 - column, row);
	}

	static AlgorithmicAI AI(EBoardEvaluation evaluation, int level, string[,] board)
	{
		// The AI is always made for White here, so every Step gives it a White move and expects a
		// Black answer.
		AlgorithmicAI ai = new AlgorithmicAI(ChessBoard.EPlayerColor.White, evaluation, level);
		ai.SetBoard(board);
		return ai;
	}

	[Fact]
	public void AnswersEachMoveOnTheBoardAndStepBackTakesBothMovesBack()
	{
		Stage.Start();
		Stage.Press(Data.GetText("Mode/Classic"));
		Stage.Click(527, 238);
		Stage.Press(Data.GetText("Menu/Play"));
		Stage.Frames(3);
		Assert.True(Data.AIEnabled);

		// The board must match the AI's after each answer, and history holds two entries per full
		// move.
		Stage.Move(1, 4, 3, 4);
		Stage.AwaitAI();
		Assert.Equal(2, Data.history.Count);
		Assert.Equal(ColorPlayer.Black, Data.history[1].Color);
		Assert.Equal(Stage.Board(), Main.ai.GetBoard());
		string afterFirst = Stage.Board();

		Stage.Move(0, 6, 2, 5);
		Stage.AwaitAI();
		Assert.Equal(4, Data.history.Count);
		Assert.Equal(Stage.Board(), Main.ai.GetBoard());

		// Stepping back undoes the player's move and the AI's reply together, so history drops
		// from 4 to 2 and both boards return to the first position.
		Stage.Press(Data.GetText("StepBack"));
		Assert.Equal(2, Data.history.Count);
		Assert.Equal(afterFirst, Stage.Board());
		Assert.Equal(afterFirst, Main.ai.GetBoard());

		// Playing the same move again checks that the AI's board really rolled back, since a stale
		// board would answer from the wrong position.
		Stage.Move(0, 6, 2, 5);
		Stage.AwaitAI();
		Assert.Equal(4, Data.history.Count);
		Assert.Equal(Stage.Board(), Main.ai.GetBoard());
	}

	[Fact]
	public void AnswersE4WithALegalMoveAndKeepsTheGamesBoard()
	{
		// Made before the game starts, so its board must already equal the game's starting
		// position.
		AlgorithmicAI ai = new AlgorithmicAI(ChessBoard.EPlayerColor.White, EBoardEvaluation.Board, 1);
		Stage.Play("Classic");
		Assert.Equal(Stage.Board(), ai.GetBoard());

		EpicChessAI.Point[] answer = ai.Step(At(1, 4), At(3, 4));
		// The white move is also applied to the game's cells so the game board follows the AI's,
		// and the answer must then be a legal Moving for a black piece.
		Data.cells[1, 4].figure.Moving(Data.cells[3, 4]);
		Figure black = Data.cells[answer[0].Y, 7 - answer[0].X].figure;
		Assert.Equal(ColorPlayer.Black, black.Color);
		Assert.True(black.Moving(Data.cells[answer[1].Y, 7 - answer[1].X]));
		Assert.Equal(Stage.Board(), ai.GetBoard());
	}

	[Fact]
	public void TakesAQueenLeftHangingAtLevelZero()
	{
		AlgorithmicAI ai = AI(EBoardEvaluation.Board, 0, Board(
			"... ... ... ... BK0 ... ... ...", Empty, "... ... ... ... BP4 ... ... ...", Empty,
			Empty, Empty, Empty, "... ... ... WQ0 WK0 ... ... ..."));
		EpicChessAI.Point[] answer = ai.Step(At(0, 3), At(4, 3));
		Assert.Equal(At(5, 4), answer[0]);
		Assert.Equal(At(4, 3), answer[1]);
		Assert.Equal("BP4", ai.GetBoard().Split('\n')[3].Trim().Split(' ')[3]);
	}

	[Fact]
	public void MatesInOneAtLevelOne()
	{
		AlgorithmicAI ai = AI(EBoardEvaluation.Board, 1, Board(
			"BR0 ... ... ... ... ... BK0 ...", Empty, Empty, Empty, Empty, Empty,
			"... WP1 ... ... ... WP5 WP6 WP7", "... ... ... ... ... ... ... WK0"));
		// After b2-b3 the white king on row 0, column 7 is boxed in by its own pawns, so the rook
		// move from row 7 to row 0 along column 0 is mate.
		EpicChessAI.Point[] answer = ai.Step(At(1, 1), At(2, 1));
		Assert.Equal(At(7, 0), answer[0]);
		Assert.Equal(At(0, 0), answer[1]);
	}

	[Fact]
	public void AvoidsAMateInOneInAQuest()
	{
		AlgorithmicAI ai = AI(EBoardEvaluation.Quest, 1, Board(
			"... ... ... ... ... ... BK0 ...", "... ... ... ... ... BP5 BP6 BP7", Empty, Empty, Empty, Empty,
			"... ... ... ... ... WP5 WP6 WP7", "WR0 ... ... ... ... ... WK0 ..."));
		ai.Step(At(0, 6), At(0, 5));
		// Splitting on Environment.NewLine and trimming rebuilds the eight lines Board expects
		// from the AI's output.
		string[] lines = ai.GetBoard().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
		ChessBoard board = new ChessBoard(EBoardEvaluation.Quest, Board(lines.Select(l => l.Trim()).ToArray()));
		// Every white reply is tried on a copy of the board, and none of them may leave Black both
		// in check and without moves.
		foreach (Move move in board.GetMoves('W', false))
		{
			ChessBoard next = board.Clone();
			next.Apply(move);
			Assert.False(next.InCheck('B') && next.GetMoves('B', false).Count == 0, "white mates in one");
		}
	}

	[Fact]
	public void TakesEnPassantOnlyThePawnThatJustJumped()
	{
		AlgorithmicAI ai = AI(EBoardEvaluation.Board, 0, Board(
			"... ... ... ... BK0 ... ... ...", Empty, Empty, Empty, "... ... ... BP3 ... ... ... ...",
			"... ... ... ... WP4 ... ... ...", Empty, "... ... ... ... WK0 ... ... ..."));
		// The white pawn only stepped one square, so Black may not capture en passant onto row 2,
		// column 4.
		Assert.NotEqual(At(2, 4), ai.Step(At(2, 4), At(3, 4))[1]);

		ai = AI(EBoardEvaluation.Board, 0, Board(
			"... ... ... ... BK0 ... ... ...", Empty, Empty, Empty, "... ... ... BP3 ... ... ... ...",
			Empty, "... ... ... ... WP4 ... ... ...", "... ... ... ... WK0 ... ... ..."));
		// After the two-square jump from row 1 to row 3, the pawn on row 3, column 3 must take en
		// passant onto row 2, column 4.
		Assert.Equal(new[] { At(3, 3), At(2, 4) }, ai.Step(At(1, 4), At(3, 4)));
	}

	[Fact]
	public void UnderIzmenaTheTakingPieceChangesColour()
	{
		AlgorithmicAI ai = AI(EBoardEvaluation.Izmena, 0, Board(
			"... ... ... ... BK0 ... ... ...", Empty, Empty, "... ... ... BN0 ... ... ... ...",
			"... ... ... ... WP4 ... ... ...", Empty, Empty, "... ... ... ... WK0 ... ... ..."));
		// The white pawn takes the knight on row 4, column 3, and the token there becomes "BP4".
		ai.Step(At(3, 4), At(4, 3));
		string[] row5 = ai.GetBoard().Split('\n')[3].Trim().Split(' ');
		Assert.Equal("BP4", row5[3]);
	}
}
