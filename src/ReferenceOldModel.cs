using UnityEngine;

/// Used by our lightmap tasks. Record the original model, that the new
/// model has been generated from
public class ReferenceOldModel : MonoBehaviour {
	/// Reference to the original model.
	public Object Referenced;
}
