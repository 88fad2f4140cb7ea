using UnityEngine;
using System.Collections.Generic;
using Prilevan.Unity.ExtensionMethods;

/// Depending of the monobehaviours, this allows to change a color on materials
/// The color is lerped between closeColor and farColor depending on the closest
/// monobehaviours
public class ColorDependsOfProximity: MonoBehaviour {
	// This color will be used when the monobehaviours are far
	public Color farColor;
	// This color will be used when the monobehaviours are close
	public Color closeColor;
	/// Materials to change with the color
	public Material[] materialsToChange;
	/// Above this distance the there will be no distance change. Between 0 and maxDistance, values interpolate
	public float maxDistance;
	/// MonoBehaviours to look for to change the color
	public Object[] monobehaviours;
	
	/// <summary>
	/// Bounds are cached in Start; objects that move later are measured at their starting centre.
	/// </summary>
	private Dictionary<MonoBehaviour,Bounds> mbBounds;
	
	void Start() {
		mbBounds = new Dictionary<MonoBehaviour, Bounds>();
		// The cast throws if an entry of monobehaviours is not a MonoBehaviour.
		foreach (MonoBehaviour mb in monobehaviours)
		{
			mbBounds[mb] = mb.gameObject.ComputeRenderingAABB();
		}
	}
	
	/// Find the closest object, then lerp and put the corresponding color
	void Update() {
		float distance = Mathf.Infinity;
		foreach(MonoBehaviour mb in monobehaviours)
		{
			if (mb != null && mb.gameObject.activeInHierarchy)
				distance = Mathf.Min(distance, Vector3.Distance(transform.position,mbBounds[mb].center));
		}
		// Lerp clamps its factor, so beyond maxDistance, or with none active (infinity), the
		// colour is farColor.
		Color c = Color.Lerp(closeColor, farColor, distance/maxDistance);
		
		foreach(Material m in materialsToChange)
		{
			m.color = c;
		}
	}
}
