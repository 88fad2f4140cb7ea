/*
 * Moves the object along one axis, or across the X-Y plane, by following the mouse during a drag.
 * OnInteractionBegin fixes a camera depth and a starting world point. Each OnInteraction turns the
 * cursor into a world point at that same depth, takes the move since the previous call, keeps only
 * its part along the chosen axes and adds it to the position. Being continuous and parentless by
 * default, it is the kind of interaction InteractiveObject drives during a drag.
 */
using UnityEngine;
using Prilevan.I18n.Unity;

public class InteractionDragOnAxis : Interaction
{
    private bool possible = true;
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

    public enum Axis
    {
        X, 
        Y, 
        Z, 
        X_Y
    }
    public enum CoordinateSpace
    {
        LOCAL, 
        WORLD, 
        CAMERA 
    }
    /// <summary>
    /// Axis concerned by the movement on a drag
    /// </summary>
    public Axis DragAxis;

    public CoordinateSpace AxisCoordinateSpace;

    private float startZDistanceToCamera;
    private Vector3 lastOnInteractionMousePosition_ws;

    public override Mode InteractionMode
    {
        get
        {
            return Mode.CONTINUOUS;
        }
    }

    public override void OnInteractionBegin()
    {
        // Depth of the object along the camera's view axis at drag start. Every mouse point in
        // this drag is placed at this depth, so the object slides in a plane facing the camera.
        startZDistanceToCamera = Camera.main.transform.InverseTransformPoint(this.transform.position).z;

        Vector3 mousePosition = Input.mousePosition;
        mousePosition.z = startZDistanceToCamera;

        Vector3 mousePosition_ws = Camera.main.ScreenToWorldPoint(mousePosition);

        lastOnInteractionMousePosition_ws = mousePosition_ws;
    }

    public override void OnInteraction()
    {
        Vector3 mousePosition = Input.mousePosition;
        mousePosition.z = startZDistanceToCamera;

        Vector3 mousePosition_ws = Camera.main.ScreenToWorldPoint(mousePosition);

        Vector3 deltaPosition = (mousePosition_ws - lastOnInteractionMousePosition_ws);
        // Keeps only the part of the move along the drag axis, or in the X-Y plane
        Transform space = AxisCoordinateSpace == CoordinateSpace.LOCAL ? transform
            : AxisCoordinateSpace == CoordinateSpace.CAMERA ? Camera.main.transform : null;
        // WORLD leaves space null, so the world axes are used; LOCAL and CAMERA use that
        // transform's unit right, up and forward.
        Vector3 xAxis = space != null ? space.right : Vector3.right;
        Vector3 yAxis = space != null ? space.up : Vector3.up;
        Vector3 zAxis = space != null ? space.forward : Vector3.forward;
        // Example with world axes and a move of (1, 2, 0.5): X gives (1, 0, 0), Y gives (0, 2, 0),
        // Z gives (0, 0, 0.5), and X_Y subtracts the forward part to give (1, 2, 0).
        switch (DragAxis)
        {
            case Axis.X:
                deltaPosition = xAxis * Vector3.Dot(deltaPosition, xAxis);
                break;
            case Axis.Y:
                deltaPosition = yAxis * Vector3.Dot(deltaPosition, yAxis);
                break;
            case Axis.Z:
                deltaPosition = zAxis * Vector3.Dot(deltaPosition, zAxis);
                break;
            case Axis.X_Y:
                deltaPosition -= zAxis * Vector3.Dot(deltaPosition, zAxis);
                break;
        }
        transform.position += deltaPosition;

        // The unprojected cursor point is stored, so the next delta is measured from where the
        // cursor was, not from where the object moved.
        lastOnInteractionMousePosition_ws = mousePosition_ws;
    }
}
