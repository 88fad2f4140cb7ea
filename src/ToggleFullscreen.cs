/*
 * Handles the "fullscreen" button of a ToolBar on the same GameObject. A click switches between a
 * 760x600 window and full screen at the monitor's current resolution. Each repaint swaps that
 * button's icon and tooltip to describe the switch it would make next. Without a ToolBar, the
 * component disables itself.
 */
using UnityEngine;

public class ToggleFullscreen : MonoBehaviour {
	public Texture ToggleFullscreenOn;
	public Texture ToggleFullscreenOff;

	ToolBar toolbar;

	void Start () {
		toolbar = this.GetComponent<ToolBar>();
		if(toolbar != null) {
			toolbar.ButtonClicked += ToolbarButtonClicked;
			toolbar.Repainted += ToolbarRepainted;
		} else {
			this.enabled = false;
		}
	}
	void ToolbarButtonClicked(string buttonName) {
		if(buttonName=="fullscreen") {
			if(Screen.fullScreen) {
				Screen.SetResolution(760, 600, false);
			} else {
				Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
			}
		}
	}
	void ToolbarRepainted(string buttoName) {
		if(buttoName=="fullscreen") {
			// The handler receives only the button's name, not its index, so the slot is looked up
			// by name on every repaint.
			for(int i = 0; i<toolbar.buttonName.Length; i++) {
				if(toolbar.buttonName[i] == "fullscreen") {
					if(Screen.fullScreen) {
						toolbar.buttonTexture[i] = ToggleFullscreenOff;
						toolbar.buttonTooltip[i] = "Passer l'application en mode fenêtré";
					} else {
						toolbar.buttonTexture[i] = ToggleFullscreenOn;
						toolbar.buttonTooltip[i] = "Passer l'application en plein ecran";
					}
					break;
				}
			}
		}
	}
}
