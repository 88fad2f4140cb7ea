using UnityEngine;

/// <summary>
/// Discrete interaction that sets a CharacterController height to a fixed value each time it runs.
/// </summary>
public class ChangeCharacterHeight : Interaction
{
    private bool possible = true;
    public CharacterController charController;      // the character's CharacterController we want to change the speed
    public float charHeight;                        // the character's height we want for the character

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
        // Sets the value directly and does not add to it, so running it twice gives the same
        // height.
        charController.height = charHeight;		// here we give a new value for the character's height
        ActionEnded();
        return;
    }
}
