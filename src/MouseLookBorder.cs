using UnityEngine;

public class MouseLookBorder: MonoBehaviour {
	
	public enum RotationAxes{MouseXAndY = 0, MouseX = 1, MouseY = 2}
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 1F;
	public float sensitivityY = 1F;
	public float minimumX = -360F;
	public float maximumX = 360F;
	public float minimumY = -60F;
	public float maximumY = 60F;
	float rotationY = 0F;
	
	/// Threshold to start going forward, ie if the mouse is at
	/// 0.2*whateverdirection*weHave the camera will begin moving with
	/// speed = 0.2*sensitivity
	public float xThreshold;
	public float yThreshold;
	
	void Update () {
		// Check if the mouse is in the right position (not out, not over GUI).
		// Compute movement from mouse posiiton relatively to the center of the screen
		float movementx = (Input.mousePosition.x - Screen.width/2)/(Screen.width/2) ;
		float movementy = (Input.mousePosition.y-Screen.height/2)/(Screen.height/2) ;
		// Outside [-1,1] means the mouse is off the window; then and over GUI the view stays
		// still.
		if (movementx>1.0f || movementx<-1.0f || movementy>1.0f || movementy<-1.0f || MouseOverGUI.isOverGUI) {
			movementx = 0;
			movementy =0;
		} else 	/// Apply Threshold so that the camera has speed 0 only very close to the middle of the screen
		{
			// Maps |movementx| in [0,1] onto a line through 1 at 1 and 0 at xThreshold, then
			// clamps to [0,1]. With xThreshold 0.2: slope 1.25, offset -0.25, so 0.2 gives 0, 0.6
			// gives 0.5, 1 gives 1.
			movementx = Mathf.Sign(movementx)* Mathf.Clamp((1-xThreshold/(xThreshold-1))*Mathf.Abs(movementx) + xThreshold/(xThreshold-1),0.0f,1.0f);
			movementy = Mathf.Sign(movementy)* Mathf.Clamp((1-yThreshold/(yThreshold-1))*Mathf.Abs(movementy) + yThreshold/(yThreshold-1),0.0f,1.0f);			
		}

		/// Set the camera accordingly to the mouse. 
		if (axes == RotationAxes.MouseXAndY)
		{			
			// Yaw is read back from the transform each frame, so it is not clamped; minimumX and
			// maximumX are never applied.
			float rotationX = transform.localEulerAngles.y + movementx* sensitivityX;
			
			// rotationY is kept in a field because reading pitch back from Euler angles would wrap
			// negative values to 300 and more.
			rotationY += movementy * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
		    // Pitch is negated so that moving the mouse up looks up.
		    transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes == RotationAxes.MouseX)
		{
			transform.Rotate(0, movementx * sensitivityX, 0);
		}
		else
		{
			rotationY += movementy * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		}
		/// Same things with the x and y axes
		if (axes == RotationAxes.MouseXAndY)
		{			
			// The gamepad stick adds on top of the mouse edge movement in the same frame, through
			// the same clamp on pitch.
			float rotationX = transform.localEulerAngles.y + Input.GetAxis("Horizontal2") * sensitivityX;
			
			rotationY += Input.GetAxis("Vertical2") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
		    transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes == RotationAxes.MouseX)
		{
			transform.Rotate(0, Input.GetAxis("Horizontal2") * sensitivityX, 0);
		}
		else
		{
			rotationY += Input.GetAxis("Vertical2") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		}
	}
	
	/// <summary>
	/// Physics torque would otherwise turn the body against the rotation set here.
	/// </summary>
	void Start ()
	{
		// Make the rigid body not change rotation
   		if (rigidbody)
			rigidbody.freezeRotation = true;		
	}
}
