using UnityEngine;

/// Lock cursor, only when the script is enabled.
public class LockCursor: MonoBehaviour
{
	void Start()
	{
		Screen.lockCursor = true;
	}
	
	void Update()
	{
		// Reasserted every frame because the lock can be released by the player.
		Screen.lockCursor = true;
	}
	
	void OnEnable()
	{
		Screen.lockCursor = true;
	}
	
	void OnDisable()
	{
		Screen.lockCursor = false;
	}
}
