using UnityEngine;

/// <summary>
/// Discrete interaction that gives the same top speed to forward, backward and sideways movement.
/// </summary>
public class ChangeCharacterMaxSpeed : Interaction
{
    private bool possible = true;
    public CharacterMotor charMotor;     // the pressed object CharacterMotor
    public float charMaxSpeed;      // the character's max speed we want for the character while the drag action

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
        // All three limits get one value, so the character moves at the same top speed in every
        // direction.
        charMotor.movement.maxForwardSpeed = charMaxSpeed;      // here we change the max speed for forward
        charMotor.movement.maxBackwardsSpeed = charMaxSpeed;    // here we change the max speed for backward
        charMotor.movement.maxSidewaysSpeed = charMaxSpeed;     // here we change the max speed for sideway
        ActionEnded();
        return;
    }
}
