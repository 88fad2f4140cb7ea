/*
 * Interaction that takes the character's control away and glides it through destinations in order
 * with SmoothDamp. Control comes back at the last one. currentDestination is -1 when idle, and
 * Update does nothing then.
 */
using UnityEngine;

public class MoveCharacterTo : Interaction {
	
	public CharacterController charController;
	public CharacterMotor charMotor;
	public Transform[] destinations;
	
	public override Interaction.Mode InteractionMode{	get{ return Interaction.Mode.DISCRETE;}}
	private bool possible=true;
	public override bool Possible {
		get {
			return possible;
		}
		set {
			possible = value;
		}
	}
	
	float posDamp;
	Vector3 posVelocity;
	int currentDestination=-1;
	
	void Awake(){
		RegisterToParents();
	}
	
	public override void OnInteraction ()
	{
		ActionBegan();
		charMotor.canControl=false;
		charMotor.enabled=false;
		// Smooth time is the square root of the first leg's distance: 4 units gives 2 seconds.
		// Later legs use the plain distance instead.
		posDamp=Mathf.Sqrt(Vector3.Distance(charController.transform.position,destinations[0].position));
		currentDestination=0;
	}
	
	void Update ()
	{
		// Needs a non-empty destinations array once started.
		if(currentDestination>=0){
			charController.transform.position=Vector3.SmoothDamp(charController.transform.position,
			                                                     destinations[currentDestination].position,
			                                                     ref posVelocity,
			                                                     posDamp);
		
		
			// The last point needs 0.01 units of closeness. Only then does the motor come back and
			// ActionEnded fire.
			if(currentDestination==destinations.Length-1 && Vector3.Distance(charController.transform.position,destinations[currentDestination].position)<0.01f){
				currentDestination=-1;
				charMotor.enabled=true;
				charMotor.canControl=true;
				ActionEnded();
			}
			else if(currentDestination<destinations.Length-1 && Vector3.Distance(charController.transform.position,destinations[currentDestination].position)<0.2f){
				currentDestination++;
				posDamp=Vector3.Distance(charController.transform.position,destinations[currentDestination].position);
			}
			
		}
	}
	
	
	
}
