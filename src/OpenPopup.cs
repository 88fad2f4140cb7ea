/*
 * On start, queues one popup with this image, text and clip, which must be read for the clip's
 * length and then closes; audioClip must be set.
 */
using UnityEngine;

public class OpenPopup : MonoBehaviour {
	public Texture texture;
	public string text;
	public AudioClip audioClip;

	private void Start() {
		PopupManager popupManager = (PopupManager)FindObjectOfType(typeof(PopupManager));
		popupManager.OpenPopup(texture,
			text, audioClip, audioClip.length, true, true);
	}
}
