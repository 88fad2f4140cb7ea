/*
 * Interaction that jumps a clip to a fixed normalized time. This happens when it is triggered
 * directly, and optionally when its parent interaction begins or ends.
 */
using UnityEngine;
using Prilevan.Unity.ExtensionMethods;

public class SetAnimationTime : Interaction {
	
	public Animation animationToUse;
	public AnimationClip clip;
	public float time;
	public bool OnParentBegin;
	public bool OnParentEnd;

	bool possible=true;
	
	public override Interaction.Mode InteractionMode{	get{ return Interaction.Mode.DISCRETE;}}
	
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
		if(animationToUse==null){
			animationToUse=animation;
		}
	}
	
	public override void OnInteraction ()
	{
		animationToUse.SampleAtNormalizedTime(clip.name, time);
	}
	
	/// <summary>
	/// Runs the jump at parent begin only when OnParentBegin is set.
	/// </summary>
	public override void OnInteractionBegin ()
	{
		if(OnParentBegin)
			OnInteraction();
	}
	
	/// <summary>
	/// Runs the jump at parent end only when OnParentEnd is set.
	/// </summary>
	public override void OnInteractionEnd ()
	{
		if(OnParentEnd)
			OnInteraction();
	}
}
