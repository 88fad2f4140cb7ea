/*
 * Interaction that toggles a movie and draws it while it plays. Any left or right mouse event
 * during playback stops it and fires ActionEnded.
 */
using UnityEngine;

public class PlayMovie : Interaction {
	
	public MovieTexture movie;
	public Rect NormalizedDrawZone;
	Rect drawZone;
	
	bool play;
	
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
		// The pixel rectangle is computed once from the screen size at Awake.
		drawZone=new Rect(NormalizedDrawZone.x*Screen.width,
		                  NormalizedDrawZone.y*Screen.height,
		                  NormalizedDrawZone.width*Screen.width,
		                  NormalizedDrawZone.height*Screen.height);
	}
	
	public override void OnInteraction ()
	{
		// Stops the movie in both cases, so a second interaction stops playback, while a first one
		// restarts it from the beginning.
		bool wasPlaying=movie.isPlaying;
		movie.Stop();
		if(!wasPlaying){
			movie.Play();
			ActionBegan();
		}
	}
	
	
	void OnGUI(){
		if(movie!=null && movie.isPlaying){
			GUI.DrawTexture(drawZone,movie,ScaleMode.ScaleToFit);
			if(Event.current.isMouse){
			  	if(Event.current.button == 0 || Event.current.button == 1){
					// Calls OnInteraction while the movie is playing, so this stops it.
					OnInteraction();
					ActionEnded();
				}
			}
		}
	}
}
