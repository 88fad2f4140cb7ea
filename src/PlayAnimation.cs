/*
 * Interaction that plays one clip, forward or backward, between the normalized times begin and
 * end. When the end is reached it pins the clip there and fires ActionEnded. The interaction is
 * possible only while the clip rests at the start for its direction.
 */
using UnityEngine;
using Prilevan.Unity.ExtensionMethods;

public class PlayAnimation : Interaction {
	
	public Animation animationToUse;
	public AnimationClip clip;
	public float speed=1;
	public float begin;
	public float initial;
	public float end=1;
	
	bool playing;
	
	bool possible=true;
	
	void Awake(){
		RegisterToParents();
		if(animationToUse==null){
			animationToUse=animation;
		}
		// ClampForever holds the last pose instead of looping or resetting.
		animationToUse.wrapMode=WrapMode.ClampForever;
		AnimationState state = animationToUse[clip.name];
		if( state == null ) {
			animationToUse.AddClip(clip,clip.name);
			state = animationToUse[clip.name];
		}
		// Starts the clip at the normalized time given by initial.
		animationToUse.SampleAtNormalizedTime(clip.name, initial);
	}
	
	public override bool Possible {
		get {
			// Exact float equality; the stop checks in Update pin the time with
			// SampleAtNormalizedTime so that these checks can match.
			return possible && 
				((speed<0 && animationToUse[clip.name].normalizedTime==end) || 
				 (speed>0 && animationToUse[clip.name].normalizedTime==begin));
		}
		set {
			possible = value;
		}
	}
	
	public override Interaction.Mode InteractionMode{	get{ return Interaction.Mode.DISCRETE;}}
	
	public override void OnInteraction ()
	{
		animationToUse[clip.name].speed=speed;
		animationToUse.Play(clip.name);
		playing=true;
		ActionBegan();
	}
	
	void Update ()
	{
		// If something else changes the clip speed, this instance stops tracking the playback and
		// won't fire ActionEnded.
		playing=playing && speed == animationToUse[clip.name].speed;
		if(playing){
			if(speed > 0 && animationToUse[clip.name].normalizedTime>=end){
				animationToUse.SampleAtNormalizedTime(clip.name, end);
				playing=false;
				ActionEnded();
			}
			if(speed<0 && animationToUse[clip.name].normalizedTime<=begin){
				animationToUse.SampleAtNormalizedTime(clip.name, begin);
				playing=false;
				ActionEnded();
			}
		}
	}
}
