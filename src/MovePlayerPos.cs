using UnityEngine;
using Prilevan.Unity.ExtensionMethods;

public class MovePlayerPos: MonoBehaviour {
	/// Instantiated in unity
	public GameObject mappedZone, playerPositionOnMap, playerPositionInWorld;
	/// The bounding box of the zone that is represented by the map
	private Bounds mappedZoneBounds;
	
	// Use this for initialization
	void Start () {
		// Computed once; if the zone moves or changes later the map marker uses stale bounds.
		mappedZoneBounds = mappedZone.ComputeRenderingAABB();
	}
	
	/// Put player in the right place in the map each frame
	void Update () {
		// Player position in the map object's local space.
		Vector3 playerPosMapCoord = mappedZone.transform.InverseTransformPoint(playerPositionInWorld.transform.position);
		// Local x over bounds width and local y over bounds depth; y is negated for the marker,
		// and the marker keeps its own z. Bounds come from world-space renderers, so scale mixes
		// if the zone is rotated or scaled.
		playerPositionOnMap.transform.localPosition = new Vector3(playerPosMapCoord.x/mappedZoneBounds.size.x,-playerPosMapCoord.y/mappedZoneBounds.size.z,playerPositionOnMap.transform.localPosition.z);
	}
}
