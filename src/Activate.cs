using UnityEngine;

/// <summary>
/// Discrete interaction that switches on a GameObject, its collider and/or its renderer; it may
/// also fire when a parent interaction begins or ends.
/// </summary>
public class Activate : Interaction
{
    private bool possible=true;
    public bool OnParentBegin;
    public bool OnParentEnd;

    public bool activateGameObject = true;      // chec if we want to activate the GameObject
    public bool activateCollider;               // chec if we want to activate the Collider	
    public bool activateRenderer;               // chec if we want to activate the Renderer

    public GameObject gameObjectToActivate;     // the GameObject we want to activate

    public override Mode InteractionMode
    {
        get
        {
            return Mode.DISCRETE;
        }
    }
    public override bool Possible
    {
        get
        {
            return possible;
        }
        set
        {
            possible = value;
        }
    }

    void Awake()
    {
        // Subscribes to the parents' begin/end events; with an empty parents array nothing is
        // subscribed.
        RegisterToParents();
    }

    public override void OnInteraction()
    {
        // Begin and end are raised around the changes, so child interactions registered on this
        // one run twice per call.
        ActionBegan();

        if (activateGameObject)
            gameObjectToActivate.SetActive(true);		// we activate the GameObject in function of the renseignements.

        // Uses the object's collider directly, so activateCollider needs a collider on
        // gameObjectToActivate.
        if (activateCollider)
            gameObjectToActivate.collider.enabled = true;	// we activate its Collider

        if (activateRenderer)
            gameObjectToActivate.renderer.enabled = true;	// we activate its Renderer

        ActionEnded();
        return;
    }

    /// <summary>
    /// Overrides the base, which would always run OnInteraction; here only the enabled flag
    /// decides.
    /// </summary>
    public override void OnInteractionBegin()
    {
        if (OnParentBegin)
            OnInteraction();
    }

    public override void OnInteractionEnd()
    {
        if (OnParentEnd)
            OnInteraction();
    }
}
