using UnityEngine;
using System.Collections;

/// <summary>
/// This class is used to manage the behavior of objects that the user has to identify in order to win.
/// </summary>
[RequireComponent(typeof(Collider))]
public class ObjetDangereux : MonoBehaviour {

	/// <summary>
	/// GameObject which contain the object "dangerous".
	/// </summary>
	public GameObject[] ObjetsDangereux;
	/// <summary>
	/// GameObject which contain the object "non dangerous".
	/// </summary>
	public GameObject[] ObjetsSecurise;

	/// <summary>
	/// Color of the label which appears on mouse enter.
	/// </summary>
	public Color color;

	/// <summary>
	/// Font of the label which appears on mouse enter.
	/// </summary>
	public Font font;

	/// <summary>
	/// AudioClip played when the user clicks on the object "dangerous".
	/// </summary>
	public AudioClip aClip;

	/// <summary>
	/// GUIStyle of the label which appears on mouse enter.
	/// </summary>
	private GUIStyle style;

	/// <summary>
	/// ifGUI is true while the cursor is over the object; alpha is the label's current opacity.
	/// </summary>
	private bool ifGUI;
	private float alpha;
	private string currentText;
	private string detectDanger = "Détecter un danger";
	private string wait = "Patientez...";

	private void Start() {
		style = new GUIStyle();
		style.normal.textColor = color;
		style.fontSize = 8;
		style.font = font;
		ifGUI = false;
		alpha = 1;
	}

	// Called each time the mouse enter the collider.
	private void OnMouseEnter() { 
		// Once clicked, enabled is false but mouse callbacks still arrive, so each one checks the
		// flag itself.
		if (enabled) {
			style.fontSize = 8;
			StartCoroutine("resizeGUILabel");
			alpha = 1;
		}
	}

	// Called each frame while the mouse is over the collider.
	private void OnMouseOver() {
		if (enabled) {
			ifGUI = true;
		}
	}

	// Called each time the mouse exit the collider.
	private void OnMouseExit() { 
		if (enabled) {
			ifGUI = false;
			StopCoroutine("resizeGUILabel");
			style.fontSize = 8;
		}
	}

	// Called when then player clicks on the object.
	private void OnMouseDown() {
		// Clicks are ignored while the main camera's audio plays, so one explanation finishes
		// before the next hazard can be taken.
		if (enabled && Camera.main.audio.isPlaying == false) {
			if (ObjetsDangereux != null) {
				foreach (GameObject go in ObjetsDangereux) {
					go.SetActive(false);
				}
			}
			if (ObjetsSecurise != null) {
				foreach (GameObject go in ObjetsSecurise) {
					go.SetActive(true);
				
				}
			}
			// Disabling stops OnGUI, which prevents a second click from scoring again.
			enabled = false;
			Camera.main.audio.clip = aClip;
			Camera.main.audio.Play();
		}
	}

	private IEnumerator resizeGUILabel() {
		// Grows the font from 8 to 26 at 0.04-second steps, then fades the alpha; the loop ends at
		// 1000 steps if alpha never reaches exactly 0.
		for (int i = 8; i < 1000; i++) { 
			if (i < 27) {
				style.fontSize = i;
			}
			yield return new WaitForSeconds(0.04f); 
			if (i > 25) {
				// Lerp toward 0 only approaches it, so the fade usually ends by the step limit.
				alpha = Mathf.Lerp(alpha, 0, Time.deltaTime * 5);
				if (alpha == 0) {
					break;
				}
			}
		}
	}

	private void OnGUI() {
		if (ifGUI) {
			// The hint says to wait while narration plays, since clicks are ignored then.
			if (Camera.main.audio.isPlaying) {
				currentText = wait;
			} else { 
				currentText = detectDanger;
			}
			Color c = style.normal.textColor;
			c.a = alpha;
			style.normal.textColor = c;
			// GUI space has y pointing down, so the mouse y is flipped.
			GUI.Label(new Rect(10+Input.mousePosition.x, Screen.height-Input.mousePosition.y,250,30), currentText, style);
		}
	}
}
