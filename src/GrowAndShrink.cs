using UnityEngine;

/// Script to grow and shrink something
public class GrowAndShrink : MonoBehaviour {
	/// Min and max scale of hte object
	public Vector3 maxScale, minScale;
	
	private Vector3 currentScale;
	private Vector3 currentScaleTarget;
	private Vector3 currentScaleVelocity;
	private bool updateScale;
	
	/// set target to maximum scale
	void OnBegin() {
		currentScaleTarget = maxScale;
		updateScale = true;
		// Re-enables itself because Update turns the script off after shrinking.
		enabled = true;
	}
	
	/// set target to zero scale
	void OnEnd() {
		// Shrinking to zero then disabling happens in Update once the magnitude drops below 0.01.
		currentScaleTarget = Vector3.zero;
		updateScale = false;
	}
	
	/// smoothdamp between the two, change targets accordingly
	void Update() {
		if (updateScale)
		{
			// While active, the scale overshoots past max and min so it keeps pulsing between
			// them.
			if (currentScale.magnitude > maxScale.magnitude)
			{
				currentScaleTarget = 0.9f*minScale;
			}
			else if (currentScale.magnitude < minScale.magnitude)
			{
				currentScaleTarget = 1.1f*maxScale;
			}
		}
		currentScale = Vector3.SmoothDamp(currentScale,currentScaleTarget,ref currentScaleVelocity,0.4f);
		
		// snap and turn off when shrunken
		transform.localScale = currentScale;
		if (!updateScale && currentScale.magnitude < 0.01f)
		{
			transform.localScale = Vector3.zero;
			enabled = false;
		}
	}
}
