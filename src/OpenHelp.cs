/*
 * Shows a help image after the toolbar reports its help button, and hides it on the next mouse
 * press or, with a controller, on Fire1; without a ToolBar component the script disables itself.
 */
using UnityEngine;

public class OpenHelp : MonoBehaviour {
	public Texture HelpTexture;
	
	private ToolBar toolbar;
	private bool displayHelp;

	private void Start() {
		toolbar = GetComponent<ToolBar>();
		if (toolbar != null) {
			toolbar.ButtonClicked += new ToolBar.ButtonClick(ToolbarButtonClicked);
		} else {
			enabled = false;
		}
	}
	
	private void Update() {
		if (displayHelp && XBoxControllerClick.UsingController() && Input.GetButtonDown("Fire1")) {
			displayHelp = false;
		}
	}
	
	private void ToolbarButtonClicked(string buttonName) {
		if (buttonName == "help") {
			displayHelp = true;
		}
	}

	private void OnGUI() {
		if (displayHelp) {
			int size = Mathf.Min(Screen.height, Screen.width);
			size = size - 10;

			// The image is size wide and four fifths as tall, centred; with integer division, size
			// 710 gives a height of 710/5*4 = 568.
			GUI.DrawTexture(new Rect((Screen.width - size) / 2, (Screen.height - size / 5 * 4) / 2, size, size / 5 * 4), HelpTexture);

			// Any mouse-down event while the help is shown closes it.
			displayHelp = Event.current.type != EventType.MouseDown;
		}
	}
}
