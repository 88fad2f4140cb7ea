using UnityEngine;

/// <summary>
/// Discrete interaction that sets the eye distance of an AjustableHeightCamera to a fixed value.
/// </summary>
public class ChangeVerticalDistanceToCollider : Interaction
{
    private bool possible = true;
    public AjustableHeightCamera ajustableHeightCamera;	// the AjustableHeightCamera of eyes 
    public float maxEyesHeight;	// the value of the new eyes height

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
        ActionBegan();
        // Replaces the previous value, so running it again with the same value changes nothing.
        ajustableHeightCamera.VerticalDistanceToCollider = maxEyesHeight;	// here we modify the max distance from eyes to Character Controller
        ActionEnded();
        return;
    }
}
