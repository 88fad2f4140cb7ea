/*
 * Pins local x to the screen's aspect, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MinimapPosition : MonoBehaviour {
	
	void Update () {
		transform.localPosition= new Vector3(2*((Screen.width-Screen.height/4f)/Screen.height),-1.5f, 10);
	}
}
