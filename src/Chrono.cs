using UnityEngine;

public class Chrono : MonoBehaviour {
	private float startingTime;
	// Use this for initialization
	private void Start () {
		startingTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// For example 125 seconds shows "02:05"; the minutes wrap after 59.
		int seconds = Mathf.FloorToInt(Time.time - startingTime);
		string secStr = string.Empty + seconds % 60;
		if (secStr.Length < 2) secStr = "0" + secStr;
		string minStr = string.Empty + seconds / 60 % 60;
		if (minStr.Length < 2) minStr = "0" + minStr;

		guiText.text = minStr + ":" + secStr;
	}
}
