using UnityEngine;

/// Used by our lightmap tasks. When a model is removed from the new model
/// a gameobject with the RemovedFromNewModel script will be added. 
public class RemovedFromNewModel : MonoBehaviour {
}
