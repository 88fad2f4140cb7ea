/*
 * Interaction that hands its Destinations to the MoveToManager on the same object. It reports
 * ActionEnded when the manager calls MoveToEnded.
 */
using UnityEngine;

[RequireComponent(typeof(MoveToManager))]
public class MoveTo : Interaction {
	
	public Transform[] Destinations;
	
	public override Interaction.Mode InteractionMode{	get{ return Interaction.Mode.DISCRETE;}}
	
	private bool possible=true;
	
	public override bool Possible {
		get {
			// Not possible when the object already sits within 0.01 units of the last destination.
			return possible && Vector3.Distance(transform.position,Destinations[Destinations.Length-1].position)>0.01f;
		}
		set {
			possible = value;
		}
	}
	
	void Awake(){
		RegisterToParents();
	}
	
	
	public override void OnInteraction ()
	{
		GetComponent<MoveToManager>().MoveToDestinations(Destinations,this);
		ActionBegan();
	}
	
	public void MoveToEnded(){
		ActionEnded();
	}
}
