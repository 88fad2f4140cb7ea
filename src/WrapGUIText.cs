/*
 * Inserts line breaks into the sibling GUIText whenever its measured width exceeds the screen
 * width times the object's x scale. The measurement uses a GUIStyle kept in step with the text's
 * font and size, and the wrapped string is written back to the text.
 */
using UnityEngine;

public class WrapGUIText: MonoBehaviour
{
	GUIStyle style;
	string[] separators;
	
	void Start()
	{
		style = new GUIStyle();
		style.font = guiText.font;
		separators = new string[] { " " };
	}
	
	void Update()
	{
		style.fontSize = guiText.fontSize;
		var size = style.CalcSize(new GUIContent(guiText.text));
		var maxWidth = transform.lossyScale.x * Screen.width;
		if (size.x > maxWidth) {
			// The width of an underscore is used as the width of one space when summing a line.
			var spaceWidth = style.CalcSize(new GUIContent("_"));
			var words = guiText.text.Split(separators, System.StringSplitOptions.RemoveEmptyEntries);
			
			float widthSum = 0f;
			string result = string.Empty;
			for (int i = 0; i < words.Length; i++) {
				
				// A word written as a tag counts as zero width, and gets its trailing space like any word.
				if(words[i].StartsWith("<") && words[i].EndsWith(">")) {
					result += words[i] + " ";
					continue;
				}
				
				if (words[i] == "\n" || words[i] == "\r" || words[i] == "\r\n")
				{
					result += "\n";
					widthSum = 0f;
					continue;
				}
				
				
				var wordWidth = style.CalcSize(new GUIContent(words[i]));
				// On overflow, the trailing space is swapped for a newline and the running sum
				// restarts at this word. The result.Length check keeps an over-long first word on
				// the first line.
				if (widthSum + wordWidth.x > maxWidth && result.Length > 0) {
					widthSum = wordWidth.x + spaceWidth.x;
					result = result.Substring(0, result.Length - 1) + "\n";
				} else {
					widthSum += wordWidth.x + spaceWidth.x;
				}
				result += words[i] + " ";
			}
			// Drops the final trailing space.
			guiText.text = result.Substring(0, result.Length - 1);
		}
	}
}
