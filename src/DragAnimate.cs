using UnityEngine;
using System.Collections.Generic;
using Prilevan.Unity.ExtensionMethods;

/// <summary>
/// Animate a clip in function of the distance of the drag between diffrents bounds
/// </summary>
public class DragAnimate : Interaction
{
    /// <summary>
    /// Normalized Time bound
    /// </summary>
    public float initial;
    /// <summary>
    /// Bound about beginning of the clip
    /// </summary>
    public float start;
    /// <summary>
    /// Bound about end of the clip
    /// </summary>
    public float end = 1;

    /// <summary>
    /// Sorted in Awake; splits the range start to end into parts the drag cannot cross in one
    /// gesture.
    /// </summary>
    public List<float> intermediaryBounds;

    private float min;
    private float max;

    private bool possible = true;
    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="DragAnimate"/> is possible.
    /// </summary>
    /// <value><c>true</c> if possible; otherwise, <c>false</c>.</value>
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

    /// <summary>
    /// The unity animation used by this components
    /// </summary>
    public Animation animationToUse;

    /// <summary>
    /// The clip to use in the unity animation
    /// </summary>
    public AnimationClip clip;

    /// <summary>
    /// The direction which correspond to the drag
    /// </summary>
    public Vector3 dragDirectionInWorldSpace;

    private Vector3 lastMousePosition;

    private bool allowBothAnimDirection;

    private Vector3 initialPosition;

    public float inertiaInSeconds;

    private float animationSpeed;

    private bool inertialMovement;

    private float animationAcceleration;

    /// <summary>
    /// Copies of the inspector bounds, used in GetNormalizedAnimationTime.
    /// </summary>
    private float start_SAVE;
    private float end_SAVE;

    void Awake()
    {
        // Falls back to the Animation on this GameObject.
        if (animationToUse == null)
            animationToUse = this.animation;

        start_SAVE = start;
        end_SAVE = end;

        // Adds the clip when the Animation lacks it, so the sampling below has a state to use.
        if (animationToUse[clip.name] == null)
            animationToUse.AddClip(clip, clip.name);

        // Poses the object at the initial normalized time before any drag.
        animationToUse.SampleAtNormalizedTime(clip.name, initial);
        intermediaryBounds.Sort();
    }

    public override Mode InteractionMode
    {
        get
        {
            return Mode.CONTINUOUS;
        }
    }

    public override void OnInteractionBegin()
    {
        inertialMovement = false;
        // Mouse z is set to the object's distance from the camera so ScreenToWorldPoint gives
        // points at its depth.
        lastMousePosition = Input.mousePosition;

        initialPosition = transform.position;
        lastMousePosition.z = Vector3.Distance(initialPosition, Camera.main.transform.position);

        // Bounds are picked from the current animation time when the drag begins.
        updateMinMaxAnimNormalizedTime();

        ActionBegan();
    }

    public override void OnInteraction()
    {
        Vector3 newMousePosition = Input.mousePosition;
        newMousePosition.z = Vector3.Distance(initialPosition, Camera.main.transform.position);

        // Both points use the depth set when the drag began, so they differ only by the mouse
        // movement.
        Vector3 deltaMousePosition = Camera.main.ScreenToWorldPoint(newMousePosition) - Camera.main.ScreenToWorldPoint(lastMousePosition);

        // length of the projection of the drag vector on dragDirection
        float lengthOfProjection = Vector3.Dot(deltaMousePosition, dragDirectionInWorldSpace);
        float animationTime = animationToUse[clip.name].normalizedTime;

        // Projection divided by the squared length of dragDirection gives the drag length in units
        // of that vector; for example a drag of exactly dragDirection with start 0 and end 1 aims
        // at a step of 1. The speed is smoothed toward this value over about five frames.
        animationSpeed = Mathf.SmoothDamp(animationSpeed, (end - start) * lengthOfProjection / (dragDirectionInWorldSpace.magnitude * dragDirectionInWorldSpace.magnitude), ref animationAcceleration, Time.smoothDeltaTime * 5f);

        // Clamp(normalized animation time + normalized Movement, min, max)
        animationToUse.SampleAtNormalizedTime(clip.name, Mathf.Clamp(animationTime + animationSpeed, min, max));

        // With the 180° spotlight, if we try from destination to start then destination to end ....
        // The spotlight goes into shutdown the second time
        // the way to get is to know exactly where we are and what is the actual direction of the drag movement
        // when the drag movement doesn't move, the direction update stop 
        if (allowBothAnimDirection && lengthOfProjection != 0)
            updateMinMaxAnimNormalizedTime();

        lastMousePosition = newMousePosition;
    }

    public override void OnInteractionEnd()
    {
        // Once released, Update keeps the animation going and slows it down.
        inertialMovement = true;

        ActionEnded();
    }

    void Update()
    {
        if (inertialMovement)
        {
            // Slows toward zero over inertiaInSeconds, still inside the same min/max bounds.
            animationSpeed = Mathf.SmoothDamp(animationSpeed, 0, ref animationAcceleration, inertiaInSeconds);

            // Below this threshold the movement stops, so the damping does not run forever.
            if (Mathf.Abs(animationSpeed) >= 0.000005f)
            {
                float animationTime = animationToUse[clip.name].normalizedTime;
                animationToUse.SampleAtNormalizedTime(clip.name, Mathf.Clamp(animationTime + animationSpeed, min, max));
            }
            else
                inertialMovement = false;
        }
    }

    /// <summary>
    /// Sets min and max to the sorted bounds on either side of the current time; for example with
    /// bounds 0.3 and 0.6 and time 0.45 the range is 0.3 to 0.6.
    /// </summary>
    private void updateMinMaxAnimNormalizedTime()
    {
        min = start;
        max = end;

        allowBothAnimDirection = false;
        if (intermediaryBounds != null)
        {
            float animationTime = animationToUse[clip.name].normalizedTime;
            foreach (float value in intermediaryBounds)
            {
                if (animationTime > value)
                {
                    min = value;
                    continue;
                }
                else if (animationTime < value)
                {
                    max = value;
                    break;
                }
                else if (value == animationTime)
                {
                    // Sitting on a bound leaves min at the bound below and max at the bound above;
                    // OnInteraction then picks the bounds again as the drag moves.
                    allowBothAnimDirection = true;
                }
            }
        }
    }

    public float GetNormalizedAnimationTime()
    {
        // Divides by the stored span, so a span of zero gives an infinite or NaN result.
        return animationToUse[clip.name].normalizedTime / (Mathf.Abs(end_SAVE - start_SAVE));
    }
}
