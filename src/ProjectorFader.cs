using UnityEngine;

/// Only work with perspective projectors
/// Near Clip Plane is used to make the projector fade away in the distance
/// NearClipPlane is smooth damped


[RequireComponent(typeof(Projector))]
public class ProjectorFader: MonoBehaviour {
        	
	private Projector projector;

	/// Farthest point
	public float maxNearClipPlane;
	/// Closest point
	private float minNearClipPlane;
	private float currentNearClipPlane;
	/// <summary>
	/// Starts at the inspector near plane, which stays until FadeIn or FadeOut is received.
	/// </summary>
	private float targetNearClipPlane;
	private float velocityNearClipPlane;
	
    void Start () {
		projector = GetComponent<Projector>();
		// The inspector near plane is the closest value; maxNearClipPlane is the faded-out value.
		minNearClipPlane = projector.nearClipPlane;
		targetNearClipPlane = minNearClipPlane;
    }
    
	/// Put back the near clip plane closest from us
	void FadeIn()
	{
		targetNearClipPlane = minNearClipPlane;
	}
	
	/// Put near clip plane away from us
	void FadeOut()
	{
		targetNearClipPlane = maxNearClipPlane;
	}

    void Update () {
		// 0.01-second smoothing makes the change almost immediate.
		projector.nearClipPlane = Mathf.SmoothDamp(projector.nearClipPlane,targetNearClipPlane,ref velocityNearClipPlane,0.01f);
	}
}
