/*
 * Reloads after the toolbar reports its reload button: the editor loads the Phoenix_Start scene,
 * the web player reloads the page through JavaScript, and other platforms do nothing. Without a
 * ToolBar component the script disables itself.
 */
using UnityEngine;

public class Rechargement : MonoBehaviour {
	
	private ToolBar toolbar;

	private void Start() {
		toolbar = GetComponent<ToolBar>();
		if (toolbar != null) {
			toolbar.ButtonClicked += new ToolBar.ButtonClick(ToolbarButtonClicked);
		} else {
			enabled = false;
		}
	}
	
	private void ToolbarButtonClicked(string buttonName) {
		if (buttonName == "reload") {
			if (Application.isEditor) {
				Application.LoadLevel("Phoenix_Start");
			} else if (Application.isWebPlayer) {
				Application.ExternalEval("window.location.reload()");
			}
		}
	}
}
