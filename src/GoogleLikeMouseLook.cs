/*
 * Rotates this transform while the left button is dragged outside the GUI. Each frame turns the
 * mouse's pixel movement into degrees, so the view follows the cursor.
 */
using UnityEngine;

public class GoogleLikeMouseLook : MonoBehaviour {

	public enum RotationAxes {
		MouseXAndY = 0,
		MouseX = 1,
		MouseY = 2
	}
	
	public RotationAxes axes = RotationAxes.MouseXAndY;
	
	Vector3 lastMousePosition;
	
	void Update () 
	{
		if(!MouseOverGUI.isOverGUI && Input.GetMouseButtonDown(0)){
			lastMousePosition=Input.mousePosition;
		}
		else if(!MouseOverGUI.isOverGUI && Input.GetMouseButton(0)){
			Vector3 axis=Input.mousePosition-lastMousePosition;
			// A drag across the full screen width turns the view by fov times aspect: 60° at 16:9
			// gives about 106.7°.
			float h=axis.x/Screen.width*Camera.main.fieldOfView*Screen.width/Screen.height;
			float v=axis.y/Screen.height*Camera.main.fieldOfView;
			switch (axes){
			case RotationAxes.MouseXAndY:
				transform.Rotate(new Vector3(v,-h,0));
				break;
			case RotationAxes.MouseX:
				transform.Rotate(new Vector3(0,-h,0));
				break;
			case RotationAxes.MouseY:
				transform.Rotate(new Vector3(v,0,0));
				break;
			}
			lastMousePosition=Input.mousePosition;
		}
	}
}
