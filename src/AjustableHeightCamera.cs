using UnityEngine;

public class AjustableHeightCamera: MonoBehaviour
{
	public LayerMask mask = -1;
	/// the height of the character's eyes when he is fullheight
	public float maxEyesHeight = 1.65f;
	/// the crouching coefficient. The amount by which the character is shrunk when crouching
	public float crouchingCoefficient = 1.5f;
	/// the camera this script will be using
	public Camera ajustableCamera;
	/// the character controller
	public CharacterController characterController;
	/// the distance between the eyes and the collider...what was it in quake, 10? 
	public float VerticalDistanceToCollider;
	/// the smoothing time used when the camera height changes
	public float VerticalSmoothInSeconds;
	/// camera velocity reference, used by SmoothDamp
	float cameraVerticalVelocity;

	void Update()
	{
		float currentEyesHeight = maxEyesHeight;
		//if the player is control crouching, he will shrink by the crouching coefficient
		if(Input.GetKey(KeyCode.RightControl))
		{
			// With coefficient 1.5 and full height 1.65, crouching eyes sit at 1.1.
			currentEyesHeight = maxEyesHeight/crouchingCoefficient;
		}
		RaycastHit hit;
		float currentCameraHeight = ajustableCamera.transform.localPosition.y;
		//this will be the default height for the camera this frame
		//if there is no collider above the character, the character will remain at this height
		float targetCameraHeight = currentEyesHeight;
		//here we check if there is a collider above the character
		if(Physics.SphereCast(transform.position + Vector3.up * (characterController.height/2 - characterController.radius),
			characterController.radius,
			Vector3.up,
			out hit,
			currentEyesHeight-characterController.height + characterController.radius + VerticalDistanceToCollider,
			mask.value
			)
		) 
		{
			//if there is, we want to take the difference between where the collider is and where the player's eyes are, the close
			//this will effectively eliminate jerking when the collider is close, but not yet in contact, with the player's head
			targetCameraHeight = Mathf.Clamp(hit.point.y - VerticalDistanceToCollider - characterController.transform.position.y + characterController.height/2, 0, currentEyesHeight);
		}
		// Applied only when the upward cast from the capsule moved 0.3 seconds ahead hits and
		// nothing blocks that move, so the camera lowers before walking under a low ceiling.
		if ( 
			Physics.CapsuleCast(characterController.transform.position + Vector3.up * (characterController.height/2-characterController.radius),
				characterController.transform.position + Vector3.up * (characterController.height/2-characterController.radius) +
				0.3f*characterController.velocity,
				characterController.radius,
				Vector3.up,
				out hit,
				currentEyesHeight-characterController.height + characterController.radius + VerticalDistanceToCollider,
				mask.value
			) &&
			!Physics.CapsuleCast(characterController.transform.position - Vector3.up * (characterController.height/2-characterController.radius),
				characterController.transform.position + Vector3.up * (characterController.height/2-characterController.radius),
				characterController.radius,
				characterController.velocity,
				(0.3f*characterController.velocity).magnitude,
				mask.value
			)
		)
		{
			targetCameraHeight = Mathf.Min(targetCameraHeight, hit.point.y - VerticalDistanceToCollider - characterController.transform.position.y + characterController.height/2);
		}
		
		// Converts from bottom-relative to the camera's local offset from the controller centre.
		targetCameraHeight -= characterController.height/2;
		ajustableCamera.transform.localPosition = new Vector3(0,
		//using the SmoothDamp function gives us a smooth transition between our current eye height and target eye height
		Mathf.SmoothDamp(currentCameraHeight,targetCameraHeight,ref cameraVerticalVelocity,VerticalSmoothInSeconds),
		0);	
	}
}
