using UnityEngine;

public class mapScroll : MonoBehaviour {
	public float scrollSpeed = -3.0f;

	void Start () {
	}

	// Update is called once per frame
	void Update () {
		// The offset is taken modulo 1, keeping it within one texture repeat; the negative default
		// speed scrolls in the opposite direction.
		float offset = Time.time * scrollSpeed;
		renderer.material.mainTextureOffset = new Vector2(offset%1, 0f);
	}
}
