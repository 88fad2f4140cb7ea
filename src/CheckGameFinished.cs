/*
 * Each frame drops destroyed entries, then, once every remaining dangerous object is disabled or
 * inactive and no popup is queued, disables itself and sends GameFinished to this object's
 * components.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckGameFinished : MonoBehaviour {
	public List<DangerousObject> allDangerousObjects;

	private PopupManager popupManager;

	private void Start() {
		popupManager = (PopupManager)FindObjectOfType(typeof(PopupManager));
	}

	private void Update() {
		// check whether the game is finished
		if (allDangerousObjects.Count != 0) {
			// Destroyed Unity objects compare equal to null, so components removed by Destroy are
			// dropped here.
			allDangerousObjects.RemoveAll(obj => (obj == null));
		}

		bool allAreDisabled = true;
		foreach (DangerousObject obj in allDangerousObjects) {
			allAreDisabled = !obj.enabled || !obj.gameObject.activeInHierarchy;
			if (!allAreDisabled)
				break;
		}
		// An empty list counts as all disabled.
		if (allAreDisabled && popupManager.popups.Count == 0) {
			this.enabled = false;
			SendMessage("GameFinished", SendMessageOptions.DontRequireReceiver);
		}
	}
}
