/*
 * Rotates this transform from mouse axes, and every frame from the "Horizontal2" and "Vertical2"
 * axes as well. Yaw is added to the current local euler y. Pitch is kept in rotationY, clamped to
 * minimumY..maximumY, and written as its negative. axes picks both, yaw only or pitch only. Any
 * rigidbody has its rotation frozen at start, so physics doesn't fight the rotation.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour {

	public enum RotationAxes {
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}
	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 5F;
	public float sensitivityY;

	public float minimumX = -360F;
	public float maximumX = 360F;

	public float minimumY = -60F;
	public float maximumY = 60F;

	/// <summary>
	/// Accumulated pitch in degrees, shared by the mouse and the second-axis passes.
	/// </summary>
	float rotationY = 0F;
	public string buttonToClick;
	
	void Update ()
	{
		Rect r=new Rect(0,0,Screen.width,Screen.height);
		if(!r.Contains(Input.mousePosition))
			return;
		
		
		// An empty or null buttonToClick makes mouse look always active; otherwise that button
		// must be held.
		if(string.IsNullOrEmpty (buttonToClick) || Input.GetButton(buttonToClick))
		{
			if (axes == RotationAxes.MouseXAndY)
			{
				float rotationX = transform.localEulerAngles.y + Input.GetAxisRaw("Mouse X") * sensitivityX;
				
				rotationY += Input.GetAxisRaw("Mouse Y") * sensitivityY;
				// With maximumY 60, a pitch of 58 plus 5 clamps to 60.
				rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
				
				transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
			}
			else if (axes == RotationAxes.MouseX)
			{
				transform.Rotate(0, Input.GetAxisRaw("Mouse X") * sensitivityX, 0);
			}
			else
			{
				rotationY += Input.GetAxisRaw("Mouse Y") * sensitivityY;
				rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
				
				transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
			}
		}
		// Runs whether or not the button is held, so these axes always rotate, and they add to the
		// mouse pass in the same frame.
		if (axes == RotationAxes.MouseXAndY)
		{
			float rotationX = transform.localEulerAngles.y + Input.GetAxisRaw("Horizontal2") * sensitivityX;
			
			rotationY += Input.GetAxisRaw("Vertical2") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
		}
		else if (axes == RotationAxes.MouseX)
		{
			transform.Rotate(0, Input.GetAxisRaw("Horizontal2") * sensitivityX, 0);
		}
		else
		{
			rotationY += Input.GetAxisRaw("Vertical2") * sensitivityY;
			rotationY = Mathf.Clamp (rotationY, minimumY, maximumY);
			
			transform.localEulerAngles = new Vector3(-rotationY, transform.localEulerAngles.y, 0);
		}
	}
	
	void Start ()
	{
		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;
	}
}
