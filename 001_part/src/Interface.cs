using UnityEngine;
 
[System.Serializable]
public class Interface : MonoBehaviour
{
	public Interface()
	{
	}

	public static bool IsHitting()
	{
		bool val = false;
// One Touch Finger or Mouse Button Hit
		if (Input.touchCount != 0 || Input.GetMouseButton(0))
			val = true;
		return val;
	}
	
	// Checks for Quit Event and process it
	public static void CheckForQuit()
	{
		// Android Back Button?
		if (Input.GetKey(KeyCode.Escape))
			Interface.Quit();
	}


	public static bool CheckForShake()
	{
		bool val = false;
		// Acceleration is in units of g, so a device at rest reads about 1; only a magnitude above
		// 1.5 counts as a shake.
		if (!(Input.acceleration.magnitude <= 1.5)) // execute over a concrete value is sensitive to movement
			val = true;
		return val;
	}


//--------------------Menu Pages--------------------

	// Pause the current pages game world
	public static void Pause()
	{
	}
 

	// Quit Application/Game for Android, iPhone and WindowsMobile
	public static void Quit()
	{
		Application.Quit();
	}

	public static GameObject ObjectFromHit()
	{
		return Interface.ObjectFromHit (Camera.main, (-1));
	}

	public static GameObject ObjectFromHit (Camera cam)
	{
		return Interface.ObjectFromHit (cam, (-1));
	}

	public static GameObject ObjectFromHit (int layer)
	{
		return Interface.ObjectFromHit (Camera.main, layer);
	}

	public static GameObject ObjectFromHit (Camera cam, int layer)
	{
		GameObject gameObject = null;
		Vector2 position = Interface.CheckForHit();
		// A zero vector means no hit, so a real touch exactly at the screen corner (0,0) is
		// treated as no touch and yields null.
		if (position != default(Vector2))
			gameObject = Interface.ObjectFromPosition(position, cam, layer);
		return gameObject;
	}

	public static GameObject ObjectFromPosition (Vector2 position)
	{
		return Interface.ObjectFromPosition (position, Camera.main, (-1));
	}

	public static GameObject ObjectFromPosition (Vector2 position, Camera cam)
	{
		return Interface.ObjectFromPosition (position, cam, (-1));
	}

	public static GameObject ObjectFromPosition (Vector2 position, int layer)
	{
		return Interface.ObjectFromPosition (position, Camera.main, layer);
	}
	
	public static GameObject ObjectFromPosition (Vector2 position, Camera cam, int layer)
	{
		GameObject gameObject = null;
		RaycastHit hit;
		hit = default(RaycastHit);
		Ray ray = cam.ScreenPointToRay(position);
		// A layer of -1 sets every bit of the mask, so the ray tests all layers; the ray length is
		// unbounded.
		if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layer))
			gameObject = hit.collider.gameObject;
		return gameObject;
	}

	public static Vector2 CheckForHit()
	{
		Vector2 position;
		position = default(Vector2);
		// Only a single touch counts as a hit; with two or more fingers the mouse button is
		// checked instead, and with none held the result is the zero vector.
		if (Input.touchCount == 1)
			position = Input.GetTouch(0).position;
		else
		{
			if (Input.GetMouseButton(0))
				position = Input.mousePosition;
		}
		
		// Guipointer here
		if (Input.GetButtonDown("Cart_Camera"))
		{
			Transform obj = GameObject.Find("GuiPointer").transform;
			Vector3 gamePos = Camera.main.WorldToScreenPoint(obj.position);
			position = new Vector2(gamePos.x, gamePos.y);
		}
		
		return position;
	}
	
	// Checks for hit/touch position in world position and returns it
	// System uses Camera.mainCamera as a default.
	public static Vector3 CheckForWorldHit()
	{
		return Interface.CheckForWorldHit (Camera.mainCamera);
	}

	public static Vector3 CheckForWorldHit (Camera cam)
	{
		Vector2 loc = Interface.CheckForHit();
		// The z of 1 places the point one unit in front of the camera, so with no hit this still
		// returns a world point for screen (0,0).
		return cam.ScreenToWorldPoint(new Vector3(loc.x, loc.y, 1f));
	}
	
	// Checks for Touch or Drag request and return a factor of the position delta
	public static Vector2 CheckForSwipe()
	{
		Vector2 dragFactor;
		dragFactor = default(Vector2);
		if (Input.touchCount == 1)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved)
				dragFactor = (Input.GetTouch(0).deltaPosition / 6);
		}
		else if (Input.GetMouseButton(0))
		{
			dragFactor.x = Input.GetAxis("Mouse X");
			dragFactor.y = Input.GetAxis("Mouse Y");
		}
		
		return dragFactor;
	}

	// Checks for a touch ZOOM request and return a Vector3 field of zoomfactors
	public static Vector3 CheckForPinch()
	{
		Vector3 dragFactor;
		dragFactor = default(Vector3);
		// With two moving touches nothing is computed yet, so a pinch returns zero; any other
		// touch count falls back to mouse axes.
		if (Input.touchCount == 2)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Moved) if (Input.GetTouch(1).phase == TouchPhase.Moved) 
			{
			}
		}
		else
		{
				dragFactor.x = Input.GetAxis("Mouse X");
				dragFactor.y = Input.GetAxis("Mouse Y");
				// Scroll is negated so scrolling forward gives a negative z.
				dragFactor.z = -Input.GetAxis("Mouse ScrollWheel");
		}
		return dragFactor;
	}


//--------------------Selection Functions--------------------

	public static void ObjectSelect (Transform obj)
	{
		Interface.ObjectSelect (obj.gameObject);
	}

	public static void ObjectSelect (GameObject obj)
	{
	}

	public static void ObjectsDeselect()
	{
	}

	public virtual void Main()
	{
	}

}
