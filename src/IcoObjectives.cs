/*
 * Draws the icon selected by icoNumber in the top-right corner; while it is hovered, its tooltip
 * is drawn in a box left of and just below the mouse.
 */
using UnityEngine;

public class IcoObjectives : MonoBehaviour {

	public string[] icoTooltip;
	public Texture2D[] icoTexture;
	public int icoSize;
	public GUISkin skin;
	public int icoNumber;
	
	private void OnGUI () {
		GUI.skin = skin;
		// icoNumber must be a valid index into both icoTexture and icoTooltip.
		GUI.Label(new Rect(Screen.width - 85, 5, 80, 80), new GUIContent(icoTexture[icoNumber], icoTooltip[icoNumber]));
		if (!string.IsNullOrEmpty(GUI.tooltip))
		{
			Vector2 mp = Event.current.mousePosition;
			GUI.Label(new Rect(mp.x - 300, mp.y + 12, 300, 40), GUI.tooltip);
		}
	}
}
