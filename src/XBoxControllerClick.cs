/*
 * Lets a gamepad drive pointer-style interaction: moving the "Horizontal2" or "Vertical2" axis
 * switches to controller mode. Every frame, it casts a grid of rays around the screen centre and
 * sends OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseDown messages to the nearest object hit.
 * A crosshair is drawn in controller mode. Static helpers use the instance stored in Awake; until
 * it is set, they return early or report false.
 */
using UnityEngine;


[AddComponentMenu("Camera-Control/XBoxControllerClick")]
public class XBoxControllerClick: MonoBehaviour {
	
	public static Texture Crosshair()
	{
		return instance.mCrosshair;
	}
	
	void Awake()
	{
		// Each Awake overwrites this, so the stored instance is whichever component woke last.
		instance = this;
	}
	
	private static XBoxControllerClick instance;
	public static void EnableControls()
	{
		if (instance == null)
		{
			return;
		}
		instance.enabled = true;
		// The controller object is looked up by name on every call.
		MouseLook[] l = GameObject.Find("First Person Controller").GetComponentsInChildren<MouseLook>();
		foreach(MouseLook look in l)
		{
			look.enabled = true;
		}		
	}
	
	public static void DisableControls()
	{
		if (instance == null)
		{
			return;
		}
		instance.enabled = false;
		MouseLook[] l = GameObject.Find("First Person Controller").GetComponentsInChildren<MouseLook>();
		foreach(MouseLook look in l)
		{
			look.enabled = false;
		}
	}
	
	public static bool UsingController()
	{
		if (instance == null)
		{
			return false;
		}
		return instance.mUsingXBoxController;
	}

	
	bool mUsingXBoxController = false;
	
	public Texture mCrosshair;
	public GameObject mCurrentlyHoveredObject;
	
	void Update () {
		// A 0.1 dead zone ignores stick noise; once set, the flag is never cleared here.
		if (Mathf.Abs(Input.GetAxis("Horizontal2")) > 0.1f ||
			(Mathf.Abs(Input.GetAxis("Vertical2")) > 0.1f && !mUsingXBoxController))
		{
			mUsingXBoxController = true;
			Screen.lockCursor = true;
		}
		
		int x =  (int)Camera.main.pixelWidth/2;
		int y =  (int)Camera.main.pixelHeight/2;
		
		GameObject closestObject = null;
		float minDistance = Mathf.Infinity;
		
		// Handle raycasts, within 40 pixels of the center of the screen
		for(int i=x-40; i<=x+40; i+= 10)
		{
			// Offsets from -40 to +40 in steps of 10 give 9 by 9, so 81 rays per frame.
			for(int j=y-40; j<=y+40; j+= 10)
			{
		        Ray ray = Camera.main.ScreenPointToRay(new Vector3(i, j, 0));
		        RaycastHit hit;

		        Physics.Raycast(ray, out hit);
		        // A missed ray leaves hit.collider null, so only real hits compete for the nearest
		        // distance.
		        if (hit.collider != null && hit.distance < minDistance)
		        {
					closestObject = hit.collider.gameObject;
					if (hit.rigidbody != null)
					{
						// The rigidbody's object is preferred, so one body with several colliders
						// counts as one target.
						closestObject = hit.rigidbody.gameObject;
					}
					minDistance = hit.distance;
				}
			}
		}
		
		// If we are hovering at least one object
		if (closestObject != null)
		{
			// If the object we are hovering is different than the previous one we hovered
			if (mCurrentlyHoveredObject != null && closestObject != mCurrentlyHoveredObject)
			{
				// On a switch, the old object gets Exit and the new one Enter; no Over is sent
				// that frame.
				mCurrentlyHoveredObject.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
				closestObject.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
			}
			else if (mCurrentlyHoveredObject == closestObject)
			{
				closestObject.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
			}
			else if (mCurrentlyHoveredObject == null && closestObject != null)
			{
				closestObject.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
			}
			mCurrentlyHoveredObject = closestObject;
			if (Input.GetButtonDown("Fire1"))
				closestObject.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			
		}
		else if (mCurrentlyHoveredObject != null)
		{
			// Clearing the field keeps Exit from being sent again next frame.
			mCurrentlyHoveredObject.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
			mCurrentlyHoveredObject = null;
		}
		
	}
	
	void Start ()
	{
		// Make the rigid body not change rotation
   		if (rigidbody)
			rigidbody.freezeRotation = true;		
	}
	
	void OnGUI()
	{
		if (mUsingXBoxController)
		{
			int x =  (int)Camera.main.pixelWidth/2;
			int y =  (int)Camera.main.pixelHeight/2;
			// The 64-pixel texture is offset by 32 to centre it; at 1280 by 720 the rect starts at
			// (608, 328).
			GUI.DrawTexture(new Rect(x-32, y-32, 64,64),mCrosshair);			
		}
	}
}
