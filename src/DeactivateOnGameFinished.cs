/*
 * On the GameFinished message, deactivates each listed game object and disables each listed
 * behaviour.
 */
using UnityEngine;

public class DeactivateOnGameFinished : MonoBehaviour {
	public GameObject[] GameObjectsToDeactivate;
	public MonoBehaviour[] MonoBehavioursToDeactivate;
	
	private void GameFinished() {
		foreach (GameObject gameObj in GameObjectsToDeactivate) {
			gameObj.SetActive(false);
		}
		foreach (MonoBehaviour mb in MonoBehavioursToDeactivate) {
			mb.enabled = false;
		}
	}
}
