/*
 * Turns the Unity mouse callbacks on this object's collider into simple press, long press and drag
 * messages. These go through SendMessage to the object's other components. A table maps each
 * (state, transition) pair to an action that fires messages, changes currentState and starts or
 * stops the timeout coroutines. The timeouts feed their own transitions back into the same table,
 * which splits a press into a simple click or a long hold. Any pair missing from the table is
 * ignored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MouseTripleInteraction : MonoBehaviour {
	
	#region public variables
	/// <summary>
	/// Static, so these thresholds are shared by every instance. Times are in seconds; the drag
	/// threshold is in screen pixels.
	/// </summary>
	static public float SimpleClickMaximumTime=0.4f;
	static public float LongClickMinimumTime=1;
	static public float MinimumDeltaPositionToStartDrag=5;
	#endregion
	#region HierarchicalStateMachine
	enum State{
		Waiting,
		ClickDown,
		HoldClickDown,
		Drag
	}
	
	enum Transition{
		OnMouseDown,
		OnMouseUp,
		OnDeltaMousePositionStartDrag,
		OnMouseDrag,
		TimeOutSimpleClick,
		TimeOutLongClick
	}
	
	/// <summary>
	/// Key for the transition table; equal state and transition give the same entry.
	/// </summary>
	struct StateTransition {
		private readonly State state;
		private readonly Transition transition;

		public StateTransition(State s, Transition t) {
			state = s;
			transition = t;
		}

	}
	
	Dictionary<StateTransition,System.Action> graph;
	State currentState;
	
	Vector3 lastMouseDownPosition;
	
	void Process(Transition transition){
		System.Action action;
		// A pair with no entry leaves action null and does nothing, e.g. OnMouseUp while Waiting.
		graph.TryGetValue(new StateTransition(currentState,transition),out action);
		if(action!=null){
			action();
		}
	}
	
	void Awake(){
		graph=new Dictionary<StateTransition, System.Action>(){
			{new StateTransition(State.Waiting,Transition.OnMouseDown),()=>{
				currentState=State.ClickDown;
				StartCoroutine("StartSimpleClickTimeOut");
			}},
			{new StateTransition(State.ClickDown,Transition.OnMouseUp),()=>{
				SendMessage("OnSimplePress",SendMessageOptions.DontRequireReceiver);
				// Cancels the pending simple-click timeout so it can't fire after the release.
				StopAllCoroutines();
				currentState=State.Waiting;
			}},
			{new StateTransition(State.ClickDown,Transition.TimeOutSimpleClick),()=>{
				// The press outlasted SimpleClickMaximumTime, so the long-press timer starts.
				currentState=State.HoldClickDown;
					StartCoroutine("StartLongClickTimeOut");
			}},
			{new StateTransition(State.ClickDown,Transition.OnDeltaMousePositionStartDrag),()=>{
				SendMessage("OnDragBegin",SendMessageOptions.DontRequireReceiver);
				StopAllCoroutines();
				currentState=State.Drag;
			}},
			
			{new StateTransition(State.HoldClickDown,Transition.TimeOutLongClick),()=>{
				SendMessage("OnLongPress",SendMessageOptions.DontRequireReceiver);
				// Goes back to Waiting while the button is still held; the later mouse up and any
				// drag then have no entry and are ignored.
				currentState=State.Waiting;
			}},
			{new StateTransition(State.HoldClickDown,Transition.OnDeltaMousePositionStartDrag),()=>{
				SendMessage("OnDragBegin",SendMessageOptions.DontRequireReceiver);
				StopAllCoroutines();
				currentState=State.Drag;
			}},
			{new StateTransition(State.HoldClickDown,Transition.OnMouseUp),()=>{
				StopAllCoroutines();
				currentState=State.Waiting;
			}},
			
			{new StateTransition(State.Drag,Transition.OnMouseDrag),()=>{
				SendMessage("OnDrag",SendMessageOptions.DontRequireReceiver);
			}},
			{new StateTransition(State.Drag,Transition.OnMouseUp),()=>{
				SendMessage("OnDragEnd",SendMessageOptions.DontRequireReceiver);
				currentState=State.Waiting;
			}}
		};
	}
	#endregion
	
	#region Timeouts
	/// <summary>
	/// Started by name, so StopAllCoroutines in the table actions can cancel it.
	/// </summary>
	IEnumerator StartSimpleClickTimeOut(){
		yield return new WaitForSeconds(SimpleClickMaximumTime);
		Process(Transition.TimeOutSimpleClick);
	}
	
	IEnumerator StartLongClickTimeOut(){
		yield return new WaitForSeconds(LongClickMinimumTime);
		Process(Transition.TimeOutLongClick);
	}
	#endregion
	
	void OnMouseDown(){
		// Origin for the drag threshold check in OnMouseDrag.
		lastMouseDownPosition = Input.mousePosition;
		Process(Transition.OnMouseDown);
	}
	
	void OnMouseUp(){
		Process(Transition.OnMouseUp);
	}
	
	void OnMouseDrag(){
		// Movement past MinimumDeltaPositionToStartDrag pixels from the press starts a drag, but
		// only from ClickDown or HoldClickDown.
		if(currentState!=State.Drag && Vector3.Distance(lastMouseDownPosition, Input.mousePosition) > MinimumDeltaPositionToStartDrag){
			Process(Transition.OnDeltaMousePositionStartDrag);
		}
		// Sent every drag frame; only the Drag state has an entry for it, so OnDrag fires once a
		// drag has begun.
		Process(Transition.OnMouseDrag);
	}
	
	
}
