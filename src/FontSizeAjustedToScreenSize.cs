/*
 * Each frame, sets the font size to the screen width divided by factor, floored.
 */
using UnityEngine;

public class FontSizeAjustedToScreenSize : MonoBehaviour {
	public float factor;

	private void Update() {
		guiText.fontSize = Mathf.FloorToInt(Screen.width / factor);
	}
}
