/*
 * Sends a navmesh agent between randomly chosen waypoints, choosing a new one on arrival or when a
 * trigger is touched; after a trigger, the collider and retargeting pause for one second.
 */
using UnityEngine;
using System.Collections;

public class CatBehaviour : MonoBehaviour {
	public GameObject[] positions;
	
	private int previousPos;
	
	private NavMeshAgent mNavMeshAgent;
	private bool mHackForbidNewTarget; // boolean used to workaround a bug in NavMesh

	private void Awake() {
		this.mNavMeshAgent = GetComponent<NavMeshAgent>();
	}
	
	private void SetNewTarget() {
		if (mHackForbidNewTarget)
			return;

		int nextPos;
		do {
			// Casting Range(0, 4.9999f) to int gives 0 to 4, so positions needs at least five
			// entries; the loop rerolls until it differs from the last pick.
			nextPos = (int) Random.Range(0, 4.9999f);
		} while (this.previousPos == nextPos);
		this.mNavMeshAgent.destination = this.positions[nextPos].transform.position;
		this.previousPos = nextPos;
	}
	
	private void Start() {
		this.previousPos = 1;
		this.SetNewTarget();
	}

	private void Update() {
		if (this.mNavMeshAgent.remainingDistance < 0.1f)
			this.SetNewTarget();
	}

	private void OnTriggerEnter() {
		this.collider.enabled = false;
		this.SetNewTarget();
		// Set after SetNewTarget so this trigger still retargets once, while Update cannot
		// retarget again until the coroutine clears it.
		this.mHackForbidNewTarget = true;
		this.StartCoroutine(this.DisableColliderTemporarily());
	}

	private IEnumerator DisableColliderTemporarily() {
		yield return new WaitForSeconds(1);
		this.collider.enabled = true;
		this.mHackForbidNewTarget = false;
	}
}
