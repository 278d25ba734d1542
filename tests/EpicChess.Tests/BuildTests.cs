/*
 * Plays one pawn move by clicking two cells in a Classic game, then checks the selection, the
 * moved piece, the turn passing to Black and the piece's world position.
 */
using UnityEngine;
using Xunit;

public class BuildTests
{
	[Fact]
	public void AClassicGameMovesAPawnAndPassesTheTurn()
	{
		Stage.Play("Classic");
		Stage.ClickCell(1, 4);
		Stage.Frames(1);
		Assert.Equal(Data.cells[1, 4].figure, Data.selectFigure);
		Stage.ClickCell(3, 4);
		Stage.Frames(150);
		Assert.Equal(TypeFigur.Pawn, Data.cells[3, 4].figure.Type);
		Assert.Null(Data.cells[1, 4].figure);
		Assert.Equal(ColorPlayer.Black, Data.hod);
		Assert.Equal(new Vector3(4, 0, 3), Data.cells[3, 4].figure.Obj.transform.position);
	}
}
