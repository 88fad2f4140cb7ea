/*
 * Each frame, gives every hex colour code in the attached text the alpha of the text's own colour,
 * so coloured spans fade along with the text.
 */
using UnityEngine;

public class AdjustRichTextColor : MonoBehaviour {
	private System.Text.RegularExpressions.Regex regex;

	private void Start() {
		regex = new System.Text.RegularExpressions.Regex(@"#([0-9a-f]{6})([0-9a-f]{2})?",
		                                                   System.Text.RegularExpressions.RegexOptions.IgnoreCase);
	}

	private void Update() {
		// Alpha 0.5 gives floor(127.5) = 127, hex "7F", lowered to "7f"; "#ff0000" or "#ff0000cc"
		// then becomes "#ff00007f".
		string alpha = Mathf.FloorToInt(guiText.color.a * 255).ToString("X");
		if (alpha.Length < 2)
			alpha = "0" + alpha;
		alpha = alpha.ToLower();
		guiText.text = regex.Replace(guiText.text, "#${1}" + alpha);
	}
}
