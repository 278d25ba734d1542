/*
 * Builds one board square as a flattened platform object, or wraps one already in the scene, and
 * keeps its grid point, the figure on it and its world position. Grid x maps to world z and grid y
 * to world x, each times sizeCell.
 */
using UnityEngine;
using System;

public class Cell
{	
	public GameObject obj;
	public Figure figure;
	Vector3 position;
	public Point point;
	public string name;
	public const int sizeCell = 1;
	
	public Cell(Point point)
	{			
		this.point = point;		
		// Every platform is parented under one shared "Platforms" object, created by whichever
		// cell is built first.
		if(GameObject.Find("Platforms") == null) 
			new GameObject("Platforms");   
		obj = (GameObject)UnityEngine.Object.Instantiate (Resources.Load("Prefabs/Platform"));		
		obj.name = "Cell " + point.x + "; "+point.y;
		// Squares alternate by parity: (0,0) gets the Black texture and (0,1) the White one.
		obj.renderer.material.mainTexture = (Texture2D) Resources.Load("Texture/Platform" + (((point.x+point.y)%2 == 1) ? "White" : "Black"));
		
		position = new Vector3(sizeCell * point.y, 0, sizeCell * point.x);
		obj.transform.position = position;		    
		obj.transform.localScale = new Vector3(1,0,1);
		obj.transform.parent = GameObject.Find("Platforms").transform;	
		// Column letter comes from y and the row number from x plus one: point (2,1) gives "B3".
		name = (char)((point.y) + 65) + (string.Empty) + (point.x + 1);				
	}
	
	public Cell(Point point, bool chapaev)
	{			
		this.point = point;		
		if(GameObject.Find("Platforms") == null) 
			new GameObject("Platforms");   
		obj = (GameObject)UnityEngine.Object.Instantiate (Resources.Load("Prefabs/Platform"));		
		obj.name = "Cell " + point.x + "; "+point.y;
		obj.renderer.material.mainTexture = (Texture2D) Resources.Load("Texture/Platform" + (((point.x+point.y)%2 == 1) ? "White" : "Black"));
		
		position = new Vector3(sizeCell * point.y, 0, sizeCell * point.x);
		obj.transform.position = position;		    
		obj.transform.localScale = new Vector3(1,0,1);
		obj.transform.parent = GameObject.Find("Platforms").transform;	
		name = (char)((point.y) + 65) + (string.Empty) + (point.x + 1);
		// The bool is not read; this overload differs only in turning the platform's collider off.
		obj.collider.enabled = false;
	}
	
	public Cell(Point point, string name)
	{			
		this.point = point;
		// Takes its position from an existing object with that name; the name field stays unset,
		// and if no such object exists, reading obj.transform throws.
		obj = GameObject.Find(name);
		position = obj.transform.position;
	}	
	
	public Vector3 GetPositionFigure() 
	{
		return new Vector3(position.x , position.y , position.z );
	}
}
