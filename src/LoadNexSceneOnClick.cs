/*
 * Shows a button that loads the scene after the current one in build order.
 */
using UnityEngine;

public class LoadNexSceneOnClick : MonoBehaviour {
	private void OnGUI() {
		if (GUILayout.Button("Next scene")) {
			Application.LoadLevel(Application.loadedLevel + 1);
		}
	}
}
