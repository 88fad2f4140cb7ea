/*
 * Keeps an ordered list of popups, creating them from a template under this object or reusing one
 * that already shows the same image and text. UpdatePopups walks the list in order: it layers each
 * popup by its index, pushes earlier optional popups out once a later one exists, and enables the
 * first disabled popup, which starts its display. Popups call back when they start fading out and
 * when they are destroyed, so the next one gets its turn and the list stays current.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupManager : MonoBehaviour {
	public GameObject PopupTemplate;
	[HideInInspector]
	public List<Popup> popups;
	public int popupNumber;

	private void Awake() {
		popups = new List<Popup>();
	}
	
	/// <summary>
	/// The walk stops at the first enabled popup still inside a required read time, or at the first
	/// disabled popup, which it enables, starting its Display coroutine; so one popup at a time
	/// holds the queue.
	/// </summary>
	private void UpdatePopups() {
		for(int i = 0; i < popups.Count; i++) {
			popups[i].setDepth(i);
			if (popups[i].enabled) {
				if (popups[i].mustBeRead && popups[i].timeDisplayed < popups[i].timeToBeRead) {
					break;
				} else if (!popups[i].mustBeRead && popups.Count > i + 1) {
					// Counts an optional popup as fully read once a later popup is queued.
					popups[i].timeDisplayed = float.PositiveInfinity;
				}
			} else if (!popups[i].mustBeRead && popups.Count > i + 1) {
				// A disabled optional popup that has later ones is dropped; --i keeps the walk on
				// the element that moved into its slot.
				DestroyImmediate(popups[i].gameObject);
				popups.RemoveAt(i);
				--i;
			} else {
				popups[i].gameObject.SetActive(true);
				popups[i].enabled = true;
				break;
			}
		}
	}

	// Return a pointer to the new popup
	public Popup OpenPopup(Texture texture, string text, AudioClip audioClip, float timeToBeRead, bool mustBeRead, bool closeWhenRead) {
		// Check if it has already been opened
		Popup popup = popups.Find(pu => pu.texture == texture && pu.text == text && pu.state != Popup.State.FADEOUT);
		// A match is reused: its read time is replaced, mustBeRead can only turn on and
		// closeWhenRead only off; if it has not finished sliding in, its timer is reset and it
		// moves to the end of the queue.
		if (popup != null) {
			popup.timeToBeRead = timeToBeRead;
			popup.mustBeRead = popup.mustBeRead || mustBeRead;
			popup.closeWhenRead = popup.closeWhenRead && closeWhenRead;
			if (popup.state == Popup.State.NOTDISPLAYED || popup.state == Popup.State.FADEIN) {
				popup.timeDisplayed = 0;
				popups.Remove(popup);
				popups.Add(popup);
				UpdatePopups();
			}
			return popup;
		}

		GameObject popupGO = (GameObject)Instantiate(PopupTemplate);
		popupGO.transform.parent = transform;
		popupGO.transform.localPosition = PopupTemplate.transform.localPosition;
		popupGO.transform.localRotation = PopupTemplate.transform.localRotation;
		popupGO.transform.localScale = PopupTemplate.transform.localScale;
		// The object is named after at most the first ten characters of the text.
		popupGO.name = text.Substring(0, Mathf.Min(10, text.Length));
		Popup popComponent = popupGO.GetComponent<Popup>();
		popComponent.texture = texture;
		popComponent.text = text;
		popComponent.audioClip = audioClip;
		popComponent.timeToBeRead = timeToBeRead;
		popComponent.mustBeRead = mustBeRead;
		popComponent.closeWhenRead = closeWhenRead;
		popComponent.timeDisplayed = 0;
		popComponent.popupManager = this;
		// Added last, so it is shown only once the walk gets past every earlier popup.
		popups.Add(popComponent);
		UpdatePopups();
		return popComponent;
	}

	/// <summary>
	/// An enabled popup is only told to close once read; one not yet shown is removed and destroyed
	/// at once.
	/// </summary>
	public void ClosePopup(Popup pop) {
		if (pop.enabled) {
			pop.closeWhenRead = true;
		} else {
			popups.Remove(pop);
			DestroyImmediate(pop.gameObject);
		}
	}

	/// <summary>
	/// Reruns the walk so the next waiting popup can be enabled.
	/// </summary>
	public void PopupFadingOut(Popup pop) {
		UpdatePopups();
	}
	public void PopupDestroyed(Popup pop) {
		popups.Remove(pop);
	}

	/// <summary>
	/// True when pop is anywhere but last; a popup missing from the list gives index -1, which
	/// counts as true in any non-empty list.
	/// </summary>
	public bool PopupAfter(Popup pop) {
		return popups.FindIndex(obj => obj == pop) < popups.Count - 1;
	}
}
