/*
 * Tests for the chess rules, driven through the Stage helpers that start a mode from the menu and
 * then lay out pieces. Each position is given rank 8 first, but the tests address row 0 as its
 * last line. So in the first test, cells[0, 0] holds WR0 and cells[1, 0] holds WP0. Can only asks
 * a piece whether a move is allowed. Moving and Stage.Move actually play it, and later checks read
 * the board that results.
 */
using System.IO;
using System.Linq;
using EpicChessAI;
using UnityEngine;
using Xunit;

public class RulesTests
{
	/// <summary>
	/// One rank with no pieces: eight tokens that Stage.Position splits on spaces.
	/// </summary>
	const string Empty = "... ... ... ... ... ... ... ...";

	/// <summary>
	/// The source cell must hold a piece, because its figure is dereferenced here.
	/// </summary>
	static bool Can(int row, int column, int toRow, int toColumn)
	{
		return Data.cells[row, column].figure.Move(Data.cells[toRow, toColumn]);
	}

	[Fact]
	public void EachPieceMovesByItsRuleAndStopsAtWhatStandsInItsWay()
	{
		Stage.Position("Classic",
			"... ... ... ... BK0 ... ... ...", Empty, "... ... ... ... ... ... ... BP0", Empty, Empty, Empty,
			"WP0 ... ... WP1 ... ... ... ...", "WR0 WN0 WB0 WQ0 WK0 ... ... ...");
		// The rook on (0, 0) is blocked by its own pawn on (1, 0), whether it moves one square or
		// five.
		Assert.False(Can(0, 0, 1, 0));
		Assert.False(Can(0, 0, 5, 0));
		Assert.True(Can(1, 0, 3, 0));
		Assert.False(Can(1, 0, 4, 0));
		Assert.True(Can(0, 1, 2, 2));
		Assert.False(Can(0, 1, 2, 1));
		Assert.True(Can(0, 2, 1, 1));
		Assert.False(Can(0, 2, 1, 2));
		// The path from (0, 2) to (2, 4) crosses (1, 3), where WP1 stands.
		Assert.False(Can(0, 2, 2, 4));
		Assert.True(Can(0, 3, 2, 1));
		Assert.False(Can(0, 3, 6, 3));
		Assert.True(Can(0, 4, 1, 4));
		Assert.False(Can(0, 4, 2, 4));
		Assert.True(Can(1, 3, 2, 3));
		Assert.False(Can(1, 3, 2, 4));
		// BP0 stands on row 5, so it moves toward row 0. A double step from there is refused
		// because row 5 is not its starting row.
		Assert.True(Can(5, 7, 4, 7));
		Assert.False(Can(5, 7, 3, 7));
	}

	[Fact]
	public void AMoveThatLeavesTheKingInCheckIsRefused()
	{
		// BR0 is on (7, 4), on the same column as WB0 (1, 4) and the white king (0, 4), so the
		// bishop is pinned.
		Stage.Position("Classic",
			"... ... ... ... BR0 ... ... BK0", Empty, Empty, Empty, Empty, Empty,
			"... ... ... ... WB0 ... ... ...", "... ... ... ... WK0 ... ... ...");
		Assert.False(Can(1, 4, 2, 5));
		Assert.True(Can(0, 4, 0, 3));
		// Because of the short-circuit, the bishop is asked about (2, 3) only if the king's move
		// to (1, 5) is allowed.
		Assert.False(Can(0, 4, 1, 5) && Data.cells[1, 4].figure.Move(Data.cells[2, 3]));
		// The pinned bishop can only move diagonally, and every diagonal step leaves the file, so
		// it has no legal cell.
		Assert.Empty(Data.cells[1, 4].figure.GetResolutionCell());
	}

	[Fact]
	public void CastlingMovesTheRookOnlyWhenKingAndRookStayedAndThePathIsFreeAndSafe()
	{
		// BR0 lands on (2, 3) and covers column 3, so queenside castling would pass through an
		// attacked cell.
		Stage.Position("Classic",
			"... ... ... ... BK0 ... ... ...", Empty, Empty, Empty, Empty, "... ... ... BR0 ... ... ... ...", Empty,
			"WR0 ... ... ... WK0 ... ... WR1");
		Assert.False(Can(0, 4, 0, 2));
		// Castling kingside also carries the rook from (0, 7) to (0, 5).
		Assert.True(Data.cells[0, 4].figure.Moving(Data.cells[0, 6]));
		Assert.Equal(TypeFigur.Rook, Data.cells[0, 5].figure.Type);
		Assert.Null(Data.cells[0, 7].figure);

		Stage.Position("Classic",
			"... ... ... ... BK0 ... ... ...", Empty, Empty, Empty, Empty, Empty, Empty,
			"WR0 ... ... ... WK0 ... ... WR1");
		// The white rook and the black king alternate so the turn order stays valid. In the end
		// only the white h-rook has moved away and back.
		Data.cells[0, 7].figure.Moving(Data.cells[1, 7]);
		Data.cells[7, 4].figure.Moving(Data.cells[7, 3]);
		Data.cells[1, 7].figure.Moving(Data.cells[0, 7]);
		Data.cells[7, 3].figure.Moving(Data.cells[7, 4]);
		// Kingside castling is refused because that rook has moved. Queenside is still allowed,
		// since WR0 and the white king never moved.
		Assert.False(Can(0, 4, 0, 6));
		Assert.True(Can(0, 4, 0, 2));
	}

	[Fact]
	public void APawnTakenEnPassantLeavesTheBoard()
	{
		Stage.Position("Classic",
			"... ... ... ... BK0 ... ... ...", Empty, "... ... BP2 ... ... ... ... ...",
			"... WP1 ... ... WP4 WP5 ... ...", Empty, Empty, Empty, "... ... ... ... WK0 ... ... ...");
		Data.hod = ColorPlayer.Black;
		Data.cells[5, 2].figure.Moving(Data.cells[4, 2]);
		// BP2 went from row 5 to row 4 in a single step, so WP1 may not take it en passant.
		Assert.False(Can(4, 1, 5, 2));
		Assert.False(Can(4, 4, 5, 5));

		Stage.Position("Classic",
			"... ... ... ... BK0 ... ... ...", "... ... ... BP3 ... ... ... ...", Empty,
			"... ... ... ... WP4 ... ... ...", Empty, Empty, Empty, "... ... ... ... WK0 ... ... ...");
		Data.hod = ColorPlayer.Black;
		// BP3 double-steps from row 6 to row 4, landing beside WP4, which then takes it on (5, 3).
		Data.cells[6, 3].figure.Moving(Data.cells[4, 3]);
		Assert.True(Data.cells[4, 4].figure.Moving(Data.cells[5, 3]));
		Assert.Null(Data.cells[4, 3].figure);
		// With two kings, the sum minus one equals 2 only if one pawn remains.
		Assert.Equal(2, Data.figures.Count(f => f.Type == TypeFigur.King) + Data.figures.Count(f => f.Type == TypeFigur.Pawn) - 1);
		Assert.DoesNotContain("BP3", Stage.Board());
	}

	[Fact]
	public void APawnOnTheLastRankBecomesTheChosenPiece()
	{
		Stage.Position("Classic",
			"... ... ... ... ... ... ... BK0", "WP0 ... ... ... ... ... ... ...", Empty, Empty, Empty, Empty, Empty,
			"... ... ... ... WK0 ... ... ...");
		Stage.Move(6, 0, 7, 0);
		Assert.Equal(State.PawnEndCell, Data.state);
		Assert.True(Stage.Shows(Data.GetText("Figure/ChangePawn")));
		Rect knight = Stage.Find(Data.GetText("Figure/Type/Knight"));
		// The click lands centred on the knight caption, 20 pixels above its top.
		Stage.Click(knight.x + knight.width / 2, knight.y - 20);
		Assert.Equal(TypeFigur.Knight, Data.cells[7, 0].figure.Type);
		Assert.Equal(State.Game, Data.state);
	}

	[Fact]
	public void ShahMatAndPatAreToldAndCheckIsShown()
	{
		Stage.Position("Classic",
			"... ... ... ... ... ... ... BK0", Empty, "... ... ... ... ... ... WK0 ...", Empty, Empty, Empty, Empty,
			"WR0 ... ... ... ... ... ... ...");
		// Rook to (7, 0) gives a back-rank check. The white king on (5, 6) covers (6, 6) and (6,
		// 7), and the rook covers (7, 6), so it is mate.
		Data.cells[0, 0].figure.Moving(Data.cells[7, 0]);
		Assert.True(Data.Shah(ColorPlayer.Black));
		Assert.True(Data.Mat(ColorPlayer.Black));
		Assert.False(Data.Pat(ColorPlayer.Black));

		Stage.Position("Classic",
			"... ... ... ... ... ... ... BK0", Empty, Empty, Empty, Empty, Empty,
			"... ... ... ... ... ... WQ0 ...", "... ... ... ... WK0 ... ... ...");
		// The queen on (5, 6) covers (7, 6), (6, 6) and (6, 7), but the black king on (7, 7) is
		// not in check, so it is stalemate.
		Data.cells[1, 6].figure.Moving(Data.cells[5, 6]);
		Assert.True(Data.Pat(ColorPlayer.Black));
		Assert.Equal(StatePause.MatPat, Data.statePause);
		// The result text is only checked after one frame has been drawn.
		Stage.Frames(1);
		Assert.True(Stage.Shows(Data.GetText("Rezult/Draw")) && Stage.Shows(Data.GetText("Pat") + "Black!"));

		Stage.Position("Classic",
			"... ... ... ... ... ... ... BK0", Empty, Empty, Empty, Empty, Empty, Empty,
			"WR0 ... ... ... WK0 ... ... ...");
		// Here the black king can step to row 6, so this is check without mate.
		Stage.Move(0, 0, 7, 0);
		Assert.True(Data.shah && !Data.mat);
		Assert.True(Stage.Shows(Data.GetText("Shah")));
	}

	[Fact]
	public void SwitchHodPassesTheTurnInOrderAndCarriesTheTimers()
	{
		// Triple mode has three colours, and the turn goes White, Black, Red, then back to White.
		Stage.Play("Triple");
		Data.timeValuePlayerWhite = 12;
		Data.timeValuePlayerBlack = 30;
		Data.SwitchHod();
		Assert.Equal(ColorPlayer.Black, Data.hod);
		// After the first switch, White's timer reads 30, the value Black had.
		Assert.Equal(30, Data.timeValuePlayerWhite);
		Data.timeValuePlayerBlack = 7;
		Data.SwitchHod();
		Assert.Equal(ColorPlayer.Red, Data.hod);
		Assert.Equal(30, Data.timeValuePlayerBlack);
		Data.SwitchHod();
		Assert.Equal(ColorPlayer.White, Data.hod);
		// The test expects 3 after one full round of three switches.
		Assert.Equal(3, Data.stepGame);

		Stage.Play("Classic");
		Data.AIEnabled = true;
		Data.SwitchHod();
		Assert.Equal(ColorPlayer.Black, Data.hod);
		Assert.True(Data.moveAI);
	}

	[Fact]
	public void ReadQuestReadsEachPuzzleAndPointsAtTheNext()
	{
		PlayerPrefs.DeleteAll();
		// PlayerPrefs are cleared first, so the file name and NextQuest are the only saved values
		// ReadQuest sees.
		PlayerPrefs.SetString("FileQuestName", Application.persistentDataPath + "/Quest/Quest Mat 1");
		PlayerPrefs.SetInt("NextQuest", 0);
		string description = Data.ReadQuest();
		Assert.StartsWith("Белые начинают", description);
		Assert.Equal("WR0 ... ... ... ... ... WK0 ...", Data.boardQuest[7]);
		Assert.Equal(2, Data.maxStepQuest);
		Assert.Equal(120, PlayerPrefs.GetInt("Time to step"));
		Assert.True(Data.AIEnabled);
		// After the first puzzle is read, NextQuest is 16. After the second, it is -1.
		Assert.Equal(16, PlayerPrefs.GetInt("NextQuest"));
		Data.ReadQuest();
		Assert.Equal("... ... ... WQ0 ... ... WK0 ...", Data.boardQuest[7]);
		Assert.Equal(-1, PlayerPrefs.GetInt("NextQuest"));
	}

	[Fact]
	public void StepEducationReadsItsStepsAndCheckCompliteComparesTheBoard()
	{
		Stage.Play("Education");
		Assert.Equal('a', Data.educationAllowedSelect);
		Assert.Equal(Data.cells[1, 4].figure, Data.educationFigureAllowedSelect);
		Assert.Equal(new[] { Data.cells[3, 4] }, Data.educationCellAllowedMove);
		Assert.False(Data.educationExistBackStep);
		Data.CheckCompliteEducation();
		Assert.False(Data.educationStepComplite);
		Data.cells[1, 4].figure.Moving(Data.cells[3, 4]);
		Data.CheckCompliteEducation();
		Assert.True(Data.educationStepComplite);

		// Setting StepEducation loads that step; in step 2 the pawn already stands on (3, 4).
		Data.StepEducation = 2;
		Assert.Equal('u', Data.educationAllowedSelect);
		Assert.Equal(TypeFigur.Pawn, Data.cells[3, 4].figure.Type);
		Assert.True(Data.educationExistBackStep && Data.educationExistNextStep);
		Data.StepEducation = 3;
		Assert.False(Data.educationExistNextStep);
		Assert.StartsWith("Шаг 3.", Data.stepSpecification);
	}

	[Fact]
	public void ReturnStepPutsBackBothMovesAndTheTakenPiece()
	{
		Stage.Position("Classic",
			"... ... ... ... BK0 ... ... ...", "... ... ... BP3 ... ... ... ...", Empty, Empty,
			"... ... ... ... WP4 ... ... ...", Empty, Empty, "... ... ... ... WK0 ... ... ...");
		string start = Stage.Board();
		// An AI is created so the test can check at the end that undoing also rewinds the AI's own
		// board.
		Main.ai = new AlgorithmicAI(ChessBoard.EPlayerColor.White, EBoardEvaluation.Board, 0);
		Data.cells[3, 4].figure.Moving(Data.cells[4, 4]);
		Data.cells[6, 3].figure.Moving(Data.cells[5, 3]);
		Data.cells[4, 4].figure.Moving(Data.cells[5, 3]);
		Data.cells[7, 4].figure.Moving(Data.cells[7, 3]);
		// Four moves are played and two calls empty the history, so each call undoes a white move
		// and a black move, including the capture on (5, 3).
		Data.ReturnStep();
		Data.ReturnStep();
		Assert.Empty(Data.history);
		// The pawn that is put back may get a different number in its token, so both strings
		// replace BP3 with BP0 before comparing.
		Assert.Equal(start.Replace("BP3", "BP0"), Stage.Board().Replace("BP3", "BP0"));
		Assert.Equal(Stage.Board(), Main.ai.GetBoard());
	}

	[Fact]
	public void UnderIzmenaATakingPieceThatChecksItsOwnKingLeavesTheBoard()
	{
		Stage.Position("Izmena",
			"... ... ... ... BK0 ... ... ...", Empty, Empty, Empty, Empty, "WN0 ... ... ... ... ... ... ...",
			"... ... BR0 ... ... ... ... ...", "... ... ... ... WK0 ... ... ...");
		// From (1, 2), the white knight attacks its own king on (0, 4). After taking the rook it
		// leaves the board, and only the two kings remain.
		Assert.True(Data.cells[2, 0].figure.Moving(Data.cells[1, 2]));
		Assert.Null(Data.cells[1, 2].figure);
		Assert.Equal(2, Data.figures.Count);
	}
}
