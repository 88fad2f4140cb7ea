using UnityEngine;

/// Hide cursor, only when the script is enabled.
public class HideCursor: MonoBehaviour
{
	void Start()
	{
		Screen.showCursor = false;
	}
	
	void OnEnable()
	{
		Screen.showCursor = false;
	}
	
	void OnDisable()
	{
		// Disabling the script shows the cursor again.
		Screen.showCursor = true;
	}
}
