/*
 * Highlights the object while the mouse is over it and, on click, plays its audio unless that
 * audio is still playing.
 */
using UnityEngine;

public class BaseTeleassistance : MonoBehaviour {
	private Highlight highlight;

	private void Start() {
		highlight = GetComponent<Highlight>();
	}

	private void OnMouseEnter() {
		highlight.Begin();
	}

	private void OnMouseExit() {
		highlight.End();
	}

	private void OnMouseUpAsButton() {
		if (!audio.isPlaying) {
			audio.Play();
		}
	}
}
