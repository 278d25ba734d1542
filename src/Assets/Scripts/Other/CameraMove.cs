/*
 * Orbits the main camera around a fixed center point using two helper objects: a pivot that holds
 * the orbit rotation and a child one unit behind it. The child's world position is a unit offset
 * on a sphere around the origin. It is cached in position and then scaled by scroll and shifted by
 * center each Update. Update must be called every frame; it applies mouse drag rotation,
 * two-finger pinch and scroll-wheel zoom.
 */
using UnityEngine;

public class CameraMove 
{  
	Camera camera;
	float scroll;	
	Vector3 oldMousePosition;
	Vector3 center;
	Vector3 position;
	GameObject objRotation;
	GameObject childObjRotation;
	
	public CameraMove() 
	{	
		camera = Camera.main;
		
		// A Triple game orbits the origin; every other game type orbits the point (3.5, 0, 3.5).
		if(Data.typeGame != TypeGame.Triple)			
			center = new Vector3(3.5f,0,3.5f);
		else
			center = Vector3.zero;
		
		oldMousePosition = new Vector3();
		scroll = 10f;
		
		objRotation = new GameObject("rotation");
		childObjRotation = new GameObject("childRotation");
		// Placing the child one unit back makes its world position, once parented, the unit
		// direction from center to camera.
		childObjRotation.transform.position = Vector3.back;
		childObjRotation.transform.parent = objRotation.transform;
		// Initial pitch is 40 degrees.
		objRotation.transform.rotation = Quaternion.Euler(40, 0,0);
		
		position = childObjRotation.transform.position;	
		
		
	}
	
	public void Update () 
	{						
		Rotation();
		camera.transform.position =   position * scroll + center;		
		camera.transform.LookAt(center);
		// Zeroes the roll left by LookAt.
		camera.transform.rotation = Quaternion.Euler(camera.transform.rotation.eulerAngles.x,camera.transform.rotation.eulerAngles.y, 0);
		
		if(Input.touchCount == 2)
		{
			Vector2 delta = Input.GetTouch(1).deltaPosition - Input.GetTouch(0).deltaPosition;
			// Opposite finger motion gives a large delta, so spreading the fingers reduces scroll
			// and brings the camera closer.
			scroll -= (delta.x + delta.y) * Time.deltaTime * 5f;
		}
		scroll -= Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * 150f;
		// Distance from center stays between 6 and 11 units.
		scroll = Mathf.Clamp(scroll, 6f, 11f);
	}	
		
	private void Rotation () 
	{
		Vector3 mousePosition = Input.mousePosition;		
		
		if(Input.GetMouseButton(0) && Input.touchCount != 2) 
		{
			// A zero vector means no earlier sample, so the first frame of a drag only records the
			// position and does not jump.
			if(oldMousePosition != new Vector3()) 
			{							
				float fi = (oldMousePosition.x - mousePosition.x) /5;
				float tetta = (oldMousePosition.y - mousePosition.y) /5;
				// Pitch is clamped to 20..89 degrees, so the camera stays above the center and
				// never passes over the top.
				objRotation.transform.rotation = Quaternion.Euler(Mathf.Clamp(objRotation.transform.rotation.eulerAngles.x + tetta, 20, 89), objRotation.transform.rotation.eulerAngles.y - fi, 0);						
				position = childObjRotation.transform.position;	
			}
			oldMousePosition = mousePosition;
		}
		else 
			oldMousePosition = new Vector3();
	}
	
	public void Rotation (Vector2 rot) 
	{
		objRotation.transform.rotation = Quaternion.Euler(objRotation.transform.rotation.eulerAngles.x + rot.y, objRotation.transform.rotation.eulerAngles.y - rot.x, 0);						
		position = childObjRotation.transform.position;			
	}
	
	
}
