using UnityEngine;

/// Used in the GUI to indicate when we are over GUI. If this is the case
/// it is disabled to prevent the click propagating to background objects
/// The disabling and enabling is done inside menus when we enter and exit them
public class MouseOverGUI: MonoBehaviour
{
	public static bool isOverGUI = false;
	/// <summary>
	/// Entering this collider sets isOverGUI, leaving it clears it.
	/// </summary>
	void OnMouseEnter()
	{
		isOverGUI = true;
	}
	
	void OnMouseExit()
	{
		isOverGUI = false;
	}
}
