/*
 * Drives one hoverable object through a state machine of Waiting, Ready, Drag, Focus and Menu.
 * Mouse callbacks and press or drag messages become Transition values passed to Process, which
 * looks up the (state, transition) pair in a dictionary built in Awake and runs its action; pairs
 * with no entry are ignored. A static field shared by all instances lets only one object claim the
 * pointer at a time. Drags go to the first possible continuous Interaction, simple presses open
 * the InteractiveObjectMenu with the possible discrete ones, and long presses ask the FocusManager
 * to focus on the object or flash the error highlight.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Prilevan.Unity.ExtensionMethods;
using Prilevan.I18n.Unity;

[RequireComponent(typeof(Highlight), typeof(MouseTripleInteraction), typeof(InteractiveObjectMenu))]
public class InteractiveObject : MonoBehaviour
{
    public enum State
    {
        Waiting,
        Ready,
        Drag,
        Focus,
        Menu
    }

    public enum Transition
    {
        OnMouseOver,
        OnMouseExit,
        OnSimplePress,
        OnLongPress,
        OnDragBegin,
        OnDrag,
        OnDragEnd,
        OnMenuExit,
        ErrorTimeout
    }

    /// <summary>
    /// Dictionary key pairing a state with a transition; as a struct of two fields, two keys with
    /// the same state and transition compare equal.
    /// </summary>
    struct StateTransition
    {
        readonly State state;
        readonly Transition transition;

        public StateTransition(State s, Transition t)
        {
            state = s;
            transition = t;
        }
    }

    public I18nString ObjectName;
    public bool FocusPossible;

    private Dictionary<StateTransition, Action> graph;
    private State currentState;
    public State CurrentState
    {
        get
        {
            return currentState;
        }
    }

    /// <summary>
    /// This object highlight color when mouse is over
    /// </summary>
    [HideInInspector]
    public Material InteractionHighlightMaterial;
    /// <summary>
    /// The Highlight used on error feature
    /// </summary>
    [HideInInspector]
    public Material ErrorHighlightMaterial;	
	
    private Highlight highlight;
    private FocusManager focusManager;
    /// <summary>
    /// Filled at each drag begin and reused by the OnDrag and OnDragEnd entries, which call its
    /// same first element.
    /// </summary>
    private Interaction[] possibleContinuousInteractions;

    private Interaction[] possibleDiscreteInteractions;
    /// <summary>
    /// Filled at each simple press; InteractiveObjectMenu reads it in every OnGUI to lay out its
    /// buttons, so its order is the button order.
    /// </summary>
    public Interaction[] PossibleDiscreteInteractions
    {
        get
        {
            return possibleDiscreteInteractions;
        }
    }

    /// <summary>
    /// Static, so it is shared by every InteractiveObject: the object currently holding the
    /// pointer, or null when none does.
    /// </summary>
    private static InteractiveObject currentInteractedObject;

    public void Process(Transition transition)
    {
        Action act;
        // TryGetValue leaves act null for an unknown pair, so a transition the current state
        // doesn't handle, such as OnMouseOver while Ready, does nothing.
        graph.TryGetValue(new StateTransition(currentState, transition), out act);
        if(act != null)
            act();
    }

    void Awake()
    {
        highlight = GetComponent<Highlight>();
        focusManager = (FocusManager)GameObject.FindObjectOfType(typeof(FocusManager));
        if(focusManager == null)
            Debug.LogError("Interactive object require that you have a FocusManager in your scene", this);
        // Logged when the object has neither a collider nor a rigidbody, or has a rigidbody but no
        // collider on itself or its children, inactive ones included.
        if((collider == null && rigidbody == null)
           || (rigidbody != null && GetComponentsInChildren(typeof(Collider), true).Length == 0))
            Debug.LogError("Interactive object must have a collider or a rigidbody with at least one collider on its children", this);

        this.graph = new Dictionary<StateTransition, Action>()
        {
            { new StateTransition(State.Waiting, Transition.OnMouseOver), () => {
                    highlight.ResetHighlighColor();
                    // The object claims the pointer only when no object holds it or the holder's
                    // collider is disabled; otherwise it stays Waiting, though its highlight color
                    // is still reset on each call.
                    if(currentInteractedObject == null || (currentInteractedObject.collider != null && !currentInteractedObject.collider.enabled))
                    {
                        currentInteractedObject = this;
                        highlight.Begin();
                        currentState = State.Ready;
                    }
                }
            },
            { new StateTransition(State.Ready, Transition.OnMouseExit), () => {
                    highlight.End();
                    currentInteractedObject = null;
                    currentState = State.Waiting;
                }
            },
            { new StateTransition(State.Ready, Transition.OnDragBegin), () => {
                // Re-queried at each drag begin, since Possible can change between drags. With
                // none possible, the object releases the pointer and returns to Waiting.
                possibleContinuousInteractions = GetPossibleContinuousInteractions();
                if(possibleContinuousInteractions.Length == 0)
                {
                    currentInteractedObject = null;
                    currentState = State.Waiting;
                }
                else
                {
                    highlight.SetHighlightColor(InteractionHighlightMaterial.GetColor("_HighlightColor"));
                    // Only the first possible continuous interaction is driven for the whole drag.
                    possibleContinuousInteractions[0].OnInteractionBegin();
                    currentState = State.Drag;
                }
            }
            },
            { new StateTransition(State.Ready, Transition.OnLongPress), () => {
                if (FocusPossible)
                {
                    highlight.End();
                    currentState = State.Focus;
                    // The object keeps the pointer while focused, so no other object can claim it
                    // until a press ends the focus.
                    focusManager.FocusOn (this.gameObject);
                } else {
                    // Without focus, the error color is shown, and after 0.2 seconds the
                    // ErrorTimeout coroutine resets it, but only if the object is still Ready.
                    highlight.SetHighlightColor(ErrorHighlightMaterial.GetColor("_HighlightColor"));
                    StartCoroutine("ErrorTimeout");
                }
            }
            },
            { new StateTransition(State.Ready, Transition.OnSimplePress), () => {
                    // Stored before the menu opens because the menu draws its buttons from this
                    // list.
                    possibleDiscreteInteractions = GetPossibleDiscreteInteractions();
                    if(possibleDiscreteInteractions.Length == 0)
                    {
                        currentInteractedObject = null;
                        currentState = State.Waiting;
                    }
                    else
                    {
                        highlight.SetHighlightColor(InteractionHighlightMaterial.GetColor("_HighlightColor"));
                        OpenMenu();
                        currentState = State.Menu;
                    }
                }
            },
			
			{ new StateTransition(State.Ready, Transition.ErrorTimeout), () => {
					highlight.ResetHighlighColor();
				}
			},

            { new StateTransition(State.Drag, Transition.OnDrag), () => {
                    possibleContinuousInteractions[0].OnInteraction();
                }
            },
            { new StateTransition(State.Drag, Transition.OnDragEnd), () => {
                    highlight.End();
                    highlight.ResetHighlighColor();
                    possibleContinuousInteractions[0].OnInteractionEnd();
                    currentInteractedObject = null;
                    currentState = State.Waiting;
                }
            },
            { new StateTransition(State.Focus, Transition.OnSimplePress), () => {
					// Either kind of press ends the focus and releases the pointer.
					focusManager.StopFocus();
                    currentInteractedObject = null;
                    currentState = State.Waiting;
                }
            },
            { new StateTransition(State.Focus, Transition.OnLongPress), () => {
                   focusManager.StopFocus();
                    currentInteractedObject = null;
                    currentState = State.Waiting;
                }
            },
            { new StateTransition(State.Menu, Transition.OnMenuExit), () => {
					// Reached from the menu's OnGUI, after a chosen interaction has run or on any
					// mouse or key event away from the buttons.
					highlight.End();
					highlight.ResetHighlighColor();
					currentInteractedObject = null;
					CloseMenu ();
					currentState = State.Waiting;
				}
			},
        };
		
		// Assigned last in Awake; OpenMenu and CloseMenu rely on it.
		interactiveObjectMenu = GetComponent<InteractiveObjectMenu> ();
    }
	
	private void OpenMenu ()
	{
		interactiveObjectMenu.OpenMenu ();
	}
	
	private void CloseMenu ()
	{
		interactiveObjectMenu.CloseMenu ();
	}
	
	/// <summary>
	/// Started by name from the long-press entry; it feeds ErrorTimeout back through Process.
	/// </summary>
	IEnumerator ErrorTimeout (){
		yield return new WaitForSeconds (0.2f);
		Process (InteractiveObject.Transition.ErrorTimeout);
	}
    
	/// <summary>
	/// Unity calls this every frame while the cursor is over the collider; only the Waiting state
	/// reacts, so repeats while Ready are ignored.
	/// </summary>
	void OnMouseOver()
    {
        Process(Transition.OnMouseOver);
    }

    void OnMouseExit()
    {
        Process(Transition.OnMouseExit);
    }

    /// <summary>
    /// These handlers only turn a message into a Transition; whether anything happens depends on
    /// the current state.
    /// </summary>
    void OnSimplePress()
    {
        Process(Transition.OnSimplePress);
    }

    void OnLongPress()
    {
        Process(Transition.OnLongPress);
    }

    void OnDragBegin()
    {
        Process(Transition.OnDragBegin);
    }

    void OnDrag()
    {
        Process(Transition.OnDrag);
    }

    void OnDragEnd()
    {
        Process(Transition.OnDragEnd);
    }

    /// <summary>
    /// Candidates must be Possible, of the matching mode and without parents; interactions with
    /// parents run through their parents' begin and end events instead, as set up by
    /// RegisterToParents.
    /// </summary>
    Interaction[] GetPossibleContinuousInteractions()
    {
        return gameObject.GetComponents<Interaction>((inter) => { return inter.Possible 
                && inter.InteractionMode == Interaction.Mode.CONTINUOUS 
                && inter.parents.Length == 0; });
    }

    Interaction[] GetPossibleDiscreteInteractions()
    {
        return gameObject.GetComponents<Interaction>((inter) => { return inter.Possible 
                && inter.InteractionMode == Interaction.Mode.DISCRETE 
                && inter.parents.Length == 0; });
    }
	
	InteractiveObjectMenu interactiveObjectMenu;
}
