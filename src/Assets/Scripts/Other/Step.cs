using UnityEngine;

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
		string[] ss = line.Split(new char[] {';'});
		string[] sss = ss[0].Split(new char[] {','});
		selectFigure = Data.cells[int.Parse(sss[0]),int.Parse(sss[1])].figure;
		sss = ss[1].Split(new char[] {','});
		newCell = Data.cells[int.Parse(sss[0]),int.Parse(sss[1])];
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
