/*
 * Runs one popup's life as a coroutine started on enable: it slides in to DeployedPopupX, stays
 * while it must be read or until a later popup is queued, then fades out, notifies the manager and
 * destroys itself. PopupManager fills the hidden fields before enabling it and reads state,
 * timeDisplayed and mustBeRead to order its queue. setDepth layers it by queue position.
 */
using UnityEngine;
using System.Collections;

public class Popup : MonoBehaviour {
	public GUITexture ImageGUITexture;
	public GUIText TextGUIText;

	[HideInInspector]
	public Texture texture;
	[HideInInspector]
	public string text;
	[HideInInspector]
	public AudioClip audioClip;
	public AudioSource audioSource;
	[HideInInspector]
	public bool mustBeRead;
	[HideInInspector]
	public float timeToBeRead;
	[HideInInspector]
	public float timeDisplayed;
	[HideInInspector]
	public bool closeWhenRead;
	[HideInInspector]
	public PopupManager popupManager;

	public float DeployedPopupX;
	public float RetractedPopupX;

	private float targetX;
	private float velocityX;

	public enum State {
		NOTDISPLAYED,	// If it's not displayed on the screen
		FADEIN,			// When appearing on screen
		DISPLAY,		// When it's visible
		FADEOUT			// When going out
	};
	public State state = State.NOTDISPLAYED;

	private void OnEnable() {
		StartCoroutine(Display());
	}

	private IEnumerator Display() {
		ImageGUITexture.texture = texture;
		TextGUIText.text = text;
		if (audioClip != null) {
			audioSource.clip = audioClip;
		}
		state = State.FADEIN;
		targetX = DeployedPopupX;
		// SmoothDamp eases x toward the deployed position over about 0.12 s; velocityX carries the
		// speed between frames, and the loop ends within 0.01 of the target.
		while (Mathf.Abs(transform.localPosition.x - DeployedPopupX) > 0.01f) {
			transform.localPosition = new Vector3(
				Mathf.SmoothDamp(transform.localPosition.x, targetX, ref velocityX, 0.12f),
				transform.localPosition.y,
				transform.localPosition.z);
			yield return null;
		}
		audio.Play();
		state = State.DISPLAY;
		// Stays while the read time has not passed or closing on read is off, and while it must be
		// read or no popup follows it. An optional popup with a later one leaves at once; a
		// required one with closeWhenRead off stays until ClosePopup turns closeWhenRead on and
		// the read time has passed.
		while ((timeDisplayed < timeToBeRead || !closeWhenRead) &&
			(( mustBeRead) || (!mustBeRead && !popupManager.PopupAfter(this)))) { // read the popup
			timeDisplayed += Time.deltaTime;
			yield return null;
		}
		popupManager.PopupFadingOut(this);
		state = State.FADEOUT;
		// targetX now serves as the alpha target of zero, and velocityX as the damping speed of
		// that fade.
		targetX = 0;
		while (guiTexture.color.a > 0.01f) {
			Color col = new Color(guiTexture.color.r,
				guiTexture.color.g,
				guiTexture.color.b,
				Mathf.SmoothDamp(guiTexture.color.a, targetX, ref velocityX, 0.12f));
			guiTexture.color = col;
			ImageGUITexture.color = col;
			TextGUIText.color = col;
			// The sound fades with the alpha and stops once alpha falls to 0.01.
			audio.volume = guiTexture.color.a;
			yield return null;
		}
		audio.Stop();
		// Leaves the manager's list before its object is destroyed.
		popupManager.PopupDestroyed(this);
		DestroyImmediate(gameObject);
		yield break;
	}

	/// <summary>
	/// Queue index d puts the image at z d-0.75, the popup at d-0.5 and the text at d, so each
	/// index gets its own band of depths.
	/// </summary>
	public void setDepth(float depth) {
		transform.localPosition = new Vector3(transform.localPosition.x,
			transform.localPosition.y,
			depth - 0.5f);
		ImageGUITexture.transform.localPosition = new Vector3(
			ImageGUITexture.transform.localPosition.x,
			ImageGUITexture.transform.localPosition.y,
			depth - 0.75f);
		TextGUIText.transform.localPosition = new Vector3(
			TextGUIText.transform.localPosition.x,
			TextGUIText.transform.localPosition.y,
			depth);
	}
}
