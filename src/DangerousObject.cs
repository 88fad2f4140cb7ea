using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A hazard: hovering shows its popup, and a short click swaps dangerous objects for safe ones and
/// scores a point.
/// </summary>
public class DangerousObject : MonoBehaviour {
	public List<GameObject> LinkedDangerousObjects, LinkedSafeObjects; // All objects considered dangerous
	public Texture DangerIcon; // icon to display
	public string DangerText; // Text to display
	public AudioClip audioClip; // Audio File

	public Texture AdTexture; // Ad Icon to display
	public string AdText;
	public AudioClip AdClip; // Audio File

	public Highlight highlight;

	private PopupManager popupManager;
	private Popup popup;
	private Vector3 mouseDownPosition;

	private void Start() {
		if (highlight == null)
		{
			highlight = GetComponent<Highlight>();
		}
		popupManager = (PopupManager)FindObjectOfType(typeof(PopupManager));
	}
	
	private void Update() {
		// Once this popup fades out, its narration and the linked hazards' narration are cleared,
		// so later hovers open silent popups.
		if (popup != null && popup.state == Popup.State.FADEOUT) {
			audioClip = null;
			foreach(GameObject obj in LinkedDangerousObjects) {
				DangerousObject dangObj = obj.GetComponent<DangerousObject>();
				if (dangObj != null) {
					dangObj.audioClip = null;
				}
			}
		}
	}

	// When the mouse cursor enters the collider
	private void OnMouseEnter() {
		highlight.Begin();
		if (popupManager != null) {
			popup = popupManager.OpenPopup(DangerIcon, DangerText,
				audioClip, audioClip == null ? 3 : audioClip.length, true, false);
		}
	}

	// When the mouse cursor exits the collider
	private void OnMouseExit() {
		highlight.End();
		if (popupManager != null && popup != null) {
			popupManager.ClosePopup(popup);
		}
	}

	private void OnMouseDown() {
		mouseDownPosition = Input.mousePosition;
	}
	// When the user clicks on the chosen object
	private void OnMouseUpAsButton() {
		// A click only counts if the mouse moved under 6 pixels since the press, so camera drags
		// do not defuse hazards.
		if (Vector3.Distance(mouseDownPosition, Input.mousePosition) < 6.0f) {
			foreach (GameObject obj in LinkedDangerousObjects) {
				obj.SetActive(false);
			}
			foreach (GameObject obj in LinkedSafeObjects) {
				obj.SetActive(true);
			}
			highlight.End();
			if (popupManager != null && popup != null) {
				// The already-open popup stays until fully read, then closes.
				popup.mustBeRead = true;
				popup.closeWhenRead = true;
			}
			DisplayScore.score++;
			// Removing only the component ends hover and click handling for this hazard and lets
			// CheckGameFinished treat it as done.
			Destroy(this);
		}
	}
}
