using UnityEngine;

/// <summary>
/// Holds one move: the figure to move and its target cell.
/// </summary>
public class Step 
{
	Figure selectFigure;
	Cell newCell;
	
	public Step (Figure selectFigure, Cell newCell) 
	{
		this.selectFigure = selectFigure;
		this.newCell = newCell;
	}	
	
	public Step (string line) 
	{
		// Reads "x,y;x,y" as Data.cells indices; the figure is taken from the source cell at this
		// moment.
		string[] cells = line.Split(new char[] {';'});
		string[] point = cells[0].Split(new char[] {','});
		selectFigure = Data.cells[int.Parse(point[0]),int.Parse(point[1])].figure;
		point = cells[1].Split(new char[] {','});
		newCell = Data.cells[int.Parse(point[0]),int.Parse(point[1])];
	}
	
	
	public Figure SelectFigure 
	{
		get {return selectFigure;}
	}
	
	
	public Cell NewCell 
	{
		get {return newCell;}
	}
}
