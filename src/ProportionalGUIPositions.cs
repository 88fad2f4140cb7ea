/*
 * Each frame, sets the height scale so the texture keeps its pixel aspect ratio on any screen, and
 * lifts its centre by half that height. For example, a 98×89 texture on a 1600×900 screen with x
 * scale 0.1 gets a y scale of about 0.161.
 */
using UnityEngine;

public class ProportionalGUIPositions : MonoBehaviour {
	private float texHeight = 89f;
	private float texWidth = 98f;
	private float X = 587;
	private float Y = 339;
	private void Start () {
		texHeight = guiTexture.texture.height;
		texWidth = guiTexture.texture.width;
	}

	private void Update () {
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.x * Screen.width * texHeight / texWidth / Screen.height, 1);
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localScale.y / 2, transform.localPosition.z);
	}
}
