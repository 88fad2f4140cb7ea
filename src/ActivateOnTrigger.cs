/*
 * Enables the chosen behaviour while one specific collider is inside this trigger, and disables it
 * again when that same collider leaves.
 */
using UnityEngine;

public class ActivateOnTrigger : MonoBehaviour {
	public GameObject ObjectToActivate;
	public Behaviour BehaviourToActivate;
	public Collider ActivatingCollider;
	
	private void OnTriggerEnter(Collider other) {
		if (ActivatingCollider == other) {
			BehaviourToActivate.enabled = true;
		}
	}

	private void OnTriggerExit(Collider other) {
		if (ActivatingCollider == other) {
			BehaviourToActivate.enabled = false;
		}
	}
}
