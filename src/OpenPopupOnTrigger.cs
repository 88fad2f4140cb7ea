/*
 * When the chosen collider enters, queues a popup that must be read for the clip's length plus two
 * seconds, or ten seconds without a clip, then deactivates itself so it fires once.
 */
using UnityEngine;

public class OpenPopupOnTrigger : MonoBehaviour {
	public Collider triggerer;
	public PopupManager popupManager;
	public Texture AdTexture; // Ad Icon to display
	public string AdText;
	public AudioClip AdClip; // Audio File

	private void OnTriggerEnter(Collider other) {
		if (other == triggerer) {
			if (popupManager != null) {
				Popup popup = popupManager.OpenPopup(AdTexture,
					AdText, AdClip, AdClip == null ? 10 : AdClip.length + 2, true, true);
			}
			gameObject.SetActive(false);
		}
	}
}
