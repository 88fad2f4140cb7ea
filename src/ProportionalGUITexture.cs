/*
 * Each frame, keeps the texture's on-screen aspect ratio by deriving its height scale from its
 * width scale, the screen ratio and the texture size, then raises its centre by half that height.
 */
using UnityEngine;

public class ProportionalGUITexture : MonoBehaviour {

	private float texHeight;
	private float texWidth;

	private void Start () {
		texHeight = guiTexture.texture.height;
		texWidth = guiTexture.texture.width;
	}

	private void Update () {
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.x * Screen.width * texHeight / texWidth / Screen.height, 1);
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localScale.y / 2, transform.localPosition.z);
	}
}
