/*
 * Moves the NavMeshAgent on this object to the clicked spot and keeps a surface cursor under the
 * mouse. Each frame the pick and goto cursors are told to fade out, then told to fade in again
 * while their conditions hold. A ray from the main camera through the mouse places the cursor on
 * the hit surface. A release counts as a click only when the mouse moved under 6 pixels since the
 * press and the target isn't a DangerousObject. The click target is then snapped to the nav mesh.
 */
using UnityEngine;

[RequireComponent (typeof(NavMeshAgent))]
public class ClickGoTo : MonoBehaviour
{
	public GameObject cursor;
	public GameObject pickCursor;
	public GameObject gotoCursor;
	
	void Start ()
	{
		navMeshAgent = GetComponent<NavMeshAgent>();
		// Bit mask with only the "Default" nav mesh layer set, passed to NavMesh.SamplePosition.
		navMeshLayer = 1 << NavMesh.GetNavMeshLayerFromName ("Default");
	}

	NavMeshAgent navMeshAgent;
	int navMeshLayer;
	Vector3 mouseDownPosition;

	void Update ()
	{
		gotoCursor.SendMessage("FadeOut",SendMessageOptions.DontRequireReceiver);
		pickCursor.SendMessage("FadeOut",SendMessageOptions.DontRequireReceiver);
		
		Rect r=new Rect(0,0,Screen.width,Screen.height);
		// Input outside the game window is ignored for the whole frame.
		if(!r.Contains(Input.mousePosition))
			return;
		
		if (!MouseOverGUI.isOverGUI && Input.GetMouseButtonDown (0))
			mouseDownPosition = Input.mousePosition;
		if (!MouseOverGUI.isOverGUI && Input.GetMouseButton (0)){
			pickCursor.SendMessage("FadeIn",SendMessageOptions.DontRequireReceiver);
			gotoCursor.SendMessage("FadeIn",SendMessageOptions.DontRequireReceiver);
		}
			
		RaycastHit h;
		if (!MouseOverGUI.isOverGUI && Physics.Raycast (Camera.main.ScreenPointToRay(Input.mousePosition), out h)) {
			cursor.transform.position=h.point;
			cursor.transform.forward=-h.normal;
			// Projects a point far below the camera onto the cursor's plane, so the cursor's up
			// axis points toward screen-down on that surface.
			Vector3 down=cursor.transform.InverseTransformPoint(Camera.main.transform.position+1000*Vector3.down);
			Vector3 downInPlane=new Vector3(down.x,down.y,0);
			Vector3 downOnPlane=cursor.transform.TransformPoint(downInPlane);
			cursor.transform.rotation=Quaternion.LookRotation(cursor.transform.forward,downOnPlane-cursor.transform.position);
			if((h.collider.attachedRigidbody==null && h.collider.gameObject.GetComponent<DangerousObject>()!=null)
			  ||h.collider.attachedRigidbody!=null && h.collider.attachedRigidbody.gameObject.GetComponent<DangerousObject>()!=null){
				// Infinite distance makes the release check fail, so a click on a DangerousObject
				// never sets a destination.
				mouseDownPosition=new Vector3(float.PositiveInfinity,float.PositiveInfinity,float.PositiveInfinity);
			}
			if(Input.GetMouseButtonUp(0) && Vector3.Distance(mouseDownPosition,Input.mousePosition)<6){
				NavMeshHit nmh;
				// Finds the nearest nav mesh point within 20 units of the hit; with none, the
				// agent keeps its old destination.
				if(NavMesh.SamplePosition (h.point, out nmh, 20, navMeshLayer))
					navMeshAgent.destination = nmh.position;
			}
			pickCursor.SendMessage("FadeIn",SendMessageOptions.DontRequireReceiver);
		}
	}
}
