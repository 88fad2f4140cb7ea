/*
 * Glides this transform through a series of destination transforms. Position and rotation are
 * smoothed together each frame. A new request replaces the current one, and the replaced MoveTo
 * sender is told it has ended. The current sender gets MoveToEnded when the last point is reached.
 */
using UnityEngine;

public class MoveToManager : MonoBehaviour {
	
	int currentDestination;
	Transform[] currentDestinations;
	MoveTo currentSender;
	Vector3 positionVelocity;
	float positionDamp;
	Quaternion rotationVelocity;
	float rotationDamp;

	public void MoveToDestinations(Transform[] dests, MoveTo sender)
	{
		currentDestination=0;
		// Smooth time is a fifth of the leg's distance, and rotation is a little faster: 10 units
		// gives 2 s and about 1.67 s.
		positionDamp=Vector3.Distance(transform.position,dests[0].position)/5;
		rotationDamp=positionDamp/1.2f;
		
		// The move in progress is cut short, so its sender gets MoveToEnded before the new sender
		// takes over.
		if(currentSender!=null)
			currentSender.MoveToEnded();
		currentSender=sender;
		currentDestinations=dests;
	}
	
	void Update ()
	{
		if(currentDestinations != null)
		{
			transform.position=Vector3.SmoothDamp(transform.position,currentDestinations[currentDestination].position,ref positionVelocity,positionDamp);
			transform.rotation=Prilevan.Unity.ExtensionMethods.QuaternionExtensionMethods.SmoothDamp(transform.rotation,currentDestinations[currentDestination].rotation,ref rotationVelocity,rotationDamp);
			float dist=Vector3.Distance(transform.position,currentDestinations[currentDestination].position);
			float rotDif=Quaternion.Angle(transform.rotation,currentDestinations[currentDestination].rotation);
			// Points before the last are passed once within 0.5 units and 5 degrees.
			if(currentDestination<currentDestinations.Length-1 && dist<0.5 && rotDif<5){
				currentDestination++;
				positionDamp=Vector3.Distance(transform.position,currentDestinations[currentDestination].position)/5;
				rotationDamp=positionDamp/1.2f;
			}
			// The final point needs 0.001 units and 0.1 degrees before the move counts as done.
			if(
				currentDestination>=currentDestinations.Length-1 && 
				dist<0.001f &&
				rotDif<0.1f
				){
				currentSender.MoveToEnded();
				currentDestinations=null;
				currentSender=null;
			}
		}
	}
	
	float normalizeAngle_d(float angle) {
	    while(angle < -180f) angle += 360f;
	    while(angle >  180f) angle -= 360f;
	    return angle;
	}
}
