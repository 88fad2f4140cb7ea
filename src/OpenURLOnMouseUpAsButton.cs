/*
 * Opens the configured URL when the object is clicked and released over it.
 */
using UnityEngine;

public class OpenURLOnMouseUpAsButton : MonoBehaviour {
	public string windowTitle;
	public string url;
	
	private void OnMouseUpAsButton() {
		Application.OpenURL(url);
	}
}
