/*
 * Interaction that toggles an inset panel in the bottom-right corner of the screen. The panel
 * draws viewportCamera's target texture over a background texture. Coroutines fade alpha in or
 * out. They also switch this component and the camera on and off, so OnGUI draws only while the
 * panel is open or fading.
 */
using UnityEngine;
using System.Collections;

public class OpenViewport : Interaction {
	
	public Camera viewportCamera;
	public Texture background;
	public float normalizedSize;
	Rect drawRect;
	Rect drawBackgroundRect;
	
	float alpha;
	float alphaVelocity;
	
	bool isOpened;
	
	public override Interaction.Mode InteractionMode{	get{ return Interaction.Mode.DISCRETE;}}
	bool possible=true;
	public override bool Possible {
		get {
			return possible;
		}
		set {
			possible = value;
		}
	}
	
	void Awake(){
		RegisterToParents();
		// The camera stays off until the first Open.
		viewportCamera.enabled=false;
	}
	
	public override void OnInteraction ()
	{
		if(isOpened)
			Close();
		else
			Open();
	}
	
	public void Open(){
		// The size is a fraction of the shorter screen side: 0.3 on 1920x1080 gives a 324 px
		// square at (1594, 754), 2 px from the edges.
		float size=normalizedSize*Mathf.Min(Screen.height,Screen.width);
		drawRect=new Rect(Screen.width-size-2,Screen.height-size-2,size,size);
		drawBackgroundRect=new Rect(drawRect.x-2,drawRect.y-2,drawRect.width+4,drawRect.height+4);
		isOpened=true;
		// Stops the opposite fade so the two coroutines never change alpha at once.
		StopCoroutine("fadeout");
		StartCoroutine("fadein");
	}
	
	public void Close(){
		isOpened=false;
		StopCoroutine("fadein");
		StartCoroutine("fadeout");
	}
	
	IEnumerator fadein(){
		enabled=true;
		viewportCamera.enabled=true;
		// The loop stops near 1, so alpha stays at about 0.95 or more and never reaches exactly 1.
		while(alpha<0.95){
			alpha= Mathf.SmoothDamp(alpha, 1, ref alphaVelocity, 0.1f);
			yield return null;
		}
	}
	
	IEnumerator fadeout(){
		while(alpha>0.05){
			alpha=Mathf.SmoothDamp(alpha,0,ref alphaVelocity,0.1f);
			yield return null;
		}
		// Disabling the component stops OnGUI once faded out.
		enabled=false;
		viewportCamera.enabled=false;
	}
	
	void OnGUI(){
		GUI.color=new Color(1,1,1,alpha);
		GUI.DrawTexture(drawBackgroundRect,background,ScaleMode.ScaleToFit,false);
		GUI.DrawTexture(drawRect,viewportCamera.targetTexture,ScaleMode.ScaleToFit,false);
	}
}
