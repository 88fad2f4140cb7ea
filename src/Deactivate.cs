using UnityEngine;

/// <summary>
/// Discrete interaction that switches off a GameObject, its collider and/or its renderer; it may
/// also fire on a parent's begin or end.
/// </summary>
public class Deactivate : Interaction
{
    private bool possible = true;
    public bool OnParentBegin;
    public bool OnParentEnd;
    public bool desactivateGameObject = true;   // chec if we want to desactivate the GameObject
    public bool desactivateCollider;            // chec if we want to desactivate the Collider	
    public bool desactivateRenderer;            // chec if we want to desactivate the Renderer
    public GameObject gameObjectToDeactivate;       // the GameObject we want to desactivate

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
        RegisterToParents();
    }

    public override void OnInteraction()
    {
        // Begin and end are raised around the changes, so child interactions registered on this
        // one run twice per call.
        ActionBegan();

        if (desactivateGameObject)
            gameObjectToDeactivate.SetActive(false);	// we desactivate the GameObject

        // Needs a collider on gameObjectToDeactivate whenever desactivateCollider is set.
        if (desactivateCollider)
            gameObjectToDeactivate.collider.enabled = false;	// we desactivate its Collider

        if (desactivateRenderer)
            gameObjectToDeactivate.renderer.enabled = false;	// we desactivate its Renderer			


        ActionEnded();
        return;
    }

    /// <summary>
    /// Only runs when the matching flag is set, unlike the base which always calls OnInteraction.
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
