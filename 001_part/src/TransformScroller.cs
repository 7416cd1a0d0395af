/*
 * Turns a list of prefabs into a swipe-scrolled row of instances under this object, laid out
 * horizontally along +x or vertically along -z. Start adds a BoxCollider as the touch area and
 * builds the row with CreateList. Update drags all instances by the swipe while a touch that began
 * on this object is held. On release, with scrollLock set, it picks the instance nearest this
 * object and eases it back to this object's origin in steps of scrollLockSpeed. ScrollAllowed
 * blocks any swipe that would move the row past either end.
 */
using UnityEngine;


[System.Serializable]
public class TransformScroller : MonoBehaviour
{
	public Transform[] transformList = new Transform[0];
	public ScrollDirection direction = ScrollDirection.Horizontal;
	public float spacing = 1;
	public Vector2 scrollSize;
	public bool scrollBeyond = true;
	public bool scrollLock = true;
	public float scrollLockSpeed = 0.1f;
	public Camera cameraCurrent;

	private Transform[] instList;
	private bool isScrolling = false;
	private Transform scrollTransform;
	private bool scrollToCenter = false;

	public virtual void Start () 
	{
		BoxCollider coll = (BoxCollider)gameObject.AddComponent(typeof(BoxCollider));
		// The collider is flat in x, with scrollSize.x along z and scrollSize.y along y.
		coll.size = new Vector3(0, scrollSize.y, scrollSize.x);

		if (!cameraCurrent) cameraCurrent = Camera.mainCamera;
			
		CreateList();
	}


	public virtual void Update () 
	{
		// Once a drag has started, it keeps scrolling even when the touch leaves the collider,
		// until the touch ends.
		if (Interface.IsHitting())
		{
			GameObject hit = Interface.ObjectFromHit(cameraCurrent);
			if (hit == gameObject)
			{
				Scroll(Interface.CheckForSwipe());
				isScrolling = true;
			}
			else if (isScrolling)
			{
				Scroll(Interface.CheckForSwipe());
				isScrolling = true;
			}
		}
		else
		{
			if (isScrolling)
			{
				if (scrollLock)
				{
					scrollTransform = InstanceCurrent();
					scrollToCenter = true;
				}
				isScrolling = false;
			}
			if (scrollToCenter) ScrollToCenter();
		}
	}
	
	
	public virtual void Scroll (Vector2 swipe) 
	{
		int i;
		if (swipe != Vector2.zero && ScrollAllowed(swipe))
		{			
			for (i = 0; i < instList.Length; i++) 
			{
				// Translate is relative to this object's axes, so the whole row moves together.
				if (direction == ScrollDirection.Horizontal) instList[i].Translate(swipe.x, 0, 0, transform);					
				else instList[i].Translate(0, 0, swipe.y, transform);						
			}
		}
	}
	
	
	public virtual void ScrollToCenter () 
	{
		float scrollPos;
		if (direction == ScrollDirection.Horizontal)
		{
			scrollPos = scrollTransform.localPosition.x;
			if (scrollPos < 0)
			{
				// Moves scrollLockSpeed per frame, then the exact remainder: from -0.25 at 0.1 it
				// moves +0.1, +0.1, then +0.05 and stops.
				if (scrollPos < -scrollLockSpeed) Scroll(new Vector2(scrollLockSpeed, 0));
				else
				{
					Scroll(new Vector2(-scrollPos, 0));
					scrollToCenter = false;
				}
			}
			else
			{
				if (scrollPos > 0)
				{
					if (scrollPos > scrollLockSpeed) Scroll(new Vector2(-scrollLockSpeed, 0));
					else
					{
						Scroll(new Vector2(-scrollPos, 0));
						scrollToCenter = false;
					}
				}
			}
		}			
		else
		{
			scrollPos = scrollTransform.localPosition.z;
			if (scrollPos < 0)
			{
				if (scrollPos < -scrollLockSpeed) Scroll(new Vector2(0, scrollLockSpeed));
				else
				{
					Scroll(new Vector2(0, -scrollPos));
					scrollToCenter = false;
				}
			}
			else
			{
				if (scrollPos > 0)
				{
					if (scrollPos > scrollLockSpeed) Scroll(new Vector2(0, -scrollLockSpeed));
					else
					{
						Scroll(new Vector2(0, -scrollPos));
						scrollToCenter = false;
					}
				}
			}
		}			
	}
	
	
	public virtual void CreateList() 
	{
		Transform trans = null;
		int i;
		
		Vector3 pos = transform.position;
		instList = new Transform[transformList.Length];
				
		for (i = 0; i < transformList.Length; i++) 
		{
			// Each instance is placed at the running position, then the position advances by that
			// instance's own scale plus spacing: scale 1 and spacing 0.5 give x offsets 0, 1.5, 3.
			trans = (Transform)Instantiate(transformList[i], new Vector3(pos.x, transform.position.y, pos.z), transform.rotation);
			
			if (direction == ScrollDirection.Horizontal) pos = pos + new Vector3(trans.localScale.x + spacing, 0, 0);
			else pos = pos - new Vector3(0, 0, trans.localScale.z + spacing);
			
			trans.name = transformList[i].name;
			trans.parent = transform;
			instList[i] = trans;
		}
	}
	
	
	public virtual bool ScrollAllowed (Vector2 swipe) 
	{
		bool allowed = false;
		
		if (direction == ScrollDirection.Horizontal)
		{
			// Allowed only while this object's origin stays between the first and last instance
			// after the move; the vertical case flips the checks because the row grows toward -z.
			if (!(instList[0].position.x + swipe.x > transform.position.x))
				if (!(instList[instList.Length-1].position.x + swipe.x < transform.position.x)) allowed = true;
		}
		else
		{
			if (!(instList[0].position.z + swipe.y < transform.position.z))
				if (!(instList[instList.Length-1].position.z + swipe.y > transform.position.z)) allowed = true;
		}
		return allowed;
	}

	
	public virtual Transform TransformInstance (int pos) 
	{
		return instList[pos];
	}


	/// <summary>
	/// Returns the first instance with that name, or null if none matches.
	/// </summary>
	public virtual Transform TransformInstance (string name) 
	{
		Transform trans = null;
		int i;

		for (i = 0; i < instList.Length; i++) 
		{
			if (instList[i].name == name)
			{
				trans = instList[i];
				break;
			}
		}
		
		return trans;
	}

	public virtual Transform InstanceCurrent () 
	{
		int i;
		
		// Picks the instance nearest in world space; if none is nearer than 99999, index 0 is
		// returned.
		float dist = 99999;
		int nearest = 0;
		float tempDist;

		for (i = 0; i < instList.Length; i++) 
		{
			tempDist = Vector3.Distance(instList[i].position , transform.position);
			if (tempDist < dist)
			{
				dist = tempDist;
				nearest = i;
			}
		}
		return instList[nearest];
	}

}
