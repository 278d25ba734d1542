/*
 * Records one move as its source and target cells, its side, the moving piece's type and any
 * captured piece's type. It must be built before the move is applied, because it reads the pieces
 * still standing on both cells.
 */
using UnityEngine;

public class HistoryStep 
{
	TypeFigur figureMove;
	TypeFigur figureDestroy;
	Cell oldCell;
	Cell newCell;	
	ColorPlayer color;
    bool attack;	
	
	public HistoryStep(Cell oldCell, Cell newCell, ColorPlayer color) 
	{
		this.oldCell = oldCell;
		this.newCell = newCell;
		Color =  color;
		figureMove = oldCell.figure.Type;		
		// A move counts as a capture when the target cell is occupied; figureDestroy is left at
		// its default otherwise.
		attack = newCell.figure != null;
        if(Attack)		
			figureDestroy = newCell.figure.Type;
	}			
	
	
	public TypeFigur FigureMove 
    {
		get { return figureMove; }		
	}
	
	public TypeFigur FigureDestroy 
    {
		get { return figureDestroy; }		
	}
	
	
	public Cell OldCell 
    {
		get { return oldCell; }		
	}
	
	
	public Cell NewCell 
    {
		get { return newCell; }		
	}		
	
	
	public bool Attack 
	{
        get { return attack; }		
	}
	
	
	public ColorPlayer Color 
    {
		get { return color; }
		set{color = value;}		
	}	
	
	
	public override string ToString()
	{
		// Example output: localized piece name, then the names of the two cells, such as "… e2 -
		// e4".
		return Data.GetText("Figure/Type/" + FigureMove.ToString()) + " "+OldCell.name + " - " + NewCell.name;				
	}		
}
