/*
 * Runs as a debug tool inside OnGUI. It lets the user drag a rectangle with the left mouse button
 * and previews it while dragging. On release it snaps the rectangle to a sizeCell grid and logs a
 * Rect expression written as screen-size fractions.
 */
using UnityEngine;

public class TextureSizeDeterminate 
{
	Vector2 startSelect;
	string code = string.Empty;	
	public int sizeCell = 1;
	
	public TextureSizeDeterminate () {}
	
	
	public void OnGUI () 
	{
		if(Input.GetMouseButtonDown(0)) 
			startSelect = Input.mousePosition;	
		if(Input.GetMouseButtonUp(0)) 
		{	
			// A zero vector marks that no drag is in progress.
			if(startSelect != new Vector2()) 
			{
				// Snaps down to the grid: with sizeCell 10 and a left edge at 137, x becomes 130.
				float x = ((int)Mathf.Min(startSelect.x, Input.mousePosition.x)/sizeCell)*sizeCell;
				// Mouse y counts from the bottom, while GUI y counts from the top, so it is
				// flipped.
				float y = ((int)Mathf.Min(Screen.height - startSelect.y, Screen.height - Input.mousePosition.y)/sizeCell)*sizeCell;
				float w = ((int)Mathf.Abs(startSelect.x - Input.mousePosition.x)/sizeCell)*sizeCell;
				float h = ((int)Mathf.Abs(startSelect.y - Input.mousePosition.y)/sizeCell)*sizeCell;
				
				// Screen width 800 and x 200 give xD 4, logged as Screen.width / 4f.
				float xD = Screen.width / x;
				float yD = Screen.height / y;
				float wD = Screen.width / w;
				float hD = Screen.height / h;
													
				code = "new Rect(Screen.width / "+xD+"f, Screen.height / "+yD+"f, Screen.width / "+wD+"f, Screen.height / "+hD+"f)";
				
				Debug.Log(code);
					
				startSelect = new Vector2();				
			}			
		}		
		if(startSelect != new Vector2()) 
		{
			GUI.DrawTexture(new Rect(startSelect.x,
									Screen.height-startSelect.y,
									((int)(Input.mousePosition.x - startSelect.x)/sizeCell)*sizeCell,
									((int)(Screen.height-Input.mousePosition.y-(Screen.height-startSelect.y))/sizeCell)*sizeCell), 
									(Texture2D) Resources.Load("Texture/SelectUnits"));
		}		
	}
}
