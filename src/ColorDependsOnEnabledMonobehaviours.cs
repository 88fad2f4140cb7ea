using UnityEngine;

/// Depending of the monobehaviours, this allows to change a color on a guiTexture
/// The color is closeColor if no monobehaviours are there, farColor if one is there
public class ColorDependsOnEnabledMonobehaviours: MonoBehaviour {
	/// This color will be used when there is at least one monobehaviour active
	public Color farColor;
	/// This color will be used when there is no monobehaviour active
	public Color closeColor;
	/// Look for monobehaviours to enable this script.
	public MonoBehaviour[] MonoBehavioursToLookFor;
	
	/// Count the active monobehaviours, then put the corresponding color
	void Update() {
		float foundMbs = 0.0f;
		foreach(MonoBehaviour mb in MonoBehavioursToLookFor)
		{
			if (mb != null && mb.gameObject.activeInHierarchy)
				foundMbs ++;
		}
		Color c;
		// Any active entry gives farColor; none, or all null, gives closeColor.
		if (foundMbs == 0.0f) c = closeColor;
		else c = farColor;
		// Needs a GUITexture on this object.
		guiTexture.color = c;
	}
}
