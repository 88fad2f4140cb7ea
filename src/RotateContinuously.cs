using UnityEngine;

/// RotateContinuously works on X Y or Z rotation, depending on LocalRotationAxis
public class RotateContinuously : MonoBehaviour {
	/// Local axis that will be used for rotation
	public enum RotationAxis { X,Y,Z };
	/// Rotation speed in degree per second
	public float Speed = 1.0f;
	public RotationAxis LocalRotationAxis;
	
	/// speed smooth damping variables
	private float currentSpeed;
	private float currentSpeedTarget;
	private float currentSpeedVelocity;
	
	/// Speed target is set to Speed
	void OnBegin()
	{
		currentSpeedTarget = Speed;
		enabled = true;
	}
	
	/// Speed target is set to zero
	void OnEnd()
	{
		currentSpeedTarget = 0.0f;
	}

    void Update () {
		// Change speed
		currentSpeed = Mathf.SmoothDamp(currentSpeed, currentSpeedTarget, ref currentSpeedVelocity, 1.0f);
		
		// Apply it on the correct axis
		switch(LocalRotationAxis)
		{
		case RotationAxis.X:
			transform.Rotate(Vector3.right, currentSpeed*Time.deltaTime);
			break;
		case RotationAxis.Y:
			transform.Rotate(Vector3.up, currentSpeed*Time.deltaTime);
			break;
		case RotationAxis.Z:
			transform.Rotate(Vector3.forward, currentSpeed*Time.deltaTime);
			break;
		}
		
		// Stop once it has slowed down to almost nothing after OnEnd
		if(currentSpeedTarget == 0.0f && Mathf.Abs(currentSpeed) < 0.01f)
		{
			enabled = false;
		}
	}
}
