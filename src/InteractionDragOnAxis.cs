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
        transform.position += deltaPosition;

        lastOnInteractionMousePosition_ws = mousePosition_ws;
    }
}
