using UnityEngine;

/// When this object enable itself, it will send OnBegin to all its monobehaviours.
/// It an object disable itself, it will send OnEnd
public class EnableDisableToBeginEnd : MonoBehaviour {	
	
	/// <summary>
	/// Lets sibling scripts react to activation through OnBegin and OnEnd without direct
	/// references.
	/// </summary>
	void OnEnable()
	{
		SendMessage("OnBegin", SendMessageOptions.DontRequireReceiver);
	}
	
	void OnDisable()
	{
		SendMessage("OnEnd", SendMessageOptions.DontRequireReceiver);
	}
	
	void Update()
	{
	}
}
