/*
 * Times a play session and, once the game is finished, shows a congratulations screen with the
 * elapsed minutes and seconds over a backdrop texture. Start stamps the start time and disables
 * the component, so OnGUI draws nothing until GameFinished runs. GameFinished stores the elapsed
 * whole seconds and re-enables the component. If a popup manager is assigned, it also opens a
 * popup and, through a recursive helper, attaches a link-opening component to the popup's child
 * transforms.
 */
using UnityEngine;
using Prilevan.Unity.ExtensionMethods;

public class Score : MonoBehaviour {
	
	public Texture WindowTexture;
	private float startingTime;
	private int finishTime;

	public GUIText timeGUIText;

	public PopupManager popupManager;

	public Texture AdTexture;
	public string AdText;
	public AudioClip AdClip;
	
	public Font font;

	void Start()
	{
		startingTime = Time.time;
		this.enabled = false;
	}

	void GameFinished()
	{
		// The elapsed time is floored to whole seconds, so 125.7 s gives 125.
		finishTime = Mathf.FloorToInt(Time.time - startingTime);
		this.enabled = true;
		if(popupManager != null) {
			// The popup stays open for the clip's length plus 2 s, or for 4 s when no clip is set.
			Popup myPopup = popupManager.OpenPopup(AdTexture, AdText, AdClip, (AdClip == null) ? 4f : AdClip.length + 2f, false, false);
			myPopup.transform.ActRecursivelyOnChildren(tr => {
				OpenURLOnMouseUpAsButton detectMouseUp = tr.gameObject.AddComponent<OpenURLOnMouseUpAsButton>();
				detectMouseUp.url = "https://www.insurer.example/teleassistance/demande-documentation";
				detectMouseUp.windowTitle = "documentation_insurer";
			});
		}
	}

	void OnGUI()
	{
		GUIStyle style = new GUIStyle();

		// Fits the texture into half the screen along its limiting side while keeping its aspect
		// ratio. For example, a 1000x500 screen (ratio 2) with a square texture takes the else
		// branch and gets a 250x250 rect at (375, 125).
		float windowRatio = (float)Screen.width / (float)Screen.height;
		float imageRatio = (float)WindowTexture.width / (float)WindowTexture.height;

		Rect windowPos;
		if(imageRatio >= windowRatio) {
			windowPos = new Rect((Screen.width - Screen.width / 2f) / 2f, (Screen.height - (Screen.width / 2f / imageRatio)) / 2, Screen.width / 2f, Screen.width / 2f / imageRatio);
		} else {
			windowPos = new Rect((Screen.width - (Screen.height / 2f * imageRatio)) / 2f, (Screen.height - Screen.height / 2f) / 2, Screen.height / 2f * imageRatio, Screen.height / 2f);
		}

		GUI.DrawTexture(windowPos, WindowTexture);

		style.normal.textColor = Color.white;
		style.wordWrap = true;
		style.alignment = TextAnchor.MiddleCenter;
		style.font = font;

		Rect modularWindowPos = new Rect(windowPos.x + 20f, windowPos.y + 20f, windowPos.width - 40f, windowPos.height - 40f);

		// Font size scales with the inset rect's width, so an inset width of 450 gives size 30.
		style.fontSize = Mathf.FloorToInt(modularWindowPos.width/15f);
		// Both values are padded to two digits, so 125 s gives minutes "02" and seconds "05".
		// Minutes wrap at 60, so 3725 s also shows "02" minutes and whole hours are not shown.
		string finalSeconds = ""+finishTime%60;
		if(finalSeconds.Length<2)
			finalSeconds="0"+finalSeconds;
		string finalMinutes = ""+(finishTime/60)%60;
		if(finalMinutes.Length<2)
			finalMinutes="0"+finalMinutes;
		string strMinutes = (finishTime / 60) % 60 > 1 ? "minutes" : "minute";
		string strSeconds = finishTime % 60 > 1 ? "secondes" : "seconde";
		
		GUI.Label(new Rect((Screen.width - Screen.width / 2.5f) / 2, (Screen.height - Screen.height/2.5f) / 2, Screen.width / 2.5f, Screen.height / 2.5f), "<color=#e52b38ff><b>FÉLICITATIONS !</b></color> \n\nVous avez trouvé tous les dangers en :\n\n"+finalMinutes+" "+strMinutes+" et " + finalSeconds+" "+strSeconds, style);

	}
}
