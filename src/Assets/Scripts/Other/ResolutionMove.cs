/*
 * Shows where the selected figure can go by placing marker objects under a "Move" root, and places
 * highlights under each figure's cell in a "BackLight" root. Update rebuilds the markers only when
 * the selection changes and records them in objs; AddResolutionCell and RemoveResolutionCell then
 * edit that set one cell at a time.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResolutionMove
{
	List<GameObject> objs;
	Figure oldFigure;
	
	public ResolutionMove()
	{
		objs = new List<GameObject>();
		UpdateBackLight();
	}
	
	public void Update (Figure selectFigure) 
	{
		// oldFigure holds the last selection, so repeated calls with the same figure, null
		// included, leave the markers as they are.
		if(oldFigure != selectFigure)
		{ 							
			if(selectFigure != null)
			{
				if(Data.typeGame == TypeGame.Poddavki)
					Data.checkAttack = Data.CheckAttack(selectFigure.Color);
				else
					Data.checkAttack = false;
			}
			
			// DestroyImmediate removes the root and its marker children at once, so the Find below
			// sees no root and makes a new one; objs is cleared because its entries were those
			// children.
			Object.DestroyImmediate(GameObject.Find("Move"));
			objs.Clear();
			
			if(selectFigure != null) 
			{
				List<Cell> cells = selectFigure.GetResolutionCell();				
				List<Cell> cellsAttack = selectFigure.GetResolutionAttackCell();
				if(GameObject.Find("Move") == null) 
					new GameObject("Move");
				
				// Markers are drawn only while no "Helpes" preference key exists.
				if(!PlayerPrefs.HasKey("Helpes"))
				{
					foreach (Cell cell in cells) 
					{
						GameObject obj = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Move"));
						obj.transform.position = cell.GetPositionFigure();
						obj.transform.parent = GameObject.Find("Move").transform;
						objs.Add(obj);
					}
					foreach (Cell cell in cellsAttack) 
					{
						GameObject obj = (GameObject)Object.Instantiate(Resources.Load("Prefabs/MoveAttack"));
						// Attack markers sit 0.001 units above the height used for move markers.
						obj.transform.position = cell.GetPositionFigure() + Vector3.up /1000 ;
						obj.transform.parent = GameObject.Find("Move").transform;
						objs.Add(obj);
					}
				}
			}
			
			oldFigure = selectFigure;
		}
	}
	
	public static void UpdateBackLight()
	{
		// Highlights are rebuilt from scratch on each call, except in Triple games or when the
		// "SetFigure" preference is "Classic"; figures without a cell get none, and the prefab
		// name carries the figure's color.
		if(Data.typeGame != TypeGame.Triple)
		{
			Object.DestroyImmediate(GameObject.Find("BackLight"));		
			if(GameObject.Find("BackLight") == null) 
				new GameObject("BackLight");
			
			if(PlayerPrefs.GetString("SetFigure") != "Classic")				
			{
				if(Data.figures != null)	
				{
					foreach (Figure figure in Data.figures) 
					{
						if(figure.Cell != null)
						{
							GameObject obj = (GameObject)Object.Instantiate(Resources.Load("Prefabs/BackLight" + figure.Color));
							obj.transform.position = figure.Cell.GetPositionFigure();
							obj.transform.parent = GameObject.Find("BackLight").transform;
						}
					}
				}
			}
		}
	}
	
	public void AddResolutionCell(Cell cell)
	{		
		if(cell != null) 		
		{
			if(GameObject.Find("Move") == null) 
				new GameObject("Move");
		
			// A marker already at the cell's position prevents a duplicate; null entries, which
			// include destroyed markers, are skipped.
			if(objs.Find(delegate(GameObject n) { return n != null && n.transform.position == cell.GetPositionFigure(); }) == null)
			{ 		
				GameObject obj = (GameObject)Object.Instantiate(Resources.Load("Prefabs/Move"));
				obj.transform.position = cell.GetPositionFigure();
				obj.transform.parent = GameObject.Find("Move").transform;
				objs.Add(obj);
			}
		}
	}
		
	public void RemoveResolutionCell(Cell cell)
	{
		// Only the first marker at that position is destroyed and dropped from objs; Destroy
		// itself takes effect at the end of the frame.
		if(objs.Find(delegate(GameObject n) {return n.transform.position == cell.GetPositionFigure();}) != null)
		{
			Object.Destroy(objs.Find(delegate(GameObject n) {return n.transform.position == cell.GetPositionFigure();}));
			objs.Remove(objs.Find(delegate(GameObject n) {return n.transform.position == cell.GetPositionFigure();}));
		}
	}
}
