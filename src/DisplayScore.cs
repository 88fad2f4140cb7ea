using UnityEngine;

public class DisplayScore : MonoBehaviour {
	/// <summary>
	/// Static, so it is shared by all instances and survives scene reloads.
	/// </summary>
	public static int score = 0;
	private void Start () {

	}
	// Update is called once per frame
	private void Update () {
		guiText.text = string.Empty + score;
		// Pads to at least two digits, for example 7 shows "07".
		if (guiText.text.Length < 2)
			guiText.text = "0" + guiText.text;
	}
}
