/*
 * Limits this object's DragAnimate range to follow the progress of other DragAnimate components.
 * The new start is the largest normalized time of StartBounds, and the new end is the smallest of
 * EndBounds. Both are mapped into the range recorded at Start. inverted uses one minus each time.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpdateDragAnimateBounds : MonoBehaviour {
	
	public List<DragAnimate> StartBounds;
	public List<DragAnimate> EndBounds;
	public bool inverted;
	
	float initialLowerBound;
	float initialUpperBound;

	DragAnimate da;
	
	// Use this for initialization
	void Start () {
		da = GetComponent<DragAnimate>();
		initialLowerBound=da.start;
		initialUpperBound=da.end;
	}
	
	// Update is called once per frame
	void Update () {
		// The infinities mark "no bound", so an empty list leaves that side untouched.
		float lowerBoundInterpolation = float.NegativeInfinity;
		float upperBoundInterpolation = float.PositiveInfinity;
		
		foreach (var start in StartBounds) {
			if (inverted)
				lowerBoundInterpolation = Mathf.Max (lowerBoundInterpolation, 1-start.GetNormalizedAnimationTime ());
			else
				lowerBoundInterpolation = Mathf.Max (lowerBoundInterpolation, start.GetNormalizedAnimationTime ());
		}
		foreach (var end in EndBounds) {
			if (inverted)
				upperBoundInterpolation = Mathf.Min (upperBoundInterpolation, 1-end.GetNormalizedAnimationTime ());
			else
				upperBoundInterpolation = Mathf.Min (upperBoundInterpolation, end.GetNormalizedAnimationTime ());
		}
		
		if (!float.IsInfinity (lowerBoundInterpolation))
			da.start = initialLowerBound + (initialUpperBound - initialLowerBound) * lowerBoundInterpolation;
		
		if (!float.IsInfinity (upperBoundInterpolation))
			da.end = initialLowerBound + (initialUpperBound - initialLowerBound) * upperBoundInterpolation;
	}
}
